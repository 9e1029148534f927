/*
 * State of a cavity; AppDBContext.DefaultDB gives each new cavity Working, value 0.
 */
namespace Locker.Tools.Data.Models
{
    public enum CavityStatus
    {
        Working,
        Broken
    }
}
