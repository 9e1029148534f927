/*
 * Decodes a presence-sensor reply by reading addresses from bytes 3 and 4 and the frame type from
 * byte 5. Status is true only when byte 6 is 1.
 */
using Locker.Tools.Hardware.Frames.Request.Modbus;

namespace Locker.Tools.Hardware.Frames.Response.Modbus
{
    public class ReadPresenceSensorResponse : ResponseFrame
    {
        public bool Status { get; set; }
        public ReadPresenceSensorResponse(byte[] split)
        {
            FirstLevelAddress = split[3];
            SecondLevelAddress = split[4];
            TOF = (LockerTypeOfFrame)split[5];
            this.Status = split[6] == 1;
        }
    }
}
