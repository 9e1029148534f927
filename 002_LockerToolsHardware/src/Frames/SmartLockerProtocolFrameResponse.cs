/*
 * Parses a smart-locker protocol reply. Field 3 becomes the numeric Response, and field 4, the hex
 * payload, is handed to ResponseFrame.ConvertFrame for CRC checking and decoding into a typed
 * Modbus response.
 */
using System;
using System.Globalization;
using Locker.Tools.Hardware.Frames.Response.Modbus;
using static Locker.Tools.Hardware.Frames.SerialFrame;

namespace Locker.Tools.Hardware.Frames
{
    /// <summary>
    /// CommandProcessor &#60;Version&#62;,20,&#60;SequenceNumber&#62;,&#60;Response&#62;,&#60;ArrayBytes&#62;
    /// </summary>
    public class SmartLockerProtocolFrameResponse : SerialFrame
    {
        #region Properties

        public SerialFrame.ResponseType Response { get; set; }
        public ResponseFrame ResponseFrame { get; set; }
        #endregion

        #region Constructors
        public SmartLockerProtocolFrameResponse(string[] splitted) : base(splitted)
        {
            if (splitted != null && splitted.Length >= 4)
            {
                this.Response = (SerialFrame.ResponseType)int.Parse(splitted[3], NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat);
            }
            if (splitted != null && splitted.Length >= 5)
            {
                // ResponseFrame stays null when the payload is under eight bytes, fails the CRC or
                // is not valid hex. A frame without field 4 leaves it null too.
                ResponseFrame = ResponseFrame.ConvertFrame(splitted[4]);
            }
        }
        #endregion
    }
}
