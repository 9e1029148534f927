/*
 * Carries one received frame's comma-split fields to subscribers, keeping the raw fields and a
 * SerialFrame parsed from them at construction.
 */
using System;
using Locker.Tools.Hardware.Frames;

namespace Locker.Tools.Hardware
{
    /// <summary>
    /// Frame received event arguments
    /// </summary>
    public class FrameReceivedEventArgs : EventArgs
    {
        public SerialArgsCollection MessageArgs { get; }
        public SerialFrame Frame { get; }
        
        public FrameReceivedEventArgs(string[] message)
        {
            MessageArgs = new SerialArgsCollection(message);
            // Parsed once here, so every handler of one event shares this Frame object.
            Frame = SerialFrame.GetExtendedFrame(message);
        }
    }
}
