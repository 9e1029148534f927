namespace Locker.Tools.Data
{
    /// <summary>
    /// A user's access: the user import maps User, Master and Maintenance to these.
    /// </summary>
    public enum AccessType
    {
        Default,
        Master,
        Maintenance
    }
}
