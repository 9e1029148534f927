using System;

namespace Locker.Tools.Hardware.Frames.Request
{
    /// <summary>
    /// Dip-switches Frame.
    /// <br></br>
    /// <b>Format: </b>
    /// <br></br>
    /// <i>$&#60;CommandProcessor Version&#62;,&#60;Type of Frame&#62;,&#60;Sequence Number&#62;#</i>
    /// </summary>
    public class DipSwitchesFrame : SerialFrame
    {
        #region Constructors
        /// <summary>
        /// Dip-switches Frame Constructor.
        /// </summary>
        public DipSwitchesFrame()
        {
            // Header-only request: version, type and sequence number.
            TypeOfFrame = FrameType.DipSwitches;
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
