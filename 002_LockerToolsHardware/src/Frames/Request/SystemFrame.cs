using System;
using static Locker.Tools.Hardware.Frames.SerialFrame;

namespace Locker.Tools.Hardware.Frames.Request
{
    /// <summary>
    /// System Request Frame.
    /// <br></br>
    /// <b>Format: </b>
    /// <br></br>
    /// <i>$&#60;CommandProcessor Version&#62;,&#60;Type of Frame&#62;,&#60;Sequence Number&#62;,&#60;OP&#62;,&#60;Extra&#62;#</i>
    /// </summary>
    public class SystemFrame : SerialFrame
    {
        #region Properties
        /// <summary>
        /// Op Code.
        /// </summary>
        public int Op { get; set; }
        /// <summary>
        /// -1 means not sent; only 0 and above are added to the frame.
        /// </summary>
        public int Time { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// System Frame Constructor.
        /// </summary>
        public SystemFrame(int op)
        {
            TypeOfFrame = FrameType.System;
            Op = op;
            // Same result as calling the second constructor without a time.
            Time = -1;
            SetElements();
        }

        /// <summary>
        /// With one argument, overload resolution picks the constructor above, so the default here
        /// matters only for callers that name the parameter.
        /// </summary>
        public SystemFrame(int op, int time = -1)
        {
            TypeOfFrame = FrameType.System;
            Op = op;
            Time = time;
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
            elems.Add(Op);
            // Negative times are never sent.
            if(Time>-1) elems.Add(Time);
        }
        #endregion
    }
}
