/*
 * A product with a serial number and family, linked by a required TypeID to its ProductType.
 */
namespace Locker.Tools.Data.Models {
    public class Product : DBModel{

        public string SerialNumber{get;set;}
        
        public ProductFamily Family{get;set;}
        
        public long TypeID{get;set;}
        
        public ProductType Type{get;set;}

    }
}
