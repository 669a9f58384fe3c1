/*
 * Describes one document attached to a post, with url, type, name and id read from their JSON
 * keys; PostsId has no renaming attribute, so it holds the owning post's id when set in code.
 */
using System;
using Newtonsoft.Json;

namespace Solderel.Core
{
    public class PostDocuments
    {
        public string PostsId { get; set; }
        [JsonProperty(PropertyName = "url")]
        public string Url { get; set; }

        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }
    }
}
