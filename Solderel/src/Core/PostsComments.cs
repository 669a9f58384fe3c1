/*
 * Models the comment summary shown with a post. CommentInfo carries counts and one DefaultComment,
 * which names its author through DefaultCommentBy; that author in turn holds a CommentBySignature,
 * the same type By uses for its signature. A comment may come with a translation and with flags
 * that decide whether the translate link and the pending-approval note appear.
 */
using System;
using Newtonsoft.Json;

namespace Solderel.Core
{
    public class CommentInfo
    {
        /// <summary>
        /// An int with no key mapping, separate from the string comment id in the payload; it stays
        /// 0 unless set in code.
        /// </summary>
        public int Id { get; set; }

        [JsonProperty(PropertyName = "recentCommentCount")]
        public int RecentCommentCount { get; set; }

        [JsonProperty(PropertyName = "otherCommentorsCount")]
        public int OtherCommentorsCount { get; set; }

        [JsonProperty(PropertyName = "defaultComment")]
        public DefaultComment DefaultComment { get; set; }
    }
    public class DefaultComment
    {
        /// <summary>
        /// The update time is read as a long while the creation time stays a string, so the two
        /// cannot be compared without converting one of them.
        /// </summary>
        [JsonProperty(PropertyName = "updateddatetime")]
        public long Updateddatetime { get; set; }

        [JsonProperty(PropertyName = "createddatetime")]
        public string Createddatetime { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string CommentId { get; set; }

        [JsonProperty(PropertyName = "by")]
        public DefaultCommentBy by { get; set; }

        [JsonProperty(PropertyName = "postId")]
        public string CommentPostId { get; set; }

        [JsonProperty(PropertyName = "translated")]
        public PostTranslated PostsCommentTranslated { get; set; }

        [JsonProperty(PropertyName = "showTranslateLink")]
        public bool ShowTranslateLink { get; set; }

        [JsonProperty(PropertyName = "showPendingApprovalMessage")]
        public bool ShowPendingApprovalMessage { get; set; }

        /// <summary>
        /// JsonIgnore keeps this switch out of JSON in both directions, so it is local state that
        /// starts false.
        /// </summary>
        [JsonIgnore]
        public bool ShowTranslatedText { get; set; }

    }
    public class DefaultCommentBy
    {
        /// <summary>
        /// Maps the "name" key to DisplayTitle1, unlike PostHeader, where "name" fills Name.
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string DisplayTitle1 { get; set; }

        [JsonProperty(PropertyName = "displayTitle2")]
        public string DisplayTitle2 { get; set; }

        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "photo")]
        public string Photo { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "signature")]
        public CommentBySignature BySignature { get; set; }
    }

    public class CommentBySignature
    {
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "photo")]
        public string Photo { get; set; }
    }
}
