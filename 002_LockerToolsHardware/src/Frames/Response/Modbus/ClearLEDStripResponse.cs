/*
 * Decodes a clear-LED-strip reply by copying address bytes 3 and 4 and frame-type byte 5 into the
 * base properties.
 */
using Locker.Tools.Hardware.Frames.Request.Modbus;

namespace Locker.Tools.Hardware.Frames.Response.Modbus
{
    public class ClearLEDStripResponse : ResponseFrame
    {
        public ClearLEDStripResponse(byte[] split)
        {
            FirstLevelAddress = split[3];
            SecondLevelAddress = split[4];
            TOF = (LockerTypeOfFrame)split[5];
        }
    }
}
