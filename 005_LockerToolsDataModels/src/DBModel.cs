/*
 * Base for the stored models: each gets a long primary key, a soft-delete flag and an update time
 * set at construction, plus a ToString that lists every public property as name=value.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Text;

namespace Locker.Tools.Data.Models {
    public class DBModel {
        [Key]
        public long ID {get; set;}
        public bool Deleted {get; set;}
        public DateTime Upd {get; set;}

        public DBModel()
        {
            Deleted=false;
            // Local time, taken when the object is constructed.
            Upd=DateTime.Now;
        }

        public override string ToString()
        {
            var type=GetType();
            var properties=type.GetProperties();
            var builder=new StringBuilder();
            foreach (var property in properties) {
                // Each pair is followed by a space, so the result ends with one; a null value
                // prints as empty, e.g. "Name= ".
                builder.AppendFormat("{0}={1} ",property.Name,property.GetValue(this));    
            }
            return builder.ToString();
        }
    }
}
