namespace Locker.Tools.Data.Models
{
    /// <summary>
    /// Type of Access.Status; no member of it is named anywhere.
    /// </summary>
    public enum AccessStatus
    {
    }
}
