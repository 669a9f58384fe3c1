/*
 * Holds one post as read from JSON with Newtonsoft.Json, while SQLite-net maps only the properties
 * not marked [Ignore], such as Id, PostsId and Type. Newtonsoft.Json runs property setters in the
 * order the keys appear, so the PostsId setter and the setters of the child collections it lists
 * both stamp the post id onto child items, and whichever runs last finds the other already set.
 * Timestamp keys accept a date, a date string or a number, and each is stored as milliseconds
 * since 1970-01-01. Many read-only properties flatten nested objects such as By, Commands, To,
 * Group, AlbumDetails and flagInfo into plain values, giving empty text, zero or false when the
 * nested object is null.
 */
using Newtonsoft.Json;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Solderel.Core
{
    /// <summary>
    /// Child items stamped by this class get this post's PostsId. Some also get copies of Title,
    /// Type, Message, ProfileId or CommonCount, taken at the moment of stamping. Later changes to
    /// those fields on the post do not reach the children unless a stamping setter runs again.
    /// </summary>
    public class Posts
    {
        /// <summary>
        /// Assigns empty lists through the property setters. PostsId is still null here, so none of
        /// the PostsId-guarded stamping branches run. Images is assigned too, but its setter never
        /// stores its argument, so it keeps the list from the postImages field initializer.
        /// Collections not listed here, such as Videos, Audios, Translations, Collaborators and
        /// PostAction, start out null.
        /// </summary>
        public Posts()
        {
            this.CalendarEntry = new List<CalendarEntry>();
            postDisplayMembers = new List<PostDisplayMembers>();
            Snippets = new List<PostSnippets>();
            Documents = new List<PostDocuments>();
            Images = new List<PostImages>();
            PostFriendAggrCollection = new List<PostsFriendAggr>();
            this.PostsVerificationRequests = new List<PostsVerificationRequests>();
            this.PostsProfilePictureUpdatePost = new List<PostsProfilePictureUpdatePost>();
            postsRecentlyJoinedGroupMembers = new List<PostsRecentlyJoinedGroupMembers>();
            Comments = new List<PostComment>();
            Likes = new List<PostLike>();
            Recipients = new List<PostRecipients>();
            studentRespons = new List<StudentRespons>();
            Updateddatetime = 0;
        }

        public int Id { get; set; }

        public string ResourceId { get; set; }

        public string PostData { get; set; }

        [JsonProperty(PropertyName = "userName")]
        public string Username { get; set; }

        /// <summary>
        /// Backing field for PostsId. The setter below stores into it first and then reads it back
        /// through the PostsId getter in every branch.
        /// </summary>
        private string postsId;

        /// <summary>
        /// Maps the JSON key "id". Assigning it re-stamps every collection it lists and builds the
        /// Images entries.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string PostsId
        {
            get
            {
                return postsId;
            }
            set
            {
                // Stored before the branches run, because each branch reads the new value back
                // through PostsId.
                postsId = value;
                // This re-stamps a collection that was deserialized before "id". When the
                // collection arrived after "id", its own setter already stamped it, and stamping
                // again writes the same value.
                if (Documents != null && PostsId != null)
                {
                    // Select with ToList builds a new list of the stamped items. Assigning that
                    // list through the Documents setter stamps each item a second time with the
                    // same id.
                    Documents = Documents.Select(s =>
                    {
                        s.PostsId = PostsId;
                        return s;
                    }).ToList();
                }
                if (Snippets != null && PostsId != null)
                {
                    Snippets = Snippets.Select(s =>
                    {
                        s.PostsId = PostsId;
                        return s;
                    }).ToList();
                }
                if (postDisplayMembers != null && PostsId != null)
                {
                    postDisplayMembers = postDisplayMembers.Select(s =>
                    {
                        s.PostsId = PostsId;
                        return s;
                    }).ToList();
                }
                // Each aggregate item also gets the post's current Title and Type. If "title" or
                // "type" is deserialized after this point, the items keep the earlier values,
                // which are null when not yet set.
                if (PostFriendAggrCollection != null && PostsId != null)
                {
                    PostFriendAggrCollection = PostFriendAggrCollection.Select(s =>
                    {
                        s.PostsId = PostsId;
                        s.DisplayTitle = Title;
                        s.Type = Type;
                        return s;
                    }).ToList();
                }
                // CommonCount is copied as it stands now. If "commonCount" arrives later in the
                // JSON, the requests keep 0 or whatever value was present at stamping time.
                if (PostsVerificationRequests != null && PostsId != null)
                {
                    PostsVerificationRequests = PostsVerificationRequests.Select(s =>
                    {
                        s.PostsId = PostsId;
                        s.CommonCount = this.CommonCount;
                        return s;
                    }).ToList();
                }
                if (postsRecentlyJoinedGroupMembers != null && PostsId != null)
                {
                    postsRecentlyJoinedGroupMembers = postsRecentlyJoinedGroupMembers.Select(s =>
                    {
                        s.PostsId = PostsId;
                        return s;
                    }).ToList();
                }
                // Entries get the id plus Message, ProfileId, Title and Type. IsChildProfile is
                // true exactly when ChildProfileId is non-empty: ChildProfileId null or "" gives
                // false, and "c1" gives true.
                if (this.PostsProfilePictureUpdatePost != null && PostsId != null)
                {
                    PostsProfilePictureUpdatePost = PostsProfilePictureUpdatePost.Select(s =>
                    {
                        s.PostsId = PostsId;
                        s.Message = Message;
                        s.ProfileId = ProfileId;
                        s.Title = Title;
                        s.Type = Type;
                        s.IsChildProfile = !string.IsNullOrEmpty(ChildProfileId);
                        return s;
                    }).ToList();
                }
                // Copies the two counts out of commentInfo when "commentInfo" came before "id".
                // The CommentInfo setter does the same when it comes after, so the counts are
                // filled in either order.
                if (this.commentInfo != null && PostsId != null)
                {
                    RecentCommentCount = this.commentInfo.RecentCommentCount;
                    OtherCommentorsCount = this.commentInfo.OtherCommentorsCount;
                }
                // Builds one PostImages per raw "images" entry, copying ImageUrls and ImageId and
                // adding the id, and appends each to the existing Images list rather than
                // replacing it. This runs only when "images" was deserialized before "id".
                // postImage is an auto property, so setting it later builds nothing until the
                // Images setter is called. Assigning PostsId again while postImage is present
                // appends another entry for each image.
                if (postImage != null && PostsId != null)
                {
                    for (int i = 0; i < postImage.Count; i++)
                    {
                        PostImages postImages = new PostImages();
                        postImages.ImageUrls = postImage[i].ImageUrls;
                        postImages.ImageId = postImage[i].ImageId;
                        postImages.PostsId = PostsId;
                        this.postImages.Add(postImages);
                    }
                }

                // The calendar entry needs only the id. The PostCalendarEntry setter covers the
                // case where "calendarEntry" comes after "id".
                if (postCalendarEntry != null && PostsId != null)
                {
                    postCalendarEntry.PostsId = PostsId;
                }
            }
        }

        /// <summary>
        /// Local state, excluded from both JSON and the table. It starts at None, the zero value of
        /// the enum, on every new or deserialized post.
        /// </summary>
        [JsonIgnore]
        [Ignore]
        public PostVerificationRequestsStatus PostStatus { get; set; }

        private string type;

        /// <summary>
        /// Maps "type". The setter also refreshes the profile picture update entries, because their
        /// Type is a copy of this value.
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public string Type
        {
            get
            {
                return type;
            }
            set
            {
                // Stored before the refresh so the lambda's copy of type sees the new value.
                type = value;
                // Unlike most other stamping branches, this one has no PostsId check. The entries
                // can therefore receive a null id until "id" arrives and the PostsId setter stamps
                // them again.
                if (this.PostsProfilePictureUpdatePost != null)
                {
                    this.PostsProfilePictureUpdatePost = PostsProfilePictureUpdatePost.Select(s =>
                    {
                        s.PostsId = PostsId;
                        s.Message = Message;
                        s.ProfileId = ProfileId;
                        s.Title = Title;
                        s.Type = type;
                        s.IsChildProfile = !string.IsNullOrEmpty(ChildProfileId);
                        return s;
                    }).ToList();
                }
            }
        }

        [Ignore]
        [JsonProperty(PropertyName = "toBeWelcomedCount")]
        public int ToBeWelcomedCount { get; set; }

        /// <summary>
        /// Raw text of the "zwibblerData" key as produced by StringConverter. The zwibblerData
        /// property parses it when read.
        /// </summary>
        [Ignore]
        [JsonProperty(PropertyName = "zwibblerData"), JsonConverter(typeof(StringConverter))]
        public string zwibblerDataStr { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "teacherZwibblerData"), JsonConverter(typeof(StringConverter))]
        public string teacherZwibblerDatastr { get; set; }

        /// <summary>
        /// Top-level "canBeFlagged" flag. It is independent of CommandCanBeFlagged, which reads the
        /// flag inside Commands.
        /// </summary>
        [Ignore]
        [JsonProperty(PropertyName = "canBeFlagged")]
        public bool CommandSubCanBeFlagged { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "showNewFlag")]
        public bool ShowNewFlag { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "showTranslateLink")]
        public bool ShowTranslateLink { get; set; }

        [Ignore]
        public string createdBy { get; set; }

        [Ignore]
        public DateTime createdOn { get; set; }

        /// <summary>
        /// Milliseconds since 1970-01-01, filled through tempupdateddatetime. 0 means the key was
        /// null, not yet set, or left at the constructor's value.
        /// </summary>
        [Ignore]
        public double Updateddatetime { get; set; }

        /// <summary>
        /// Maps "updateddatetime". The getter returns Updateddatetime boxed, so the value is
        /// written back as a number of milliseconds whatever form it was read in.
        /// </summary>
        [Ignore]
        [JsonProperty(PropertyName = "updateddatetime")]
        public object tempupdateddatetime
        {
            get { return Updateddatetime; }
            set
            {
                // A JSON null arrives here as a null object and resets the timestamp to 0.
                if (value != null)
                {
                    // With default settings, Newtonsoft.Json turns ISO-like date strings into
                    // DateTime when the target is object. Such values usually take this branch
                    // rather than the string branch.
                    if (value is DateTime)
                    {
                        DateTime date = Convert.ToDateTime(value);
                        // ToLocalTime followed by ToUniversalTime gives UTC for any Kind. A Utc
                        // value comes back unchanged, and a Local value is converted to UTC. An
                        // Unspecified value is treated as UTC by ToLocalTime, so it also comes
                        // back unchanged, now marked Utc.
                        date = date.ToLocalTime();
                        date = date.ToUniversalTime();
                        // Subtract ignores Kind, so the difference is taken from the UTC clock
                        // reading against midnight 1970-01-01. For example, 1970-01-02 00:00 UTC
                        // gives 86,400 seconds, stored as 86,400,000.
                        Updateddatetime = (date.Subtract(new DateTime(1970, 1, 1))).TotalSeconds * 1000;
                    }
                    else if (value is string)
                    {
                        // Text that reached the setter as a string is parsed by
                        // Comman.GetDateFromString. It then goes through the same UTC
                        // normalization and millisecond conversion.
                        DateTime date = Comman.GetDateFromString(value.ToString());
                        date = date.ToLocalTime();
                        date = date.ToUniversalTime();
                        Updateddatetime = (date.Subtract(new DateTime(1970, 1, 1))).TotalSeconds * 1000;
                    }
                    else
                    {
                        Updateddatetime = Convert.ToDouble(value);
                    }
                }
                else
                {
                    Updateddatetime = 0;
                }
            }
        }

        /// <summary>
        /// Milliseconds since 1970-01-01, filled through tempcreatedTimeStamp.
        /// </summary>
        [Ignore]
        public double CreatedTimeStamp { get; set; }

        /// <summary>
        /// Maps "createdTimeStamp" with the same null, DateTime, string and number handling as
        /// tempupdateddatetime, storing the result in CreatedTimeStamp.
        /// </summary>
        [Ignore]
        [JsonProperty(PropertyName = "createdTimeStamp")]
        public object tempcreatedTimeStamp
        {
            get { return CreatedTimeStamp; }
            set
            {
                if (value != null)
                {
                    if (value is DateTime)
                    {
                        DateTime date = Convert.ToDateTime(value);
                        date = date.ToLocalTime();
                        date = date.ToUniversalTime();
                        CreatedTimeStamp = (date.Subtract(new DateTime(1970, 1, 1))).TotalSeconds * 1000;
                    }
                    else if (value is string)
                    {
                        DateTime date = Comman.GetDateFromString(value.ToString());
                        date = date.ToLocalTime();
                        date = date.ToUniversalTime();
                        CreatedTimeStamp = (date.Subtract(new DateTime(1970, 1, 1))).TotalSeconds * 1000;
                    }
                    else
                    {
                        CreatedTimeStamp = Convert.ToDouble(value);
                    }
                }
                else
                {
                    CreatedTimeStamp = 0;
                }
            }
        }

        /// <summary>
        /// Milliseconds since 1970-01-01, filled through tempupdatedTimeStamp.
        /// </summary>
        [Ignore]
        public double UpdatedTimeStamp { get; set; }

        /// <summary>
        /// Maps "updatedTimeStamp" with the same conversion rules, storing the result in
        /// UpdatedTimeStamp. It is independent of Updateddatetime, which comes from the
        /// "updateddatetime" key.
        /// </summary>
        [Ignore]
        [JsonProperty(PropertyName = "updatedTimeStamp")]
        public object tempupdatedTimeStamp
        {
            get { return UpdatedTimeStamp; }
            set
            {
                if (value != null)
                {
                    if (value is DateTime)
                    {
                        DateTime date = Convert.ToDateTime(value);
                        date = date.ToLocalTime();
                        date = date.ToUniversalTime();
                        UpdatedTimeStamp = (date.Subtract(new DateTime(1970, 1, 1))).TotalSeconds * 1000;
                    }
                    else if (value is string)
                    {
                        DateTime date = Comman.GetDateFromString(value.ToString());
                        date = date.ToLocalTime();
                        date = date.ToUniversalTime();
                        UpdatedTimeStamp = (date.Subtract(new DateTime(1970, 1, 1))).TotalSeconds * 1000;
                    }
                    else
                    {
                        UpdatedTimeStamp = Convert.ToDouble(value);
                    }
                }
                else
                {
                    UpdatedTimeStamp = 0;
                }
            }
        }

        [Ignore]
        [JsonProperty(PropertyName = "showEditedFlag")]
        public bool ShowEditedFlag { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "postTag")]
        public string PostTag { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "startDate")]
        public string StartDate { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "coverImage")]
        public string coverImage { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "contextGroupId")]
        public string ContextGroupId { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "endDate")]
        public string EndDate { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "like")]
        public bool Like { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "displayTitle")]
        public string DisplayTitle { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "displayTitle1")]
        public string DisplayTitle1 { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "emailTemplateId")]
        public string EmailTemplateId { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "language")]
        public string Language { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "isMuted")]
        public bool? IsMuted { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "meta")]
        public string Meta { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "showCreationPost")]
        public bool ShowCreationPost { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "showEditedTime")]
        public bool ShowEditedTime { get; set; }

        /// <summary>
        /// Holds the raw text of the JSON "status" key.
        /// </summary>
        [Ignore]
        [JsonProperty(PropertyName = "status")]
        public string ShowPendingApprovalStatus { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "disableComments")]
        public bool DisableComments { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "disableRoboCall")]
        public bool DisableRoboCall { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "voiceCallType")]
        public string VoiceCallType { get; set; }

        /// <summary>
        /// Parses zwibblerDataStr on every read, with no caching, so each access repeats the parse.
        /// Null or empty text gives null.
        /// </summary>
        [Ignore, JsonIgnore]
        public ZwibblerData zwibblerData
        {
            get
            {
                if (!string.IsNullOrEmpty(zwibblerDataStr))
                {
                    return zwibblerDataStr.Deserialize<ZwibblerData>();
                }
                return null;
            }
        }

        /// <summary>
        /// Same on-demand parse as zwibblerData, applied to teacherZwibblerDatastr.
        /// </summary>
        [Ignore, JsonIgnore]
        public ZwibblerData teacherZwibblerData
        {
            get
            {
                if (!string.IsNullOrEmpty(teacherZwibblerDatastr))
                {
                    return teacherZwibblerDatastr.Deserialize<ZwibblerData>();
                }
                return null;
            }
        }

        /// <summary>
        /// Maps "createddatetime" with the same conversion rules as tempupdateddatetime. It fills
        /// MainCreateddatetime, because Createddatetime is computed and has no setter.
        /// </summary>
        [Ignore]
        [JsonProperty(PropertyName = "createddatetime")]
        public object tempCreateddatetime
        {
            get { return MainCreateddatetime; }
            set
            {
                if (value != null)
                {
                    if (value is DateTime)
                    {
                        DateTime date = Convert.ToDateTime(value);
                        date = date.ToLocalTime();
                        date = date.ToUniversalTime();
                        MainCreateddatetime = (date.Subtract(new DateTime(1970, 1, 1))).TotalSeconds * 1000;
                    }
                    else if (value is string)
                    {
                        DateTime date = Comman.GetDateFromString(value.ToString());
                        date = date.ToLocalTime();
                        date = date.ToUniversalTime();
                        MainCreateddatetime = (date.Subtract(new DateTime(1970, 1, 1))).TotalSeconds * 1000;
                    }
                    else
                    {
                        MainCreateddatetime = Convert.ToDouble(value);
                    }
                }
                else
                {
                    MainCreateddatetime = 0;
                }
            }
        }

        /// <summary>
        /// Shows the edit time instead of the creation time when ShowEditedTime is true and an
        /// update time exists. For example, ShowEditedTime true, Updateddatetime 5000 and
        /// MainCreateddatetime 1000 gives 5000. With Updateddatetime 0, or ShowEditedTime false, it
        /// gives 1000.
        /// </summary>
        [Ignore]
        public double Createddatetime
        {
            get
            {
                if (ShowEditedTime && Updateddatetime > 0)
                    return Updateddatetime;
                else
                    return MainCreateddatetime;
            }
        }

        /// <summary>
        /// Creation time in milliseconds since 1970-01-01, filled by tempCreateddatetime and used
        /// as the fallback of Createddatetime.
        /// </summary>
        [Ignore]
        public double MainCreateddatetime { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "likecount")]
        public double? Likecount { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "viewedCount")]
        public int? ViewedCount { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "videoCount")]
        public int VideoCount { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "imageCount")]
        public int ImageCount { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "audioCount")]
        public int AudioCount { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "fileCount")]
        public int FileCount { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "callReceivedCount")]
        public int? CallReceivedCount { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "isScheduled")]
        public bool IsScheduled { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "commentcount")]
        public double Commentcount { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "feedCounts")]
        public FeedCounts FeedCounts { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "noComment")]
        public bool noComment { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "profileId")]
        public string ProfileId { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "ownerId")]
        public string OwnerId { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "childProfileId")]
        public string ChildProfileId { get; set; }

        /// <summary>
        /// Has no [Ignore], so SQLite-net considers it for mapping along with Id, PostsId, Type and
        /// the other unmarked properties.
        /// </summary>
        [JsonProperty(PropertyName = "userIds")]
        public List<string> UserIDs { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "commonCount")]
        public double CommonCount { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "commands")]
        public Command Commands { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "by")]
        public By By { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "group")]
        public PostHeader Group { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "to")]
        public PostHeader To { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "albumDetails")]
        public AlbumDetails AlbumDetails { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "flagInfo")]
        public FlagInfo flagInfo { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "child")]
        public ChildInfo ChildInfo { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "flaggedComment")]
        public FlaggedComment flaggedComment { get; set; }

        /// <summary>
        /// A nested post of the same type, deserialized with the same setter rules. Its children
        /// are stamped with its own id, not this post's.
        /// </summary>
        [Ignore]
        [JsonProperty(PropertyName = "post")]
        public Posts PostInPost { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "notificationId")]
        public string NotificationId { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "notificationStatus")]
        public string NotificationStatus { get; set; }

        /// <summary>
        /// Turns a missing or null viewedCount into 0.
        /// </summary>
        [Ignore]
        public int GetViewedCount
        {
            get
            {
                if (ViewedCount.HasValue)
                {
                    return ViewedCount.Value;
                }
                return 0;
            }
        }

        /// <summary>
        /// Turns a missing or null callReceivedCount into 0.
        /// </summary>
        [Ignore]
        public int GetCallReceivedCount
        {
            get
            {
                if (CallReceivedCount.HasValue)
                {
                    return CallReceivedCount.Value;
                }
                return 0;
            }
        }

        /// <summary>
        /// 0 when flagInfo is null; otherwise its Count as given.
        /// </summary>
        [Ignore]
        public int FlagInfoCount
        {
            get
            {
                if (flagInfo != null)
                {
                    return flagInfo.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// The flagInfo accessors return empty text when flagInfo or its Profile is null. A Name,
        /// Id or community name that is itself null inside a present object is still returned as
        /// null.
        /// </summary>
        [Ignore]
        public string FlagInfoProfileName
        {
            get { if (flagInfo != null && flagInfo.Profile != null) { return flagInfo.Profile.Name; } else { return string.Empty; } }
        }

        [Ignore]
        public string FlagInfoCommunityName
        {
            get { if (flagInfo != null) { return flagInfo.CommunityName; } else { return string.Empty; } }
        }

        [Ignore]
        public string FlagInfoProfileId
        {
            get { if (flagInfo != null && flagInfo.Profile != null) { return flagInfo.Profile.Id; } else { return string.Empty; } }
        }

        /// <summary>
        /// The flaggedComment accessors give empty text only when flaggedComment, or its By for
        /// name and photo, is missing.
        /// </summary>
        [Ignore]
        public string FlaggedCommentByName
        {
            get { if (flaggedComment != null && flaggedComment.By != null) { return flaggedComment.By.Name; } else { return string.Empty; } }
        }

        [Ignore]
        public string FlaggedCommentByPhoto
        {
            get { if (flaggedComment != null && flaggedComment.By != null) { return flaggedComment.By.Photo; } else { return string.Empty; } }
        }

        [Ignore]
        public string FlaggedCommentByMessage
        {
            get { if (flaggedComment != null) { return flaggedComment.Message; } else { return string.Empty; } }
        }

        /// <summary>
        /// Falls back from By.DisplayTitle1 to By.Name, then to empty text when both are null or
        /// empty or By is missing. For example, DisplayTitle1 "" and Name "A" gives "A".
        /// </summary>
        [Ignore]
        public string ByDisplayTitle1
        {
            get
            {
                if (this.By != null)
                {
                    if (!string.IsNullOrEmpty(this.By.DisplayTitle1))
                        return this.By.DisplayTitle1;
                    else if (!string.IsNullOrEmpty(this.By.Name))
                        return this.By.Name;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Empty text when By is null; a null Name inside By is returned as null.
        /// </summary>
        [Ignore]
        public string ByName
        {
            get { if (this.By != null) { return this.By.Name; } else { return string.Empty; } }
        }

        /// <summary>
        /// Falls back from By.DisplayTitle2 to By.BySignature.Title, then to empty text. A null
        /// BySignature is skipped rather than dereferenced.
        /// </summary>
        [Ignore]
        public string ByDisplayTitle2
        {
            get
            {
                if (this.By != null)
                {
                    if (!string.IsNullOrEmpty(this.By.DisplayTitle2))
                        return this.By.DisplayTitle2;
                    else if (this.By.BySignature != null && !string.IsNullOrEmpty(this.By.BySignature.Title))
                        return this.By.BySignature.Title;
                }
                return string.Empty;
            }
            // Writes through to By.DisplayTitle2. The value is silently dropped when By is null,
            // so reading it back then gives empty text.
            set
            {
                if (this.By != null)
                {
                    this.By.DisplayTitle2 = value;
                }
            }
        }

        [Ignore]
        public string ByType
        {
            get { if (this.By != null) { return this.By.Type; } else { return string.Empty; } }
        }

        [Ignore]
        public string ByPhoto
        {
            get { if (this.By != null) { return this.By.Photo; } else { return string.Empty; } }
        }

        [Ignore]
        public string ById
        {
            get { if (this.By != null) { return this.By.Id; } else { return string.Empty; } }
        }

        /// <summary>
        /// 0 when By is null or its TotalMemberCount has no value.
        /// </summary>
        [Ignore]
        public int ByTotalMemberCount
        {
            get
            {
                if (this.By != null)
                {
                    if (this.By.TotalMemberCount.HasValue)
                    {
                        return this.By.TotalMemberCount.Value;
                    }
                }
                return 0;
            }
        }

        /// <summary>
        /// Each Command* getter reads the flag of the same name on Commands and gives false when
        /// Commands is null.
        /// </summary>
        [Ignore]
        public bool CommandCanHide
        {
            get
            {
                return (this.Commands != null && this.Commands.CommandCanHide);
            }
        }

        [Ignore]
        public bool CommandShowDecline
        {
            get
            {
                return (this.Commands != null && this.Commands.CommandShowDecline);
            }
        }

        [Ignore]
        public bool CommandShowInvite
        {
            get
            {
                return (this.Commands != null && this.Commands.CommandShowInvite);
            }
        }

        [Ignore]
        public bool CommandShowVerify
        {
            get
            {
                return (this.Commands != null && this.Commands.CommandShowVerify);
            }
        }

        /// <summary>
        /// Also gives false when DisableComments is set, even if Commands allows commenting.
        /// </summary>
        [Ignore]
        public bool CommandCanComment
        {
            get
            {
                if (this.Commands != null)
                {
                    if (!this.Commands.CommandCanComment || this.DisableComments)
                        return false;

                    return true;
                }

                return false;
            }
            // Writes straight to Commands with no null check, so Commands must be set first or a
            // NullReferenceException is thrown. The getter still applies DisableComments, so
            // setting true can read back false.
            set
            {
                this.Commands.CommandCanComment = value;
            }
        }

        [Ignore]
        public bool CommandCanLike
        {
            get
            {
                return (this.Commands != null && this.Commands.CommandCanLike);
            }
        }

        [Ignore]
        public bool CommandCanDelete
        {
            get
            {
                return (this.Commands != null && this.Commands.CommandCanDelete);
            }
        }

        [Ignore]
        public bool CommandCanShare
        {
            get
            {
                return (this.Commands != null && this.Commands.CommandCanShare);
            }
        }

        [Ignore]
        public bool CommandCanBeFlagged
        {
            get
            {
                return (this.Commands != null && this.Commands.CommandCanBeFlagged);
            }
        }

        [Ignore]
        public bool CommandCanMute
        {
            get
            {
                return (this.Commands != null && this.Commands.CommandCanMute);
            }
            // Like CommandCanComment's setter, this needs Commands to be non-null, or a
            // NullReferenceException is thrown.
            set
            {
                this.Commands.CommandCanMute = value;
            }
        }

        [Ignore]
        public bool CommandShowAcceptDeclineInvite
        {
            get
            {
                return (this.Commands != null && this.Commands.CommandShowAcceptDeclineInvite);
            }
        }

        [Ignore]
        public bool CommandShowIgnore
        {
            get
            {
                return (this.Commands != null && this.Commands.CommandShowIgnore);
            }
        }

        [Ignore]
        public bool CommandShowCalendar
        {
            get
            {
                return (this.Commands != null && this.Commands.CommandShowCalendar);
            }
        }

        [Ignore]
        public bool CommandShowWelcome
        {
            get
            {
                return (this.Commands != null && this.Commands.CommandShowWelcome);
            }
            // This setter and the Command* setters below it skip the write when Commands is null,
            // so a value set on a post without Commands is lost.
            set
            {
                if (this.Commands != null)
                {
                    this.Commands.CommandShowWelcome = value;
                }
            }
        }

        [Ignore]
        public bool CommandShowEventActions
        {
            get
            {
                return (this.Commands != null && this.Commands.CommandShowEventActions);
            }
            set
            {
                if (this.Commands != null)
                {
                    this.Commands.CommandShowEventActions = value;
                }
            }
        }

        [Ignore]
        public bool CommandShowViewedCount
        {
            get
            {
                return (this.Commands != null && this.Commands.CommandShowViewedCount);
            }
            set
            {
                if (this.Commands != null)
                {
                    this.Commands.CommandShowViewedCount = value;
                }
            }
        }

        [Ignore]
        public bool CommandShowPrivateReply
        {
            get
            {
                return (this.Commands != null && this.Commands.CommandShowPrivateReply);
            }
            set
            {
                if (this.Commands != null)
                {
                    this.Commands.CommandShowPrivateReply = value;
                }
            }
        }

        [Ignore]
        public bool CommandCanDiscard
        {
            get
            {
                return (this.Commands != null && this.Commands.CommandCanDiscard);
            }
            set
            {
                if (this.Commands != null)
                {
                    this.Commands.CommandCanDiscard = value;
                }
            }
        }

        [Ignore]
        public bool CommandCanEdit
        {
            get
            {
                return (this.Commands != null && this.Commands.CommandCanEdit);
            }
            set
            {
                if (this.Commands != null)
                {
                    this.Commands.CommandCanEdit = value;
                }
            }
        }

        [Ignore]
        public bool CommandCanPublish
        {
            get
            {
                return (this.Commands != null && this.Commands.CommandCanPublish);
            }
            set
            {
                if (this.Commands != null)
                {
                    this.Commands.CommandCanPublish = value;
                }
            }
        }

        [Ignore]
        public bool CommandShowPendingApprovalMessage
        {
            get
            {
                return (this.Commands != null && this.Commands.CommandShowPendingApprovalMessage);
            }
            set
            {
                if (this.Commands != null)
                {
                    this.Commands.CommandShowPendingApprovalMessage = value;
                }
            }
        }

        [Ignore]
        public bool CommandShowAdvancedOptions
        {
            get
            {
                return (this.Commands != null && this.Commands.CommandShowAdvancedOptions);
            }
            set
            {
                if (this.Commands != null)
                {
                    this.Commands.CommandShowAdvancedOptions = value;
                }
            }
        }

        [Ignore]
        public bool CommandShowCallReceivedCount
        {
            get
            {
                return (this.Commands != null && this.Commands.CommandShowCallReceivedCount);
            }
            set
            {
                if (this.Commands != null)
                {
                    this.Commands.CommandShowCallReceivedCount = value;
                }
            }
        }

        [Ignore]
        public bool CommandCanApprove
        {
            get
            {
                return (this.Commands != null && this.Commands.CommandCanApprove);
            }
            set
            {
                if (this.Commands != null)
                {
                    this.Commands.CommandCanApprove = value;
                }
            }
        }

        [Ignore]
        public bool CommandCanReject
        {
            get
            {
                return (this.Commands != null && this.Commands.CommandCanReject);
            }
            set
            {
                if (this.Commands != null)
                {
                    this.Commands.CommandCanReject = value;
                }
            }
        }

        [Ignore]
        public bool CommandCanRespond
        {
            get
            {
                return (this.Commands != null && this.Commands.CommandCanRespond);
            }
            set
            {
                if (this.Commands != null)
                {
                    this.Commands.CommandCanRespond = value;
                }
            }
        }

        [Ignore]
        public bool CommandCanViewComments
        {
            get
            {
                return (this.Commands != null && this.Commands.CommandCanViewComments);
            }
            set
            {
                if (this.Commands != null)
                {
                    this.Commands.CommandCanViewComments = value;
                }
            }
        }

        [Ignore]
        public bool CommandcanViewLikes
        {
            get
            {
                return (this.Commands != null && this.Commands.CommandcanViewLikes);
            }
            set
            {
                if (this.Commands != null)
                {
                    this.Commands.CommandcanViewLikes = value;
                }
            }
        }

        /// <summary>
        /// The To* and Group* accessors flatten the two PostHeader objects. They give empty text
        /// when the header is null, and return a null field inside a present header as null.
        /// </summary>
        [Ignore]
        public string ToParentDisplayTitle1
        {
            get
            {
                if (To != null)
                {
                    return To.DisplayTitle1;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        [Ignore]
        public string ToParentDisplayTitle2
        {
            get
            {
                if (To != null)
                {
                    return To.DisplayTitle2;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        [Ignore]
        public string ToParentType
        {
            get
            {
                if (To != null)
                {
                    return To.Type;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        [Ignore]
        public string ToParentPhoto
        {
            get
            {
                if (To != null)
                {
                    return To.Photo;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        [Ignore]
        public string ToParentId
        {
            get
            {
                if (To != null)
                {
                    return To.Id;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        [Ignore]
        public string GroupDisplayTitle1
        {
            get
            {
                if (Group != null)
                {
                    return Group.DisplayTitle1;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        [Ignore]
        public string GroupDisplayTitle2
        {
            get
            {
                if (Group != null)
                {
                    return Group.DisplayTitle2;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        [Ignore]
        public string GroupType
        {
            get
            {
                if (Group != null)
                {
                    return Group.Type;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        [Ignore]
        public string GroupPhoto
        {
            get
            {
                if (Group != null)
                {
                    return Group.Photo;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        [Ignore]
        public string GroupId
        {
            get
            {
                if (Group != null)
                {
                    return Group.Id;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Holds the raw "groupId" key. GroupId is instead read from the Group header, and the two
        /// values are independent.
        /// </summary>
        [Ignore]
        [JsonProperty(PropertyName = "groupId")]
        public string calGroupId { get; set; }

        /// <summary>
        /// Album accessors give empty text, or 0 for the picture count, when AlbumDetails is null.
        /// </summary>
        [Ignore]
        public string AlbumTitle
        {
            get
            {
                if (this.AlbumDetails != null)
                {
                    return this.AlbumDetails.AlbumTitle;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        [Ignore]
        public string AlbumCoverUrl
        {
            get
            {
                if (this.AlbumDetails != null)
                {
                    return this.AlbumDetails.AlbumCoverUrl;
                }
                else
                {
                    return string.Empty;
                }
            }
            // Creates AlbumDetails on demand so the value is kept. AlbumNumPictures's setter does
            // the same, whereas the Commands setters drop the value when their target is null.
            set
            {
                if (this.AlbumDetails == null)
                {
                    this.AlbumDetails = new AlbumDetails();
                }

                this.AlbumDetails.AlbumCoverUrl = value;
            }
        }

        [Ignore]
        public string AlbumContextGroupId
        {
            get
            {
                if (this.AlbumDetails != null)
                {
                    return this.AlbumDetails.AlbumContextGroupId;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        [Ignore]
        public string AlbumGroupCategory
        {
            get
            {
                if (this.AlbumDetails != null)
                {
                    return this.AlbumDetails.AlbumGroupCategory;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        [Ignore]
        public int AlbumNumPictures
        {
            get
            {
                if (this.AlbumDetails != null)
                {
                    return this.AlbumDetails.AlbumNumPictures;
                }
                else
                {
                    return 0;
                }
            }
            set
            {
                if (this.AlbumDetails == null)
                {
                    this.AlbumDetails = new AlbumDetails();
                }

                this.AlbumDetails.AlbumNumPictures = value;
            }
        }

        [Ignore]
        public string AlbumId
        {
            get
            {
                if (this.AlbumDetails != null)
                {
                    return this.AlbumDetails.AlbumId;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Each album flag needs both AlbumDetails and its Commands; either one missing gives
        /// false.
        /// </summary>
        [Ignore]
        public bool AlbumCanUploadToAlbum
        {
            get
            {
                return (this.AlbumDetails != null && this.AlbumDetails.Commands != null && this.AlbumDetails.Commands.AlbumCanUploadToAlbum);
            }
        }

        [Ignore]
        public bool AlbumCanDeleteAlbum
        {
            get
            {
                return (this.AlbumDetails != null && this.AlbumDetails.Commands != null && this.AlbumDetails.Commands.AlbumCanDeleteAlbum);
            }
        }

        [Ignore]
        public bool AlbumCanEditAlbum
        {
            get
            {
                return (this.AlbumDetails != null && this.AlbumDetails.Commands != null && this.AlbumDetails.Commands.AlbumCanEditAlbum);
            }
        }

        [Ignore]
        public bool AlbumCanRemoveAlbumFromGroup
        {
            get
            {
                return (this.AlbumDetails != null && this.AlbumDetails.Commands != null && this.AlbumDetails.Commands.AlbumCanRemoveAlbumFromGroup);
            }
        }

        [Ignore]
        public bool AlbumContributeAllowed
        {
            get
            {
                return (this.AlbumDetails != null && this.AlbumDetails.Commands != null && this.AlbumDetails.Commands.AlbumContributeAllowed);
            }
        }

        /// <summary>
        /// Has no [Ignore], so it takes part in SQLite-net mapping as well as JSON.
        /// </summary>
        [JsonProperty(PropertyName = "milestoneData")]
        public MileStoneData mileStoneData { get; set; }

        [Ignore, JsonIgnore]
        public bool ShowTranslatedText { get; set; }

        /// <summary>
        /// Maps "translated" and stamps the id when "id" came first. The PostsId setter does not
        /// revisit postTranslated, so with the opposite order the object keeps whatever PostsId it
        /// had.
        /// </summary>
        [Ignore]
        [JsonProperty(PropertyName = "translated")]
        public PostTranslated PostTranslatedDetails
        {
            get
            {
                return postTranslated;
            }
            set
            {
                postTranslated = value;
                if (postTranslated != null && PostsId != null)
                {
                    postTranslated.PostsId = PostsId;
                }
            }
        }

        private PostTranslated postTranslated;

        private List<PostDocuments> documents;

        /// <summary>
        /// Each collection setter from here down replaces the assigned list with a stamped copy
        /// built by Select and ToList. The list instance passed in is therefore not the one stored,
        /// and later additions to it are not seen here. Stamping is skipped while PostsId is still
        /// null.
        /// </summary>
        [Ignore]
        [JsonProperty(PropertyName = "documents")]
        public List<PostDocuments> Documents
        {
            get
            {
                return documents;
            }
            set
            {
                documents = value;
                if (documents != null && PostsId != null)
                {
                    documents = documents.Select(s =>
                    {
                        s.PostsId = PostsId;
                        return s;
                    }).ToList();
                }
            }
        }

        private List<PostVideo> videos;

        /// <summary>
        /// Videos, Audios, Translations, postsJoinedMembers and postsContextGroup are stamped only
        /// in their own setters. The PostsId setter does not revisit them, so they carry the id
        /// only when "id" is deserialized before them.
        /// </summary>
        [Ignore]
        [JsonProperty(PropertyName = "videos")]
        public List<PostVideo> Videos
        {
            get
            {
                return videos;
            }
            set
            {
                videos = value;
                if (videos != null && PostsId != null)
                {
                    videos = videos.Select(s =>
                    {
                        s.PostsId = PostsId;
                        return s;
                    }).ToList();
                }
            }
        }

        private List<PostAudio> audios;

        [Ignore]
        [JsonProperty(PropertyName = "audios")]
        public List<PostAudio> Audios
        {
            get
            {
                return audios;
            }
            set
            {
                audios = value;
                if (audios != null && PostsId != null)
                {
                    audios = audios.Select(s =>
                    {
                        s.PostsId = PostsId;
                        return s;
                    }).ToList();
                }
            }
        }

        private List<PostTranslation> translations;

        [Ignore]
        [JsonProperty(PropertyName = "trans")]
        public List<PostTranslation> Translations
        {
            get
            {
                return translations;
            }
            set
            {
                translations = value;
                if (translations != null && PostsId != null)
                {
                    translations = translations.Select(s =>
                    {
                        s.PostsId = PostsId;
                        return s;
                    }).ToList();
                }
            }
        }

        private List<PostSnippets> snippets;

        [Ignore]
        [JsonProperty(PropertyName = "snippets")]
        public List<PostSnippets> Snippets
        {
            get
            {
                return snippets;
            }
            set
            {
                snippets = value;
                if (snippets != null && PostsId != null)
                {
                    snippets = snippets.Select(s =>
                    {
                        s.PostsId = PostsId;
                        return s;
                    }).ToList();
                }
            }
        }


        private List<PostDisplayMembers> displayMembers;

        [Ignore]
        [JsonProperty(PropertyName = "displayMembers")]
        public List<PostDisplayMembers> postDisplayMembers
        {
            get
            {
                return displayMembers;
            }
            set
            {
                displayMembers = value;
                if (displayMembers != null && PostsId != null)
                {
                    displayMembers = displayMembers.Select(s =>
                    {
                        s.PostsId = PostsId;
                        return s;
                    }).ToList();
                }
            }
        }

        private List<PostsFriendAggr> friendAggr;

        /// <summary>
        /// Maps the JSON key "collection". Like the PostsId branch, it copies Title and Type as
        /// they stand at assignment time.
        /// </summary>
        [Ignore]
        [JsonProperty(PropertyName = "collection")]
        public List<PostsFriendAggr> PostFriendAggrCollection
        {
            get
            {
                return friendAggr;
            }
            set
            {
                friendAggr = value;
                if (friendAggr != null && PostsId != null)
                {
                    friendAggr = friendAggr.Select(s =>
                    {
                        s.PostsId = PostsId;
                        s.DisplayTitle = Title;
                        s.Type = Type;
                        return s;
                    }).ToList();
                }
            }
        }

        private List<PostsVerificationRequests> verificationRequests;

        [Ignore]
        [JsonProperty(PropertyName = "verificationRequests")]
        public List<PostsVerificationRequests> PostsVerificationRequests
        {
            get
            {
                return verificationRequests;
            }
            set
            {
                verificationRequests = value;
                // CommonCount is copied at assignment time; a "commonCount" key read later does
                // not update these items.
                if (verificationRequests != null && PostsId != null)
                {
                    verificationRequests = verificationRequests.Select(s =>
                    {
                        s.PostsId = PostsId;
                        s.CommonCount = CommonCount;
                        return s;
                    }).ToList();
                }
            }
        }

        private List<PostsRecentlyJoinedGroupMembers> recentlyJoinedGroupMembers;

        [Ignore]
        [JsonProperty(PropertyName = "recentlyJoinedGroupMembers")]
        public List<PostsRecentlyJoinedGroupMembers> postsRecentlyJoinedGroupMembers
        {
            get
            {
                return recentlyJoinedGroupMembers;
            }
            set
            {
                recentlyJoinedGroupMembers = value;
                if (recentlyJoinedGroupMembers != null && PostsId != null)
                {
                    recentlyJoinedGroupMembers = recentlyJoinedGroupMembers.Select(s =>
                    {
                        s.PostsId = PostsId;
                        return s;
                    }).ToList();
                }
            }
        }

        private List<RecommendedJoinedMembers> JoinedMembers;

        [Ignore]
        [JsonProperty(PropertyName = "joinedMembers")]
        public List<RecommendedJoinedMembers> postsJoinedMembers
        {
            get
            {
                return JoinedMembers;
            }
            set
            {
                JoinedMembers = value;
                if (JoinedMembers != null && PostsId != null)
                {
                    JoinedMembers = JoinedMembers.Select(s =>
                    {
                        s.PostsId = PostsId;
                        return s;
                    }).ToList();
                }
            }
        }

        private ContextGroup ContextGroup;

        [Ignore]
        [JsonProperty(PropertyName = "contextGroup")]
        public ContextGroup postsContextGroup
        {
            get
            {
                return ContextGroup;
            }
            set
            {
                ContextGroup = value;
                // A single object rather than a list; only its PostsId is set.
                if (ContextGroup != null && PostsId != null)
                {
                    ContextGroup.PostsId = PostsId;
                }
            }
        }

        private List<PostsProfilePictureUpdatePost> postsProfilePictureUpdatePost;

        /// <summary>
        /// Marked [Ignore] and carries no JsonProperty. Its setter stamps on every assignment,
        /// including the constructor's. The PostsId setter and the Type setter also refresh these
        /// entries.
        /// </summary>
        [Ignore]
        public List<PostsProfilePictureUpdatePost> PostsProfilePictureUpdatePost
        {
            get
            {
                return postsProfilePictureUpdatePost;
            }
            set
            {
                postsProfilePictureUpdatePost = value;
                // No PostsId check here, so entries can get a null id, along with null Message,
                // Title and Type copies if those are not yet set.
                if (postsProfilePictureUpdatePost != null)
                {
                    postsProfilePictureUpdatePost = postsProfilePictureUpdatePost.Select(s =>
                    {
                        s.PostsId = PostsId;
                        s.Message = Message;
                        s.ProfileId = ProfileId;
                        s.Title = Title;
                        s.Type = Type;
                        s.IsChildProfile = !string.IsNullOrEmpty(ChildProfileId);
                        return s;
                    }).ToList();
                }
            }
        }

        private CommentInfo commentInfo;

        [Ignore]
        [JsonProperty(PropertyName = "commentInfo")]
        public CommentInfo CommentInfo
        {
            get
            {
                return commentInfo;
            }
            set
            {
                commentInfo = value;
                // The counts are copied only when PostsId is already known; otherwise the PostsId
                // setter copies them when "id" arrives.
                if (commentInfo != null && PostsId != null)
                {
                    RecentCommentCount = commentInfo.RecentCommentCount;
                    OtherCommentorsCount = commentInfo.OtherCommentorsCount;
                }
            }
        }

        [Ignore]
        [JsonProperty(PropertyName = "notificationCommands")]
        public NotificationCommands notificationCommands { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "likesInfo")]
        public LikeInfo LikesInfo { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "groupAdvertisement")]
        public Sponsors SponsorDetail { get; set; }

        /// <summary>
        /// Mirrors CommentInfo.RecentCommentCount. It is updated only by the CommentInfo and
        /// PostsId setters, not by later changes inside CommentInfo.
        /// </summary>
        [Ignore]
        public int RecentCommentCount { get; set; }

        [Ignore]
        public int OtherCommentorsCount { get; set; }

        private CalendarEntry postCalendarEntry;

        [Ignore]
        [JsonProperty(PropertyName = "calendarEntry")]
        public CalendarEntry PostCalendarEntry
        {
            get
            {
                return postCalendarEntry;
            }
            set
            {
                postCalendarEntry = value;
                if (postCalendarEntry != null && PostsId != null)
                {
                    postCalendarEntry.PostsId = PostsId;
                }
            }
        }

        /// <summary>
        /// Raw "images" entries. The PostImages list exposed by Images is built from these by the
        /// PostsId or Images setter.
        /// </summary>
        [Ignore]
        [JsonProperty(PropertyName = "images")]
        public List<PostMainImages> postImage { get; set; }


        /// <summary>
        /// Initialized here, because the constructor's assignment to Images goes through a setter
        /// that never stores its argument.
        /// </summary>
        private List<PostImages> postImages = new List<PostImages>();

        [Ignore]
        public List<PostImages> Images
        {
            get
            {
                return postImages;
            }
            // The assigned value is discarded. When postImage and PostsId are both set, each call
            // appends one PostImages per postImage entry, so two calls add two entries per image.
            // Assigning null does not clear the list.
            set
            {
                if (postImage != null && PostsId != null)
                {
                    for (int i = 0; i < postImage.Count; i++)
                    {
                        PostImages postImages = new PostImages();
                        postImages.ImageId = postImage[i].ImageId;
                        postImages.ImageUrls = postImage[i].ImageUrls;
                        postImages.PostsId = PostsId;
                        this.postImages.Add(postImages);
                    }
                }

            }
        }

        /// <summary>
        /// Excluded from JSON and the table, and separate from PostCalendarEntry; neither one's
        /// setter touches the other.
        /// </summary>
        [Ignore, JsonIgnore]
        public List<CalendarEntry> CalendarEntry { get; set; }

        [JsonProperty(PropertyName = "collaborators")]
        [Ignore]
        public List<PostCollaborators> Collaborators { get; set; }

        [JsonProperty(PropertyName = "comments")]
        [Ignore]
        public List<PostComment> Comments { get; set; }

        [JsonProperty(PropertyName = "likes")]
        [Ignore]
        public List<PostLike> Likes { get; set; }

        /// <summary>
        /// Excluded from JSON and the table; it starts as the empty list assigned by the
        /// constructor.
        /// </summary>
        [Ignore, JsonIgnore]
        public List<PostRecipients> Recipients { get; set; }

        /// <summary>
        /// Excluded from JSON and the table, so it stays null until assigned in code.
        /// </summary>
        [Ignore, JsonIgnore]
        public PostComment RecentComment { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "actions")]
        public List<PostActions> PostAction
        {
            get { return postAction; }
            // A null "actions" value from JSON is stored as is.
            set
            {
                postAction = value;
                postAction?.ToList<PostActions>();
            }
        }

        private List<PostActions> postAction;

        [Ignore]
        [JsonProperty(PropertyName = "data")]
        public List<PostData> PostdataList
        {
            get { return postDataList; }
            // A null "data" value from JSON is stored as is.
            set
            {
                postDataList = value;
                postDataList?.ToList<PostData>();
            }
        }


        private List<PostData> postDataList;

        [Ignore]
        [JsonProperty(PropertyName = "items")]
        public List<WebCarousel> WebhookCarousel
        {
            get { return webhookCarousel; }
            // A null "items" value from JSON is stored as is.
            set
            {
                webhookCarousel = value;
                webhookCarousel?.ToList<WebCarousel>();
            }
        }

        private List<WebCarousel> webhookCarousel;

        [Ignore]
        [JsonProperty(PropertyName = "studentId")]
        public string studentId { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "behaviorList")]
        public List<BehaviorSummaryPost> BehaviorSummaryList { get; set; }

        [Ignore]
        public bool IsReadMore { get; set; }

        [Ignore]
        public bool IsReadmoreShow { get; set; }

        [Ignore]
        public bool IsReadMoreComment { get; set; }

        [Ignore]
        public bool IsReadmoreShowComment { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "activity_details")]
        public WorkActivity ActivityDetails { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "approvedCount")]
        public int ApprovedCount { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "updatedOn")]
        public string UpdatedOn { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "assignmentId")]
        public string AssignmentId { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "assignedOn")]
        public long AssignedOn { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "notResponseCount")]
        public int NotResponseCount { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "pendingApprovalCount")]
        public int PendingApprovalCount { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "studentResponseStatus")]
        public string studentResponseStatus { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "deletedCount")]
        public int DeletedCount { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "rejectedCount")]
        public int RejectedCount { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "responseCount")]
        public int responseCount { get; set; }

        [Ignore]
        [JsonProperty(PropertyName = "dueOn")]
        public double DueOn { get; set; }

        [Ignore, JsonIgnore]
        public List<StudentRespons> studentRespons { get; set; }
        /// <summary>
        /// Values for PostStatus. None is the zero value and therefore the default.
        /// </summary>
        public enum PostVerificationRequestsStatus
        {
            None,
            Verify,
            Decline,
            Ignore
        }

        [Ignore]
        [JsonProperty(PropertyName = "folderDetails")]
        public List<FolderDetail> FolderDetails { get; set; }
    }
}
