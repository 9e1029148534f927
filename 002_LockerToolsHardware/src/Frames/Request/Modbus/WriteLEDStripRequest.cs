/*
 * Builds a request that sets a span of an LED strip to one colour. After the header, addresses,
 * frame type and strip index come the start and end positions, then the red, green and blue bytes.
 * A checksum over those twelve bytes follows. Start and End have only getters, so they stay fixed
 * after construction.
 */
using System;
using static Locker.Tools.Hardware.Frames.Request.SmartLockerProtocolFrame;

namespace Locker.Tools.Hardware.Frames.Request.Modbus
{
    public class WriteLEDStripRequest : SmartLockerProtocolFrame
    {
        public byte FirstLevelAddress { get; set; }
        public byte SecondLevelAddress { get; set; }
        public LockerTypeOfFrame TOF { get; set; }
        public byte Index { get; set; }
        public byte Start { get; }
        public byte End { get; }
        public byte Red { get; set; }
        public byte Green { get; set; }
        public byte Blue { get; set; }

        public WriteLEDStripRequest(byte firstLevelAddress, byte secondLevelAddress, byte index, byte start, byte end, byte r, byte g, byte b)
        {
            FirstLevelAddress = firstLevelAddress;
            SecondLevelAddress = secondLevelAddress;
            TOF = LockerTypeOfFrame.WriteLEDStrip;
            Index = index;
            Start = start;
            End = end;
            Red = r;
            Green = g;
            Blue = b;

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
            // Start comes before End, and Red, Green and Blue follow in that order. For index 2,
            // range 0 to 9 and pure red, the body after the frame type reads 2, 0, 9, 255, 0, 0.
            PayloadBytes.Add(Start);
            PayloadBytes.Add(End);
            PayloadBytes.Add(Red);
            PayloadBytes.Add(Green);
            PayloadBytes.Add(Blue);

            UInt16 CRC = CRCCalculate(PayloadBytes.ToArray());

            PayloadBytes.Add((Byte)(CRC & 0xFF));
            PayloadBytes.Add((Byte)((CRC >> 8) & 0xFF));

            Payload = ByteArrayToString(PayloadBytes.ToArray());
            elems.Add(Payload);
        }
    }
}
