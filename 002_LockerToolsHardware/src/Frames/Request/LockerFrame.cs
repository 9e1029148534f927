using System;

namespace Locker.Tools.Hardware.Frames.Request
{
    /// <summary>
    /// Locker Frame.
    /// <br></br>
    /// <b>Format: </b>
    /// <br></br>
    /// <i>$&#60;CommandProcessor Version&#62;,&#60;Type of Frame&#62;,&#60;Sequence Number&#62;,&#60;Address&#62;,&#60;Operation&#62;,&#60;Locker Register&#62;,&#60;Data&#62;,&#60;Extra&#62;#</i> 
    /// </summary>
    public class LockerFrame : SerialFrame
    {
        #region Types
        /// <summary>
        /// Numeric values are sent as the Operation field, Write as 0 and Read as 1.
        /// </summary>
        public enum LockerOp
        {
            Write = 0,
            Read = 1
        }
        #endregion

        #region Properites
        /// <summary>
        /// Operation.
        /// </summary>
        public LockerOp Op { get; set; }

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
        /// Locker Frame Constructor.
        /// <br></br>
        /// <b>Format: </b>
        /// <br></br>
        /// <i>$&#60;CommandProcessor Version&#62;,&#60;Type of Frame&#62;,&#60;Sequence Number&#62;,&#60;Address&#62;,&#60;Operation&#62;,&#60;Locker Register&#62;,&#60;Data&#62;,&#60;Extra&#62;#</i> 
        /// </summary>
        /// <param name="addr">Address.</param>
        /// <param name="op">Operation. <see cref="LockerOp"/></param>
        /// <param name="reg">Register. <see cref="LockerReg"/></param>
        /// <param name="data">Value.</param>
        /// <param name="extra">Extra Value.</param>
        public LockerFrame(int addr, LockerOp op, int reg, int data, int extra = -1)
        {
            this.Op = op;
            this.Address = addr;
            this.Registry = reg;
            this.Value = data;
            this.ExtraValue = extra;
            // Set before SetElements, which stores the value at the time of adding.
            this.TypeOfFrame = FrameType.Locker;
            SetElements();
        }
        #endregion

        #region Methods
        /// <summary>
        /// Adds the needed properties to the list.
        /// </summary>
        private void SetElements()
        {
            //$<CommandProcessor Version>,<Type of Frame>,<Sequence Number>,<Address>,<Operation>,<Locker
            //Register>,<Data>,<Extra>#
            elems.Add(CommandProcessorVersion);
            elems.Add((int)TypeOfFrame);
            elems.Add(SequenceNumber);
            elems.Add(Address);
            // Operation comes before the register here, unlike Get and Set frames.
            elems.Add((int)Op);
            elems.Add(Registry);
            elems.Add(Value);
            // Only exactly -1 is omitted; other negative extras are still sent.
            if (ExtraValue != -1)
            {
                elems.Add(ExtraValue);
            }
        }
        #endregion
    }
}
