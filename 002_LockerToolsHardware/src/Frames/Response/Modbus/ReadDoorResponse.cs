/*
 * Decodes a read-door reply from address bytes 3 and 4 and frame-type byte 5. Byte 6 sets Status,
 * which is true only when that byte equals 1 and false for any other value.
 */
using Locker.Tools.Hardware.Frames.Request.Modbus;

namespace Locker.Tools.Hardware.Frames.Response.Modbus
{
    public class ReadDoorResponse : ResponseFrame
    {
        byte[] split;
        public bool Status { get; set; }
        public ReadDoorResponse(byte[] split)
        {
            this.split = split;
            FirstLevelAddress = split[3];
            SecondLevelAddress = split[4];
            TOF = (LockerTypeOfFrame)split[5];
            this.Status = split[6] == 1;
        }
    }
}
