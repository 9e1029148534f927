/*
 * Builds a read request for the presence sensor at the given index. The frame holds the header,
 * the first- and second-level addresses, the code 0x60 and the index. A checksum over those seven
 * bytes follows, low byte first. The frame is built inside the constructor through SetElements, so
 * Payload and elems are filled once construction finishes.
 */
using System;
using static Locker.Tools.Hardware.Frames.Request.SmartLockerProtocolFrame;

namespace Locker.Tools.Hardware.Frames.Request.Modbus
{
    public class ReadPresenceSensorRequest : SmartLockerProtocolFrame
    {
        public byte FirstLevelAddress { get; set; }
        public byte SecondLevelAddress { get; set; }
        public LockerTypeOfFrame TOF { get; set; }
        public byte Index { get; set; }

        public ReadPresenceSensorRequest(byte firstLevelAddress, byte secondLevelAddress, byte index)
        {
            FirstLevelAddress = firstLevelAddress;
            SecondLevelAddress = secondLevelAddress;
            TOF = LockerTypeOfFrame.ReadPresenceSensor;
            Index = index;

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
            PayloadBytes.Add(Index);

            // ToArray hands CRCCalculate a copy of the list, so the two checksum bytes added next
            // are not part of the checksum.
            UInt16 CRC = CRCCalculate(PayloadBytes.ToArray());

            PayloadBytes.Add((Byte)(CRC & 0xFF));
            PayloadBytes.Add((Byte)((CRC >> 8) & 0xFF));

            Payload = ByteArrayToString(PayloadBytes.ToArray());
            elems.Add(Payload);
        }
    }
}
