using System.Threading.Tasks;
using Locker.Tools.Hardware.Frames;
using Locker.Tools.Hardware.Frames.Request.Modbus;
using Locker.Tools.Hardware.Frames.Response.Modbus;

namespace Locker.Tools.Hardware.Model
{
    /// <summary>
    /// Led Strip 
    /// A Led Strip has one or more Led Rings
    /// </summary>
    public class Light
    {
        /// <summary>
        /// Address for the modbus comunication
        /// </summary>
        public string Address { get; set; }
        
        /// <summary>
        /// Logical Channel where the Led Strip is connected
        /// </summary>
        public int Channel { get; set; }
        
        /// <summary>
        /// First Led Ring of the strip
        /// </summary>
        public int Start { get; set; }
        
        /// <summary>
        /// Last led ring of the strip
        /// </summary>
        public int End { get; set; }
        /// <summary>
        /// Red color
        /// </summary>
        public int Red { get; set; }
        
        /// <summary>
        /// Green Color
        /// </summary>
        public int Green { get; set; }
        
        /// <summary>
        /// Blue Color
        /// </summary>
        public int Blue { get; set; }

        /// <summary>
        /// Clear all Leds
        /// </summary>
        /// <returns></returns>
        public async Task<ClearLEDStripResponse> ClearAsync()
        {
            //Split address
            var parts = Address.Split('-');
            //Create packet
            ClearLEDStripRequest packet = new ClearLEDStripRequest(byte.Parse(parts[0]), byte.Parse(parts[1]), (byte)Channel);
            //Set command
            SmartLockerProtocolFrameResponse response = await CommandProcessor.Instance.SendFrameAsync(packet).ConfigureAwait(false) as SmartLockerProtocolFrameResponse;
            // A null from a timeout or from a reply of another type is treated as failure.
            if (response?.Response == SerialFrame.ResponseType.OperationSucceed)
            {
                // Address must be two byte values split by '-', such as "1-3"; anything else
                // throws before sending.
                Locker.Tools.Tools.Debug.Log("Operation Succeeded");
                // This can still be null if the inner response is of another type.
                return response.ResponseFrame as ClearLEDStripResponse;
            }
            Locker.Tools.Tools.Debug.Error("Operation Failed");
            // Callers get null both on timeout and on a failed operation.
            return null;

        }
        
        /// <summary>
        /// Activate Led
        /// </summary>
        /// <returns></returns>
        public async Task<WriteLEDStripResponse> ActivateAsync()
        {
            //Split address
            var parts = Address.Split('-');
            //Create packet
            WriteLEDStripRequest packet = new WriteLEDStripRequest(byte.Parse(parts[0]), byte.Parse(parts[1]), (byte)Channel, (byte) Start, (byte)End, (byte)Red, (byte)Green, (byte)Blue);
            //Set command
            SmartLockerProtocolFrameResponse response = await CommandProcessor.Instance.SendFrameAsync(packet).ConfigureAwait(false) as SmartLockerProtocolFrameResponse;
            // Same as ClearAsync: null or a non-success response counts as failure.
            if (response?.Response == SerialFrame.ResponseType.OperationSucceed)
            {
                // Channel, Start, End and colour values are cast to byte, so values above 255 wrap
                // silently.
                Locker.Tools.Tools.Debug.Log("Operation Succeeded");
                // Null is returned if the inner frame is not a strip write reply.
                return response.ResponseFrame as WriteLEDStripResponse;
            }
            Locker.Tools.Tools.Debug.Error("Operation Failed");
            // Null covers timeout, wrong reply type and device failure alike.
            return null;
        }
    }
}
