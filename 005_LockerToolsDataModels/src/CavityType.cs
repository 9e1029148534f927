/*
 * A cavity's type; Any, with the value 0, is its only member.
 */
namespace Locker.Tools.Data.Models
{
    public enum CavityType
    {
        Any
    }
}
