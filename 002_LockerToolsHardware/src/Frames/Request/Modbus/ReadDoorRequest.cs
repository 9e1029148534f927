/*
 * Builds a read-door request for one door index on the unit chosen by the two address bytes.
 * SetElements runs once from the constructor. It lays out the header, addresses, frame type and
 * index, then appends a checksum computed over those seven bytes. Finally it stores the string
 * form in Payload and elems.
 */
using System;
using static Locker.Tools.Hardware.Frames.Request.SmartLockerProtocolFrame;

namespace Locker.Tools.Hardware.Frames.Request.Modbus
{
    public class ReadDoorRequest : SmartLockerProtocolFrame
    {
        public byte FirstLevelAddress { get; set; }
        public byte SecondLevelAddress { get; set; }
        public LockerTypeOfFrame TOF { get; set; }
        public byte Index { get; set; }

        public ReadDoorRequest(byte firstLevelAddress, byte secondLevelAddress, byte index)
        {
            FirstLevelAddress = firstLevelAddress;
            SecondLevelAddress = secondLevelAddress;
            TOF = LockerTypeOfFrame.ReadDoor;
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

            UInt16 CRC = CRCCalculate(PayloadBytes.ToArray());

            // Masking with 0xFF keeps only the low eight bits before the cast. The shift by 8 then
            // supplies the high byte.
            PayloadBytes.Add((Byte)(CRC & 0xFF));
            PayloadBytes.Add((Byte)((CRC >> 8) & 0xFF));

            Payload = ByteArrayToString(PayloadBytes.ToArray());
            elems.Add(Payload);
        }
    }
}
