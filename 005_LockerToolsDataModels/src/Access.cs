/*
 * Records one access event: when, with what status and description, linked by ID to a user and a
 * token.
 */
using System;

namespace Locker.Tools.Data.Models {
    public class Access : DBModel {
        public DateTime Date {get;set;}
        public long UserID {get;set;}
        public long TokenID {get;set;}
        public AccessStatus Status {get;set;}
        public  string Description {get;set;}
        public User User{get;set;}
        public Token Token{get;set;}
    }
}
