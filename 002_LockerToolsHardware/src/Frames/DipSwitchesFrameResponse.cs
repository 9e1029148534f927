/*
 * Reads a dip-switch reply, parsing field 3 into ID and field 4 into Status as invariant-culture
 * integers. Either one stays 0 when the frame ends before it.
 */
using System;
using System.Globalization;

namespace Locker.Tools.Hardware.Frames
{
    /// <summary>
    /// CommandProcessor &#60;Version&#62;,19,&#60;SequenceNumber&#62;,&#60;ID&#62;,&#60;STATUS&#62;
    /// </summary>
    public class DipSwitchesFrameResponse : SerialFrame
    {
        #region Properties
        public int ID { get; }
        public int Status { get; }
        #endregion

        #region Constructors
        public DipSwitchesFrameResponse(string[] splitted) : base(splitted)
        {
            // The base constructor has already parsed fields 0 to 2, so this only adds the payload
            // fields.
            if (splitted != null && splitted.Length > 3)
            {
                ID = int.Parse(splitted[3], NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat);
            }
            if (splitted != null && splitted.Length > 4)
            {
                Status = int.Parse(splitted[4], NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat);
            }
        }
        #endregion
    }
}
