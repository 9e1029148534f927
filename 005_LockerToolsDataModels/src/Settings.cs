/*
 * A string key/value pair whose Key is the primary key.
 */
using System.ComponentModel.DataAnnotations;
namespace Locker.Tools.Data.Models {
    public class Settings {
        [Key]
        public string Key{get;set;}
        public string Value{get;set;}
    }
}
