/*
 * Builds the request frame that asks the addressed unit for its firmware version. The frame holds
 * a three-byte header, both address levels and the frame type, with no index byte, followed by a
 * checksum. The constructor fixes the frame type and calls SetElements, which fills the inherited
 * PayloadBytes, Payload and elems.
 */
using System;
using static Locker.Tools.Hardware.Frames.Request.SmartLockerProtocolFrame;

namespace Locker.Tools.Hardware.Frames.Request.Modbus
{
    public class GetFirmwareVersionRequest : SmartLockerProtocolFrame
    {
        public byte FirstLevelAddress { get; set; }
        public byte SecondLevelAddress { get; set; }
        public LockerTypeOfFrame TOF { get; set; }
        public GetFirmwareVersionRequest(byte firstLevelAddress, byte secondLevelAddress)
        {
            FirstLevelAddress = firstLevelAddress;
            SecondLevelAddress = secondLevelAddress;
            TOF = LockerTypeOfFrame.GetFirmwareVersion;

            SetElements();
        }

        public void SetElements()
        {
            PayloadBytes.Add(FirstLevelAddress);
            PayloadBytes.Add(100);
            PayloadBytes.Add(0);

            PayloadBytes.Add(FirstLevelAddress);
            PayloadBytes.Add(SecondLevelAddress);
            PayloadBytes.Add((Byte)TOF);

            UInt16 CRC = CRCCalculate(PayloadBytes.ToArray());

            // The checksum goes in low byte first: a value of 0x1234 appends 0x34, then 0x12.
            PayloadBytes.Add((Byte)(CRC & 0xFF));
            PayloadBytes.Add((Byte)((CRC >> 8) & 0xFF));

            Payload = ByteArrayToString(PayloadBytes.ToArray());
            elems.Add(Payload);
        }
    }
}
