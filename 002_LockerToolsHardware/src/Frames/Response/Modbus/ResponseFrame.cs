/*
 * Validates and decodes a binary smart-locker reply that arrives as hex text. ConvertFrame turns
 * the text into bytes and rejects anything under eight bytes or with a mismatched trailing CRC. It
 * then picks a subclass from the frame-type byte at offset 5. Unknown types still yield a plain
 * ResponseFrame carrying the addresses and type.
 */
using Locker.Tools.Hardware.Frames.Request;
using Locker.Tools.Hardware.Frames.Request.Modbus;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace Locker.Tools.Hardware.Frames.Response.Modbus
{
    public class ResponseFrame
    {
        #region Properties
        public byte FirstLevelAddress { get; set; }
        public byte SecondLevelAddress { get; set; }

        public LockerTypeOfFrame TOF { get; set; }
        #endregion

        #region Methods
        public static ResponseFrame ConvertFrame(string frame)
        {
            byte[] hexFrame = SmartLockerProtocolFrame.StringToByteArray(frame);

            // No Header. (Less than 8)
            if (hexFrame.Length < 8) return null;

            // The last two bytes hold the CRC with the low byte first, so a tail of 0x7E, 0x80
            // reads as 0x807E.
            ushort checksum = (ushort)((hexFrame[hexFrame.Length - 1] << 8) + hexFrame[hexFrame.Length - 2]);
            // The CRC covers every byte except those two, so a change anywhere in the body returns
            // null.
            ushort crc = SmartLockerProtocolFrame.CRCCalculate(hexFrame.Take(hexFrame.Length - 2).ToArray());

            // No Checksum Conferred.
            if (checksum != crc) return null;

            switch ((LockerTypeOfFrame)hexFrame[5])
            {
                case LockerTypeOfFrame.GetHardwareVersion:
                    return new GetHardwareResponse(hexFrame);
                case LockerTypeOfFrame.GetFirmwareVersion:
                    return new GetFirmwareResponse(hexFrame);
                case LockerTypeOfFrame.ReadDoor:
                    return new ReadDoorResponse(hexFrame);
                case LockerTypeOfFrame.WriteLock:
                    return new WriteLockResponse(hexFrame);
                case LockerTypeOfFrame.ReadPresenceSensor:
                    return new ReadPresenceSensorResponse(hexFrame);
                case LockerTypeOfFrame.ClearLEDStrip:
                    return new ClearLEDStripResponse(hexFrame);
                case LockerTypeOfFrame.WriteLEDStrip:
                    return new WriteLEDStripResponse(hexFrame);

            }

            // Frame types without their own class end up here instead of returning null.
            return new ResponseFrame()
            {
                FirstLevelAddress = hexFrame[3],
                SecondLevelAddress = hexFrame[4],
                TOF = (LockerTypeOfFrame)hexFrame[5],
            };
        }

        /// <summary>
        /// List the Properties of the Frame with their Values.
        /// </summary>
        /// <returns>&#60;Name&#62;=&#60;Value&#62; pairs separated by spaces.</returns>
        public override string ToString()
        {
            // Reflection lists every public property, including ones a subclass adds such as
            // Status.
            Type t = this.GetType();
            PropertyInfo[] propertyInfos = t.GetProperties();
            StringBuilder stringBuilder = new StringBuilder();
            foreach (var property in propertyInfos)
                stringBuilder.AppendFormat("{0}={1} ", property.Name, property.GetValue(this));
            return stringBuilder.ToString();
        }
        #endregion
    }
}
