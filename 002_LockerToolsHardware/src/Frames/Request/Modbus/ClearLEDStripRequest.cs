/*
 * Builds one request frame that clears an LED strip at a given index, ending with a two-byte
 * checksum. The constructor stores the addresses and index, then calls SetElements. SetElements
 * appends the bytes to the inherited PayloadBytes list, turns them into the inherited Payload
 * string and adds that string to elems.
 */
using System;
using static Locker.Tools.Hardware.Frames.Request.SmartLockerProtocolFrame;

namespace Locker.Tools.Hardware.Frames.Request.Modbus
{
    public class ClearLEDStripRequest : SmartLockerProtocolFrame
    {
        public byte FirstLevelAddress { get; set; }
        public byte SecondLevelAddress { get; set; }
        public LockerTypeOfFrame TOF { get; set; }
        public byte Index { get; set; }

        public ClearLEDStripRequest(byte firstLevelAddress, byte secondLevelAddress, byte index)
        {
            FirstLevelAddress = firstLevelAddress;
            SecondLevelAddress = secondLevelAddress;
            TOF = LockerTypeOfFrame.ClearLEDStrip;
            Index = index;

            // SetElements reads the properties, so it must run after they are assigned. Changing a
            // property afterwards leaves Payload as it was.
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

            // The checksum covers all seven bytes before it, including the leading three-byte
            // header.
            UInt16 CRC = CRCCalculate(PayloadBytes.ToArray());

            PayloadBytes.Add((Byte)(CRC & 0xFF));
            PayloadBytes.Add((Byte)((CRC >> 8) & 0xFF));

            Payload = ByteArrayToString(PayloadBytes.ToArray());
            elems.Add(Payload);
        }
    }
}
