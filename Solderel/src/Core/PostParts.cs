using System.Collections.Generic;
using Newtonsoft.Json;

namespace Solderel.Core
{
    /// <summary>
    /// Parts of a feed post that Posts maps from the server JSON. Those carrying PostsId get it
    /// stamped by the Posts setters, so each part can be tied to its post.
    /// </summary>
    public class PostTranslated
    {
        public string PostsId { get; set; }
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("message")]
        public string Message { get; set; }
    }

    public class PostData
    {
    }

    public class PostActions
    {
    }

    public class PostRecipients
    {
    }

    public class PostCollaborators
    {
    }

    public class RecommendedJoinedMembers
    {
        public string PostsId { get; set; }
    }

    public class ContextGroup
    {
        public string PostsId { get; set; }
    }

    public class NotificationCommands
    {
    }

    public class LikeInfo
    {
    }

    /// <summary>
    /// Who flagged a post and how often; Profile is the first flagger.
    /// </summary>
    public class FlagInfo
    {
        [JsonProperty("count")]
        public int Count { get; set; }
        [JsonProperty("communityName")]
        public string CommunityName { get; set; }
        [JsonProperty("profile")]
        public PostHeader Profile { get; set; }
    }

    public class FlaggedComment
    {
        [JsonProperty("message")]
        public string Message { get; set; }
        [JsonProperty("by")]
        public PostHeader By { get; set; }
    }

    public class FeedCounts
    {
    }

    public class ChildInfo
    {
    }

    /// <summary>
    /// One student's response to an assignment, as the responses list hands it to the class
    /// student screen.
    /// </summary>
    public class StudentRespons
    {
        public string id { get; set; }
        public string name { get; set; }
        public string photo { get; set; }
        public string coverImage { get; set; }
        public string studentResponseStatus { get; set; }
        public StudentResponsePost response { get; set; }
    }

    public class StudentResponsePost
    {
        public string id { get; set; }
        public ZwibblerData zwibblerData { get; set; }
    }

    public class BehaviorSummaryPost
    {
    }

    public class PostPtConfDetails
    {
        public string PostsId { get; set; }
    }
}
