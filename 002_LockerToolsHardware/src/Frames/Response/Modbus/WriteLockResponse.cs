/*
 * Decodes a write-lock reply, keeping the byte array and copying address bytes 3 and 4 and
 * frame-type byte 5.
 */
using Locker.Tools.Hardware.Frames.Request.Modbus;

namespace Locker.Tools.Hardware.Frames.Response.Modbus
{
    public class WriteLockResponse : ResponseFrame
    {
        byte[] split;
        public WriteLockResponse(byte[] split)
        {
            this.split = split;
            FirstLevelAddress = split[3];
            SecondLevelAddress = split[4];
            TOF = (LockerTypeOfFrame)split[5];
        }
    }
}
