/*
 * Links one cavity to one product at a given date, with the cavity status at that point.
 */
using System;

namespace Locker.Tools.Data.Models {
    public class CavityProduct : DBModel {
        public DateTime Date {get;set;}
        
        public long CavityID {get;set;}
        
        public Cavity Cavity {get;set;}
        
        /// <summary>
        /// Not nullable here, unlike Cavity.ProductID, so every record names a product.
        /// </summary>
        public long ProductID {get;set;}
        
        public Product Product {get;set;}

        public CavityStatus Status {get;set;}
    }
}
