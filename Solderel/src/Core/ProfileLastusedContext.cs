/*
 * Records the context id and the main and sub tab names last in use for a profile.
 */
using Newtonsoft.Json;

namespace Solderel.Core
{
    public class ProfileLastusedContext
    {
        [JsonProperty(PropertyName = "contextId")]
        public string ContextId { get; set; }
        [JsonProperty(PropertyName = "mainTab")]
        public string MainTab { get; set; }
        [JsonProperty(PropertyName = "subTab")]
        public string SubTab { get; set; }
    }
}
