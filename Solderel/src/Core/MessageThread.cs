/*
 * Defines message-thread models that serve both as Newtonsoft JSON shapes and as sqlite-net
 * tables. MessageThread and Messages map short JSON names onto readable properties and mark nested
 * lists and objects with [Ignore], so only scalar and string columns are stored. Nested image,
 * file, snippet, translation and deletion payloads travel as JSON strings. MessageThreadModel and
 * MessagesModel deserialize those strings on each read and derive a thread's title and picture
 * from its participants and the current profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SQLite;
using static Solderel.Globals;

namespace Solderel.Core
{
    #region Messages
    /// <summary>
    /// A thread row keyed by the server "id". The [Ignore] members are filled from JSON but never
    /// stored: participants, last message, groups, commands and children. The flat LastMsg*,
    /// MembersCnt and GroupLst properties are the stored scalar columns.
    /// </summary>
    public class MessageThread
    {
        [PrimaryKey]
        [JsonProperty(PropertyName = "id")]
        public string MessageThreadId { get; set; }
        public double UDT { get; set; }
        public bool UnRead { get; set; }
        public bool PFC { get; set; }
        [JsonProperty(PropertyName = "allUsers")]
        [Ignore]
        public List<MessageParticipatants> AllUsers { get; set; }
        [JsonProperty(PropertyName = "by")]
        public string CreatedBy { get; set; }
        [JsonProperty(PropertyName = "msg")]
        [Ignore]
        public Messages LastMessage { get; set; }
        [JsonProperty(PropertyName = "threadStatus")]
        public string ThreadStatus { get; set; }
        [JsonProperty(PropertyName = "threadTitle")]
        public string ThreadTitle { get; set; }
        [JsonProperty(PropertyName = "grpName")]
        public string GroupDisplayName { get; set; }
        [JsonProperty(PropertyName = "grpNameWithRoles")]
        public string GroupDisplayNameWithRoles { get; set; }
        [JsonProperty(PropertyName = "ppts")]
        [Ignore]
        public List<MessageParticipatants> Participants { get; set; }
        [JsonProperty(PropertyName = "grps")]
        [Ignore]
        public List<MessageGroups> grps { get; set; }
        /// <summary>
        /// Permission flags arrive nested under cmds. The top-level SendMsg, CanDelete, ViewMembers
        /// and ViewReadReceipts are separate stored columns with the same names, and nothing in
        /// this class keeps the two in step.
        /// </summary>
        [JsonProperty(PropertyName ="cmds")]
        [Ignore]
        public MessageCommand cmds { get; set; }
        [Ignore]
        [JsonProperty(PropertyName = "children")]
        public List<ChildList> Children { get; set; }
        public string LastMsg { get; set; }
        public string LastMsgBy { get; set; }
        public double LastMsgLapsedTime { get; set; }
        public string LastMsgId { get; set; }
        public double LastMsgTimestamp { get; set; }
        public int MembersCnt { get; set; }
        public string GroupLst { get; set; }
        public long LastThreadViewTimestamp { get; set; }
        /// <summary>
        /// A serialized list of UserViewDetail, kept as text so it fits in one column; read it
        /// through UserViewDetailList.
        /// </summary>
        public string UserViewDetails { get; set; }
        /// <summary>
        /// Unlike the other string-backed getters here, null or empty text yields a new empty list
        /// instead of null, so callers can iterate without a check. Each read deserializes the text
        /// again.
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public List<UserViewDetail> UserViewDetailList
        {
            get
            {
                if (string.IsNullOrEmpty(UserViewDetails))
                {
                    return new List<UserViewDetail>();
                }
                return UserViewDetails.Deserialize<List<UserViewDetail>>();
            }
        }
        public bool isDemo { get; set; }
        public bool SendMsg { get; set; }
        public bool CanDelete { get; set; }
        public bool ViewMembers { get; set; }
        public bool ViewReadReceipts { get; set; }
        public string MessagesImageStr { get; set; }
        public string MessagesFileStr { get; set; }
        public string LastMsgById { get; set; }
        public bool isOutsideCollection { get; set; }
        public bool isHeader { get; set; }

        /// <summary>
        /// Held only in memory: it is excluded from both the table and JSON.
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public List<AiMessageSuggestionsData> aiMessageSuggestionslst { get; set; }

        public bool CanViewOthersThreads { get; set; }
        public bool CanViewStudentsThreads { get; set; }
        public bool CanPostToThread { get; set; }
        public bool OthersThreads { get; set; }
        public bool isFlagged { get; set; }
        public bool isMuted { get; set; }
    }

    /// <summary>
    /// Only each group's id is read from the "grps" array.
    /// </summary>
    public class MessageGroups
    {
        [Ignore]
        [JsonProperty(PropertyName = "id")]
        public string MessageGroupId { get; set; }
    }

    public class MessageCommand
    {
        [Ignore]
        [JsonProperty(PropertyName = "sendMsg")]
        public bool SendMsg { get; set; }
        [Ignore]
        [JsonProperty(PropertyName = "canDelete")]
        public bool CanDelete { get; set; }
        [Ignore]
        [JsonProperty(PropertyName = "viewMembers")]
        public bool ViewMembers { get; set; }
        [Ignore]
        [JsonProperty(PropertyName = "viewReadReceipts")]
        public bool ViewReadReceipts { get; set; }
    }

    /// <summary>
    /// A view shape for a thread list entry. The constructor creates an empty Participants list so
    /// that DisplayTitle and DisplayImage can search it even when no participants were added.
    /// </summary>
    public class MessageThreadModel
    {
        public MessageThreadModel()
        {
            Participants = new List<MessageParticipatants>();
        }

        public int ID { get; set; }
        public string MessageThreadId { get; set; }
        public double UDT { get; set; }
        public bool UnRead { get; set; }
        public string CreatedBy { get; set; }
        public string LastMsg { get; set; }
        public string LastMsgBy { get; set; }
        public long LastMsgLapsedTime { get; set; }
        public string LastMsgId { get; set; }
        public double LastMsgTimestamp { get; set; }
        public string Name { get; set; }
        public string MessageParticipatantId { get; set; }

        [Ignore]
        public string ThreadTitle { get; set; }
        public int MembersCnt { get; set; }
        public string PicURL { get; set; }
        [Ignore]
        public List<MessageParticipatants> Participants { get; set; }
        public string GroupDisplayName { get; set; }
        public string GroupDisplayNameWithRoles { get; set; }
        /// <summary>
        /// Picks the title by member count. Participants are compared with Comman.Profile.ProfileId
        /// so the current user is left out.
        /// </summary>
        [Ignore]
        public string DisplayTitle
        {
            get
            {
                string display = string.Empty;
                if (MembersCnt > 2)
                {
                    // Strips the brackets and keeps the text before the first comma, e.g. "[Math
                    // Class,Room 4]" becomes "Math Class".
                    if (!string.IsNullOrWhiteSpace(GroupDisplayName))
                    {
                        display = GroupDisplayName.Replace("[", string.Empty).Replace("]", string.Empty).Split(',')[0];
                    }
                    else
                    {
                        // Without a group name, this joins the first word of every other
                        // participant's Name, e.g. "Ann Lee" and "Bob Ray" give "Ann, Bob and
                        // You".
                        var members = Participants.FindAll(x => x.MessageParticipatantId != Comman.Profile.ProfileId);
                        display = string.Join(", ", members.Select(x => x.Name.Split(' ')[0]));
                        display = $"{display} and You";
                    }
                }
                else if (MembersCnt == 2)
                {
                    // With exactly two members, the title is the other participant's full Name.
                    // This expects Participants to contain someone other than the current profile.
                    display = Participants.Find(y => y.MessageParticipatantId != Comman.Profile.ProfileId).Name;
                }
                else if (!string.IsNullOrWhiteSpace(GroupDisplayName))
                {
                    // Zero or one member falls back to the cleaned group name; if there is no
                    // group name either, the title stays empty.
                    display = GroupDisplayName.Replace("[", string.Empty).Replace("]", string.Empty).Split(',')[0];
                }
                return display;
            }
        }
        [Ignore]
        public string DisplayImage
        {
            get
            {
                // Two-member threads show the other participant's picture. Otherwise the picture
                // belongs to the participant whose id equals LastMsgBy, or is an empty string when
                // no participant matches.
                if (MembersCnt == 2)
                {
                    return Participants.Find(y => y.MessageParticipatantId != Comman.Profile.ProfileId).PicURL;
                }
                else
                {
                    var lastPoster = Participants.FirstOrDefault(x => x.MessageParticipatantId == LastMsgBy);

                    if (lastPoster != null)
                    {
                        return lastPoster.PicURL;
                    }
                }
                return string.Empty;
            }
        }
        public bool isDemo { get; set; }
        public bool SendMsg { get; set; }
        public bool CanDelete { get; set; }
        public bool ViewMembers { get; set; }
        public bool ViewReadReceipts { get; set; }
        public string MessagesImageStr { get; set; }
        public string MessagesFileStr { get; set; }
        public string LastMsgById { get; set; }
        /// <summary>
        /// Each read deserializes MessagesImageStr again, and blank or whitespace text gives null.
        /// MessagesFile below follows the same rule for MessagesFileStr.
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public MessagesImages MessagesImages
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(MessagesImageStr))
                {
                    return MessagesImageStr.Deserialize<MessagesImages>();
                }
                return null;
            }
        }
        [Ignore]
        [JsonIgnore]
        public MessagesFile MessagesFile
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(MessagesFileStr))
                {
                    return MessagesFileStr.Deserialize<MessagesFile>();
                }
                return null;
            }
        }

        public bool canPostToThread { get; set; }
        public bool isFlagged { get; set; }
        public bool isMuted { get; set; }
    }

    public class ChildList
    {
        public string id { get; set; }
        public string displayName { get; set; }
    }

    public class ChatUsers
    {
        public string Id { get; set; }
        public string Pic { get; set; }
        public string Name { get; set; }
    }

    /// <summary>
    /// A participant row. Id is a local auto-increment key hidden from JSON, while the server's
    /// "id" goes to MessageParticipatantId and "pic" goes to PicURL. MessageThreadId is the column
    /// that ties a row to its thread, and cnt is not stored.
    /// </summary>
    public class MessageParticipatants
    {
        [PrimaryKey]
        [AutoIncrement]
        [JsonIgnore]
        public int Id { get; set; }
        [JsonProperty(PropertyName = "id")]
        public string MessageParticipatantId { get; set; }
        [JsonProperty(PropertyName = "pic")]
        public string PicURL { get; set; }
        public string Name { get; set; }
        public int Downloaded { get; set; }
        public string MessageThreadId { get; set; }
        public string Type { get; set; }
        public string Signature { get; set; }
        public bool isDemo { get; set; }
        public bool OthersThreads { get; set; }
        public bool StudentThreads { get; set; }
        [Ignore]
        public int cnt { get; set; }
    }

    /// <summary>
    /// A message row whose local auto-increment Id is separate from the server's MessageId. The
    /// short JSON keys ts, by, lt and txt map to the readable properties below.
    /// </summary>
    public class Messages
    {
        [PrimaryKey]
        [AutoIncrement]
        public int Id { get; set; }
        [JsonProperty(PropertyName = "id")]
        public string MessageId { get; set; }
        public string MessageThreadId { get; set; }
        [JsonProperty(PropertyName = "ts")]
        public long timestamp { get; set; }
        [JsonProperty(PropertyName = "by")]
        public string PostedBy { get; set; }
        [JsonProperty(PropertyName = "lt")]
        public double laspedTime { get; set; }
        [JsonProperty(PropertyName = "txt")]
        public string MessageText { get; set; }
        /// <summary>
        /// The snippet, image, file, translated and deletedBy payloads use StringConverter and are
        /// held as strings. MessagesModel's same-named string properties are what its getters
        /// deserialize into MessagesSnippet, MessagesImages, MessagesFile, MessageTranslated and
        /// DeletedBy.
        /// </summary>
        [JsonProperty(PropertyName = "snippet")]
        [JsonConverter(typeof(StringConverter))]
        public string MessagesSnippetStr { get; set; }
        [JsonProperty(PropertyName = "image")]
        [JsonConverter(typeof(StringConverter))]
        public string MessagesImageStr { get; set; }
        [JsonProperty(PropertyName = "file")]
        [JsonConverter(typeof(StringConverter))]
        public string MessagesFileStr { get; set; }
        [JsonProperty(PropertyName = "showTranslateLink")]
        public bool ShowTranslateLink { get; set; }
        [JsonProperty(PropertyName = "translated")]
        [JsonConverter(typeof(StringConverter))]
        public string MessagesTranslatedStr { get; set; }
        /// <summary>
        /// Has no JsonProperty, so it uses its own name in JSON. Being nullable lets it hold "not
        /// set", distinct from true or false.
        /// </summary>
        public bool? ShowTranslatedText { get; set; }
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }
        /// <summary>
        /// SyncMessageId and SendingStatus are excluded from JSON, so they are never read from or
        /// written to a payload.
        /// </summary>
        [JsonIgnore]
        public string SyncMessageId { get; set; }
        [JsonIgnore]
        public MessagesSendingStatus SendingStatus { get; set; }

        [JsonProperty(PropertyName = "deletedBy")]
        [JsonConverter(typeof(StringConverter))]
        public string deletedByStr { get; set; }
        [JsonProperty(PropertyName ="canSeeEntry")]
        public bool canSeeEntry { get; set; }
    }

    public class DeletedBy
    {
        public long deletedTimeStamp { get; set; }
        public string userId { get; set; }
        public string userName { get; set; }
    }

    /// <summary>
    /// The payload of a message fetch: the messages, the "ts" last-viewed timestamp and the
    /// per-user view details.
    /// </summary>
    public class MessagesResponseData
    {
        public List<Messages> Collection { get; set; }
        [JsonProperty(PropertyName = "ts")]
        public long LastViewedTimeStamp { get; set; }
        [JsonProperty(PropertyName = "userViewDetails")]
        public List<UserViewDetail> UserViewDetails { get; set; }
    }

    /// <summary>
    /// A response envelope whose Data holds a fetched page. The image and file fields here are
    /// typed objects, unlike the string-backed image and file fields on Messages.
    /// </summary>
    public class MessagesResponse
    {
        public string Status { get; set; }
        public MessagesResponseData Data { get; set; }
        public string Id { get; set; }
        public string message_id { get; set; }
        public string SyncMessageId { get; set; }
        public string MessageText { get; set; }
        public string PostedBy { get; set; }
        public bool Blocked { get; set; }
        public string message_type { get; set; }
        public DateTime CreatedTimestamp { get; set; }
        public string Timestamp { get; set; }
        public MessageImage MessagesImageStr { get; set; }
        public List<MessageImage> MessageImageList { get; set; }
        public MessageFileDetails MessagesFileStr { get; set; }
    }

    /// <summary>
    /// A view shape of one message that carries the sender's Name and PicURL. Nested payloads stay
    /// as strings and are deserialized on every property read, returning null for blank text.
    /// </summary>
    public class MessagesModel
    {
        public string MessageId { get; set; }
        public string MessageThreadId { get; set; }
        public long timestamp { get; set; }
        public string PostedBy { get; set; }
        public double laspedTime { get; set; }
        public string MessageText { get; set; }
        public string Name { get; set; }
        public string MessagesSnippetStr { get; set; }
        public string SyncMessageId { get; set; }
        public string PicURL { get; set; }
        public MessagesSendingStatus SendingStatus { get; set; }
        public string MessageParticipatantId { get; set; }
        public List<string> NotViewedMemberId { get; set; }
        [Ignore]
        [JsonIgnore]
        public MessagesSnippet MessagesSnippet
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(MessagesSnippetStr))
                {
                    return MessagesSnippetStr.Deserialize<MessagesSnippet>();
                }
                return null;
            }
        }
        public string MessagesImageStr { get; set; }
        public string MessagesFileStr { get; set; }
        [Ignore]
        [JsonIgnore]
        public MessagesImages MessagesImages
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(MessagesImageStr))
                {
                    return MessagesImageStr.Deserialize<MessagesImages>();
                }
                return null;
            }
        }
        [Ignore]
        [JsonIgnore]
        public MessagesFile MessagesFile
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(MessagesFileStr))
                {
                    return MessagesFileStr.Deserialize<MessagesFile>();
                }
                return null;
            }
        }
        public bool ShowTranslateLink { get; set; }
        public bool? ShowTranslatedText { get; set; }
        public string Status { get; set; }
        public string MessagesTranslatedStr { get; set; }
        /// <summary>
        /// Unlike the snippet, image and file getters, this catches any exception from Deserialize.
        /// It passes the exception to Comman.MintException with the class and property names and
        /// returns null; deletedBy below does the same.
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public MessageTranslated MessagesTranslated { 
            get
            {
                try
                {
                    if (!string.IsNullOrWhiteSpace(MessagesTranslatedStr))
                    {
                        return MessagesTranslatedStr.Deserialize<MessageTranslated>();
                    }
                }
                catch (Exception exception)
                {
                    Comman.MintException("MessagesModel", "MessagesTranslated" , exception);
                }
                return null;
            }
        }

        public string deletedByStr { get; set; }

        /// <summary>
        /// Unlike the other derived getters, this has no [JsonIgnore], so Newtonsoft includes it as
        /// a read-only value when serializing.
        /// </summary>
        public DeletedBy deletedBy
        {
            get
            {
                try
                {
                    if (!string.IsNullOrWhiteSpace(deletedByStr))
                    {
                        return deletedByStr.Deserialize<DeletedBy>();
                    }
                }
                catch (Exception exception)
                {
                    Comman.MintException("MessagesModel", "deletedBy", exception);
                }
                return null;
            }
        }
        public bool canSeeEntry { get; set; }
    }

    public class MessagesSnippet
    {
        [JsonProperty(PropertyName = "desc")]
        public string Desc { get; set; }
        [JsonProperty(PropertyName = "postId")]
        public string PostId { get; set; }
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }
        [JsonProperty(PropertyName = "imgUrl")]
        public string ImgUrl { get; set; }
    }

    /// <summary>
    /// Pairs an id with a ts timestamp, in the form stored in MessageThread.UserViewDetails and
    /// returned in MessagesResponseData.
    /// </summary>
    public class UserViewDetail
    {
        [JsonProperty(PropertyName = "ts")]
        public long ts { get; set; }
        [JsonProperty(PropertyName = "id")]
        public string id { get; set; }
    }

    /// <summary>
    /// An image payload. name and type are excluded from JSON, and ThumbnailUrl and DownloadUrl
    /// carry [Ignore] so they are not table columns.
    /// </summary>
    public class MessagesImages
    {
        [JsonProperty(PropertyName = "imageId")]
        public string imageId { get; set; }
        [JsonProperty(PropertyName ="urls")]
        public List<PostMainImagesUrls> ImageUrls { get; set; }
        [JsonIgnore]
        public string name { get; set; }
        [JsonIgnore]
        public string type { get; set; }
        public bool CanRemoveLogo { get; set; }
        [Ignore]
        [JsonProperty(PropertyName = "thumbnailUrl")]
        public string ThumbnailUrl { get; set; }
        [Ignore]
        [JsonProperty(PropertyName = "downloadUrl")]
        public string DownloadUrl { get; set; }
    }

    /// <summary>
    /// The file payload read from MessagesFileStr, with download URL, id, type and name under the
    /// same-named JSON keys.
    /// </summary>
    public class MessagesFile
    {
        [JsonProperty(PropertyName = "downloadUrl")]
        public string DownloadUrl { get; set; }
        [JsonProperty(PropertyName = "fileId")]
        public string FileId { get; set; }
        [JsonProperty(PropertyName = "fileType")]
        public string FileType { get; set; }
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// The translation payload read from MessagesTranslatedStr, holding lang and txt as they appear
    /// in the JSON.
    /// </summary>
    public class MessageTranslated
    {
        public string lang { get; set; }
        public string txt { get; set; }
    }
    #endregion
}
