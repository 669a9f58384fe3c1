/*
 * Models the people-centred parts of a post: display members, friend links between two users,
 * verification requests and recently joined group members. Each class wraps one or more PostHeader
 * values and adds read-through properties that return string.Empty when the wrapped header is
 * null, so bindings need no null check on the header. That guard covers only the header itself: a
 * present header with a null field still yields null. PostsVerificationRequests alone writes back
 * through these properties, and only while its Profile is set.
 */
using System;
using System.Collections.Generic;
using Solderel.Core.Model;
using Newtonsoft.Json;

namespace Solderel.Core
{
    /// <summary>
    /// Inherits the header fields straight from JSON and adds PostsId plus null-safe views of those
    /// fields for display.
    /// </summary>
    public class PostDisplayMembers: PostHeader
	{
        public string PostsId { get; set; }

        /// <summary>
        /// Computed and get-only, so sqlite-net is told to skip it; a null Photo gives "",
        /// otherwise Photo itself is returned.
        /// </summary>
        [SQLite.Ignore]
        public string DisplayPhoto
        {
            get
            {
                if (Photo != null)
                {
                    return Photo;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        [SQLite.Ignore]
        public string DisplayType
        {
            get
            {
                if (Type != null)
                {
                    return Type;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        [SQLite.Ignore]
        public string DisplayId
        {
            get
            {
                if (Id != null)
                {
                    return Id;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Gender is already "" once its setter has run, so this fallback matters only for a header
        /// whose gender was never assigned.
        /// </summary>
        [SQLite.Ignore]
        public string DisplayGender
        {
            get
            {
                if (Gender != null)
                {
                    return Gender;
                }
                else
                {
                    return string.Empty;
                }
            }
        }
    }

    //Friends post model

    public class PostsFriendAggr
    {
        /// <summary>
        /// PostsId, DisplayTitle and Type bind only keys named like themselves; the user details
        /// come from the nested fromUser and toUser objects.
        /// </summary>
        public string PostsId { get; set; }

        public string DisplayTitle { get; set; }

        public string Type { get; set; }

        [JsonProperty(PropertyName = "fromUser")]
        public PostHeader FromUser { get; set; }

        [JsonProperty(PropertyName ="toUser")]
        public PostHeader ToUser { get; set; }

        /// <summary>
        /// Counts are doubles, so a fractional value in the payload is kept as sent.
        /// </summary>
        [JsonProperty(PropertyName ="recentCommonCount")]
        public double RecentCommonCount { get; set; }

        [JsonProperty(PropertyName = "totalCommonCount")]
        public double TotalCommonCount { get; set; }

        /// <summary>
        /// Example: with FromUser null this yields ""; with FromUser present but its displayTitle1
        /// missing it yields null, so callers must still handle null.
        /// </summary>
        public string FromUserDisplayTitle1
        {
            get
            {
                if (FromUser != null)
                {
                    return FromUser.DisplayTitle1;
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        public string FromUserDisplayTitle2
        {
            get
            {
                if (FromUser != null)
                {
                    return FromUser.DisplayTitle2;
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        public string FromUserType
        {
            get
            {
                if (FromUser != null)
                {
                    return FromUser.Type;
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        public string FromUserPhoto
        {
            get
            {
                if (FromUser != null)
                {
                    return FromUser.Photo;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string FromUserId
        {
            get
            {
                if (FromUser != null)
                {
                    return FromUser.Id;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// The ToUser properties mirror the FromUser ones and follow the same rule: they return ""
        /// only when ToUser itself is null.
        /// </summary>
        public string ToUserDisplayTitle1
        {
            get
            {
                if (ToUser != null)
                {
                    return ToUser.DisplayTitle1;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string ToUserDisplayTitle2
        {
            get
            {
                if (ToUser != null)
                {
                    return ToUser.DisplayTitle2;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string ToUserType
        {
            get
            {
                if (ToUser != null)
                {
                    return ToUser.Type;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string ToUserPhoto
        {
            get
            {
                if (ToUser != null)
                {
                    return ToUser.Photo;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public string ToUserId
        {
            get
            {
                if (ToUser != null)
                {
                    return ToUser.Id;
                }
                else
                {
                    return string.Empty;
                }
            }
        }
    }


    //PostsVerificationRequests
    public class PostsVerificationRequests
    {
        /// <summary>
        /// Holds the requesting profile; the Profile properties below read from it and write
        /// through to it.
        /// </summary>
        [JsonProperty(PropertyName = "profile")]
        public PostHeader Profile { get; set; }

        public string ProfileDisplayTitle1 
        {
            get
            {
                if (this.Profile != null)
                {
                    return this.Profile.DisplayTitle1;
                }
                else
                {
                    return string.Empty;
                }
            }
            // A write lands on Profile only when Profile exists; with Profile null the value is
            // dropped and the getter still returns "", so Profile must be assigned before these
            // setters are used.
            set 
            {
                if (this.Profile != null)
                {
                    this.Profile.DisplayTitle1 = value;
                }
            }
        }

        public string ProfileDisplayTitle2
        {
            get
            {
                if (this.Profile != null)
                {
                    return this.Profile.DisplayTitle2;
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                if (this.Profile != null)
                {
                    this.Profile.DisplayTitle2 = value;
                }
            }
        }

        public string ProfileType
        {
            get
            {
                if (this.Profile != null)
                {
                    return this.Profile.Type;
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                if (this.Profile != null)
                {
                    this.Profile.Type = value;
                }
            }
        }

        public string ProfilePhoto
        {
            get
            {
                if (this.Profile != null)
                {
                    return this.Profile.Photo;
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                if (this.Profile != null)
                {
                    this.Profile.Photo = value;
                }
            }
        }

        public string ProfileId
        {
            get
            {
                if (this.Profile != null)
                {
                    return this.Profile.Id;
                }
                else
                {
                    return string.Empty;
                }
            }
            set
            {
                if (this.Profile != null)
                {
                    this.Profile.Id = value;
                }
            }
        }

        public string PostsId { get; set; }

        /// <summary>
        /// CommonCount and IsNewAdded have no renaming attribute and keep their defaults, 0 and
        /// false, unless set in code or sent under their own names.
        /// </summary>
        public double CommonCount { get; set; }

        public bool IsNewAdded { get; set; }

        [JsonProperty(PropertyName = "message")]
        public string Message { get; set; }

        [JsonProperty(PropertyName = "reqId")]
        public string ReqId { get; set; }

        /// <summary>
        /// The list-valued and enum members are excluded from sqlite-net storage and exist only on
        /// objects read from JSON or set in code.
        /// </summary>
        [SQLite.Ignore]
        [JsonProperty(PropertyName = "childNames")]
        public List<string> ChildNames { get; set; }

        [SQLite.Ignore]
        [JsonProperty(PropertyName = "subGroups")]
        public List<SubGroupsVerificationItem> SubGroups { get; set; }

        /// <summary>
        /// Bound to the capitalised "Status" key. Json.NET accepts either a member name such as
        /// "Verify" or its number such as 1, and a missing key leaves None.
        /// </summary>
        [SQLite.Ignore]
        [JsonProperty(PropertyName = "Status")]
        public VerificationRequestsStatus Status { get; set; }

        /// <summary>
        /// Nested type, so code outside this class names it
        /// PostsVerificationRequests.VerificationRequestsStatus; None is 0 and is therefore the
        /// default value.
        /// </summary>
        public enum VerificationRequestsStatus
        {
            None,
            Verify,
            Decline,
            Ignore
        }
    }

    /// <summary>
    /// One sub-group entry of a verification request: the group's id, the role in that group and
    /// the household details, all bound by property name.
    /// </summary>
    public class SubGroupsVerificationItem
    {
        public string groupId { get; set; }
        public HouseholdInfo householdInfo { get; set; }
        public string role { get; set; }
    }

    /// <summary>
    /// Household details, including a contact record and a place; every member binds by its own
    /// name because none is renamed.
    /// </summary>
    public class HouseholdInfo
    {
        public string activityCenterId { get; set; }
        public string householdId { get; set; }
        public string roleChosen { get; set; }
        public ContactInfo contactInfo { get; set; }
        public Googleplace Googleplace { get; set; }
    }

    /// <summary>
    /// Place record whose snake_case members formatted_address and adr_address match keys of the
    /// same spelling; the other members bind by name without regard to case.
    /// </summary>
    public class Googleplace
    {
        public string PlaceId { get; set; }
        public string State { get; set; }
        public string Id { get; set; }
        public string Url { get; set; }
        public string formatted_address { get; set; }
        public string Name { get; set; }
        public string adr_address { get; set; }
        public string City { get; set; }
        public bool Selected { get; set; }
        public string Country { get; set; }
    }

    //Recently joined members

    public class PostsRecentlyJoinedGroupMembers
    {
        /// <summary>
        /// Unlike the other classes here, PostsId is excluded from sqlite-net storage, so a stored
        /// row does not keep its post's id.
        /// </summary>
        [SQLite.Ignore]
        public string PostsId { get; set; }

        [JsonProperty(PropertyName = "Welcomed")]
        public bool Welcomed { get; set; }

        /// <summary>
        /// Kept as the raw string from the payload; no parsing happens here.
        /// </summary>
        [JsonProperty(PropertyName = "AcceptedDateTime")]
        public string AcceptedDateTime { get; set; }

        [JsonProperty(PropertyName ="profile")]
        public PostHeader Profile { get; set; }

        /// <summary>
        /// These Profile properties are get-only and excluded from storage; each returns "" when
        /// Profile is null and otherwise the header's own value, which may still be null.
        /// </summary>
        [SQLite.Ignore]
        public string ProfilePhoto
        {
            get
            {
                if (this.Profile != null)
                {
                    return this.Profile.Photo;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Named ProfiletType as spelled; it returns Profile.Type.
        /// </summary>
        [SQLite.Ignore]
        public string ProfiletType
        {
            get
            {
                if (this.Profile != null)
                {
                    return this.Profile.Type;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        [SQLite.Ignore]
        public string ProfileDisplayTitle1
        {
            get
            {
                if (this.Profile!= null)
                {
                    return this.Profile.DisplayTitle1;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        [SQLite.Ignore]
        public string ProfileDisplayTitle2
        {
            get
            {
                if (this.Profile != null)
                {
                    return this.Profile.DisplayTitle2;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        [SQLite.Ignore]
        public string ProfileId
        {
            get
            {
                if (this.Profile != null)
                {
                    return this.Profile.Id;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns "" for a missing profile, "" for a profile whose gender was set to null, and
        /// null for a profile whose gender was never assigned.
        /// </summary>
        [SQLite.Ignore]
        public string ProfileGender
        {
            get
            {
                if (this.Profile != null)
                {
                    return this.Profile.Gender;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// An int here, while PostsVerificationRequests holds its CommonCount as a double.
        /// </summary>
        [JsonProperty(PropertyName = "commonCount")]
        public int CommonCount { get; set; }

        [JsonProperty(PropertyName = "showNewFlag")]
        public bool ShowNewFlag { get; set; }
    }
}
