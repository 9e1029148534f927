/*
 * Builds the hardware version request: first-level address, 100 and 0, then first-level address,
 * second-level address and the frame type byte, followed by a two-byte checksum. The constructor
 * sets the fixed frame type and builds the whole frame at once through SetElements.
 */
using System;
using static Locker.Tools.Hardware.Frames.Request.SmartLockerProtocolFrame;

namespace Locker.Tools.Hardware.Frames.Request.Modbus
{
    public class GetHardwareVersionRequest : SmartLockerProtocolFrame
    {
        public byte FirstLevelAddress { get; set; }
        public byte SecondLevelAddress { get; set; }
        public LockerTypeOfFrame TOF { get; set; }
        public GetHardwareVersionRequest(byte firstLevelAddress, byte secondLevelAddress)
        {
            FirstLevelAddress = firstLevelAddress;
            SecondLevelAddress = secondLevelAddress;
            TOF = LockerTypeOfFrame.GetHardwareVersion;

            SetElements();
        }

        public void SetElements()
        {
            PayloadBytes.Add(FirstLevelAddress);
            PayloadBytes.Add(100);
            PayloadBytes.Add(0);

            // The first-level address appears twice, once in the leading header and again in the
            // body. Both copies come from the same property.
            PayloadBytes.Add(FirstLevelAddress);
            PayloadBytes.Add(SecondLevelAddress);
            PayloadBytes.Add((Byte)TOF);

            UInt16 CRC = CRCCalculate(PayloadBytes.ToArray());

            PayloadBytes.Add((Byte)(CRC & 0xFF));
            PayloadBytes.Add((Byte)((CRC >> 8) & 0xFF));

            Payload = ByteArrayToString(PayloadBytes.ToArray());
            elems.Add(Payload);
        }
    }
}
