/*
 * A named cavity with a type and status, optionally holding one product, and listing the locks
 * wired to it.
 */
using System.Collections.Generic;

namespace Locker.Tools.Data.Models {
    public class Cavity : DBModel {
        public string Name {get;set;}
        
        public CavityType Type {get;set;}
        
        /// <summary>
        /// Nullable, so a cavity can exist with no product linked.
        /// </summary>
        public long? ProductID {get;set;}
        
        public Product Product {get;set;}
        
        public CavityStatus Status {get;set;}


        /// <summary>
        /// The locks connected to this cavity
        /// </summary>
        public List<Lock> Locks {get;set;}=new List<Lock>();
    }
}
