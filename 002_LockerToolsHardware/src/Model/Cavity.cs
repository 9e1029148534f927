using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Locker.Tools.Hardware.Frames.Response.Modbus;

namespace Locker.Tools.Hardware.Model
{
    /// <summary>
    /// Locker Cavity
    /// Is a static space in a locker
    /// Can be one or more physical units
    /// </summary>
    public class Cavity
    {
        /// <summary>
        /// Cavity Identifier
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Locks associated to the cavity
        /// </summary>
        public List<Lock> Locks { get; set; }
        
        /// <summary>
        /// Unlock Cavity
        /// </summary>
        /// <returns></returns>
        public async Task<List<WriteLockResponse>> OpenAsync()
        {
            // Locks are opened one after another, so each waits for the previous reply or timeout.
            List<WriteLockResponse> results = new();
            // A null Locks list throws here.
            foreach (var l in Locks)
            {
                // A failed lock adds null to the list instead of stopping the loop.
                results.Add(await l.ActivateAsync());
            }
            return results;
        }
        
        /// <summary>
        /// Verify if door is closed
        /// </summary>
        /// <returns></returns>
        public async Task<List<ReadDoorResponse>> GetDoorAsync()
        {
            // Same order as Locks, with null for each read that failed.
            List<ReadDoorResponse> results = new();
            foreach (var l in Locks)
            {
                // Reads run in sequence, so a full cavity costs one reply time per lock.
                results.Add(await l.ReadDoorAsync());
            }
            return results;
        }
    }
}
