/*
 * Maps one cell of a JSON locker layout, giving how many columns it spans and how it is shown.
 */
using Newtonsoft.Json;

namespace Locker.Tools.Models
{
    public class LockerSpec
    {
        [JsonProperty("colSpan")]
        public long colSpan { get; set; }

        [JsonProperty("number")]
        public string number {  get; set; }
        [JsonProperty("color")]
        public string color { get; set; }
        [JsonProperty("isController")]
        public bool isController { get; set; }
        /// <summary>
        /// Stays false when the JSON leaves this field out.
        /// </summary>
        [JsonProperty("empty")]
        public bool empty { get; set; } = false;
    }
}
