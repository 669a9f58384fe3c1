/*
 * Holds the video and audio items of a post, each tied to its post through a PostsId that the JSON
 * keys do not fill. Members without an attribute bind by their own name, which Json.NET matches to
 * keys without regard to case, so a "commentcount" key fills Commentcount.
 */
using Newtonsoft.Json;

namespace Solderel.Core
{
    public class PostVideo
    {
        public string PostsId { get; set; }
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "coverUrl")]
        public string CoverUrl { get; set; }

        [JsonProperty(PropertyName = "videoUrl")]
        public string VideoUrl { get; set; }

        [JsonProperty(PropertyName = "coverId")]
        public string CoverId { get; set; }

        /// <summary>
        /// ShowTranslatedText below has no key of its own in the payload's naming and starts false,
        /// so the translated text is off until code sets it.
        /// </summary>
        public PostTranslated Translated { get; set; }

        public string Language { get; set; }

        public int Commentcount { get; set; }

        public string Dir { get; set; }

        public bool Like { get; set; }

        public int Likecount { get; set; }

        public string Caption { get; set; }

        public bool ShowTranslatedText { get; set; }

        [JsonProperty(PropertyName = "showTranslateLink")]
        public bool ShowTranslateLink { get; set; }
    }
    public class PostAudio
    {
        public string PostsId { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "dir")]
        public string Dir { get; set; }

        [JsonProperty(PropertyName = "showTranslateLink")]
        public bool ShowTranslateLink { get; set; }

        [JsonProperty(PropertyName = "language")]
        public string Language { get; set; }

        [JsonProperty(PropertyName = "audioUrl")]
        public string AudioUrl { get; set; }

        [JsonProperty(PropertyName = "duration")]
        public long AudioDuration { get; set; }
        /// <summary>
        /// Typed as object, so a caption of any JSON shape is accepted without conversion; code
        /// reading it must check its runtime type.
        /// </summary>
        public object caption { get; set; }
        public int likecount { get; set; }
        public int commentcount { get; set; }
    }
}
