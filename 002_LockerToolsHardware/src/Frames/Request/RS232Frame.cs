using System;

namespace Locker.Tools.Hardware.Frames.Request
{
    /// <summary>
    /// RS232 Frame.
    /// <br></br>
    /// <b>Format: </b>
    /// <br></br>
    /// <i>$&#60;CommandProcessor Version&#62;,&#60;Type of Frame&#62;,&#60;Sequence Number&#62;#</i>
    /// </summary>
    public class RS232Frame : SerialFrame
    {
        #region Constructors
        /// <summary>
        /// RS232 Frame Constructor.
        /// </summary>
        public RS232Frame()
        {
            // Header-only request: version, type and sequence number.
            TypeOfFrame = FrameType.RS232;
            SetElements();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Adds the needed properties to the list.
        /// </summary>
        private void SetElements()
        {
            // Order is the wire order; changing it changes the sent frame.
            elems.Add(CommandProcessorVersion);
            elems.Add((int)TypeOfFrame);
            elems.Add(SequenceNumber);
        }
        #endregion
    }
}
