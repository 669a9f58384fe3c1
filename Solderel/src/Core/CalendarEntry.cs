/*
 * Plain data models carry calendar entries, post images, comments, likes, translations and
 * responses between Newtonsoft JSON and local SQLite storage. JsonProperty names map wire keys
 * onto properties, and [Ignore] keeps a property out of SQLite tables. CalendarEntry is the root
 * for calendar data: it embeds CESchedule, CEChange and PostHeader objects and exposes them
 * through flat read-only getters that return empty strings, false or 0 instead of null.
 * PostComment and PostLike turn loosely typed wire values into stored fields: a mixed-type
 * timestamp and a JSON signature string. On CalendarEntry, PostsId must be set before
 * PostPtConfDetails for the id to reach the details object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using SQLite;

namespace Solderel.Core
{
    #region CalendarEntry
    /// <summary>
    /// One calendar item from the feed; nested schedule, owner and change data are read through the
    /// null-guarded getters below rather than by walking the objects.
    /// </summary>
    public class CalendarEntry
    {
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }
        /// <summary>
        /// Has no JsonProperty name, so it binds only from a key matching its own name (Newtonsoft
        /// ignores case here); it is the key stamped onto PostPtConfDetails.
        /// </summary>
        public string PostsId { get; set; }
        [JsonProperty(PropertyName = "tag")]
        public string Tag { get; set; }
        [JsonProperty(PropertyName = "eventOverallStatus")]
        public string EventOverallStatus { get; set; }
        /// <summary>
        /// The JSON "id" lands here, not in any property named Id.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string CalendarEntryFeedid { get; set; }
        [JsonProperty(PropertyName = "IsParentTeacherConf")]
        public bool IsParentTeacherConf { get; set; }
        [JsonProperty(PropertyName = "externalCalendarEntryId")]
        public string externalCalendarEntryId { get; set; }
        [JsonProperty(PropertyName = "hasVolunteerTasks")]
        public bool HasVolunteerTasks { get; set; }
        [JsonProperty(PropertyName = "helpCount")]
        public int VolunteerHelpCount { get; set; }
        [JsonProperty(PropertyName = "itemCount")]
        public int VolunteerItemCount { get; set; }
        [JsonProperty(PropertyName = "totalInstances")]
        public int TotalInstances { get; set; }
        [JsonProperty(PropertyName = "filledInstances")]
        public int FilledInstances { get; set; }
        [JsonProperty(PropertyName = "owner")]
        public PostHeader Owner { get; set; }
        [JsonProperty(PropertyName = "schedule")]
        public CESchedule Schedule { get; set; }
        [JsonProperty(PropertyName = "scheduleUi")]
        public ScheduleUi scheduleUi { get; set; }
        [JsonProperty(PropertyName = "recentAcceptedUsers")]
        public List<PostHeader> RecentAcceptedUsers { get; set; }
        [JsonProperty(PropertyName = "change")]
        public CEChange Change { get; set; }
        [JsonProperty(PropertyName = "keepSignupsPrivate")]
        public bool KeepSignupsPrivate { get; set; }

        /// <summary>
        /// Backing field, so the setter below can act on each assignment.
        /// </summary>
        private PostPtConfDetails postPtConfDetails;
        /// <summary>
        /// Kept out of SQLite columns. The setter copies PostsId only when the assignment happens:
        /// if PostsId is still null then, or changes later, the details object keeps no id or the
        /// old one.
        /// </summary>
        [Ignore]
        [JsonProperty(PropertyName = "ptConfDetails")]
        public PostPtConfDetails PostPtConfDetails {
            get { return postPtConfDetails; }
            set {
                postPtConfDetails = value;
                if (postPtConfDetails != null && PostsId != null)
                    postPtConfDetails.PostsId = PostsId;
            }
        }
        /// <summary>
        /// Gives "" when Schedule is null or Start is null or empty, so callers get no null from
        /// these schedule getters.
        /// </summary>
        public string ScheduleStartDate { get { if (this.Schedule != null && !string.IsNullOrEmpty(this.Schedule.Start)) return this.Schedule.Start; else return string.Empty; } }
        public string ScheduleEndDate { get { if (this.Schedule != null && !string.IsNullOrEmpty(this.Schedule.End)) return this.Schedule.End; else return string.Empty; } }
        /// <summary>
        /// With no Schedule, AllDay reads false and Occurrences reads 0.
        /// </summary>
        public bool ScheduleAllDay { get { if (this.Schedule != null) return this.Schedule.AllDay; else return false; } }
        public int ScheduleOccurrences { get { if (this.Schedule != null) return this.Schedule.Occurrences; else return 0; } }

        /// <summary>
        /// Owner's DisplayTitle1 serves as the name and DisplayTitle2 as the signature title; each
        /// is "" when Owner is null.
        /// </summary>
        public string OwnerName { get { if (this.Owner != null) return this.Owner.DisplayTitle1; else return string.Empty; } }
        public string OwnerSignatureTitle { get { if (this.Owner != null) return this.Owner.DisplayTitle2; else return string.Empty; } }
        public string OwnerId { get { if (this.Owner != null) return this.Owner.Id; else return string.Empty; } }

        /// <summary>
        /// The From, Name and To values pass through as strings; no parsing is done here.
        /// </summary>
        public string ChangeFrom { get { if (Change != null) return Change.From; else return string.Empty; } }
        public string ChangeName { get { if (Change != null) return Change.Name; else return string.Empty; } }
        public string ChangeTo { get { if (Change != null) return Change.To; else return string.Empty; } }

        /// <summary>
        /// These five getters need both Change and Change.ChangeBy to be non-null; if either is
        /// missing they return "".
        /// </summary>
        public string ChangeByName { get { if (Change != null && Change.ChangeBy != null) return Change.ChangeBy.DisplayTitle1; else return string.Empty; } }
        public string ChangeByPhoto { get { if (Change != null && Change.ChangeBy != null) return Change.ChangeBy.Photo; else return string.Empty; } }
        public string ChangeByTitle { get { if (Change != null && Change.ChangeBy != null) return Change.ChangeBy.DisplayTitle2; else return string.Empty; } }
        public string ChangeById { get { if (Change != null && Change.ChangeBy != null) return Change.ChangeBy.Id; else return string.Empty; } }
        public string ChangeByType { get { if (Change != null && Change.ChangeBy != null) return Change.ChangeBy.Type; else return string.Empty; } }
    }
    #endregion

    #region CESchedule
    /// <summary>
    /// Start and End stay as the strings received, with no date parsing in this class.
    /// </summary>
    public class CESchedule
    {
        [JsonProperty(PropertyName = "start")]
        public string Start { get; set; }
        [JsonProperty(PropertyName = "end")]
        public string End { get; set; }
        [JsonProperty(PropertyName = "allDay")]
        public bool AllDay { get; set; }
        [JsonProperty(PropertyName = "occurrences")]
        public int Occurrences { get; set; }
    }
    #endregion

    #region CEChange
    /// <summary>
    /// Who changed an entry (ChangeBy) and which field (Name) went from one value to another.
    /// </summary>
    public class CEChange
    {
        [JsonProperty(PropertyName = "by")]
        public PostHeader ChangeBy { get; set; }
        [JsonProperty(PropertyName = "from")]
        public string From { get; set; }
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "to")]
        public string To { get; set; }
    }
    #endregion


    #region PostsProfilePictureUpdatePost
    /// <summary>
    /// No JsonProperty attributes, so JSON binds by the property names themselves.
    /// </summary>
    public class PostsProfilePictureUpdatePost
    {
        public string PostsId { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string Type { get; set; }
        public bool IsChildProfile { get; set; }
        public string ProfileId { get; set; }
    }
    #endregion

    #region MainImages
    /// <summary>
    /// Ties a post id to one image id and its list of named URLs; shares PostMainImagesUrls with
    /// PostMainImages.
    /// </summary>
    public class PostImages
    {

        public string PostsId { get; set; }
        public string ImageId { get; set; }
        public bool CanRemoveLogo { get; set; }
        public List<PostMainImagesUrls> ImageUrls { get; set; }

    }
    #endregion

    #region MainImages
    public class PostMainImages
    {
        [JsonProperty(PropertyName = "id")]
        public string ImageId { get; set; }
        /// <summary>
        /// The single "url" value is not stored in SQLite; the "urls" list carries the URLs kept
        /// with the image.
        /// </summary>
        [Ignore]
        [JsonProperty(PropertyName = "url")]
        public string ImageUrl { get; set; }

        [JsonProperty(PropertyName = "urls")]
        public List<PostMainImagesUrls> ImageUrls { get; set; }


        /// <summary>
        /// Translated text for the caption, shown when ShowTranslatedText is set.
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
        /// <summary>
        /// These four [Ignore] properties are never written to SQLite.
        /// </summary>
        [Ignore]
        public string studentResponseStatus { get; set; }
        [Ignore]
        public bool IsVideo { get; set; }
        [Ignore]
        public string VideoDownloadurl { get; set; }
        [Ignore]
        public string studentName { get; set; }
    }
    #endregion

    #region Response
    /// <summary>
    /// Lowercase property names match the JSON keys directly; creation and update times appear both
    /// as DateTime and as string fields.
    /// </summary>
    public class Response
    {
        public int commentCount { get; set; }
        public string updatedOn { get; set; }
        public bool isTemplate { get; set; }
        public By by { get; set; }
        public DateTime createdTimeStamp { get; set; }
        public string status { get; set; }
        public Command commands { get; set; }
        public string coverImage { get; set; }
        public ZwibblerData teacherZwibblerData { get; set; }
        public ZwibblerData zwibblerData { get; set; }
        public string activityId { get; set; }
        public List<PostComment> commentList { get; set; }
        public DateTime updatedTimeStamp { get; set; }
        public string assignedBy { get; set; }
        public string createdOn { get; set; }
        public string studentId { get; set; }
        public int likeCount { get; set; }
        public string id { get; set; }
    }
    #endregion
    #region PostMainImagesUrls
    /// <summary>
    /// One named URL for an image; used by both image classes above.
    /// </summary>
    public class PostMainImagesUrls
    {
        [JsonProperty(PropertyName = "url")]
        public string url { get; set; }
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }
    #endregion
    #region PostComment
    /// <summary>
    /// CreatedDateTime holds Unix epoch milliseconds; JSON fills it through tempCreateddatetime,
    /// since that is the only member mapped to "createddatetime".
    /// </summary>
    public class PostComment
    {
        public string ByDisplayTitle1 { get; set; }
        public string ByDisplayTitle2 { get; set; }
        public string ByPhoto { get; set; }
        public string ById { get; set; }
        public string Role { get; set; }
        public string Message { get; set; }
        public long CreatedDateTime { get; set; }
        public string CommentId { get; set; }
        public PostTranslated PostsCommentTranslated { get; set; }


        public bool ShowTranslateLink { get; set; }
        public bool showPendingApprovalMessage { get; set; }
        public bool ShowTranslatedText { get; set; }
        public bool IsReadMore { get; set; }
        public bool canDelete { get; set; }
        public bool Flagged { get; set; }

        /// <summary>
        /// Kept out of SQLite, so only CreatedDateTime is stored. The getter boxes the stored long;
        /// the setter accepts null, DateTime, string or long.
        /// </summary>
        [Ignore]
        [JsonProperty(PropertyName = "createddatetime")]
        public object tempCreateddatetime
        {
            get
            {
                return CreatedDateTime;
            }
            set
            {
                // A missing timestamp becomes 0, the epoch itself.
                if (value == null)
                {
                    CreatedDateTime = 0;
                    return;
                }
                // Newtonsoft can hand over a DateTime when it recognises a date string.
                // ToLocalTime then ToUniversalTime reads an Unspecified value as UTC and a Local
                // value as local, so both end as UTC before the 1970-01-01 subtraction.
                if (value != null && (value is DateTime))
                {
                    DateTime dateTime = Convert.ToDateTime(value);
                    dateTime = dateTime.ToLocalTime();
                    dateTime = dateTime.ToUniversalTime();
                    // The cast truncates seconds before multiplying: 1.7 seconds after the epoch
                    // gives (long)1.7 = 1, then 1000 ms, so sub-second precision is lost.
                    CreatedDateTime = (long)dateTime.Subtract(new DateTime(1970, 1, 1)).TotalSeconds * 1000;

                }
                else if (value != null && (value is string))
                {
                    // Strings that were not turned into DateTime are parsed by
                    // Comman.GetDateFromString, then go through the same UTC and epoch-millisecond
                    // steps.
                    DateTime dateTime = Comman.GetDateFromString(value.ToString());
                    dateTime = dateTime.ToLocalTime();
                    dateTime = dateTime.ToUniversalTime();
                    CreatedDateTime = (long)dateTime.Subtract(new DateTime(1970, 1, 1)).TotalSeconds * 1000;
                }
                else
                {
                    // Unboxing cast: the value must be a boxed long, which is what Newtonsoft
                    // gives for JSON integers; a boxed int or double here throws
                    // InvalidCastException.
                    CreatedDateTime = (long)value;
                }

            }
        }
    }
    #endregion

    #region PostTranslated
    /// <summary>
    /// Translated title and body for one language, plus SMS text and flags for text-to-speech and
    /// SMS generation.
    /// </summary>
    public class PostTranslation
    {
        public string PostsId { get; set; }
        [JsonProperty(PropertyName = "postData")]
        public string postData { get; set; }
        [JsonProperty(PropertyName = "postTitle")]
        public string postTitle { get; set; }
        [JsonProperty(PropertyName = "textToSpeech")]
        public bool textToSpeech { get; set; }
        [JsonProperty(PropertyName = "lang")]
        public string lang { get; set; }
        [JsonProperty(PropertyName = "smsData")]
        public string smsData { get; set; }
        [JsonProperty(PropertyName = "generateSMSText")]
        public bool generateSMSText { get; set; }

    }
    #endregion

    #region PostLike
    /// <summary>
    /// One user who liked a post: name, photo, id and a signature stored as a raw JSON string.
    /// </summary>
    public class PostLike
    {
        [JsonProperty(PropertyName = "name")]
        public string ByDisplayTitle1 { get; set; }
        [JsonIgnore]
        public string ByDisplayTitle2
        {
            // Parsed on every read and not serialized. A non-empty signature must be valid JSON
            // with a "title" token; otherwise the parse or ToString throws. A null or empty
            // signature gives "".
            get
            {
                string title = string.Empty;
                if (!string.IsNullOrEmpty(signature))
                {
                    var signatureJson = Newtonsoft.Json.Linq.JToken.Parse(signature);
                    title = signatureJson.SelectToken("title").ToString();
                }
                return title;
            }
        }
        /// <summary>
        /// Deserialized through StringConverter and kept as text; ByDisplayTitle2 reads the title
        /// from it on demand.
        /// </summary>
        [JsonProperty(PropertyName = "signature")]
        [JsonConverter(typeof(StringConverter))]
        public string signature { get; set; }
        [JsonProperty(PropertyName = "photo")]
        public string ByPhoto { get; set; }
        [JsonProperty(PropertyName = "id")]
        public string LikeId { get; set; }
    }
    #endregion

    #region PostType
    /// <summary>
    /// Wraps the "type" value of a post.
    /// </summary>
    public class PostType
    {
        [JsonProperty(PropertyName = "type")]
        public string postType { get; set; }
    }
    #endregion
}
