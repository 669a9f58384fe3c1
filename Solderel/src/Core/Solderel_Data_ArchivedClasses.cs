/*
 * Data shapes for an archived classes reply, filled by Newtonsoft from JSON.
 * ArchivedClassesResponce carries a status and a list of ArchiveCollection. Each ArchiveCollection
 * names itself and holds CollectionArchiveGroup entries. Each group nests its theme, resource ids,
 * behavior settings, policies, role lists, signatures and invite codes in the smaller types
 * declared here. Missing keys leave bools false, numbers zero, and lists or nested objects null,
 * so reference-typed members need a check before use. HouseHold and ContactInfo share the
 * namespace, but no archive type refers to them.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace Solderel.Core
{
	/// <summary>
	/// Colors, coverUrl and mascot keep the raw strings from the JSON; nothing in this type checks
	/// or converts them.
	/// </summary>
	public class ThemeArchive
	{
		[JsonProperty(PropertyName = "primaryBgColor")]
		public string primaryBgColor { get; set; }

		[JsonProperty(PropertyName = "primaryFontColor")]
		public string primaryFontColor { get; set; }

		/// <summary>
		/// The flag sits beside secondaryBgColor and secondaryFontColor, but this type does not tie
		/// them together, so readers must check it themselves.
		/// </summary>
		[JsonProperty(PropertyName = "useSecondaryColor")]
		public bool useSecondaryColor { get; set; }

		[JsonProperty(PropertyName = "coverUrl")]
		public string coverUrl { get; set; }

		[JsonProperty(PropertyName = "secondaryBgColor")]
		public string secondaryBgColor { get; set; }

		[JsonProperty(PropertyName = "canRemoveMascot")]
		public bool canRemoveMascot { get; set; }

		[JsonProperty(PropertyName = "mascot")]
		public string mascot { get; set; }

		[JsonProperty(PropertyName = "secondaryFontColor")]
		public string secondaryFontColor { get; set; }
	}

	/// <summary>
	/// Holds one behavior id string, nested under ServiceResourceIdsArchive.groupSettingsIds.
	/// </summary>
	public class GroupSettingsIdsArchive
	{
		[JsonProperty(PropertyName = "behavior")]
		public string behavior { get; set; }
	}

	/// <summary>
	/// Id lists for a group's resources. Each list is null, not empty, when its key is missing from
	/// the JSON.
	/// </summary>
	public class ServiceResourceIdsArchive
	{
		[JsonProperty(PropertyName = "quickLinkIds")]
		public List<string> quickLinkIds { get; set; }

		[JsonProperty(PropertyName = "imageLinkIds")]
		public List<string> imageLinkIds { get; set; }

		[JsonProperty(PropertyName = "groupSettingsIds")]
		public GroupSettingsIdsArchive groupSettingsIds { get; set; }

		[JsonProperty(PropertyName = "behaviorOptionsComingSoon")]
		public List<string> behaviorOptionsComingSoon { get; set; }

		[JsonProperty(PropertyName = "behaviorOptionsAvailable")]
		public List<string> behaviorOptionsAvailable { get; set; }
	}

	/// <summary>
	/// EventRecipientRole, PostRecipientRole and MessageRecipientRole share the same three keys but
	/// are distinct types. A list of one cannot be assigned to a property typed as another without
	/// copying each item.
	/// </summary>
	public class EventRecipientRole
	{
        [JsonProperty(PropertyName = "selected")]
        public bool selected { get; set; }

        [JsonProperty(PropertyName = "displayName")]
        public string displayName { get; set; }

        [JsonProperty(PropertyName = "id")]
        public string id { get; set; }
	}

	/// <summary>
	/// A text and value pair from the classAccessPolicies list. GroupPolicies.classAccess is also a
	/// string, but nothing here links it to these values.
	/// </summary>
	public class ClassAccessPolicy
	{
		[JsonProperty(PropertyName = "text")]
		public string text { get; set; }

		[JsonProperty(PropertyName = "value")]
		public string value { get; set; }
	}

	/// <summary>
	/// Same keys as RecentlyUsedSignature, but the two are separate types, so one cannot be passed
	/// where the other is expected.
	/// </summary>
	public class SignatureArchive
	{
		[JsonProperty(PropertyName = "title")]
		public string title { get; set; }

		[JsonProperty(PropertyName = "photo")]
		public string photo { get; set; }

		[JsonProperty(PropertyName = "type")]
		public string type { get; set; }
	}

	/// <summary>
	/// An invite code with its role and two flags. If codeEnabled or verificationReqd is missing
	/// from the JSON, it reads as false.
	/// </summary>
	public class InviteCode
	{
		[JsonProperty(PropertyName = "code")]
		public string code { get; set; }

		[JsonProperty(PropertyName = "role")]
		public string role { get; set; }

		[JsonProperty(PropertyName = "codeEnabled")]
		public bool codeEnabled { get; set; }

		[JsonProperty(PropertyName = "verificationReqd")]
		public bool verificationReqd { get; set; }
	}

	public class PostRecipientRole
	{
		[JsonProperty(PropertyName = "selected")]
		public bool selected { get; set; }

		[JsonProperty(PropertyName = "displayName")]
		public string displayName { get; set; }

		[JsonProperty(PropertyName = "id")]
		public string id { get; set; }
	}

	/// <summary>
	/// None of these properties has a JsonProperty attribute, so Newtonsoft binds each one by its
	/// own name, ignoring case when reading. Renaming a property changes which JSON key it reads.
	/// </summary>
	public class AllRole
	{
		public string DisplayRole { get; set; }

		public string FreTag { get; set; }

		public string Role { get; set; }

		public string Description { get; set; }
	}

	public class RecentlyUsedSignature
	{
		[JsonProperty(PropertyName = "type")]
		public string type { get; set; }

		[JsonProperty(PropertyName = "title")]
		public string title { get; set; }

		[JsonProperty(PropertyName = "photo")]
		public string photo { get; set; }
	}

	/// <summary>
	/// Most policy values are strings. allowedToViewOtherStudentWork, albumCreation, adminBcc and
	/// teacherCanCreateClass are bools, so their missing keys read as false rather than null.
	/// </summary>
	public class GroupPolicies
	{
		[JsonProperty(PropertyName = "allowedToSubmitWork")]
		public string allowedToSubmitWork { get; set; }

		[JsonProperty(PropertyName = "allowedToComment")]
		public string allowedToComment { get; set; }

		[JsonProperty(PropertyName = "postCreation")]
		public string postCreation { get; set; }

		[JsonProperty(PropertyName = "parentToParentCommunication")]
		public string parentToParentCommunication { get; set; }

		[JsonProperty(PropertyName = "allowedToViewOtherStudentWork")]
		public bool allowedToViewOtherStudentWork { get; set; }

		[JsonProperty(PropertyName = "albumCreation")]
		public bool albumCreation { get; set; }

		[JsonProperty(PropertyName = "approval")]
		public string approval { get; set; }

		[JsonProperty(PropertyName = "studentAccess")]
		public string studentAccess { get; set; }

		[JsonProperty(PropertyName = "adminBcc")]
		public bool adminBcc { get; set; }

		[JsonProperty(PropertyName = "classAccess")]
		public string classAccess { get; set; }

		[JsonProperty(PropertyName = "commentCreation")]
		public string commentCreation { get; set; }

		[JsonProperty(PropertyName = "teacherCanCreateClass")]
		public bool teacherCanCreateClass { get; set; }
	}

	public class MessageRecipientRole
	{
		[JsonProperty(PropertyName = "selected")]
		public bool selected { get; set; }

		[JsonProperty(PropertyName = "displayName")]
		public string displayName { get; set; }

		[JsonProperty(PropertyName = "id")]
		public string id { get; set; }
	}

	/// <summary>
	/// Two id lists nested under BehaviorSettings.whoCanView. Either list stays null when its key
	/// is missing.
	/// </summary>
	public class WhoCanViewArchive
	{
		[JsonProperty(PropertyName = "parentIds")]
		public List<string> parentIds { get; set; }

        [JsonProperty(PropertyName = "groupIds")]
        public List<string> groupIds { get; set; }
	}

	/// <summary>
	/// Three flags nested under BehaviorSettings.whatParentsCanView. A missing key reads as false.
	/// </summary>
	public class WhatParentsCanView
	{
		[JsonProperty(PropertyName = "milestones")]
		public bool milestones { get; set; }

		[JsonProperty(PropertyName = "positivePoints")]
		public bool positivePoints { get; set; }

		[JsonProperty(PropertyName = "negativePoints")]
		public bool negativePoints { get; set; }
	}

	public class BehaviorTheme
	{
		[JsonProperty(PropertyName = "themeFolder")]
		public string themeFolder { get; set; }

		[JsonProperty(PropertyName = "name")]
		public string name { get; set; }
	}

	/// <summary>
	/// Mixes flags, numbers and three nested objects. The nested whoCanView, whatParentsCanView and
	/// behaviorTheme are null when missing, so check them before reading their members.
	/// </summary>
	public class BehaviorSettings
	{
		[JsonProperty(PropertyName = "canDisplayPoints")]
		public bool canDisplayPoints { get; set; }

		/// <summary>
		/// The property and its key share this exact spelling. Changing the attribute string alone
		/// would stop the value from binding.
		/// </summary>
		[JsonProperty(PropertyName = "displaySeperateTotal")]
		public bool displaySeperateTotal { get; set; }

		[JsonProperty(PropertyName = "tileSize")]
		public double tileSize { get; set; }

		[JsonProperty(PropertyName = "resetGoalPoints")]
		public bool resetGoalPoints { get; set; }

		[JsonProperty(PropertyName = "targetGoalsAchievedForRare")]
		public int targetGoalsAchievedForRare { get; set; }

		[JsonProperty(PropertyName = "whoCanView")]
		public WhoCanViewArchive whoCanView { get; set; }

		[JsonProperty(PropertyName = "targetGoalPoints")]
		public int targetGoalPoints { get; set; }

		[JsonProperty(PropertyName = "canPlayZero")]
		public bool canPlayZero { get; set; }

		[JsonProperty(PropertyName = "whatParentsCanView")]
		public WhatParentsCanView whatParentsCanView { get; set; }

		[JsonProperty(PropertyName = "canPlayPositive")]
		public bool canPlayPositive { get; set; }

		[JsonProperty(PropertyName = "sortOrder")]
		public string sortOrder { get; set; }

		[JsonProperty(PropertyName = "displayCombinedTotal")]
		public bool displayCombinedTotal { get; set; }

		[JsonProperty(PropertyName = "canPlayNegative")]
		public bool canPlayNegative { get; set; }

		[JsonProperty(PropertyName = "behaviorTheme")]
		public BehaviorTheme behaviorTheme { get; set; }

		[JsonProperty(PropertyName = "whenToNotify")]
		public string whenToNotify { get; set; }
	}

	/// <summary>
	/// One group entry in an archived collection: permission flags, counts, ids and the nested
	/// settings objects defined above. Count fields such as memberCount and totalMemberCount are
	/// independent ints read from separate keys. This type neither computes one from another nor
	/// checks that they agree.
	/// </summary>
	public class CollectionArchiveGroup
	{
		[JsonProperty(PropertyName = "canInvite")]
		public bool canInvite { get; set; }

		[JsonProperty(PropertyName = "adminCount")]
		public int adminCount { get; set; }

		[JsonProperty(PropertyName = "canCreatePhotoAlbums")]
		public bool canCreatePhotoAlbums { get; set; }

		[JsonProperty(PropertyName = "canPrintEventHistory")]
		public bool canPrintEventHistory { get; set; }

		[JsonProperty(PropertyName = "canEditInfoSection")]
		public bool canEditInfoSection { get; set; }

		[JsonProperty(PropertyName = "isStudent")]
		public bool isStudent { get; set; }

		[JsonProperty(PropertyName = "hasClasses")]
		public bool hasClasses { get; set; }

		[JsonProperty(PropertyName = "canCreatePTEvents")]
		public bool canCreatePTEvents { get; set; }

		[JsonProperty(PropertyName = "isTeacher")]
		public bool isTeacher { get; set; }

		[JsonProperty(PropertyName = "behaviorEnabled")]
		public bool behaviorEnabled { get; set; }

		[JsonProperty(PropertyName = "totalMemberCount")]
		public int totalMemberCount { get; set; }

		[JsonProperty(PropertyName = "isMember")]
		public bool isMember { get; set; }

		[JsonProperty(PropertyName = "totalParentCount")]
		public int totalParentCount { get; set; }

		[JsonProperty(PropertyName = "showBrdMbrFlag")]
		public bool showBrdMbrFlag { get; set; }

		[JsonProperty(PropertyName = "invitableRoles")]
		public List<string> invitableRoles { get; set; }

		[JsonProperty(PropertyName = "theme")]
		public ThemeArchive theme { get; set; }

		[JsonProperty(PropertyName = "parentIds")]
		public List<string> parentIds { get; set; }

		[JsonProperty(PropertyName = "id")]
		public string id { get; set; }

		[JsonProperty(PropertyName = "showPtaFlag")]
		public bool showPtaFlag { get; set; }

		[JsonProperty(PropertyName = "calendarId")]
		public string calendarId { get; set; }

		[JsonProperty(PropertyName = "canViewPremiumCalendar")]
		public bool canViewPremiumCalendar { get; set; }

		[JsonProperty(PropertyName = "isPTAAdmin")]
		public bool isPTAAdmin { get; set; }

		[JsonProperty(PropertyName = "canViewOthersThreads")]
		public bool canViewOthersThreads { get; set; }

		[JsonProperty(PropertyName = "serviceResourceIds")]
		public ServiceResourceIdsArchive serviceResourceIds { get; set; }

		[JsonProperty(PropertyName = "isArchived")]
		public bool isArchived { get; set; }

		[JsonProperty(PropertyName = "isBoardMember")]
		public bool isBoardMember { get; set; }

		[JsonProperty(PropertyName = "checkReviewablePosts")]
		public bool checkReviewablePosts { get; set; }

		[JsonProperty(PropertyName = "canEditUserProfiles")]
		public bool canEditUserProfiles { get; set; }

		[JsonProperty(PropertyName = "isOfficial")]
		public bool isOfficial { get; set; }

		[JsonProperty(PropertyName = "parentCount")]
		public int parentCount { get; set; }

		[JsonProperty(PropertyName = "printEventHistoryUrl")]
		public string printEventHistoryUrl { get; set; }

		[JsonProperty(PropertyName = "canCreateSubgroups")]
		public bool canCreateSubgroups { get; set; }

		[JsonProperty(PropertyName = "eventRecipientRoles")]
		public List<EventRecipientRole> eventRecipientRoles { get; set; }

		[JsonProperty(PropertyName = "canCreateClass")]
		public bool canCreateClass { get; set; }

		[JsonProperty(PropertyName = "classAccessPolicies")]
		public List<ClassAccessPolicy> classAccessPolicies { get; set; }

		[JsonProperty(PropertyName = "canPostToClass")]
		public bool canPostToClass { get; set; }

		[JsonProperty(PropertyName = "canDeleteGroup")]
		public bool canDeleteGroup { get; set; }

		[JsonProperty(PropertyName = "canEditSettings")]
		public bool canEditSettings { get; set; }

		[JsonProperty(PropertyName = "signatures")]
		public List<SignatureArchive> signatures { get; set; }

		[JsonProperty(PropertyName = "totalTeacherCount")]
		public int totalTeacherCount { get; set; }

		[JsonProperty(PropertyName = "inviteCodes")]
		public List<InviteCode> inviteCodes { get; set; }

		[JsonProperty(PropertyName = "isRoomParent")]
		public bool isRoomParent { get; set; }

		[JsonProperty(PropertyName = "postRecipientRoles")]
		public List<PostRecipientRole> postRecipientRoles { get; set; }

		[JsonProperty(PropertyName = "muted")]
		public bool muted { get; set; }

		[JsonProperty(PropertyName = "canCommentOnPosts")]
		public bool canCommentOnPosts { get; set; }

		[JsonProperty(PropertyName = "studentCount")]
		public int studentCount { get; set; }

		[JsonProperty(PropertyName = "isMemberPartOfGroup")]
		public bool isMemberPartOfGroup { get; set; }

		/// <summary>
		/// roles holds plain strings, while allRoles below holds AllRole objects. The two lists
		/// come from separate keys and are not cross-checked.
		/// </summary>
		[JsonProperty(PropertyName = "roles")]
		public List<string> roles { get; set; }

		[JsonProperty(PropertyName = "allRoles")]
		public List<AllRole> allRoles { get; set; }

		[JsonProperty(PropertyName = "hasPta")]
		public bool hasPta { get; set; }

		[JsonProperty(PropertyName = "hasInvitableSubgroups")]
		public bool hasInvitableSubgroups { get; set; }

		[JsonProperty(PropertyName = "verified")]
		public bool verified { get; set; }

		[JsonProperty(PropertyName = "description")]
		public string description { get; set; }

		[JsonProperty(PropertyName = "totalAdminCount")]
		public int totalAdminCount { get; set; }

		[JsonProperty(PropertyName = "behaviorPath")]
		public string behaviorPath { get; set; }

		[JsonProperty(PropertyName = "recentlyUsedSignature")]
		public RecentlyUsedSignature recentlyUsedSignature { get; set; }

		[JsonProperty(PropertyName = "externalId")]
		public string externalId { get; set; }

		[JsonProperty(PropertyName = "roomParentCount")]
		public int roomParentCount { get; set; }

		[JsonProperty(PropertyName = "type")]
		public string type { get; set; }

		[JsonProperty(PropertyName = "portfolioEnabled")]
		public bool portfolioEnabled { get; set; }

		[JsonProperty(PropertyName = "displayName")]
		public string displayName { get; set; }

		[JsonProperty(PropertyName = "isPTAMember")]
		public bool isPTAMember { get; set; }

		[JsonProperty(PropertyName = "groupPolicies")]
		public GroupPolicies groupPolicies { get; set; }

		[JsonProperty(PropertyName = "isInterestGroup")]
		public bool isInterestGroup { get; set; }

		[JsonProperty(PropertyName = "memberCount")]
		public int memberCount { get; set; }

		[JsonProperty(PropertyName = "canPostAnnouncements")]
		public bool canPostAnnouncements { get; set; }

		[JsonProperty(PropertyName = "hasDerivedAccess")]
		public bool hasDerivedAccess { get; set; }

		[JsonProperty(PropertyName = "messageRecipientRoles")]
		public List<MessageRecipientRole> messageRecipientRoles { get; set; }

		[JsonProperty(PropertyName = "canEditAlbums")]
		public bool canEditAlbums { get; set; }

		[JsonProperty(PropertyName = "canAddAlbums")]
		public bool canAddAlbums { get; set; }

		[JsonProperty(PropertyName = "defaultAlbumId")]
		public string defaultAlbumId { get; set; }

		[JsonProperty(PropertyName = "behaviorSettings")]
		public BehaviorSettings behaviorSettings { get; set; }

		[JsonProperty(PropertyName = "isAdmin")]
		public bool isAdmin { get; set; }

		[JsonProperty(PropertyName = "isPremium")]
		public bool isPremium { get; set; }

		[JsonProperty(PropertyName = "canViewEngagementDashboard")]
		public bool canViewEngagementDashboard { get; set; }

		[JsonProperty(PropertyName = "engagementDashboardUrl")]
		public string engagementDashboardUrl { get; set; }

		[JsonProperty(PropertyName = "teacherCount")]
		public int teacherCount { get; set; }

		[JsonProperty(PropertyName = "totalRoomParentCount")]
		public int totalRoomParentCount { get; set; }

		/// <summary>
		/// Filled only when the group JSON itself carries collectionName. The parent
		/// ArchiveCollection.name is not copied down into it.
		/// </summary>
		[JsonProperty(PropertyName = "collectionName")]
		public string collectionName { get; set; }
	}

	/// <summary>
	/// A named grouping of archived groups, with its type string, a demo flag and a demo settings
	/// id.
	/// </summary>
	public class ArchiveCollection
	{
		[JsonProperty(PropertyName = "collection")]
		public List<CollectionArchiveGroup> collection { get; set; }

		/// <summary>
		/// This key is all lowercase, unlike the camel case used for the other keys, and the
		/// attribute must keep that spelling.
		/// </summary>
		[JsonProperty(PropertyName = "collectiontype")]
		public string collectiontype { get; set; }

		[JsonProperty(PropertyName = "name")]
		public string name { get; set; }

		[JsonProperty(PropertyName = "showDemo")]
		public bool showDemo { get; set; }

		[JsonProperty(PropertyName = "demoSettingsId")]
		public string demoSettingsId { get; set; }
	}

	/// <summary>
	/// Top-level reply: a status string plus the list of ArchiveCollection.
	/// </summary>
	public class ArchivedClassesResponce
	{
        /// <summary>
        /// This property has no attribute, so it binds to the JSON key named collection, matched
        /// case-insensitively on read.
        /// </summary>
        public List<ArchiveCollection> collection { get; set; }

		[JsonProperty(PropertyName = "status")]
        public string status { get; set; }
	}
	/// <summary>
	/// An id and a name with a nested ContactInfo, which is null when contactInfo is missing.
	/// </summary>
	public class HouseHold
	{
		[JsonProperty("id")]
		public string id { get; set; }

		[JsonProperty("name")]
		public string name { get; set; }

		[JsonProperty("contactInfo")]
		public ContactInfo contactInfo { get; set; }
	}

	/// <summary>
	/// Address parts plus a separate fullAddress string. fullAddress is read exactly as sent and is
	/// not built from city, state or the address lines.
	/// </summary>
	public class ContactInfo
	{
		[JsonProperty("city")]
		public string city { get; set; }

		[JsonProperty("state")]
		public string state { get; set; }

		[JsonProperty("address1")]
		public string address1 { get; set; }

		[JsonProperty("phone")]
		public string phone { get; set; }

		[JsonProperty("address2")]
		public string address2 { get; set; }

		[JsonProperty("fullAddress")]
		public string fullAddress { get; set; }
	}
}
