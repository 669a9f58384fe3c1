/*
 * Holds a set of yes-or-no flags that arrive with an item in a JSON payload, one per action or
 * display option. Json.NET reads each flag through the key named in its attribute. Every flag
 * defaults to false, so a key absent from the payload reads as false: for {"canLike": true} only
 * CommandCanLike is true. The same type also carries a sqlite-net attribute, so it serves both
 * JSON binding and table storage, with its last flag kept out of storage.
 */
using Newtonsoft.Json;
using SQLite;

namespace Solderel.Core
{
    /// <summary>
    /// The implicit parameterless constructor lets Json.NET create the object and then set each
    /// flag as its key appears, in any order.
    /// </summary>
    public class Command
    {
        [JsonProperty(PropertyName = "canHide")]
        public bool CommandCanHide { get; set; }

        [JsonProperty(PropertyName = "showDecline")]
        public bool CommandShowDecline { get; set; }

        [JsonProperty(PropertyName = "showInvite")]
        public bool CommandShowInvite { get; set; }

        [JsonProperty(PropertyName = "showVerify")]
        public bool CommandShowVerify { get; set; }

        [JsonProperty(PropertyName = "canComment")]
        public bool CommandCanComment { get; set; }

        [JsonProperty(PropertyName = "canLike")]
        public bool CommandCanLike { get; set; }

        [JsonProperty(PropertyName = "canDelete")]
        public bool CommandCanDelete { get; set; }

        [JsonProperty(PropertyName = "canShare")]
        public bool CommandCanShare { get; set; }

        [JsonProperty(PropertyName = "canBeFlagged")]
        public bool CommandCanBeFlagged { get; set; }

        [JsonProperty(PropertyName = "canMute")]
        public bool CommandCanMute { get; set; }

        [JsonProperty(PropertyName = "showAcceptDeclineInvite")]
        public bool CommandShowAcceptDeclineInvite { get; set; }

        [JsonProperty(PropertyName = "showIgnore")]
        public bool CommandShowIgnore { get; set; }

        [JsonProperty(PropertyName = "showCalendar")]
        public bool CommandShowCalendar { get; set; }

        [JsonProperty(PropertyName = "showWelcome")]
        public bool CommandShowWelcome { get; set; }

        [JsonProperty(PropertyName = "showEventActions")]
        public bool CommandShowEventActions { get; set; }

        [JsonProperty(PropertyName = "showViewedCount")]
        public bool CommandShowViewedCount { get; set; }

        [JsonProperty(PropertyName = "showPrivateReply")]
        public bool CommandShowPrivateReply { get; set; }

        [JsonProperty(PropertyName = "canDiscard")]
        public bool CommandCanDiscard { get; set; }

        [JsonProperty(PropertyName = "canEdit")]
        public bool CommandCanEdit { get; set; }

        [JsonProperty(PropertyName = "canPublish")]
        public bool CommandCanPublish { get; set; }

        [JsonProperty(PropertyName = "showPendingApprovalMessage")]
        public bool CommandShowPendingApprovalMessage { get; set; }

        [JsonProperty(PropertyName = "showCallReceivedCount")]
        public bool CommandShowCallReceivedCount { get; set; }

        [JsonProperty (PropertyName = "canApprove")]
        public bool CommandCanApprove { get; set; }

        [JsonProperty(PropertyName = "canReject")]
        public bool CommandCanReject { get; set; }

        [JsonProperty(PropertyName = "canRespond")]
        public bool CommandCanRespond { get; set; }

        [JsonProperty(PropertyName = "canViewComments")]
        public bool CommandCanViewComments { get; set; }

        /// <summary>
        /// Bound to the "canViewLikes" key; code must use the property name CommandcanViewLikes
        /// exactly as spelled here.
        /// </summary>
        [JsonProperty (PropertyName = "canViewLikes")]
        public bool CommandcanViewLikes { get; set; }

        /// <summary>
        /// sqlite-net's Ignore leaves this flag out of any table mapped from this class while
        /// Json.NET still reads it, so a copy loaded back from such a table has it at its default,
        /// false.
        /// </summary>
        [Ignore]
        [JsonProperty(PropertyName = "showAdvancedOptions")]
        public bool CommandShowAdvancedOptions { get; set; }
    }
}
