/*
 * Turns a split buzzer reply into a typed result. Fields 0 to 2 go through the base constructor,
 * and field 3 is parsed as an integer and cast to ResponseType.
 */
using System;
using System.Globalization;
using static Locker.Tools.Hardware.Frames.SerialFrame;

namespace Locker.Tools.Hardware.Frames
{
    /// <summary>
    /// CommandProcessor &#60;Version&#62;,7,&#60;SequenceNumber&#62;,&#60;Response&#62;,&#60;Extra&#62;
    /// </summary>
    public class BuzzerFrameResponse : SerialFrame
    {
        #region Properties
        public SerialFrame.ResponseType Response { get; set; }
        #endregion

        #region Constructors
        public BuzzerFrameResponse(string[] splitted) : base(splitted)
        {
            if (splitted != null && splitted.Length >= 4)
            {
                // The cast does not check the value, so a code with no named member, such as 7, is
                // still stored as-is.
                this.Response = (SerialFrame.ResponseType)int.Parse(splitted[3], NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat);
            }
        }
        #endregion
    }
}
