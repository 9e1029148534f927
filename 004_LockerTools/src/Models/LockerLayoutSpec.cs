/*
 * Holds a locker layout read from JSON as rows, each row an array of locker cells.
 */
using Newtonsoft.Json;

namespace Locker.Tools.Models
{
    public class LockerLayoutSpec
    {
        [JsonProperty("lockerSpec")]
        public LockerSpec[][] lockerSpec { get; set; }
    }
}
