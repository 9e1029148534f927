/*
 * A named user with an access type, a required department link and a list of tokens.
 */
using System.Collections.Generic;

namespace Locker.Tools.Data.Models {
    public class User : DBModel {
        public string Name { get; set; }
        /// <summary>
        /// No initializer, unlike Cavity.Locks, so this stays null until assigned.
        /// </summary>
        public List<Token> Tokens { get; set; }
        
        public AccessType AccessType { get; set; }
        
        public long DepartmentID { get;set; }

        public Department Department{get;set;}

        
    }
}
