using System.Threading.Tasks;
using Locker.Tools.Hardware.Frames;
using Locker.Tools.Hardware.Frames.Request.Modbus;
using Locker.Tools.Hardware.Frames.Response.Modbus;

namespace Locker.Tools.Hardware.Model
{
    /// <summary>
    /// Presence Sensor
    /// A Sensor NOT ALWAYRS is linked to a cavity
    /// </summary>
    public class PresenceSensor
    {
        //Modbus Address
        public string Address { get; set; }
        //Logical Channel
        public int Channel { get; set; }

        /// <summary>
        /// Check if Presence sensor has a box inside or not
        /// </summary>
        /// <returns></returns>
        public async Task<ReadPresenceSensorResponse> ReadSensorAsync()
        {
            //Split address
            var parts = Address.Split('-');
            //Create packet
            ReadPresenceSensorRequest packet = new ReadPresenceSensorRequest(byte.Parse(parts[0]), byte.Parse(parts[1]), (byte)Channel);
            //Set command
            SmartLockerProtocolFrameResponse response = await CommandProcessor.Instance.SendFrameAsync(packet).ConfigureAwait(false) as SmartLockerProtocolFrameResponse;
            // Address must be two byte values joined by '-'; Channel is cast to byte and wraps
            // above 255.
            if (response?.Response == SerialFrame.ResponseType.OperationSucceed)
            {
                Locker.Tools.Tools.Debug.Log("Operation Succeeded");
                // Null if the inner frame is not a presence reply.
                return response.ResponseFrame as ReadPresenceSensorResponse;
            }
            Locker.Tools.Tools.Debug.Error("Operation Failed");
            // Null means no reading, not an empty compartment.
            return null;
        }
    }
}
