/*
 * Decodes a write-LED-strip reply, keeping the byte array and copying address bytes 3 and 4 and
 * frame-type byte 5.
 */
using Locker.Tools.Hardware.Frames.Request.Modbus;

namespace Locker.Tools.Hardware.Frames.Response.Modbus
{
    public class WriteLEDStripResponse : ResponseFrame
    {
        byte[] split;
        public WriteLEDStripResponse(byte[] split)
        {
            this.split = split;
            FirstLevelAddress = split[3];
            SecondLevelAddress = split[4];
            TOF = (LockerTypeOfFrame)split[5];
        }
    }
}
