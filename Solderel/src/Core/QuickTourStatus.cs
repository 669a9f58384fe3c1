/*
 * Holds four true/false flags, read from the JSON keys "demo", "post", "ptc" and "vr".
 */
using Newtonsoft.Json;
using SQLite;

namespace Solderel.Core
{
    public class QuickTourStatus
    {
        [JsonProperty(PropertyName = "demo")]
        public bool Demo { get; set; }
        [JsonProperty(PropertyName = "post")]
        public bool Post { get; set; }
        [JsonProperty(PropertyName = "ptc")]
        public bool PTC { get; set; }
        [JsonProperty(PropertyName = "vr")]
        public bool VR { get; set; }
    }
}
