using Locker.Tools.Hardware.Frames.Response;
using System;

namespace Locker.Tools.Hardware.Frames.Request
{
    /// <summary>
    /// Locker Frame Set.
    /// Format:
    /// &#60;CommandProcessor&#62;,&#60;Type of Frame&#62;,&#60;Sequence Number&#62;,&#60;Address&#62;,&#60;Locker Register&#62;,&#60;Data&#62;,&#60;Extra&#62;
    /// </summary>
    public class SetFrame : SerialFrame
    {
        #region Properties
        /// <summary>
        /// Address.
        /// </summary>
        private int Address { get; set; }

        /// <summary>
        /// Registry. <see cref="LockerReg"/>
        /// </summary>
        private int Registry { get; set; }

        /// <summary>
        /// Value.
        /// </summary>
        private int Value { get; set; }

        /// <summary>
        /// Extra Value.
        /// </summary>
        private int ExtraValue { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Locker Frame Set Constructor.
        /// </summary>
        /// <param name="addr">Unit Address.</param>
        /// <param name="reg">Register. <see cref="LockerReg"/></param>
        /// <param name="data">Value.</param>
        public SetFrame(int addr, int reg, int data, int extra = -1)
        {
            // All fields are assigned before SetElements, which copies their current values into
            // elems.
            TypeOfFrame = FrameType.Set;
            Address = addr;
            Registry = reg;
            Value = data;
            ExtraValue = extra;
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
            elems.Add(Address);
            elems.Add(Registry);
            elems.Add(Value);
            // Only 0 and above are sent, so every negative extra is dropped.
            if(ExtraValue > -1) elems.Add(ExtraValue);
        }
        #endregion
    }
}
