/*
 * Builds a lock command for one locker index. After the header, addresses and WriteLock frame type
 * come the index, the LockType code and a timeout byte. A checksum over those nine bytes follows.
 * SetElements lays out the whole frame once, from the constructor.
 */
using System;
using static Locker.Tools.Hardware.Frames.Request.SmartLockerProtocolFrame;

namespace Locker.Tools.Hardware.Frames.Request.Modbus
{
    public class WriteLockRequest : SmartLockerProtocolFrame
    {
        public byte FirstLevelAddress { get; set; }
        public byte SecondLevelAddress { get; set; }
        public LockerTypeOfFrame TOF { get; set; }
        public byte Index { get; set; }
        public LockType LockType { get; set; }
        public byte Timeout { get; set; }

        public WriteLockRequest(byte firstLevelAddress, byte secondLevelAddress, byte index, LockType lockType, byte timeout)
        {
            FirstLevelAddress = firstLevelAddress;
            SecondLevelAddress = secondLevelAddress;
            TOF = LockerTypeOfFrame.WriteLock;
            Index = index;
            LockType = lockType;
            Timeout = timeout;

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
            // The LockType value becomes one byte: Lock 0, Unlock 1, UnlockAutoLock 2 or
            // UnlockTimeout 3. The timeout byte follows for every LockType, whichever one is
            // chosen.
            PayloadBytes.Add((Byte)LockType);
            PayloadBytes.Add(Timeout);

            UInt16 CRC = CRCCalculate(PayloadBytes.ToArray());

            PayloadBytes.Add((Byte)(CRC & 0xFF));
            PayloadBytes.Add((Byte)((CRC >> 8) & 0xFF));

            Payload = ByteArrayToString(PayloadBytes.ToArray());
            elems.Add(Payload);
        }
    }
}
