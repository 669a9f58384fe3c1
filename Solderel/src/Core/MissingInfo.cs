/*
 * Describes one missing item by its property name, a name for display and a type string.
 */
using System;
using Newtonsoft.Json;

namespace Solderel.Core
{
    public class MissingInfo
    {
        [JsonProperty(PropertyName = "propertyName")]
        public string PropertyName { get; set; }
        [JsonProperty(PropertyName = "displayName")]
        public string DisplayName { get; set; }
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }
    }
}
