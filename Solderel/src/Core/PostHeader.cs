/*
 * Describes the person or entity shown at the head of a post; By extends it for authors who also
 * carry a member count and a signature. Gender is the only member with logic: its setter turns
 * null into an empty string.
 */
using System;
using Newtonsoft.Json;
using SQLite;

namespace Solderel.Core
{
    public class PostHeader
    {
        /// <summary>
        /// Backing field for Gender; it stays null until the setter runs, so a header read from
        /// JSON with no gender key still returns null.
        /// </summary>
        string gender;

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "displayTitle1")]
        public string DisplayTitle1 { get; set; }

        [JsonProperty(PropertyName = "displayTitle2")]
        public string DisplayTitle2 { get; set; }

        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "photo")]
        public string Photo { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "emailOrPhone")]
        public string EmailOrPhone { get; set; }

        [JsonProperty(PropertyName = "gender")]
        public string Gender
        {
            get { return gender; }
            // Example: "gender": null stores "", while "gender": "x" stores "x" unchanged.
            set
            {
                gender = value;
                if (gender == null)
                {
                    gender = string.Empty;
                }
            }
        }
    }

    public class By : PostHeader
    {
        /// <summary>
        /// Nullable, so a missing totalMemberCount stays null instead of reading as zero.
        /// </summary>
        [JsonProperty(PropertyName = "totalMemberCount")]
        public int? TotalMemberCount { get; set; }
      
        /// <summary>
        /// A nested object cannot be stored as a sqlite-net column, so the signature is excluded
        /// from storage and exists only on objects read from JSON.
        /// </summary>
        [SQLite.Ignore]
        [JsonProperty(PropertyName = "signature")]
        public CommentBySignature BySignature { get; set; }
    }
}
