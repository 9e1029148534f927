using System.Threading.Tasks;
using Locker.Tools.Hardware.Frames;
using Locker.Tools.Hardware.Frames.Request.Modbus;
using Locker.Tools.Hardware.Frames.Response.Modbus;

namespace Locker.Tools.Hardware.Model
{
    /// <summary>
    /// Lock description
    /// A cavity can have multiple locks
    /// </summary>
    public class Lock
    {
        
        //Modbus address of the board for the lock
        public string Address { get; set; }
        //Logical Channel for the look
        public int Channel { get; set; }

        /// <summary>
        /// Activate Lock - Unlock a locker
        /// </summary>
        /// <returns></returns>
        public async Task<WriteLockResponse> ActivateAsync()
        {
            //Split address
            var parts = Address.Split('-');
            //Create packet
            WriteLockRequest packet = new WriteLockRequest(byte.Parse(parts[0]), byte.Parse(parts[1]), (byte)Channel, LockType.UnlockTimeout, 100);
            //Set command
            SmartLockerProtocolFrameResponse response = await CommandProcessor.Instance.SendFrameAsync(packet).ConfigureAwait(false) as SmartLockerProtocolFrameResponse;
            // Address must be two byte values joined by '-'; a wrong format throws before anything
            // is sent.
            if (response?.Response == SerialFrame.ResponseType.OperationSucceed)
            {
                // The command unlocks with a timeout, passing the value 100 to the board.
                Locker.Tools.Tools.Debug.Log("Operation Succeeded");
                // Null if the inner frame is not a lock write reply.
                return response.ResponseFrame as WriteLockResponse;
            }
            Locker.Tools.Tools.Debug.Error("Operation Failed");
            // Null covers timeout, wrong reply type and device failure alike.
            return null;
        }

        /// <summary>
        /// Check if Doors closed or open. Useful before of after unlocking a door
        /// </summary>
        /// <returns></returns>
        public async Task<ReadDoorResponse> ReadDoorAsync()
        {
            //Split address
            var parts = Address.Split('-');
            //Create packet
            ReadDoorRequest packet = new ReadDoorRequest(byte.Parse(parts[0]), byte.Parse(parts[1]), (byte)Channel);
            //Set command
            SmartLockerProtocolFrameResponse response = await CommandProcessor.Instance.SendFrameAsync(packet).ConfigureAwait(false) as SmartLockerProtocolFrameResponse;
            // Failure and timeout both yield null, so callers cannot tell door state from no
            // answer.
            if (response?.Response == SerialFrame.ResponseType.OperationSucceed)
            {
                Locker.Tools.Tools.Debug.Log("Operation Succeeded");
                // Null if the inner frame is not a door read reply.
                return response.ResponseFrame as ReadDoorResponse;
            }
            Locker.Tools.Tools.Debug.Error("Operation Failed");
            // Null covers timeout, wrong reply type and device failure alike.
            return null;
        }
    }
}
