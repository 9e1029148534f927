namespace Locker.Tools.Data.Models {
    /// <summary>
    /// Brand and model shared by many products of the same family.
    /// </summary>
    public class ProductType : DBModel {
        public ProductFamily Family {get;set;}

        /// <summary>
        /// Brand of the product
        /// </summary>
        public string Brand{get;set;}

        /// <summary>
        /// Model of the product
        /// </summary>
        public string Model{get;set;}
        
        
    }
}
