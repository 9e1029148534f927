namespace Locker.Tools.Data.Models {
    /// <summary>
    /// One relay output, found by board address and channel.
    /// </summary>
    public class Lock : DBModel{
        /// <summary>
        /// Board address of the lock
        /// </summary>
        public string Address {get;set;}

        /// <summary>
        /// Number of channel on the lock board
        /// </summary>
        public int Channel {get;set;}
    }
}
