using Locker.Tools.Hardware.Frames.Response;
using System;

namespace Locker.Tools.Hardware.Frames.Request
{
    /// <summary>
    /// Buzzer Frame.
    /// <br></br>
    /// <b>Format: </b>
    /// <br></br>
    /// <i>$&#60;CommandProcessor Version&#62;,&#60;Type of Frame&#62;,&#60;Sequence Number&#62;,&#60;Buzzer Type&#62;#</i>
    /// </summary>
    public class BuzzerFrame : SerialFrame
    {
        #region Types
        /// <summary>
        /// Type of Buzzer.
        /// </summary>
        public enum BuzzerType
        {
            /// <summary>
            /// Type of Buzzer: Invalid
            /// </summary>
            Invalid = 0,
            /// <summary>
            /// Type of Buzzer: Valid
            /// </summary>
            Valid = 1,
            /// <summary>
            /// Type of Buzzer: Detect
            /// </summary>
            Detect = 2,
            /// <summary>
            /// Type of Buzzer: Start Session
            /// </summary>
            StartSession = 3,
            /// <summary>
            /// Type of Buzzer: End Session
            /// </summary>
            EndSession = 4,
        }
        #endregion

        #region Properties
        /// <summary>
        /// Operation Property. <see cref="BuzzerType"/>
        /// </summary>
        private BuzzerType Op { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Buzzer Frame Constructor.
        /// <br></br>
        /// <b>Format: </b>
        /// <br></br>
        /// <i>$&#60;CommandProcessor Version&#62;,&#60;Type of Frame&#62;,&#60;Sequence Number&#62;,&#60;Buzzer Type&#62;#</i>
        /// </summary>
        /// <param name="buzzer">Buzzer Type.</param>
        public BuzzerFrame(BuzzerType buzzer)
        {
            // Type must be set before SetElements, because elems stores the value at the time of
            // adding.
            TypeOfFrame = FrameType.Buzzer;
            Op = buzzer;
            SetElements();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Adds the needed properties to the list.
        /// </summary>
        private void SetElements()
        {
            elems.Add(CommandProcessorVersion);
            elems.Add((int)TypeOfFrame);
            elems.Add(SequenceNumber);
            // Sent as its number, e.g. StartSession is written as 3.
            elems.Add((int)Op);
        }
        #endregion
    }
}
