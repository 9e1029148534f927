/*
 * Only a date beyond the inherited ID, Deleted flag and update time.
 */
using System;

namespace Locker.Tools.Data.Models {
    public class CavityHistory : DBModel {
        public DateTime Date {get;set;}
        
        
    }
}
