/*
 * Turns an already split board-info reply into typed values. The base constructor reads fields 0
 * to 2, field 3 is parsed as an integer and cast to ResponseType, and field 4 is kept as raw text
 * in Message.
 */
using System;
using System.Globalization;
using static Locker.Tools.Hardware.Frames.SerialFrame;

namespace Locker.Tools.Hardware.Frames
{
    /// <summary>
    /// CommandProcessor &#60;Version&#62;,4,&#60;SequenceNumber&#62;,&#60;Response&#62;,&#60;Extra&#62;
    /// </summary>
    public class BoardInfoFrameResponse : SerialFrame
    {
        #region Properties
        public SerialFrame.ResponseType Response { get; set; }
        public string Message { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Leaves Response and Message at their defaults. Through the base parameterless
        /// constructor it also takes a new sequence number from the shared counter.
        /// </summary>
        public BoardInfoFrameResponse() : base() { }

        public BoardInfoFrameResponse(string[] splitted) : base(splitted)
        {
            if (splitted != null && splitted.Length >= 4)
            {
                // int.Parse throws FormatException on non-numeric text, so a malformed response
                // code aborts construction.
                this.Response = (SerialFrame.ResponseType)int.Parse(splitted[3], NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat);
            }
            if (splitted != null && splitted.Length >= 5)
            {
                Message = splitted[4];
            }
        }
        #endregion
    }
}
