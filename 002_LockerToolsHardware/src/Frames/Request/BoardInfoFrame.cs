using Locker.Tools.Hardware.Frames.Response;
using System;

namespace Locker.Tools.Hardware.Frames.Request
{
    /// <summary>
    /// Board Info Frame.
    /// <br></br>
    /// <b>Format: </b>
    /// <br></br>
    /// <i>$&#60;CommandProcessor Version&#62;,&#60;Type of Frame&#62;,&#60;Sequence Number&#62;,&#60;Op&#62;#</i>
    /// </summary>
    public class BoardInfoFrame : SerialFrame
    {
        #region Properties
        /// <summary>
        /// Op.
        /// </summary>
        public int Op { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Board Info Frame Constructor.
        /// </summary>
        public BoardInfoFrame(int op)
        {
            // The sequence number was already taken by the base constructor.
            TypeOfFrame = FrameType.BoardInfo;
            Op = op;
            // Order of adds is the wire order: version, type, sequence number, op.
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
        }
        #endregion
    }
}
