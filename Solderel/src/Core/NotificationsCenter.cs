/*
 * Notification center reply and its tabs. The tabs and collection payloads arrive as JSON and are
 * kept as strings. TabList parses the tabs each time it is read.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace Solderel.Core
{
    public class NotificationsCenter
    {
        public int Count { get; set; }
        public string Type { get; set; }
        public int discardedPostsCount { get; set; }
        /// <summary>
        /// StringConverter holds the tabs array as text, and TabList is the only place here that
        /// turns it into objects.
        /// </summary>
        [JsonProperty(PropertyName = "tabs")]
        [JsonConverter(typeof(StringConverter))]
        public string TabsStr { get; set; }
        /// <summary>
        /// Each read parses TabsStr again and returns a new list, or null when TabsStr is null or
        /// empty. Parse errors are not caught here.
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public List<NotificationsCenterTab> TabList
        {
            get
            {
                if (!string.IsNullOrEmpty(TabsStr))
                {
                    return TabsStr.Deserialize<List<NotificationsCenterTab>>();
                }

                return null;
            }
        }
        public string Name { get; set; }
        public string nextUrl { get; set; }
        [JsonProperty(PropertyName = "collection")]
        [JsonConverter(typeof(StringConverter))]
        public string CollectionStr { set; get; }
    }

    /// <summary>
    /// Tab row keyed by Id in SQLite. Json.NET skips the JsonIgnore members in both directions, so
    /// those members are only set in code.
    /// </summary>
    public class NotificationsCenterTab
    {
        [PrimaryKey]
        public string Id { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
        public int Count { get; set; }
        [JsonIgnore]
        public string Type { get; set; }
        [JsonIgnore]
        public string NextUrl { get; set; }
        /// <summary>
        /// JsonIgnore takes precedence over the JsonProperty and converter here, so Json.NET never
        /// reads collection into this property or writes it out.
        /// </summary>
        [JsonIgnore]
        [JsonProperty(PropertyName = "collection")]
        [JsonConverter(typeof(StringConverter))]
        public string CollectionStr { get; set; }
        [JsonIgnore]
        public int DiscardedPostsCount { get; set; }
    }
}
