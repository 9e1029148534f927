/*
 * Kind of token; RFID, with the value 0, is its only member.
 */
namespace Locker.Tools.Data.Models
{
    public enum TokenType
    {
        RFID
    }
}
