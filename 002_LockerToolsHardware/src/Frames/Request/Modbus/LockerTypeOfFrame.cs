/*
 * Lists the frame type codes that the request classes cast to one byte, and the LockType codes
 * that WriteLockRequest sends as one byte. Unknown, at 0x100, is the only frame type that does not
 * fit in a byte.
 */
namespace Locker.Tools.Hardware.Frames.Request.Modbus
{
    public enum LockerTypeOfFrame
    {
        AddressReset = 0x00,
        AddressBroadcast = 0x01,
        AddressDiscovery = 0x02,
        AddressReassignment = 0x03,
        GetHardwareVersion = 0x10,
        GetFirmwareVersion = 0x11,
        WriteLock = 0x20,
        WriteLED = 0x21,
        ReadDoor = 0x30,
        ReadTemperature = 0x31,
        ReadButton = 0x32,
        ClearLEDStrip = 0x50,
        WriteLEDStrip = 0x51,

        ReadPresenceSensor = 0x60,

        Unknown = 0x100
    }
}

namespace Locker.Tools.Hardware
{
    public enum LockType
    {
        Lock = 0x00,
        Unlock = 0x01,
        UnlockAutoLock = 0x02,
        UnlockTimeout = 0x03
    }
}
