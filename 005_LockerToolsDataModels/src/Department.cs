/*
 * Declares DBModel's ID, Deleted and Upd itself instead of inheriting them.
 */
using System;
namespace Locker.Tools.Data.Models {
    public class Department {
        public long ID {get; set;}
        public bool Deleted {get; set;}
        public DateTime Upd {get; set;}
        public string Name {get;set;}
    }
}
