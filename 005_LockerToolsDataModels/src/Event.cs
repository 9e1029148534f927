/*
 * A dated text message of a given event type, plus the base fields.
 */
using System;
namespace Locker.Tools.Data.Models {
    public class Event : DBModel {
        public DateTime Date {get;set;}
        
        public EventType Type {get;set;}
        
        public string Message {get;set;}
    }
}
