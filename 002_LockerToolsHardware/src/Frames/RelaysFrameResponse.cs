/*
 * Wraps a relays reply with no parsing of its own; only version, frame type, sequence number and
 * Args are read by the base constructor.
 */
using System;

namespace Locker.Tools.Hardware.Frames
{
    /// <summary>
    /// CommandProcessor &#60;Version&#62;,16,&#60;SequenceNumber&#62;
    /// </summary>
    public class RelaysFrameResponse : SerialFrame
    {
        #region Constructors
        public RelaysFrameResponse(string[] splitted) : base(splitted)
        {
        }
        #endregion
    }
}
