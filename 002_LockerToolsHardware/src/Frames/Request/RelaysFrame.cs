/*
 * Builds an outgoing relays command. Each constructor stores device, relay, function and an
 * optional parameter, then SetElements appends them after the version and sequence number set by
 * the base constructor. GetFrame later joins these elements with commas between '$' and '#'.
 */
using System;

namespace Locker.Tools.Hardware.Frames.Request
{
    /// <summary>
    /// Relays Frame.
    /// <br></br>
    /// <b>Format: </b>
    /// <br></br>
    /// <i>$&#60;CommandProcessor Version&#62;,&#60;Type of Frame&#62;,&#60;Sequence Number&#62;,&#60;DevId&#62;,&#60;RelayId&#62;,&#60;Func&#62;,&#60;Param&#62;#</i>
    /// </summary>
    public class RelaysFrame : SerialFrame
    {
        #region Properties
        /// <summary>
        /// DevId.
        /// </summary>
        private int DevID { get; set; }
        /// <summary>
        /// RelayId.
        /// </summary>
        private int RelayID { get; set; }
        /// <summary>
        /// Func.
        /// </summary>
        private int Func { get; set; }
        /// <summary>
        /// Param.
        /// </summary>
        private int Param { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// SetElements must run after the four values are assigned, because it copies them into the
        /// element list at that moment.
        /// </summary>
        public RelaysFrame(int devId, int relayId, int func, int param)
        {
            TypeOfFrame = FrameType.Relays;
            DevID = devId;
            RelayID = relayId;
            Func = func;
            Param = param;
            SetElements();
        }

        /// <summary>
        /// Uses -1 to mean no parameter, so the frame ends at Func. For example, RelaysFrame(2, 1,
        /// 3) with sequence number 5 yields $0,16,5,2,1,3#.
        /// </summary>
        public RelaysFrame(int devId, int relayId, int func)
        {
            TypeOfFrame = FrameType.Relays;
            DevID = devId;
            RelayID = relayId;
            Func = func;
            Param = -1;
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
            elems.Add(DevID);
            elems.Add(RelayID);
            elems.Add(Func);
            // A param of exactly -1 passed to the four-argument constructor is dropped the same
            // way, so -1 cannot be sent as a value.
            if(Param != -1)
            {
                elems.Add(Param);
            }
        }
        #endregion
    }
}
