/*
 * Holds a user profile that is read from JSON and also stored as a SQLite row keyed by ProfileId.
 * Nested JSON values are mapped through StringConverter onto string properties ending in Str, and
 * those strings are what get saved. Each matching typed property is ignored by both SQLite and
 * JSON and rebuilds its object from the string when read. Most rebuild on every access, so edits
 * to a returned object never reach the stored string, while GroupNotificationSettings and
 * NotificationSettings keep the first result they produce. The smaller classes after Profile are
 * the shapes those strings are parsed into.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Solderel.Core
{
	public class Profile
	{
		public Profile ()
		{
			
		}

		/// <summary>
		/// Primary key for the SQLite row, filled from the JSON "id" field; properties without a
		/// JsonProperty attribute rely on the serializer matching the member name itself.
		/// </summary>
		[SQLite.PrimaryKey]
		[JsonProperty (PropertyName="id")]
		public string ProfileId { get; set; }

		public bool isDemo { get; set; }

		public string Address { get; set; }

		public bool AutoTranslationFlag { get; set; }

		public bool acceptedTermsAndConditions { get; set; }

		public string DefaultLanguage { get; set; }

		public string Birthday { get; set; }

		public string CellPhone { get; set; }

		/// <summary>
		/// Overwritten on every read of Children, so it is not a cache and a list from an earlier
		/// read is never returned again.
		/// </summary>
		List<Children> _children;

		[SQLite.Ignore]
		[JsonIgnore]
		public List<Children> Children {
			get {
				// Null or empty text gives a fresh empty list; whitespace-only text goes on to
				// parsing.
				if (string.IsNullOrEmpty (ChildrenStr)) {
					_children = new List<Children> ();
				} else {
					
					// The stored text is a JSON object whose "collection" member holds the array,
					// so the array is picked out, turned back into text and then parsed as a list;
					// for {"collection":[{...},{...}]} the result has two entries.
					_children = JObject.Parse (ChildrenStr).SelectToken ("collection").ToString ().Deserialize<List<Children>> ();
				}


				return _children;
			}
		}

		[JsonProperty (PropertyName="children")]
		[JsonConverter (typeof(StringConverter))]
		public string ChildrenStr { get;set; }
		[SQLite.Ignore]
		[JsonIgnore]
		public List<string> ConnectionPhotos {
			get {
				// Unlike Children, whitespace-only text also counts as empty here, and the text is
				// parsed directly as a JSON array of strings with no "collection" wrapper.
				if (!string.IsNullOrWhiteSpace (ConnectionPhotosStr)) {

					return ConnectionPhotosStr.Deserialize<List<string>> ();
				}
				return new List<string> ();
			}
		}
		[JsonProperty (PropertyName="connectionPhotos")]
		[JsonConverter (typeof(StringConverter))]

		public string ConnectionPhotosStr { get; set; }

		public string DisplayName { get; set; }
		[JsonProperty (PropertyName="groupNotificationSettings")]
		[JsonConverter (typeof(StringConverter))]
		public string GroupNotificationSettingsStr { get; set; }

		/// <summary>
		/// Filled on the first read of GroupNotificationSettings and kept afterwards, so later
		/// changes to GroupNotificationSettingsStr are not seen by this instance.
		/// </summary>
		Dictionary<string, GroupNotificationSettingValue> _groupNotificationSettings;

		[SQLite.Ignore]
		[JsonIgnore]
		public Dictionary<string, GroupNotificationSettingValue> GroupNotificationSettings {
			get {
				// Parsing is retried on each read only while the stored result is still null.
				if (_groupNotificationSettings == null) {
					_groupNotificationSettings = GroupNotificationSettingsStr.Deserialize<Dictionary<string, GroupNotificationSettingValue>> ();
				}

				return _groupNotificationSettings;
			}
		}

		NotificationSettings _notificationSettings;

		[SQLite.Ignore]
		[JsonIgnore]
		public NotificationSettings NotificationSettings {
			get {
				if (_notificationSettings == null) {
					
					// Same first-read caching as GroupNotificationSettings, with no empty-string
					// check before parsing.
					_notificationSettings = NotificationSettingsStr.Deserialize<NotificationSettings> ();
				}

				return _notificationSettings;
			}
		}

		[JsonProperty (PropertyName="age")]
		public int Age { get; set; }

		[JsonProperty (PropertyName="notificationSettings")]
		[JsonConverter (typeof(StringConverter))]
		public string NotificationSettingsStr { get; set; }

		[JsonProperty (PropertyName="fbEmail")]
		public string FacebookEmail { get; set; }
		[JsonProperty (PropertyName="twitterEmail")]
		public string TwitterEmail { get; set; }

		public string FirstName { get; set; }
		public bool ForceNewPassword { get; set; }

		[SQLite.Ignore]
		[JsonIgnore]
		public Robocalling robocalling { get; set; }

		[SQLite.Ignore]
		[JsonIgnore]
		public FRE FRE {
			get {
				// Parses FREStr on every read with no empty check, so each Fre* flag property
				// below does a full parse of its own.
				return FREStr.Deserialize<FRE> ();
			}
		}

		[JsonProperty (PropertyName="fre")]
		[JsonConverter (typeof(StringConverter))]
		public string FREStr { get; set; }

		[SQLite.Ignore]
		[JsonIgnore]
		public List<FRECommunity> FreCommunites {
			get {
				if (!string.IsNullOrWhiteSpace (FreCommunitesStr)) {

					// Same "collection" wrapper as ChildrenStr, but checked with
					// IsNullOrWhiteSpace and with nothing stored in a field.
					return JObject.Parse (FreCommunitesStr).SelectToken ("collection").ToString ().Deserialize<List<FRECommunity>> ();
				}
				return new List<FRECommunity> ();
			}
		}

		[JsonProperty (PropertyName="communities")]
		[JsonConverter (typeof(StringConverter))]
		public string FreCommunitesStr { get; set; }

		[SQLite.Ignore]
		[JsonIgnore]
		public WelcomeTeacherCard welcomeTeacherCard {
			get {
				if (!string.IsNullOrEmpty (welcomeTeacherCardStr)) {
					// Returns null instead of an empty object when there is no text, so callers
					// must check before using it.
					return welcomeTeacherCardStr.Deserialize<WelcomeTeacherCard> ();
				}
				return null;
			}
		}

		[JsonProperty (PropertyName="welcomeTeacherCard")]
		[JsonConverter (typeof(StringConverter))]
		public string welcomeTeacherCardStr { get; set; }

		[SQLite.Ignore]
		[JsonIgnore]
		public WelcomeTeacherCard welcomeParentCard {
			get {
				if (!string.IsNullOrEmpty (welcomeParentCardStr)) {
					// Parent card text is parsed into the same WelcomeTeacherCard shape as the
					// teacher card.
					return welcomeParentCardStr.Deserialize<WelcomeTeacherCard> ();
				}
				return null;
			}
		}

		[JsonProperty (PropertyName="welcomeParentCard")]
		[JsonConverter (typeof(StringConverter))]
		public string welcomeParentCardStr { get; set; }

		[SQLite.Ignore]
		[JsonIgnore]
		public QuickTourStatus quickTourStatus {
			get {
				// Reads quickTourStatusdStr, which is declared further down and bound to the JSON
				// field "qtStatus".
				if (!string.IsNullOrEmpty (quickTourStatusdStr)) {
					return quickTourStatusdStr.Deserialize<QuickTourStatus> ();
				}
				return null;
			}
		}

		public bool planLimitsExceeded { get; set; }

		public string LimitsExceededTooltipMessage { get; set; }

		public string LimitsExceededTooltipMessageText { get; set; }

		public string teacherPlanType { get; set; }

		[SQLite.Ignore]
		[JsonIgnore]
		public AllowedLimits allowedLimits {
			get {
				if (!string.IsNullOrEmpty (allowedLimitsStr)) {
					return allowedLimitsStr.Deserialize<AllowedLimits> ();
				}
				return null;
			}
		}

		[JsonProperty (PropertyName="allowedLimits")]
		[JsonConverter (typeof(StringConverter))]
		public string allowedLimitsStr { get; set; }

		[SQLite.Ignore]
		[JsonIgnore]
		public List<LimitsExceededInfo> limitsExceededInfo {

			get {
				// This is the only getter here that catches parse failures; a bad string is logged
				// and the code falls through to the empty list.
				try {
					if (!string.IsNullOrEmpty (limitsExceededInfoStr)) {
						return limitsExceededInfoStr.Deserialize<List<LimitsExceededInfo>> ();
					}
				} catch (Exception e) {
					// After logging, control continues to the return below, so an invalid string
					// and a missing one give the same empty list.
					Comman.LogInsightException (e);
				}
				return new List<LimitsExceededInfo> ();
			}
		}

		[JsonProperty (PropertyName="limitsExceededInfo")]
		[JsonConverter (typeof(StringConverter))]
		public string limitsExceededInfoStr { get; set; }

		[JsonProperty (PropertyName="qtStatus")]
		[JsonConverter (typeof(StringConverter))]
		public string quickTourStatusdStr { get; set; }

		public string FreVideoLink { get; set; }

		public string FreVideoThumbnail { get; set; }

		public string Gender { get; set; }
		public bool HideCalendarToolTip { get; set; }
		public bool HideDemoClass { get; set; }
		public bool HideInviteToolTip { get; set; }
		public string HomePhone { get; set; }
		public bool IsEmailValidationNeeded { get; set; }
		public bool isCitizen { get; set; }
		public bool isCleverImport { get; set; }
		public bool IsFacebookConnected { get; set; }
		public bool IsTwitterConnected { get; set; }
		public bool IsFacebookTokenValid { get; set; }

		public bool IsNewUser { get; set; }

		public bool CanShowRateTheApp { get; set; }

		public bool canDownloadMultiplePhotos { get; set; }

		public bool ReadReceiptEnabled { get; set; }

		public bool CanShowTymk { get; set; }

		public bool CheckForTeacherRecommendations { get; set; }

		public string LastName { get; set; }
		public bool Muted { get; set; }

		public string Photo { get; set; }

		public string PrimaryEmail { get; set; }
		public string ParentEmail { get; set; }
		public string ParentPhone { get; set; }
		[JsonProperty (PropertyName="primaryPhone")]
		public string PrimaryPhone { get; set; }
		[JsonProperty (PropertyName="secondaryphone")]
		public string SecondaryPhone { get; set; }

		public long RecentlyUsedCalendarAlert { get; set; }

		public bool ParentValidationNeeded { get; set; }

		[SQLite.Ignore]
		[JsonIgnore]
		public Relationship Relationship {
			get {
				// No empty check and no caching; every call parses RelationshipStr again and
				// returns a new object.
				return RelationshipStr.Deserialize<Relationship> ();
			}
		}

		[JsonProperty (PropertyName="relationship")]
		[JsonConverter (typeof(StringConverter))]
		public string RelationshipStr { get; set; }

		public string Role { get; set; }

		public bool ShowRecommendIconInNav { get; set; }
		public bool ShowRecommendTooltip { get; set; }

		public bool CustomGallerySupport { get; set; }
		public bool checkForTooltip { get; set; }

		[SQLite.Ignore]
		[JsonIgnore]
		public List<string> Signatures {
			get {
				if (!string.IsNullOrWhiteSpace (SignaturesStr)) {
					return SignaturesStr.Deserialize<List<string>> ();
				}
				return new List<string> ();
			}
		}

		[JsonProperty (PropertyName="signatures")]
		[JsonConverter (typeof(StringConverter))]
		public string SignaturesStr { get; set; }

		[SQLite.Ignore]
		[JsonIgnore]
		public List<string> VerificationTags {
			get {
				if (!string.IsNullOrWhiteSpace (VerificationTagsStr)) {
					return VerificationTagsStr.Deserialize<List<string>> ();
				}
				return new List<string> ();
			}
		}

		[JsonProperty (PropertyName="verificationTags")]
		[JsonConverter (typeof(StringConverter))]
		public string VerificationTagsStr { get; set; }

		[SQLite.Ignore]
		[JsonIgnore]
		public List<string> FrequentlyUsedLanguages {
			get {
				if (!string.IsNullOrWhiteSpace (FrequentlyUsedLanguagesstr)) {

					return FrequentlyUsedLanguagesstr.Deserialize<List<string>> ();
				}
				return new List<string> ();
			}
		}

		[JsonProperty (PropertyName="frequentlyUsedLanguages")]
		[JsonConverter (typeof(StringConverter))]
		public string FrequentlyUsedLanguagesstr { get; set; }

		public string ZipCode { get; set; }

		[SQLite.Ignore]
		[JsonIgnore]
		public bool FreCreateProfile {
			get {
				// Each of these flag getters goes through FRE, so reading all six parses FREStr
				// six times.
				return FRE.CreateProfile;
			}
		}

		[SQLite.Ignore]
		[JsonIgnore]
		public bool FreCreateChildProfile {
			get {
				return FRE.CreateChildProfile;
			}
		}

		[SQLite.Ignore]
		[JsonIgnore]
		public bool FreMessages {
			get {
				return FRE.Messages;
			}
		}

		[SQLite.Ignore]
		[JsonIgnore]
		public bool FrePosts {
			get {
				return FRE.Posts;
			}
		}

		[SQLite.Ignore]
		[JsonIgnore]
		public bool FreGroups {
			get {
				return FRE.Groups;
			}
		}

		[SQLite.Ignore]
		[JsonIgnore]
		public bool FreCalendar {
			get {
				return FRE.Calendar;
			}
		}

		/// <summary>
		/// Every spouse property below goes through Relationship, which parses RelationshipStr
		/// anew, so reading all seven parses it seven times. These four return null when there is
		/// no "spouse" object.
		/// </summary>
		[SQLite.Ignore]
		[JsonIgnore]
		public string SpouseId {
			get {
				var spouse = Relationship.Spouse;
				return spouse == null ? null : spouse.Id;
			}
		}

		[SQLite.Ignore]
		[JsonIgnore]
		public string SpousePhoto {
			get {
				var spouse = Relationship.Spouse;
				return spouse == null ? null : spouse.Photo;
			}
		}

		[SQLite.Ignore]
		[JsonIgnore]
		public string SpouseEmail {
			get {
				var spouse = Relationship.Spouse;
				return spouse == null ? null : spouse.Email;
			}
		}

		[SQLite.Ignore]
		[JsonIgnore]
		public string SpouseName {
			get {
				var spouse = Relationship.Spouse;
				return spouse == null ? null : spouse.Name;
			}
		}

		[SQLite.Ignore]
		[JsonIgnore]
		public string SpouseType {
			get {
				// Type, RequestId and RequestStatus live on Relationship itself, so these three do
				// not depend on a spouse object being present.
				return Relationship.Type;
			}
		}

		[SQLite.Ignore]
		[JsonIgnore]
		public string SpouseRequestId {
			get {
				return Relationship.RequestId;
			}
		}

		[SQLite.Ignore]
		[JsonIgnore]
		public string SpouseRequestStatus {
			get {
				return Relationship.RequestStatus;
			}
		}

		public string DefaultTimezone { get; set; }

		/// <summary>
		/// Overwritten on every read of MissingInfo in the same way as _children, so it never
		/// serves an earlier result.
		/// </summary>
		List<MissingInfo> _missingInfo;

		[SQLite.Ignore]
		[JsonIgnore]
		public List<MissingInfo> MissingInfo {
			get {
				if (string.IsNullOrEmpty (MissingInfoStr)) {
					_missingInfo = new List<MissingInfo> ();
				} else {
					// Parsed directly as a JSON array, without the "collection" wrapper that
					// ChildrenStr uses.
					_missingInfo = MissingInfoStr.Deserialize<List<MissingInfo>> ();
				}
				return _missingInfo;
			}
		}

		[JsonProperty (PropertyName="missingInfo")]
		[JsonConverter (typeof(StringConverter))]
		public string MissingInfoStr { get; set; }

		public bool IsQuietHours { get; set; }

		[SQLite.Ignore]
		[JsonIgnore]
		public CreditsData CreditsData {
			get {
				// Empty text gives null rather than a CreditsData with zero values, so a zero
				// CreditsBalance means the data was present.
				if (string.IsNullOrEmpty (CreditsDataStr)) {
					return null;
				}
				return CreditsDataStr.Deserialize<CreditsData> ();
			}
		}

		[JsonProperty (PropertyName="creditsData")]
		[JsonConverter (typeof(StringConverter))]
		public string CreditsDataStr { get; set; }

		[SQLite.Ignore]
		[JsonIgnore]
		public ProfileLastusedContext LastUsedContext {
			get {
				// Null when the field is absent or empty; otherwise a new object is parsed on each
				// read.
				if (!string.IsNullOrEmpty (lastUsedContextStr)) {
					return lastUsedContextStr.Deserialize<ProfileLastusedContext> ();
				}
				return null;
			}
		}

		[JsonProperty (PropertyName="lastUsedContext")]
		[JsonConverter (typeof(StringConverter))]
		public string lastUsedContextStr { get; set; }


		[JsonProperty (PropertyName="mixpanelLogLevel")]
		public int MixpanelLogLevel { get; set; }
	}

	/// <summary>
	/// Shape parsed from CreditsDataStr; its members carry no JsonProperty names, so they bind by
	/// the serializer's own name matching.
	/// </summary>
	public class CreditsData
	{
		public CreditsData ()
		{

		}

		public long CreditsExpiry { get; set; }

		public string DetailsText { get; set; }

		public string PpId { get; set; }

		public int CreditsBalance { get; set; }

		public string UpgradeText { get; set; }

		public string ProdType { get; set; }

		public bool ShowUpgradeOption { get; set; }

		public string ContextType { get; set; }
	}

	/// <summary>
	/// Shape parsed from FREStr; Profile exposes each flag through its own Fre* property.
	/// </summary>
	public class FRE
	{
		public FRE ()
		{

		}

		public bool CreateProfile { get; set; }

		public bool CreateChildProfile { get; set; }

		public bool Messages { get; set; }

		public bool Posts { get; set; }

		public bool Groups { get; set; }

		public bool Calendar { get; set; }
	}

	public class Relationship
	{
		public Relationship ()
		{
		}

		public Spouse Spouse { get; set; }

		/// <summary>
		/// The JSON names carry a "spouse" prefix that the C# names drop, so renaming these
		/// attributes would break binding.
		/// </summary>
		[JsonProperty (PropertyName="spouseRequestStatus")]
		public string RequestStatus { get; set; }

		[JsonProperty (PropertyName="spouseRequestId")]
		public string RequestId { get; set; }

		public string Type { get; set; }
	}

	/// <summary>
	/// Shape of the "spouse" object inside RelationshipStr; it is absent when there is no spouse,
	/// which the Spouse* getters in Profile check for.
	/// </summary>
	public class Spouse
	{
		public Spouse ()
		{
		}

		public string Email { get; set; }

		public string Id { get; set; }

		public string Name { get; set; }

		public string Photo { get; set; }
	}

	public class FRECommunity
	{
		public FRECommunity ()
		{
		}

		public string ProfileId { get; set; }

		public string DisplayName { get; set; }

		/// <summary>
		/// The JSON "id" binds here, not to ProfileId, which is read from a separate field of its
		/// own.
		/// </summary>
		[JsonProperty (PropertyName="id")]
		public string ProfileCommunityID { get; set; }

		public bool Display { get; set; }

		public bool OnHold { get; set; }

	}

	/// <summary>
	/// One entry in the GroupNotificationSettings dictionary, holding a disableAll flag plus a
	/// nested NotificationSettings of the same type as Profile.NotificationSettings.
	/// </summary>
	public class GroupNotificationSettingValue
	{
		public GroupNotificationSettingValue ()
		{

		}

		public bool disableAll { get; set; }

		public NotificationSettings notificationSettings { get; set; }

	}
}
