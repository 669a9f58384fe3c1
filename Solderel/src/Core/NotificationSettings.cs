/*
 * Holds one account's notification preferences as a record that can be saved with SQLite-net and
 * sent or received as JSON through Newtonsoft.Json. Each per-category setting is kept as nested
 * JSON text in a string property, and a matching read-only property turns that text into a
 * NotifyBy, QuietHours or EmailDigest object through the Deserialize extension. Only the string
 * properties are written to the table and the JSON; the parsed objects exist only in memory. Most
 * parsed objects are cached in private fields on first read, and a few are rebuilt on every read.
 * A caller that edits a parsed object must therefore write the string back for the change to last.
 * The smaller classes below give the shapes of those nested values, and NotifyBy and QuietHours
 * repeat the same string-plus-parser pattern one level down.
 */
using System.Collections.Generic;
using Android.App;
using Android.Runtime;
using Newtonsoft.Json;
using SQLite;

namespace Solderel.Core
{
    /// <summary>
    /// Settings row stored through SQLite-net and exchanged as JSON. Each nested setting travels as
    /// a JSON string in a "...Str" property, and a read-only [Ignore]/[JsonIgnore] accessor turns
    /// it into an object on first read. Neither the table nor the JSON sees the parsed objects.
    /// </summary>
    public class NotificationSettings
    {
        /// <summary>
        /// Cache fields for the parsed settings. Once filled, a later change to the matching string
        /// is not picked up by this instance.
        /// </summary>
        NotifyBy _notifyEventReminder;
        NotifyBy _notifyEventResponse;
        NotifyBy _notifyquestionnaire;
        NotifyBy _notifyMessage;
        NotifyBy _notifyNewsAndUpdates;
        NotifyBy _notifyPost;
        NotifyBy _notifyTipsAndTricks;
        NotifyBy _notifyEventInvitation;
        NotifyBy _notifyEventComment;
        NotifyBy _notifyPostComment;
        /// <summary>
        /// The fields for CreationPTC, CreationEvent, CreationGroupInvite, MilestonePost,
        /// VerificationRequest and CreationPost, along with EventInvitation, get a new NotifyBy
        /// when their string is null or empty. The rest take whatever Deserialize returns.
        /// </summary>
        NotifyBy _notifyCreationPTC;
        NotifyBy _notifyCreationEvent;
        NotifyBy _notifyCreationGroupInvite;
        NotifyBy _notifyMilestonePost;
        NotifyBy _notifyVerificationRequest;
        NotifyBy _notifyCreationPost;
        NotifyBy _notifyprogressReports;
        NotifyBy _notifySchoolFee;
        NotifyBy _notifyAttendance;
        NotifyBy _notifyBalance;
        NotifyBy _notifyBehavioral;
        NotifyBy _notifyGrade;
        NotifyBy _notifyHealth;
        NotifyBy _notifyTransportation;
        /// <summary>
        /// _notifyBy holds the account-wide setting in the same NotifyBy type as the per-category
        /// fields. _quietHours and _scheduledPhoneSetting share the QuietHours type but are filled
        /// from different strings.
        /// </summary>
        NotifyBy _notifyBy;
        QuietHours _quietHours;
        QuietHours _scheduledPhoneSetting;

        /// <summary>
        /// Plain boolean columns: SQLite-net stores them directly and JSON carries them without a
        /// converter, so they need no parsing and have no cache. They have no JsonProperty
        /// attribute, so their JSON names come from the serializer's settings.
        /// </summary>
        public bool Digest { get; set; }
        public bool DigestConnections { get; set; }
        public bool DigestGroupMembers { get; set; }
        public bool DigestPosts { get; set; }
        public bool DigestBehaviorUpdates { get; set; }
        /// <summary>
        /// No getter in this class reads DisableAll, so setting it does not change what any
        /// category getter returns.
        /// </summary>
        public bool DisableAll { get; set; }
        public bool InstantUpdate { get; set; }



        /// <summary>
        /// Parsed once and cached, with no empty check: what comes back for a null or empty string
        /// depends on Deserialize. Writes to the returned object change only the cache, not
        /// NotifyEventReminderStr, so they are not persisted until the string is reserialized.
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public NotifyBy EventReminder
        {
            get
            {
                // The cache test is on the field, not the string. If Deserialize returns null for
                // this string, the field stays null and the next read parses
                // NotifyEventReminderStr again.
                if (_notifyEventReminder == null)
                {
                    // Deserialize is called with the string as its receiver, so how null or
                    // malformed text is handled is decided there. This getter has no try/catch, so
                    // any exception it throws passes out of the getter.
                    _notifyEventReminder = NotifyEventReminderStr.Deserialize<NotifyBy>();
                }
                return _notifyEventReminder;
            }
        }
        /// <summary>
        /// StringConverter keeps the nested JSON as raw text, so the value can be stored in a
        /// single SQLite text column.
        /// </summary>
        [JsonProperty(PropertyName = "eventReminder")]
        [JsonConverter(typeof(StringConverter))]
        public string NotifyEventReminderStr
        {
            // Setting this string does not clear _notifyEventReminder. To see new JSON through
            // EventReminder after a first read, use a fresh NotificationSettings instance.
            get; set;
        }

        /// <summary>
        /// Read-only view of NotifyEventResponseStr, which maps to the JSON key eventResponse. It
        /// follows the same parse-once pattern as EventReminder.
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public NotifyBy EventEventResponse
        {
            get
            {
                if (_notifyEventResponse == null)
                {
                    _notifyEventResponse = NotifyEventResponseStr.Deserialize<NotifyBy>();
                }
                return _notifyEventResponse;
            }
        }
        /// <summary>
        /// Without a Column attribute, SQLite-net names the column after the property,
        /// NotifyEventResponseStr, while JSON uses eventResponse. The table and wire names
        /// therefore differ for every nested setting here.
        /// </summary>
        [JsonProperty(PropertyName = "eventResponse")]
        [JsonConverter(typeof(StringConverter))]
        public string NotifyEventResponseStr
        {
            get; set;
        }

        /// <summary>
        /// Example: read Questionnaire once, then set NotifyQuestionnaireStr to new JSON. The next
        /// read still returns the first object, because _notifyquestionnaire is already non-null.
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public NotifyBy Questionnaire
        {
            get
            {
                if (_notifyquestionnaire == null)
                {
                    _notifyquestionnaire = NotifyQuestionnaireStr.Deserialize<NotifyBy>();
                }
                return _notifyquestionnaire;
            }
        }
        [JsonProperty(PropertyName = "questionnaire")]
        [JsonConverter(typeof(StringConverter))]
        public string NotifyQuestionnaireStr
        {
            get; set;
        }

        [Ignore]
        [JsonIgnore]
        public NotifyBy Message
        {
            get
            {
                if (_notifyMessage == null)
                {
                    _notifyMessage = NotifyMessageStr.Deserialize<NotifyBy>();
                }
                return _notifyMessage;
            }
        }
        [JsonProperty(PropertyName = "message")]
        [JsonConverter(typeof(StringConverter))]
        public string NotifyMessageStr
        {
            get; set;
        }

        [Ignore]
        [JsonIgnore]
        public NotifyBy NewsAndUpdates
        {
            get
            {
                if (_notifyNewsAndUpdates == null)
                {
                    _notifyNewsAndUpdates = NotifyNewsAndUpdatesStr.Deserialize<NotifyBy>();
                }
                return _notifyNewsAndUpdates;
            }
        }
        [JsonProperty(PropertyName = "newsAndUpdates")]
        [JsonConverter(typeof(StringConverter))]
        public string NotifyNewsAndUpdatesStr
        {
            get; set;
        }

        /// <summary>
        /// Post and PostComment are separate categories with their own strings and caches, so
        /// reading one never fills the other.
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public NotifyBy Post
        {
            get
            {
                if (_notifyPost == null)
                {
                    _notifyPost = NotifyPostStr.Deserialize<NotifyBy>();
                }
                return _notifyPost;
            }
        }
        [JsonProperty(PropertyName = "post")]
        [JsonConverter(typeof(StringConverter))]
        public string NotifyPostStr
        {
            get; set;
        }

        [Ignore]
        [JsonIgnore]
        public NotifyBy TipsAndTricks
        {
            get
            {
                if (_notifyTipsAndTricks == null)
                {
                    _notifyTipsAndTricks = NotifyTipsAndTricksStr.Deserialize<NotifyBy>();
                }
                return _notifyTipsAndTricks;
            }
        }
        [JsonProperty(PropertyName = "tipsAndTricks")]
        [JsonConverter(typeof(StringConverter))]
        public string NotifyTipsAndTricksStr
        {
            get; set;
        }

        //Event section
        [Ignore]
        [JsonIgnore]
        public NotifyBy EventInvitation
        {
            // Unlike most categories here, an empty or null string gives a default NotifyBy with
            // every flag false and no phone settings. That instance is cached, so later reads
            // return the same object.
            get
            {
                if (_notifyEventInvitation == null)
                {
                    // IsNullOrEmpty treats null and "" alike, but a string of only whitespace is
                    // not empty and goes to Deserialize.
                    if (string.IsNullOrEmpty(NotifyEventInvitationStr))
                    {
                        _notifyEventInvitation = new NotifyBy();
                    }
                    else
                        _notifyEventInvitation = NotifyEventInvitationStr.Deserialize<NotifyBy>();
                }
                return _notifyEventInvitation;
            }
        }
        [JsonProperty(PropertyName = "eventInvitesAndUpdates")]
        [JsonConverter(typeof(StringConverter))]
        public string NotifyEventInvitationStr
        {
            get; set;
        }

        [Ignore]
        [JsonIgnore]
        public NotifyBy EventComment
        {
            get
            {
                if (_notifyEventComment == null)
                {
                    _notifyEventComment = NotifyEventCommentStr.Deserialize<NotifyBy>();
                }
                return _notifyEventComment;
            }
        }
        [JsonProperty(PropertyName = "eventComment")]
        [JsonConverter(typeof(StringConverter))]
        public string NotifyEventCommentStr
        {
            get; set;
        }

        [Ignore]
        [JsonIgnore]
        public NotifyBy PostComment
        {
            get
            {
                if (_notifyPostComment == null)
                {
                    _notifyPostComment = NotifyPostCommentStr.Deserialize<NotifyBy>();
                }
                return _notifyPostComment;
            }
        }
        [JsonProperty(PropertyName = "postComment")]
        [JsonConverter(typeof(StringConverter))]
        public string NotifyPostCommentStr
        {
            get; set;
        }

        [Ignore]
        [JsonIgnore]
        public NotifyBy CreationPTC
        {
            // Same empty-string default as EventInvitation. This getter and the other creation and
            // milestone getters always return an object, never null from the empty case.
            get
            {
                if (_notifyCreationPTC == null)
                {
                    if (string.IsNullOrEmpty(NotifyCreationPTCStr))
                        _notifyCreationPTC = new NotifyBy();
                    else
                        _notifyCreationPTC = NotifyCreationPTCStr.Deserialize<NotifyBy>();
                }
                return _notifyCreationPTC;
            }
        }
        [JsonProperty(PropertyName = "ptc")]
        [JsonConverter(typeof(StringConverter))]
        public string NotifyCreationPTCStr
        {
            get; set;
        }

        [Ignore]
        [JsonIgnore]
        public NotifyBy CreationEvent
        {
            get
            {
                if (_notifyCreationEvent == null)
                {
                    if (string.IsNullOrEmpty(NotifyCreationEventStr))
                        _notifyCreationEvent = new NotifyBy();
                    else
                        _notifyCreationEvent = NotifyCreationEventStr.Deserialize<NotifyBy>();
                }
                return _notifyCreationEvent;
            }
        }
        [JsonProperty(PropertyName = "event")]
        [JsonConverter(typeof(StringConverter))]
        public string NotifyCreationEventStr
        {
            get; set;
        }

        [Ignore]
        [JsonIgnore]
        public NotifyBy CreationGroupInvite
        {
            get
            {
                if (_notifyCreationGroupInvite == null)
                {
                    if (string.IsNullOrEmpty(NotifyCreationGroupInviteStr))
                        _notifyCreationGroupInvite = new NotifyBy();
                    else
                        _notifyCreationGroupInvite = NotifyCreationGroupInviteStr.Deserialize<NotifyBy>();
                }
                return _notifyCreationGroupInvite;
            }
        }
        [JsonProperty(PropertyName = "groupInvite")]
        [JsonConverter(typeof(StringConverter))]
        public string NotifyCreationGroupInviteStr
        {
            get; set;
        }

        [Ignore]
        [JsonIgnore]
        public NotifyBy MilestonePost
        {
            get
            {
                if (_notifyMilestonePost == null)
                {
                    if (string.IsNullOrEmpty(NotifyMilestonePostStr))
                        _notifyMilestonePost = new NotifyBy();
                    else
                        _notifyMilestonePost = NotifyMilestonePostStr.Deserialize<NotifyBy>();
                }
                return _notifyMilestonePost;
            }
        }
        /// <summary>
        /// The JSON key is plural, milestonePosts, while the property names are singular. The
        /// JsonProperty attribute ties them together, so renaming the property does not change the
        /// wire format.
        /// </summary>
        [JsonProperty(PropertyName = "milestonePosts")]
        [JsonConverter(typeof(StringConverter))]
        public string NotifyMilestonePostStr
        {
            get; set;
        }

        [Ignore]
        [JsonIgnore]
        public NotifyBy VerificationRequest
        {
            // This getter has no cache check, so every read parses the string again and replaces
            // the field. Changes made to an earlier result are not seen on the next read.
            get
            {
                // The field is overwritten before the return, so _notifyVerificationRequest always
                // holds the latest parse. With an empty string, two reads give two different
                // NotifyBy instances, and reference comparisons between reads fail.
                if (string.IsNullOrEmpty(NotifyVerificationRequestStr))
                    _notifyVerificationRequest = new NotifyBy();
                else
                    _notifyVerificationRequest = NotifyVerificationRequestStr.Deserialize<NotifyBy>();
                return _notifyVerificationRequest;
            }
        }
        /// <summary>
        /// The JSON key is verificationRequests, plural, read into the singular-named
        /// VerificationRequest property.
        /// </summary>
        [JsonProperty(PropertyName = "verificationRequests")]
        [JsonConverter(typeof(StringConverter))]
        public string NotifyVerificationRequestStr
        {
            get; set;
        }

        [Ignore]
        [JsonIgnore]
        public NotifyBy CreationPost
        {
            get
            {
                if (_notifyCreationPost == null)
                {
                    if (string.IsNullOrEmpty(NotifyCreationPostStr))
                        _notifyCreationPost = new NotifyBy();
                    else
                        _notifyCreationPost = NotifyCreationPostStr.Deserialize<NotifyBy>();
                }
                return _notifyCreationPost;
            }
        }
        /// <summary>
        /// postCreate is the JSON key for CreationPost. It is separate from post, which feeds the
        /// Post category.
        /// </summary>
        [JsonProperty(PropertyName = "postCreate")]
        [JsonConverter(typeof(StringConverter))]
        public string NotifyCreationPostStr
        {
            get; set;
        }

        [Ignore]
        [JsonIgnore]
        public NotifyBy ProgressReports
        {
            get
            {
                // Cached in _notifyprogressReports with no empty check. SchoolFee, Attendance,
                // Balance, Behavioral, Grade, Health and Transportation below all follow this same
                // pattern.
                if (_notifyprogressReports == null)
                {
                    _notifyprogressReports = NotifyprogressReportsStr.Deserialize<NotifyBy>();
                }
                return _notifyprogressReports;
            }
        }
        [JsonProperty(PropertyName = "progressReports")]
        [JsonConverter(typeof(StringConverter))]
        public string NotifyprogressReportsStr
        {
            get; set;
        }

        [Ignore]
        [JsonIgnore]
        public NotifyBy SchoolFee
        {
            get
            {
                if (_notifySchoolFee == null)
                {
                    _notifySchoolFee = NotifySchoolFeeStr.Deserialize<NotifyBy>();
                }
                return _notifySchoolFee;
            }
        }
        [JsonProperty(PropertyName = "schoolFee")]
        [JsonConverter(typeof(StringConverter))]
        public string NotifySchoolFeeStr
        {
            get; set;
        }

        [Ignore]
        [JsonIgnore]
        public EmailDigest NotifyEmailDigest
        {
            // Never cached: each read returns a new EmailDigest. Changes to a result are lost
            // unless NotifyEmailDigestStr is set again. An empty string gives enabled false and
            // timestamp null.
            get
            {
                // The test is the reverse of the other empty checks: a non-empty string is parsed,
                // and otherwise a fresh EmailDigest is returned. There is no backing field, so
                // neither result is kept.
                if (!string.IsNullOrEmpty(NotifyEmailDigestStr))
                {
                    return NotifyEmailDigestStr.Deserialize<EmailDigest>();
                }
                else
                    return new EmailDigest();
            }
        }
        [JsonProperty(PropertyName = "emailDigest")]
        [JsonConverter(typeof(StringConverter))]
        public string NotifyEmailDigestStr
        {
            get; set;
        }

        [Ignore]
        [JsonIgnore]
        public NotifyBy Attendance
        {
            get
            {
                if (_notifyAttendance == null)
                {
                    _notifyAttendance = NotifyAttendanceStr.Deserialize<NotifyBy>();
                }
                return _notifyAttendance;
            }
        }
        [JsonProperty(PropertyName = "attendance")]
        [JsonConverter(typeof(StringConverter))]
        public string NotifyAttendanceStr
        {
            get; set;
        }

        [Ignore]
        [JsonIgnore]
        public NotifyBy Balance
        {
            get
            {
                if (_notifyBalance == null)
                {
                    _notifyBalance = NotifyBalanceStr.Deserialize<NotifyBy>();
                }
                return _notifyBalance;
            }
        }
        [JsonProperty(PropertyName = "balance")]
        [JsonConverter(typeof(StringConverter))]
        public string NotifyBalanceStr
        {
            get; set;
        }

        [Ignore]
        [JsonIgnore]
        public NotifyBy Behavioral
        {
            get
            {
                if (_notifyBehavioral == null)
                {
                    _notifyBehavioral = NotifyBehavioralStr.Deserialize<NotifyBy>();
                }
                return _notifyBehavioral;
            }
        }
        [JsonProperty(PropertyName = "behavioral")]
        [JsonConverter(typeof(StringConverter))]
        public string NotifyBehavioralStr
        {
            get; set;
        }

        [Ignore]
        [JsonIgnore]
        public NotifyBy Grade
        {
            get
            {
                if (_notifyGrade == null)
                {
                    _notifyGrade = NotifyGradeStr.Deserialize<NotifyBy>();
                }
                return _notifyGrade;
            }
        }
        [JsonProperty(PropertyName = "grade")]
        [JsonConverter(typeof(StringConverter))]
        public string NotifyGradeStr
        {
            get; set;
        }

        [Ignore]
        [JsonIgnore]
        public NotifyBy Health
        {
            get
            {
                if (_notifyHealth == null)
                {
                    _notifyHealth = NotifyHealthStr.Deserialize<NotifyBy>();
                }
                return _notifyHealth;
            }
        }
        [JsonProperty(PropertyName = "health")]
        [JsonConverter(typeof(StringConverter))]
        public string NotifyHealthStr
        {
            get; set;
        }

        [Ignore]
        [JsonIgnore]
        public NotifyBy Transportation
        {
            get
            {
                if (_notifyTransportation == null)
                {
                    _notifyTransportation = NotifyTransportationStr.Deserialize<NotifyBy>();
                }
                return _notifyTransportation;
            }
        }
        [JsonProperty(PropertyName = "transportation")]
        [JsonConverter(typeof(StringConverter))]
        public string NotifyTransportationStr
        {
            get; set;
        }

        //NotifyBy section
        [Ignore]
        [JsonIgnore]
        public NotifyBy NotifyBy
        {
            // Channel choice for the whole account, separate from the per-category entries above.
            // It is cached the same way, with no empty check.
            get
            {
                if (_notifyBy == null)
                {
                    _notifyBy = NotifyByStr.Deserialize<NotifyBy>();
                }
                return _notifyBy;
            }
        }
        /// <summary>
        /// The JSON key notifyBy matches the parsed property's name apart from case, but the value
        /// on the wire is the string NotifyByStr, not the object.
        /// </summary>
        [JsonProperty(PropertyName = "notifyBy")]
        [JsonConverter(typeof(StringConverter))]
        public string NotifyByStr
        {
            get; set;
        }

        [Ignore]
        [JsonIgnore]
        public QuietHours QuietHours
        {
            // Quiet hours and the scheduled phone setting both use the QuietHours shape. Each has
            // its own string and its own cache.
            get
            {
                if (_quietHours == null)
                {
                    // Parsing gives a QuietHours whose periodsStr is still raw text. Its Periods
                    // are parsed again on each read of that property, even though this QuietHours
                    // object is cached.
                    _quietHours = QuietHoursStr.Deserialize<QuietHours>();
                }
                return _quietHours;
            }
        }
        [JsonProperty(PropertyName = "quietHours")]
        [JsonConverter(typeof(StringConverter))]
        public string QuietHoursStr
        {
            get; set;
        }

        /// <summary>
        /// A plain list marked [Ignore] for SQLite only, so JSON still carries it. SQLite-net has no column mapping for List&lt;string&gt;,
        /// so the table mapping depends on how this member is treated.
        /// </summary>
        [Ignore]
        public List<string> optedOutGroups { get; set; }

        /// <summary>
        /// Also uses the QuietHours shape, read from ScheduledPhoneSettingstr under the JSON key
        /// scheduledPhoneSetting. Its cache in _scheduledPhoneSetting is independent of
        /// _quietHours.
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public QuietHours ScheduledPhoneSetting
        {
            get
            {
                if (_scheduledPhoneSetting == null)
                {
                    _scheduledPhoneSetting = ScheduledPhoneSettingstr.Deserialize<QuietHours>();
                }
                return _scheduledPhoneSetting;
            }
        }
        [JsonProperty(PropertyName = "scheduledPhoneSetting")]
        [JsonConverter(typeof(StringConverter))]
        public string ScheduledPhoneSettingstr
        {
            get; set;
        }
    }

    /// <summary>
    /// Two string values with no attributes, so SQLite-net and Newtonsoft.Json both map them by
    /// their property names as written. No member converts or checks them.
    /// </summary>
    public class Robocalling
    {
        public string call
        {
            get;
            set;
        }
        public string number
        {
            get;
            set;
        }
    }

    /// <summary>
    /// timestamp stays a string, and nothing here parses it into a date or checks its format.
    /// </summary>
    public class EmailDigest
    {
        public bool enabled { get; set; }
        public string timestamp { get; set; }
    }

        /// <summary>
        /// Channel flags for one category. Phone settings arrive as nested JSON text and are parsed
        /// again on every read.
        /// </summary>
        public class NotifyBy
    {
        /// <summary>
        /// Each channel is an independent flag. Nothing here stops several from being true or
        /// requires any to be true, and a new NotifyBy starts with all of them false.
        /// </summary>
        public bool text { get; set; }
        public bool push { get; set; }
        public bool email { get; set; }
        public bool call { get; set; }
        /// <summary>
        /// emailDigest is a per-category flag, separate from NotifyEmailDigestStr on
        /// NotificationSettings. Nothing here keeps the two in step.
        /// </summary>
        public bool emailDigest { get; set; }


        [Ignore]
        [JsonIgnore]
        public List<PhoneSettings> PhoneSettings
        {
            // Not cached: each read gives a new list, and an empty string gives an empty list
            // rather than null.
            get
            {
                if (string.IsNullOrEmpty(PhoneSettingsStr))
                {
                    return new List<PhoneSettings>();
                }
                else
                    return PhoneSettingsStr.Deserialize<List<PhoneSettings>>();
            }
        }
        /// <summary>
        /// PhoneSettingsStr is the only form that is stored or serialized. To change phone
        /// settings, build the list and write its JSON back here, because edits to a list returned
        /// by PhoneSettings are discarded.
        /// </summary>
        [JsonProperty(PropertyName = "phoneSettings")]
        [JsonConverter(typeof(StringConverter))]
        public string PhoneSettingsStr
        {
            get; set;
        }
    }

    /// <summary>
    /// Three independent booleans plus a phoneType string. Nothing here enforces that only one of
    /// call, textAndCall and textOrCall is set.
    /// </summary>
    public class PhoneSettings
    {
        public bool call { get; set; }
        public bool textAndCall { get; set; }
        public bool textOrCall { get; set; }
        public string phoneType { get; set; }
    }

    /// <summary>
    /// Periods stay as raw JSON. Reading Periods parses them each time, and an empty string gives
    /// an empty list.
    /// </summary>
    public class QuietHours
    {
        /// <summary>
        /// enabled is a plain flag that is not checked against Periods, so a QuietHours with
        /// enabled false may still carry periods.
        /// </summary>
        public bool enabled { get; set; }

        [Ignore]
        [JsonIgnore]
        public List<Period> Periods
        {
            get
            {
                if (string.IsNullOrEmpty(periodsStr))
                {
                    return new List<Period>();
                }
                else
                    return periodsStr.Deserialize<List<Period>>();
            }
        }
        /// <summary>
        /// Writing a new periodsStr takes effect on the next Periods read, because the parsed list
        /// is never cached.
        /// </summary>
        [JsonProperty(PropertyName = "periods")]
        [JsonConverter(typeof(StringConverter))]
        public string periodsStr
        {
            get; set;
        }

        /// <summary>
        /// phoneType is a plain string with no validation. PhoneSettings has a member of the same
        /// name, and nothing here links the two.
        /// </summary>
        public string phoneType { get; set; }
    }

}
