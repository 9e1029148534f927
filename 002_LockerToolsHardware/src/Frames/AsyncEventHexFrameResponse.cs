using System;

namespace Locker.Tools.Hardware.Frames
{
    /// <summary>
    /// Async Status Change Frame.
    /// <br></br>
    /// <b>Format: </b>
    /// <br></br>
    /// <i>$&#60;CommandProcessor Version&#62;,&#60;Type of Frame&#62;,&#60;Sequence Number&#62;,&#60;Event&#62;,&#60;Hexadecimal Frame&#62;#</i>
    /// </summary>
    public class AsyncEventHexFrameResponse : SerialFrame
    {
        #region Properties
        /// <summary>
        /// Sub-frame decoded from the same split fields; null only when the split array is null.
        /// </summary>
        public SerialFrame InnerFrame { get; }
        #endregion

        #region Constructors
        /// <summary>
        /// Async Event Frame Constructor.
        /// </summary>
        /// <param name="splitted">Frame.</param>
        public AsyncEventHexFrameResponse(string[] splitted) : base(splitted)
        {
            // ConvertFrame swaps fields 1 and 3, so the event code in field 3 picks the inner
            // frame type and field 3 of the result is set to "0".
            InnerFrame = SerialFrame.ConvertFrame(splitted);
        }
        #endregion
    }
}
