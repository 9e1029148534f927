/*
 * A typed string value; users hold lists of these, and each access names one.
 */
namespace Locker.Tools.Data.Models {
    
    public class Token : DBModel{
        public TokenType Type{get;set;}
        
        public string Value{get;set;}
    }
}
