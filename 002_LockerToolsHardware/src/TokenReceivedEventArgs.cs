using System;

namespace Locker.Tools.Hardware
{
    /// <summary>
    /// Event Argument for Token received event
    /// </summary>
    public class TokenReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Captured token
        /// </summary>
        public string Token { get; set; }
    }
}
