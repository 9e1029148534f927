/*
 * Parses an RS485 reply whose fields are already split. Field 3 is read as an invariant-culture
 * integer and cast to ResponseType, and the base constructor handles fields 0 to 2.
 */
using System;
using System.Globalization;
using static Locker.Tools.Hardware.Frames.SerialFrame;

namespace Locker.Tools.Hardware.Frames
{
    /// <summary>
    /// CommandProcessor &#60;Version&#62;,11,&#60;SequenceNumber&#62;,&#60;Response&#62;,&#60;Extra&#62;
    /// </summary>
    public class RS485FrameResponse : SerialFrame
    {
        #region Properties
        public SerialFrame.ResponseType Response { get; set; }
        #endregion

        #region Constructors
        public RS485FrameResponse(string[] splitted) : base(splitted)
        {
            if (splitted != null && splitted.Length >= 4)
            {
                // Frames with only three fields keep Response at its default, OperationSucceed
                // (0).
                this.Response = (SerialFrame.ResponseType)int.Parse(splitted[3], NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat);
            }
        }
        #endregion
    }
}
