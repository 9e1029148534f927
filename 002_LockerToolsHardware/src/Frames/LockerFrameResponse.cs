using System;
using System.Globalization;
using static Locker.Tools.Hardware.Frames.SerialFrame;

namespace Locker.Tools.Hardware.Frames
{
    /// <summary>
    /// Locker Frame Response.
    /// <br></br>
    /// <b>Structure:</b>
    /// <br></br>
    /// <i>$&#60;CommandProcessor&#62;,&#60;Type of Frame&#62;,&#60;Sequence Number&#62;,&#60;Response&#62;,&#60;Extra?&#62;#</i>
    /// </summary>
    public class LockerFrameResponse : SerialFrame
    {
        #region Properties
        /// <summary>
        /// Response. <see cref="ResponseType"/>
        /// </summary>
        public SerialFrame.ResponseType Response { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Locker Frame Response Constructor.
        /// </summary>
        /// <param name="splitted">Frame.</param>
        public LockerFrameResponse(string[] splitted) : base(splitted)
        {
            // Response stays OperationSucceed (0) when the frame has fewer than four fields.
            if (splitted != null && splitted.Length >= 4)
            {
                // Parsed with invariant culture; a non-numeric field throws FormatException.
                this.Response = (SerialFrame.ResponseType)int.Parse(splitted[3], NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat);
            }
        }
        #endregion
    }
}
