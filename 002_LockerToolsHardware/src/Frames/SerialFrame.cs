using Locker.Tools.Hardware.Frames.Response;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace Locker.Tools.Hardware.Frames
{
    /// <summary>
    /// Base for every request and response; requests list their wire fields in elems, which
    /// GetFrame joins between '$' and '#'.
    /// </summary>
    public class SerialFrame
    {
        #region Enums
        /// <summary>
        /// Type of Frame from CommandProcessor.
        /// </summary>
        public enum FrameType
        {
            /// <summary>
            /// Type of Frame: Command Processor
            /// </summary>
            CommandProcessor = 0,

            /// <summary>
            /// Type of Frame: Set
            /// </summary>
            Set = 1,

            /// <summary>
            /// Type of Frame: Get
            /// </summary>
            Get = 2,

            /// <summary>
            /// Type of Frame: Board Info
            /// </summary>
            BoardInfo = 4,

            /// <summary>
            /// Type of Frame: System
            /// </summary>
            System = 5,

            /// <summary>
            /// Type of Frame: Buzzer
            /// </summary>
            Buzzer = 7,

            /// <summary>
            /// Type of Frame: Locker
            /// </summary>
            Locker = 10,

            /// <summary>
            /// Type of Frame: RS485
            /// </summary>
            RS485 = 11,

            /// <summary>
            /// Type of Frame: RS232
            /// </summary>
            RS232 = 15,

            /// <summary>
            /// Type of Frame: Relays
            /// </summary>
            Relays = 16,

            /// <summary>
            /// Type of Frame: Buttons
            /// </summary>
            Buttons = 17,

            /// <summary>
            /// Type of Frame: Dip-switches
            /// </summary>
            DipSwitches = 19,

            /// <summary>
            /// Type of Frame: Smart Locker Protocol
            /// </summary>
            SmartLockerProtocol = 20,

            /// <summary>
            /// Type of Frame: Smart Locker Cached Protocol
            /// </summary>
            SmartLockerCached = 21,

            /// <summary>
            /// Type of Frame: Async Event Hex (Outside)
            /// </summary>
            AsyncEventHex = 99,

            /// <summary>
            /// Type of Frame: Async Event
            /// </summary>
            AsyncEvent = 100
        }

        /// <summary>
        /// Response to Frame.
        /// </summary>
        public enum ResponseType
        {
            /// <summary>
            /// Response: Operation Succeed
            /// </summary>
            OperationSucceed = 0,
            /// <summary>
            /// Response: Login Success
            /// </summary>
            LoginSuccess = 2,

            /// <summary>
            /// Response: Login Fail
            /// </summary>
            LoginFail = 3,

            /// <summary>
            /// Response: Not Authorized
            /// </summary>
            NotAuth = 13,

            /// <summary>
            /// Response: Command Error
            /// </summary>
            CommandError = 0xF1,

            /// <summary>
            /// Response: Command Busy
            /// </summary>
            CommandBusy = 0xF0,

            /// <summary>
            /// Response: Operation Time Out
            /// </summary>
            Timeout = 0xFF0,
        }
        #endregion

        #region Properties
        /// <summary>
        /// SN Property.
        /// </summary>
        private static int SN { get; set; }

        /// <summary>
        /// Get the new SN of the Frames.
        /// </summary>
        /// <returns>New SN.</returns>
        public static int GetSN()
        {
            // Post-increment: the first call returns 0. SN is static and not synchronized, so
            // concurrent callers can get duplicates.
            int toReturn = SN++;

            //Module of the SN
            toReturn %= 0x10000;

            // Range is 0..65535; e.g. a counter of 65537 yields 1.
            return toReturn;
        }

        /// <summary>
        /// COP Version Property.
        /// </summary>
        public int CommandProcessorVersion { get; set; }

        /// <summary>
        /// Type of Frame Property. <see cref="FrameType"/>
        /// </summary>
        public FrameType TypeOfFrame { get; set; }

        /// <summary>
        /// Sequence Number Property.
        /// </summary>
        public int SequenceNumber { get; set; }

        /// <summary>
        /// Args Property.
        /// </summary>
        public SerialArgsCollection Args { get; set; }

        /// <summary>
        /// List of Properties.
        /// </summary>
        internal List<Object> elems = new();
        #endregion

        #region Constructors
        /// <summary>
        /// Serial Frame Constructor.
        /// </summary>
        /// <param name="splitted">Split Frame.</param>
        public SerialFrame(string[] splitted)
        {
            if (splitted != null && splitted.Length >= 3)
            {
                // Fields 0-2 must all be integers; any bad one throws before Args is built.
                CommandProcessorVersion = int.Parse(splitted[0], NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat);
                // The cast accepts codes that have no FrameType member.
                TypeOfFrame = (FrameType)int.Parse(splitted[1], NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat);
                SequenceNumber = int.Parse(splitted[2], NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat);
                // Args is left null for fewer than three fields, and SetElements then adds
                // nothing.
                Args = new SerialArgsCollection(splitted);
            }
            // Runs for parsed frames too, so a response's elems mirrors its Args.
            SetElements();
        }

        /// <summary>
        /// Serial Frame Constructor.
        /// </summary>
        public SerialFrame()
        {
            // Each request built this way consumes one sequence number.
            SequenceNumber = SerialFrame.GetSN();
            CommandProcessorVersion = 0;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Get All Properties.
        /// </summary>
        private void SetElements()
        {
            // Frames with fewer than three fields keep an empty elems list.
            if (Args == null) return;

            foreach (Object item in Args)
            {
                elems.Add(item);
            }
        }

        /// <summary>
        /// Convert String of Hexadecimal Numbers to Responses.
        /// <see cref="ConvertFrame"/>
        /// </summary>
        /// <param name="hexString">Hexadecimal String.</param>
        /// <returns>Decoded Response.</returns>
        public static string ConvertHex(String hexString)
        {
            try
            {
                string ascii = string.Empty;

                // Reads two hex digits per character; an odd length makes Substring throw, which
                // the catch turns into an empty result.
                for (int i = 0; i < hexString.Length; i += 2)
                {
                    String hs = hexString.Substring(i, 2);
                    // e.g. "41" becomes 0x41, appended as the character 'A'.
                    uint decval = System.Convert.ToUInt32(hs, 16);
                    char character = System.Convert.ToChar(decval);
                    ascii += character;

                }

                return ascii;
            }
            catch (Exception ex) { Console.WriteLine(ex.Message); }

            // Any parse failure yields an empty string, not null, after logging the message.
            return string.Empty;
        }

        /// <summary>
        /// Convert String Frame to <see cref="SerialFrame"/>!
        /// </summary>
        /// <param name="args">Frame from Serial.</param>
        /// <returns>Converted Response.</returns>
        public static SerialFrame ConvertFrame(string[] args)
        {
            // Null in, null out; fewer than five elements throws IndexOutOfRangeException.
            if (args == null)
                return null;

            string[] newArgs = new string[args.Length];
            newArgs[0] = args[0];
            // Fields 1 and 3 swap: the event code becomes the frame type and field 3 becomes "0".
            newArgs[1] = args[3];
            newArgs[2] = args[2];
            newArgs[3] = "0";
            // RS232 events, or events whose field 4 is at most two characters, are hex-decoded
            // from field 4 on; others keep field 4 raw and leave later slots null.
            if (newArgs[1].Trim().Equals(((int)FrameType.RS232).ToString().Trim()) || args[4].Length <= 2)
            {
                for (int i = 4; i < args.Length; i++)
                {
                    newArgs[i] = SerialFrame.ConvertHex(args[i]);
                }
            }
            else
            {
                newArgs[4] = args[4];
            }

            // Dispatches on the swapped-in event code.
            return SerialFrame.GetExtendedFrame(newArgs);
        }

        /// <summary>
        /// Get Extended Frame of Serial Frame from Splitted Frame.
        /// </summary>
        /// <param name="args">Array of Strings from Frame.</param>
        /// <returns>Converted Serial Frame with correct Type of Frame.</returns>
        public static SerialFrame GetExtendedFrame(string[] args)
        {
            // Fewer than two fields returns null; a non-numeric field 1 throws.
            if (args == null || args.Length < 2) return null;

            FrameType frameType = (FrameType)int.Parse(args[1], NumberStyles.Integer, CultureInfo.InvariantCulture.NumberFormat);

            switch (frameType)
            {
                case FrameType.CommandProcessor:
                    return new CommandProcessorFrameResponse(args);
                case FrameType.Set:
                    return new SetFrameResponse(args);
                case FrameType.Get:
                    return new GetFrameResponse(args);
                case FrameType.BoardInfo:
                    return new BoardInfoFrameResponse(args);
                case FrameType.System:
                    return new SystemFrameResponse(args);
                case FrameType.Buzzer:
                    return new BuzzerFrameResponse(args);
                case FrameType.Locker:
                    return new LockerFrameResponse(args);
                case FrameType.RS485:
                    return new RS485FrameResponse(args);
                case FrameType.RS232:
                    return new RS232FrameResponse(args);
                case FrameType.Relays:
                    return new RelaysFrameResponse(args);
                case FrameType.Buttons:
                    return new ButtonsFrameResponse(args);
                case FrameType.DipSwitches:
                    return new DipSwitchesFrameResponse(args);
                case FrameType.SmartLockerProtocol:
                    return new SmartLockerProtocolFrameResponse(args);
                case FrameType.SmartLockerCached:
                    return new SmartLockerCachedFrameResponse(args);
                case FrameType.AsyncEventHex:
                    return new AsyncEventHexFrameResponse(args);
                case FrameType.AsyncEvent:
                    return new AsyncEventFrameResponse(args);
                default:
                    // Unknown codes fall back to a plain SerialFrame with only the common fields.
                    return new SerialFrame(args);
            }
        }

        /// <summary>
        /// List the Properties of the Frame with their Values.
        /// </summary>
        /// <returns>&#60;Name&#62;=&#60;Value&#62; pairs separated by spaces.</returns>
        public override string ToString()
        {
            Type t = this.GetType();
            // Public properties only, so private request fields such as Address never appear.
            PropertyInfo[] propertyInfos = t.GetProperties();
            StringBuilder stringBuilder = new StringBuilder();
            foreach (var property in propertyInfos)
                stringBuilder.AppendFormat("{0}={1} ", property.Name, property.GetValue(this));
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Get the Frame on the Correct Format.
        /// </summary>
        /// <returns>$&#60;COPVersion&#62;,&#60;FrameType&#62;,&#60;SN&#62;,...#</returns>
        public string GetFrame()
        {
            StringBuilder toReturn = new();

            toReturn.Append("$");
            // Each element is written with its ToString, so an enum added without a cast would
            // print its name.
            foreach (object element in elems)
            {
                toReturn.Append(element);
                toReturn.Append(",");
            }
            // Always true after '$'; this strips the trailing comma, or the '$' itself when elems
            // is empty, giving "#".
            if(toReturn.Length > 0)
                toReturn.Remove(toReturn.Length - 1, 1);
            toReturn.Append("#");

            return toReturn.ToString();
        }
        #endregion
    }
}
