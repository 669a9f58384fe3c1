using System.Collections.Generic;
using Newtonsoft.Json;

namespace Solderel.Core
{
    /// <summary>
    /// The commit step's answer in the three-step upload: the stored file on success, or the
    /// upgrade options when the server refuses the upload.
    /// </summary>
    public class UploadedPhotoResponse
    {
        public string Status { get; set; }
        public UploadedPhotoInfo Data { get; set; }
        public string message { get; set; }
        public List<Options> options { get; set; }
        public List<MetaOption> metaOptions { get; set; }
    }

    public class UploadedPhotoInfo
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("url")]
        public string Url { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("mimeType")]
        public string MimeType { get; set; }
        public string type { get; set; }
    }

    public enum MessagesSendingStatus
    {
        Sent,
        NotSent,
    }

    public class BehaviourReportStatus
    {
    }

    public class AiMessageSuggestionsData
    {
    }

    public class TemplateInstancesCollection
    {
    }

    /// <summary>
    /// The recipient filter answer: the properties a filter row can use, and how many recipients
    /// the sent criteria match.
    /// </summary>
    public class FilterItemData
    {
        public List<FilterProperty> filters { get; set; }
        public int totalCount { get; set; }
    }

    public class EmailStationery
    {
    }

    public class Deliverability
    {
    }

    public class DeliverabilityDetail
    {
    }

    public class Contactability
    {
    }

    public class CollaboratorsCollection
    {
    }

    public class AutoNotices
    {
    }

    public class CalendarEntryRecentAcceptedUsers
    {
    }

    public class Owner
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    public class Accept
    {
        public string name { get; set; }
    }

    public class Tentative
    {
    }

    public class Decline
    {
    }

    public class Flags
    {
    }

    public class SearchItem
    {
    }

    public class ListItem
    {
    }
}
