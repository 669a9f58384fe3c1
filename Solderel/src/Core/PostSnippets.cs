/*
 * Holds the preview of a link shared in a post: its domain, title, url, type, image url and
 * description, each read from its own JSON key. PostsId has no key mapping and carries the owning
 * post's id when set in code.
 */
using System;
using Newtonsoft.Json;

namespace Solderel.Core
{
	public class PostSnippets
	{
		public string PostsId { get; set; }

        [JsonProperty(PropertyName = "domain")]
        public string Domain { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "url")]
        public string Url { get; set; }

        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "imgUrl")]
        public string ImgUrl { get; set; }

        [JsonProperty(PropertyName = "desc")]
        public string Desc { get; set; }
    }
}
