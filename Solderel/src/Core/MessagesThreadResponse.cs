/*
 * Maps a message-thread response: a status string plus data holding two thread lists, a separate
 * badge count for each list, and a flag for whether posting to the thread is allowed.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Solderel.Core
{
    public class MessagesThreadResponse
    {
        public string Status { get; set; }
        public MessageThreadData Data { get; set; }
    }

    public class MessageThreadData
    {
        [JsonProperty(PropertyName = "collection")]
        public List<MessageThread> Collection{ get;set;}
        [JsonProperty(PropertyName = "badgeCount")]
        public int BadgeCount { get; set; }
        [JsonProperty(PropertyName = "outsideBadgeCount")]
        public int OutsideBadgeCount { get; set; }
        [JsonProperty(PropertyName = "outsideCollection")]
        public List<MessageThread> OutsideCollection { get; set; }
        [JsonProperty(PropertyName = "canPostToThread")]
        public bool CanPostToThread { get; set; }
    }
}
