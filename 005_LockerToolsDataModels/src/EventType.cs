namespace Locker.Tools.Data.Models
{
    /// <summary>
    /// Type of Event.Type; no member of it is named anywhere.
    /// </summary>
    public enum EventType
    {
    }
}
