using Locker.Tools.Hardware.Frames.Response;
using System;

namespace Locker.Tools.Hardware.Frames.Request
{
    /// <summary>
    /// Locker Frame Get.
    /// Format:
    /// &#60;CommandProcessor&#62;,&#60;Type of Frame&#62;,&#60;Sequence Number&#62;,&#60;Address&#62;,&#60;Locker Register&#62;,&#60;Data&#62;
    /// </summary>
    public class GetFrame : SerialFrame
    {
        #region Types
        /// <summary>
        /// Get Register.
        /// </summary>
        public enum GetReg
        {
            /// <summary>
            /// These numbers are the register codes sent as the Registry field.
            /// </summary>
            Version = 8,
            LockerNumber = 9,
            Lockers = 10,
            SerialNumber = 11,
        }

        /// <summary>
        /// Locker Register Properties.
        /// </summary>
        public enum LockerReg
        {
            /// <summary>
            /// Register codes as sent on the wire; values 5-7 have no member.
            /// </summary>
            GreenLed = 0,
            RedLed = 1,
            Lock = 2,
            Reed = 3,
            LockTimeout = 4,
            FWVersion = 8,
            BlueLed = 9,
            LockAuto = 10,
            Temperature = 11,
            Rescan = 12,
            RegTest = 153,
        }
        #endregion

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
        /// Locker Frame Get Constructor.
        /// </summary>
        /// <param name="addr">Unit Address.</param>
        /// <param name="reg">Register. <see cref="LockerReg"/></param>
        /// <param name="value">Value.</param>
        public GetFrame(int addr, int reg, int value, int extraValue = -1)
        {
            // All fields are assigned before SetElements, which copies their current values into
            // elems.
            TypeOfFrame = FrameType.Get;
            Address = addr;
            Registry = reg;
            Value = value;
            // Any negative value omits the trailing field.
            ExtraValue = extraValue;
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
            // Only 0 and above are sent, so -1 and every other negative value are dropped.
            if(ExtraValue > -1) elems.Add(ExtraValue);
        }
        #endregion
    }
}
