using System;
using static Locker.Tools.Hardware.Frames.SerialFrame;

namespace Locker.Tools.Hardware.Frames
{
    /// <summary>
    /// CommandProcessor &#60;Version&#62;,21,&#60;SequenceNumber&#62;,&#60;Response&#62;,&#60;ArrayBytes&#62;
    /// </summary>
    public class SmartLockerCachedFrameResponse : SerialFrame
    {
        #region Constructors
        /// <param name="splitted">Frame.</param>
        public SmartLockerCachedFrameResponse(string[] splitted) : base(splitted)
        {
        }
        #endregion
    }
}
