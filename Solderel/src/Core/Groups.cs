/*
 * Holds the locally stored model of a group and its companion types. Groups maps to a SQLite table
 * through sqlite-net attributes: flat scalar columns are stored directly, and nested data sits in
 * JSON text columns (the *Str fields and a few others). Read-only [Ignore] properties turn those
 * strings into typed objects on demand through the Deserialize extension. Only the string form is
 * persisted, so code that changes nested data must write the string column back. Most of these
 * getters catch parse failures and return a fresh default, while a few return null or let
 * exceptions through. The remaining small classes are either the JSON shapes those getters produce
 * or separate tables tied to a group by its GroupId string.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;

namespace Solderel.Core
{
	public class Groups
	{
		/// <summary>
		/// Local row key that SQLite assigns on insert. It is separate from the string GroupId
		/// further down, which is what the companion tables store to refer to a group.
		/// </summary>
		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }

		public bool isDemo { get; set; }
		public string Collectiontype { get; set; }
		public string CollectionName { get; set; }
		public bool IsAdmin { get; set; }
		public bool IsTeacher { get; set; }
		public bool IsMember { get; set; }
		public bool IsBoardMember { get; set; }
		public bool IsPTAAdmin { get; set; }
		public bool IsPTAMember { get; set; }
		public bool IsRoomParent { get; set; }
		public bool IsOfficial { get; set; }
		public bool IsVerificationRequired { get; set; }
		public bool PortfolioEnabled { get; set; }
		public bool IsInterestGroup { get; set; }
		public long CreatedDateTime { get; set; }
		public bool CanCreateClass { get; set; }
		public bool CanInvite { get; set; }
		public bool CanInviteBoardMembers { get; set; }
		public bool CanInvitePtaMembers { get; set; }
		public int DirectApproverCount { get; set; }
		public bool DashboardEnabled { get; set; }
		public bool Verified { get; set; }
		public int MemberCount { get; set; }
		public string SecondaryBgColor { get; set; }
		public string PrimaryBgColor { get; set; }
		public string SecondaryFontColor { get; set; }
		public string PrimaryFontColor { get; set; }
		public string Mascot { get; set; }
		public string CoverUrl { get; set; }
		public string ContactInfoCity { get; set; }
		public string ContactInfoAddress1 { get; set; }
		public string ContactInfoAddress2 { get; set; }
		public string ContactInfoPhone { get; set; }
		public string ContactInfoState { get; set; }
		public string ContactInfoPostCode { get; set; }
		public string ContactInfoCountry { get; set; }
		public string GroupCommunicationAttendanceAlertEmail { get; set; }
		public string GroupCommunicationAttendanceAlertPhone { get; set; }
		public string GroupCommunicationEmergencyAnnouncementEmail { get; set; }
		public string GroupCommunicationEmergencyAnnouncementPhone { get; set; }
		public string GroupCommunicationGeneralAnnouncementEmail { get; set; }
		public string GroupCommunicationGeneralAnnouncementPhone { get; set; }
		public string GroupCommunicationNutritionAlertEmail { get; set; }
		public string GroupCommunicationNutritionAlertPhone { get; set; }
		public string GroupCommunicationSystemAlertEmail { get; set; }
		public string GroupCommunicationSystemAlertPhone { get; set; }
		public string GroupCommunicationTransportationAlertEmail { get; set; }
		public string GroupCommunicationTransportationAlertPhone { get; set; }
		public string GroupEmailTemplatesStr { get; set; }
		public string GroupSupportInfoEmail { get; set; }
		public string GroupSupportInfoLink { get; set; }
		public string GroupSupportInfoSt { get; set; }
		public string GroupSocialFacebookLink { get; set; }
		public string GroupSocialinstagramLink { get; set; }
		public string GroupSociallinkedinLink { get; set; }
		public string GroupSocialtwitterLink { get; set; }
		public string GroupSocialyouTubeLink { get; set; }
		public string PremiumExpiresAt { get; set; }
		public string PreferredName { get; set; }
		public string ShortName { get; set; }
		public string hubSpotUrl { get; set; }
		public string GroupPoliciesApproval { get; set; }
		public string GroupPoliciesClassAccess { get; set; }
		public string GroupPoliciesStudentAccess { get; set; }
		public bool GroupPoliciesAdminBcc { get; set; }
		public string GroupPoliciesRoboCalling { get; set; }
		public string GroupPoliciesPTPCommunication { get; set; }
		public string GroupPoliciesStudentToStudentCommunication { get; set; }
		public bool GroupPoliciesmoderateParentPosts { get; set; }
		public bool GroupPoliciesmoderateParentComments { get; set; }
		public bool GroupPoliciesmoderateEveryWorkSubmission { get; set; }
		public bool GroupPoliciesmoderateEveryComment { get; set; }
		public bool GroupPoliciesteacherCanCreateClass { get; set; }
		public bool GroupPoliciesteacherCanAcessAllStudentBehaviorData { get; set; }
		public bool TeacherCanModifyAwards { get; set; }
		public bool TeacherCanViewRequestStudentHealthData { get; set; }
		public bool GroupPoliciesTeacherCanVerifyStudents { get; set; }
		public bool GroupPoliciesTeacherCanViewStudentContact { get; set; }
		/// <summary>
		/// The nullable bool lets the column hold null as well as true and false, so readers must
		/// treat a missing value as a third case rather than as false.
		/// </summary>
		public bool? GroupPoliciesParentAccessCodeJoinEnabled { get; set; }
		public string GroupPoliciesPbisEnabled { get; set; }
		public bool GroupPoliciesTeacherCanViewMemberProfile { get; set; }
		public bool GroupPoliciesTeacherCanEditMemberProfile { get; set; }
		public string GroupPoliciesPostCreation { get; set; }
		public string GroupPoliciesCommentCreation { get; set; }
		public string GroupPoliciesallowedToSubmitWork { get; set; }
		public bool GroupPoliciesAlbumCreation { get; set; }
		public bool GroupPoliciesAddItemstoStudentPortfolios { get; set; }
		public string GroupPoliciesAllowedToComment { get; set; }
		public bool GroupPoliciesAllowedToViewOtherStudentWork { get; set; }
		public bool GroupPoliciesAllowedToSubgroupsToPA { get; set; }
		public string GroupPoliciesTeachersCanPostToCommunity { get; set; }
		public int GroupPoliciesParentAdminStaffRecipientSelectionLimit { get; set; }
		public bool GroupPoliciesTeacherCanViewParentsAndStudents { get; set; }

		public string DefaultAlbumId { get; set; }
		public bool CanEditSettings { get; set; }
		public bool CanEditAlbums { get; set; }
		public bool CanAddAlbums { get; set; }
		public bool CanEditAwards { get; set; }
		public bool CanPrintEventHistory { get; set; }
		public bool HasPta { get; set; }
		public string Type { get; set; }
		public bool CanEditUserProfiles { get; set; }
		public string CalendarId { get; set; }
		public string DisplayName { get; set; }
		public bool DisplayStudentAllOverBehaviorPointsEnabled { get; set; }
		public bool RestrictParentToUpdateEmailAndPhoneNumberFlag { get; set; }
		public bool HasInvitableSubgroups		{ get; set; }
		public bool HealthCheckEnabled { get; set; }
		public bool HealthCheckEnabledFlag { get; set; }
		public bool ManualInvitationDisabledFlag { get; set; }
		public bool PbisEnabled { get; set; }
		public bool RoboCallingEnabled { get; set; }
		public bool PostCollaborationEnabled { get; set; }
		public bool KeepPrivatePostAnnouncementsEnabled { get; set; }
		public bool KeepPrivatePostAnnouncementsEnabledFlag { get; set; }
		public bool Muted { get; set; }
		public bool SchoolStoresEnabled { get; set; }
		public bool SchoolStoresEnabledFlag { get; set; }
		public string Description { get; set; }
		public string PtaGroupId { get; set; }
		public string PtaCalendarId { get; set; }
		public string PrintEventHistoryUrl { get; set; }
		public string rssFeedUrl { get; set; }
		public string SisId { get; set; }
		public bool CanEditInfoSection { get; set; }
		public bool CanCreatePTEvents { get; set; }
		public bool CanPostAnnouncements { get; set; }
		public bool HasDerivedAccess { get; set; }
		public bool CanViewPremiumCalendar { get; set; }
		public bool CanCreateSubgroups { get; set; }
		public bool CanDeleteGroup { get; set; }
		public bool IsArchived { get; set; }
		public string GroupId { get; set; }
		public string ParentIds { get; set; }
		public bool IsMemberPartOfGroup { get; set; }
		public string ClassOrigin { get; set; }
		public bool CommunityMembersSettings { get; set; }
		public bool CommunityMembers { get; set; }
		public bool PreEnrolled { get; set; }
		public bool TeacherInvite { get; set; }
		public bool StudentInvite { get; set; }
		public bool ParentInvite { get; set; }
		public string GroupRoleStr { get; set; }
		public int RoomParentCount { get; set; }
		public int AdminCount { get; set; }
		public int TeacherCount { get; set; }
		public int StudentCount { get; set; }
		public string PtaName { get; set; }
		public bool PromptForPortfolioFeature { get; set; }
		public bool PromptForBehaviorFeature { get; set; }
		public bool CheckReviewablePosts { get; set; }
		public bool CanViewOthersThreads { get; set; }

		/// <summary>
		/// Computed on every read and never stored. It is true only when Type is neither "comm" nor
		/// "group" and the user is an admin or teacher. For example, Type "class" with IsTeacher
		/// gives true, and Type "group" with IsAdmin gives false. A null Type matches neither
		/// string, so the role flags alone decide.
		/// </summary>
		[Ignore]
		public bool CanViewStudentsThreads => Type != "comm" && Type != "group" && (IsAdmin || IsTeacher);

		public bool BehaviorEnabled { get; set; }
		public bool AllowWelcomePost { get; set; }
		public bool Alumni { get; set; }
		public bool AssignmentEnabled { get; set; }
		public bool AIAssistanceEnabled { get; set; }
		public bool AIAssistanceEnabledFlag { get; set; }
		public bool AssignmentEnabledFlag { get; set; }
		public bool AutoNoticesEnabledFlag { get; set; }
		public bool AutoNoticesEnabled { get; set; }
		public bool AlertsEnabledFlag { get; set; }
		public bool AlertsEnabled { get; set; }
		public bool CoordinationEnabledFlag { get; set; }
		public bool CoordinationEnabled { get; set; }
		public bool MessagingEnabledFlag { get; set; }
		public bool MessagingEnabled { get; set; }
		public bool MasqueradeEnabledFlag { get; set; }
		public bool MasqueradeEnabled { get; set; }
		public bool ParentsViewChildInteractionsEnabled { get; set; }
		public bool PostAnnouncementEnabledFlag { get; set; }
		public bool PostAnnouncementEnabled { get; set; }
		public bool EmailStationeryEnabledFlag { get; set; }
		public bool EmailStationeryEnabled { get; set; }
		public bool AllowSchoolAdminToPostToDistrict { get; set; }
		public string ResetGoalPoints { get; set; }
		public string whenToNotify { get; set; }
		public bool BehavPropCanDisplayPoints { get; set; }
		public bool BehavPropDisplayCombinedTotal { get; set; }
		public bool BehavPropDisplaySeperateTotal { get; set; }
		public bool BehavPropCanPlayPositive { get; set; }
		public bool BehavPropCanPlayNegative { get; set; }
		public bool BehavPropCanPlayZero { get; set; }
		public int BehavPropTargetGoalPoints { get; set; }
		public bool IsAdminInParentCommunity { get; set; }
		public bool FlagNotification { get; set; }
		public string BehavPropSortOrder { get; set; }
		public string behaviorPath { get; set; }
		public string groupSettingsIds { get; set; }
		public string ServiceResourceIds { get; set; }
		public string schoolName { get; set; }
		public string DynamicFilters { get; set; }
		public string EventRecipientRoles { get; set; }
		public string MessageRecipientRoles { get; set; }
		public string PostRecipientRoles { get; set; }
		public string demoSettingsId { get; set; }
		public bool showDemo { get; set; }
		public string subType { get; set; }

		public string behaviorThemeName { get; set; }
		public string behaviorThemeFolder { get; set; }
		public bool ParentBehaviorEnabled { get; set; }
		public bool ParentPortfolioEnabled { get; set; }
		public string ParentCanViews { get; set; }
		public string whoCanViews { get; set; }

		public string GroupGradesStr { get; set; }
		public string GroupChildIdsStr { get; set; }
		public string GroupInvitableRolesStr { get; set; }
		public string GroupInviteCodesStr { get; set; }
		public string DefaultUserNotificationSettingsStr { get; set; }

		public bool IsPinnedGroup { get; set; }

		public bool IsPremium { get; set; }
		public int TotalRoomParentCount { get; set; }
		public int TotalAdminCount { get; set; }
		public int TotalTeacherCount { get; set; }
		public int TotalMemberCount { get; set; }
		public int TotalParentCount { get; set; }
		public int ParentCount { get; set; }
		public bool CanCreatePhotoAlbums { get; set; }
		public bool CanPostToClass { get; set; }
		public string healthCheckQuestions { get; set; }

		/// <summary>
		/// Kept only in memory: [Ignore] keeps it out of the table and JsonIgnore keeps it out of
		/// serialized JSON, so it is lost on reload.
		/// </summary>
		[Ignore, JsonIgnore]
		public string SelectedFilterName { get; set; }

		[Ignore, JsonIgnore]
		public List<HealthCheckQuestion> HealthCheckQuestions
		{
			get
			{
				try
				{
					// Unlike the guarded getters below, the string goes to Deserialize with no
					// empty check. Anything it throws is logged through LogInsightException, and
					// an empty list comes back instead. Each read builds a new list, so edits to
					// that list are not saved.
					return healthCheckQuestions.Deserialize<List<HealthCheckQuestion>>();
				}
				catch (Exception ex)
				{
					Comman.LogInsightException(ex);
					return new List<HealthCheckQuestion>();
				}
			}
		}

		/// <summary>
		/// Backing cache for GroupEmailTemplates. Its setter is public, so assigning it directly
		/// replaces what the getter returns, and setting it to null forces a fresh parse.
		/// </summary>
		[Ignore, JsonIgnore]
		public Dictionary<string, Template> _groupEmailTemplates { get; set; }

		[Ignore, JsonIgnore]
		public Dictionary<string, Template> GroupEmailTemplates 
		{
			get
			{
				// The parse runs only while the cache is null. Once a dictionary is cached, later
				// changes to GroupEmailTemplatesStr are not seen until this field is cleared. A
				// null result leaves the cache empty and is retried on the next read. There is no
				// catch here, so parse exceptions reach the caller.
				if (_groupEmailTemplates == null)
				{
					_groupEmailTemplates = GroupEmailTemplatesStr.Deserialize<Dictionary<string, Template>>();
				}
				return _groupEmailTemplates;
			}
		}

		/// <summary>
		/// Stored JSON array of subgroup ids. It is the only persisted source for SubGroupIds and
		/// SubGroupCount.
		/// </summary>
		public string SubGroupIdsStr { get; set; }
		/// <summary>
		/// Marked [Ignore] but not JsonIgnore, so it is left out of the table yet included when
		/// Newtonsoft serializes a Groups. Every read parses the string again, and there is no
		/// catch.
		/// </summary>
		[Ignore]
		public List<string> SubGroupIds
		{
			get
			{
				if (!string.IsNullOrEmpty(SubGroupIdsStr))
				{
					return SubGroupIdsStr.Deserialize<List<string>>();
				}
				return new List<string>();
			}
		}
			
		/// <summary>
		/// Parses the whole id string on each read just to count it. A value of ["a","b"] gives 2,
		/// and a null or empty string gives 0 through the empty-list branch.
		/// </summary>
		[Ignore]
		public int SubGroupCount => SubGroupIds.Count;

		/// <summary>
		/// Selection state kept only in memory and never written to the table, although it still
		/// appears in serialized JSON.
		/// </summary>
		[Ignore]
		public bool IsSelected { get; set; }
		/// <summary>
		/// Shows the guarded pattern the following getters repeat. An empty string, or a failure
		/// reported through MintException tagged with class and property name, yields a new default
		/// object instead of an exception.
		/// </summary>
		[Ignore, JsonIgnore]
		public DefaultUserNotificationSettings DefaultUserNotificationSettings
		{
			get
			{
				try
				{
					if (!string.IsNullOrEmpty(DefaultUserNotificationSettingsStr))
					{
						return DefaultUserNotificationSettingsStr.Deserialize<DefaultUserNotificationSettings>();
					}
				}
				catch (Exception e)
				{
					Comman.MintException("Groups","DefaultUserNotificationSettings",e);
				}
				return new DefaultUserNotificationSettings();
			}
		}

		/// <summary>
		/// Each read returns a newly parsed list. Adding or removing codes on it leaves
		/// GroupInviteCodesStr unchanged.
		/// </summary>
		[Ignore, JsonIgnore]
		public List<GroupInviteCodes> GroupInviteCodes
		{
			get
			{
				try
				{
					if (!string.IsNullOrEmpty(GroupInviteCodesStr))
					{
						return GroupInviteCodesStr.Deserialize<List<GroupInviteCodes>>();
					}
				}
				catch (Exception e)
				{
					Comman.MintException("Groups","GroupInviteCodes",e);
				}
				return new List<GroupInviteCodes>();
			}
		}
		/// <summary>
		/// Grade labels parsed from GroupGradesStr, with an empty list on a missing string or a
		/// failed parse.
		/// </summary>
		[Ignore, JsonIgnore]
		public List<string> Grades
		{
			get
			{
				try
				{
					if (!string.IsNullOrEmpty(GroupGradesStr))
					{
						return GroupGradesStr.Deserialize<List<string>>();
					}
				}
				catch (Exception e)
				{
					Comman.MintException("Groups","Grades",e);
				}
				return new List<string>();
			}
		}
		/// <summary>
		/// Child ids parsed from GroupChildIdsStr. A failure is logged under the name "ChildIds"
		/// and an empty list is returned.
		/// </summary>
		[Ignore, JsonIgnore]
		public List<string> ChildIds
		{
			get
			{
				try
				{
					if (!string.IsNullOrEmpty(GroupChildIdsStr))
					{
						return GroupChildIdsStr.Deserialize<List<string>>();
					}
				}
				catch (Exception e)
				{
					Comman.MintException("Groups","ChildIds",e);
				}
				return new List<string>();
			}
		}
		/// <summary>
		/// Role entries offered for invitations, parsed from GroupInvitableRolesStr into
		/// GroupInvitableRoles objects.
		/// </summary>
		[Ignore, JsonIgnore]
		public List<GroupInvitableRoles> GroupInvitableRoles
		{
			get
			{
				try
				{
					if (!string.IsNullOrEmpty(GroupInvitableRolesStr))
					{
						return GroupInvitableRolesStr.Deserialize<List<GroupInvitableRoles>>();
					}
				}
				catch (Exception e)
				{
					Comman.MintException("Groups","GroupInvitableRoles",e);
				}
				return new List<GroupInvitableRoles>();
			}
		}

		/// <summary>
		/// Stored JSON for the sponsor list below. Only this string is persisted.
		/// </summary>
		public string SponsorsStr { get; set; }
		[Ignore, JsonIgnore]
		public List<Sponsors> Sponsors
		{
			get
			{
				try
				{
					if (!string.IsNullOrEmpty(SponsorsStr))
					{
						return SponsorsStr.Deserialize<List<Sponsors>>();
					}
				}
				catch (Exception e)
				{
					Comman.MintException("Groups","Sponsors",e);
				}
				return new List<Sponsors>();
			}
		}

		/// <summary>
		/// Flag kept only in memory: it is neither a column nor part of serialized JSON.
		/// </summary>
		[Ignore, JsonIgnore]
		public bool IsSection { get; set; }
		
		[Ignore, JsonIgnore]
		public ServiceResourceIds ServiceResource
		{
			get
			{
				try
				{
					if (!string.IsNullOrEmpty(ServiceResourceIds))
					{
						// The string property shares its name with the ServiceResourceIds class.
						// Here `this.ServiceResourceIds` reads the property, while `new
						// ServiceResourceIds()` below creates the type, as C# resolves the name by
						// context.
						return this.ServiceResourceIds.Deserialize<ServiceResourceIds>();
					}
				}
				catch (Exception ex)
				{
					Comman.MintException("Groups", "ServiceResource", ex);
				}
				return new ServiceResourceIds();
			}
		}

		/// <summary>
		/// The event, message and post recipient getters share the RecipientRole shape but each
		/// reads its own column. Changing one audience means rewriting the matching string.
		/// </summary>
		[Ignore, JsonIgnore]
		public List<RecipientRole> eventRecipientRole
		{
			get
			{
				try
				{
					if (!string.IsNullOrEmpty(EventRecipientRoles))
					{
						return EventRecipientRoles.Deserialize<List<RecipientRole>>();
					}
				}
				catch (Exception e)
				{
					Comman.MintException("Groups","eventRecipientRole",e);
				}
				return new List<RecipientRole>();
			}
		}

		[Ignore, JsonIgnore]
		public List<RecipientRole> messageRecipientRole
		{
			get
			{
				try
				{
					if (!string.IsNullOrEmpty(MessageRecipientRoles))
					{
						return MessageRecipientRoles.Deserialize<List<RecipientRole>>();
					}
				}
				catch (Exception e)
				{
					Comman.MintException("Groups","messageRecipientRole",e);
				}
				return new List<RecipientRole>();
			}
		}

		[Ignore, JsonIgnore]
		public List<RecipientRole> postRecipientRoles
		{
			get
			{
				try
				{
					if (!string.IsNullOrEmpty(PostRecipientRoles))
					{
						return PostRecipientRoles.Deserialize<List<RecipientRole>>();
					}
				}
				catch (Exception e)
				{
					Comman.MintException("Groups","postRecipientRoles",e);
				}
				return new List<RecipientRole>();
			}
		}

		/// <summary>
		/// Saved filters, each a name plus a list of criteria, parsed from the DynamicFilters
		/// column.
		/// </summary>
		[Ignore, JsonIgnore]
		public List<FilterData> DynamicFilterslist
		{
			get
			{
				try
				{
					if (!string.IsNullOrEmpty(DynamicFilters))
					{
						return DynamicFilters.Deserialize<List<FilterData>>();
					}
				}
				catch (Exception e)
				{
					Comman.MintException("Groups","DynamicFilterslist",e);
				}
				return new List<FilterData>();
			}
		}

		[Ignore, JsonIgnore]
		public ParentCanView WhatParentCanView
		{
			get
			{
				try
				{
					// There is no empty check and the catch does not log. Any parse failure
					// silently becomes a ParentCanView with all flags false.
					return this.ParentCanViews.Deserialize<ParentCanView>();
				}
				catch (Exception)
				{
					return new ParentCanView();
				}
			}
		}

		[Ignore, JsonIgnore]
		public WhoCanView whoCanView
		{
			get
			{
				try
				{
					// Same silent fallback as WhatParentCanView. A failure yields a WhoCanView
					// whose lists are left unset.
					return this.whoCanViews.Deserialize<WhoCanView>();
				}
				catch (Exception)
				{
					return new WhoCanView();
				}
			}
		}

		[Ignore, JsonIgnore]
		public List<string> GroupRolesList {
			get {
				if (!string.IsNullOrEmpty(GroupRoleStr)) {
					return GroupRoleStr.Deserialize<List<string>> ();
				}
				// Unlike the other list getters, this returns null for a missing string rather
				// than an empty list, so callers must null-check. There is also no catch around
				// the parse.
				return null;
			}
		}
	}

	/// <summary>
	/// Shape nested inside ServiceResourceIds.groupSettingsIds. It is distinct from the
	/// groupSettingsIds string column on Groups.
	/// </summary>
	public class GroupSettingsIds
	{
		public string behavior { get; set; }
	}

	/// <summary>
	/// Value type of the GroupEmailTemplates dictionary: a role, the template text and an update
	/// time held as a long.
	/// </summary>
	public class Template
	{
		public string role { get; set; }
		public string template { get; set; }
		public long updateddatetime { get; set; }
	}

	/// <summary>
	/// JSON shape behind the ServiceResource getter: nested group settings plus lists of quick link
	/// ids and behavior option names.
	/// </summary>
	public class ServiceResourceIds
	{
		public GroupSettingsIds groupSettingsIds { get; set; }
		public List<string> quickLinkIds { get; set; }
		public List<string> behaviorOptionsAvailable { get; set; }
		public List<string> behaviorOptionsComingSoon { get; set; }
	}

	/// <summary>
	/// One saved filter, matched by name, whose criteria entries hold a label, value, optional date
	/// range and type.
	/// </summary>
	public class FilterData
	{
		public List<CriteriaItem> criteria { get; set; }
		public string name { get; set; }
	}

	public class CriteriaItem
	{
		public string label { get; set; }
		public string selectedFilter { get; set; }
		public string value { get; set; }
		public string fromDate { get; set; }
		public string toDate { get; set; }
		public string type { get; set; }
		public string displayName { get; set; }
	}

	/// <summary>
	/// One selectable audience entry. The selected flag is read back from the stored JSON along
	/// with the id and display name.
	/// </summary>
	public class RecipientRole
	{
		public bool selected { get; set; }
		public string id { get; set; }
		public string displayName { get; set; }
	}
	/// <summary>
	/// Three visibility switches read from ParentCanViews. The fallback instance leaves all three
	/// false.
	/// </summary>
	public class ParentCanView
	{
		public bool milestones { get; set; }
		public bool negativePoints { get; set; }
		public bool positivePoints { get; set; }
	}
	/// <summary>
	/// Lists of group ids and parent ids read from the whoCanViews column.
	/// </summary>
	public class WhoCanView
	{
		public List<string> groupIds { get; set; }
		public List<string> parentIds { get; set; }
	}
	/// <summary>
	/// Separate table with one row per policy entry. Rows link to a group through the GroupId
	/// string, not through Groups.Id.
	/// </summary>
	public class GroupJoinPolicies
	{
		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }
		public bool IsDemo { get; set; }
		public string GroupId { get; set; }
		public string Text { get; set; }
		public string Value { get; set; }
	}
	/// <summary>
	/// Separate table of calendars attached to a group by GroupId, each carrying its own id, name,
	/// url, colors and status flag.
	/// </summary>
	public class GroupJoinCalendars
	{
		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }
		public bool IsDemo { get; set; }
		public string GroupId { get; set; }
		public string GroupJoinCalendarId { get; set; }
		public string GroupJoinCalendarName { get; set; }
		public string GroupJoinCalendarUrl { get; set; }
		public string GroupJoinCalendarBgColor { get; set; }
		public string GroupJoinCalendarFontColor { get; set; }
		public bool GroupJoinCalendarStatus { get; set; }
	}

	/// <summary>
	/// Separate table of signature entries per group, linked by GroupId like the other companion
	/// tables.
	/// </summary>
	public class GroupSignatures
	{
		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }
		public bool IsDemo { get; set; }
		public string GroupId { get; set; }
		public string Photo { get; set; }
		public string Type { get; set; }
		public string Title { get; set; }
	}
	/// <summary>
	/// JSON element of GroupInvitableRolesStr. It is not a table, since it has no key attributes.
	/// </summary>
	public class GroupInvitableRoles
	{
		public string Role { get; set; }
		public string Description { get; set; }
		public string DisplayRole { get; set; }
		public string FreTag{ get; set; }
	}

	/// <summary>
	/// JSON element of SponsorsStr describing one sponsor banner with its image, name and the two
	/// URLs it carries.
	/// </summary>
	public class Sponsors
	{
		public string advertisementId { get; set; }
		public string bannerImageUrl { get; set; }
		public string displayName { get; set; }
		public string clickUrl { get; set; }
		public string viewUrl { get; set; }
	}

	/// <summary>
	/// Table keyed locally by Id that stores, for one SubGroupId, two JSON columns which the
	/// getters below parse into grouping lists.
	/// </summary>
	public class NewGroupGroupedMembers
	{
		[PrimaryKey, AutoIncrement]
		public int Id { get; set; }
		public string SubGroupId { get; set; }
		public string strGrouped { get; set; }
		public string strCollections { get; set; }
		[Ignore, JsonIgnore]
		public List<MainGroupGrouped> mainGroupGroupedList
		{
			get
			{
				// Returns null rather than an empty list when strGrouped is empty, and there is no
				// catch, so parse errors propagate.
				if (!string.IsNullOrEmpty(strGrouped))
				{
					return strGrouped.Deserialize<List<MainGroupGrouped>>();
				}
				else
				{
					return null;
				}
			}
		}

		[Ignore, JsonIgnore]
		public List<MainGroupCollections> mainCollectionsGroupGroupedList
		{
			get
			{
				if (!string.IsNullOrEmpty(strCollections))
				{
					// Same contract for strCollections: null on an empty string, and exceptions
					// reach the caller.
					return strCollections.Deserialize<List<MainGroupCollections>>();
				}
				else
				{
					return null;
				}
			}
		}
	}

	/// <summary>
	/// Recursive node: its grouped list holds further InnerGroupGrouped items, so a grouping can
	/// nest to any depth, with collection holding string entries at each level.
	/// </summary>
	public class InnerGroupGrouped
	{
		public string displayName { get; set; }
		public List<string> collection { get; set; }
		public string type { get; set; }
		public List<InnerGroupGrouped> grouped { get; set; }
	}

	/// <summary>
	/// Top-level grouping entry from strGrouped. It adds a collectionType to the display name, type
	/// and nested groups.
	/// </summary>
	public class MainGroupGrouped
	{
		public string displayName { get; set; }
		public string type { get; set; }
		public List<InnerGroupGrouped> grouped { get; set; }
		public string collectionType { get; set; }
	}
}
