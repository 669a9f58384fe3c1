/*
 * Models group members, sub groups, group images and invitation templates. MainGroupCollections
 * mirrors a member with real lists. GroupMembers is its SQLite row form, where lists are stored as
 * JSON strings and ignored getters deserialize them on read. GroupMembersChild,
 * GroupMemberSignatures and GroupInfoImages are further tables with auto-increment keys that carry
 * string member, group or image ids. SmartInviteInfo keeps one static template set; Instance must
 * be assigned before GetInvitationInfo can fill in an invitation, or the call returns false with
 * empty outputs.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;
using Newtonsoft.Json;
using SQLite;

namespace Solderel.Core
{
	public class MainGroupCollections
	{
		public string photo { get; set; }
        public string lastName { get; set; }
        public string status { get; set; }
        public DateTime addedOn { get; set; }
        public string type { get; set; }
		public string email { get; set; }
		public string name { get; set; }
        public string phone { get; set; }
        public bool canEditName { get; set; }
        public List<string> roles { get; set; }
		public List<string> displayRoles { get; set; }
		public bool muted { get; set; }
		public string firstName { get; set; }
		public bool isModerator { get; set; }
        public bool canCommunicate { get; set; }
		public bool isSuspended { get; set; }
		public string suspensionStatus { get; set; }
		public string groupId { get; set; }
		public string id { get; set; }
		public List<string> signatures { get; set; }

		public List<Children> children { get; set; }
		public string displayTitle { get; set; }
		public string userRegistrationStatus { get; set; }

        /// <summary>
        /// Joins signatures with ", ", so ["A","B","C"] gives "A, B, C" and a single entry gives
        /// itself; an empty list gives "". signatures must be non-null, since Count is read without
        /// a check.
        /// </summary>
        [Ignore]
		[JsonIgnore]
        public string Membersignatures
        {
            get
            {
                if (signatures.Count > 0)
                {
                    var signature = string.Empty;
                    for (int i = 0; i < signatures.Count; i++)
                    {
                        // The first entry is taken bare so the result has no leading separator;
                        // each later entry is appended after a comma and space.
                        if (i == 0)
                            signature = signatures[i];
                        else
                            signature = $"{signature}, {signatures[i]}";
                    }
                    return signature;
                }
                else
                    return string.Empty;
            }
             
		}
	}

	public class GroupMembers
	{
		/// <summary>
		/// Local SQLite key assigned on insert; the member's own id is kept separately as a string
		/// in GroupMemberId.
		/// </summary>
		[PrimaryKey, AutoIncrement]

		public int Id { get; set; }
		public string SubGroupId { get; set; }
		public string Name { get; set; }
		public bool Muted { get; set; }
		public string Photos { get; set; }
		public string Type { get; set; }
		public string GroupMemberId { get; set; }
		public string displayTitle { get; set; }
		public string Email { get; set; }
		public string PhoneNumber { get; set; }
		public string Signature { get; set; }
		public string displayTitleInvited { get; set; }
		public string RoleStr { get; set; }
		public string DisplayRolestr { get; set; }
		public bool isModerator { get; set; }
		public string AddedOn { get; set; }
		public string childrenStr { get; set; }
		public bool isSuspended { get; set; }
		public string suspensionStatus { get; set; }
		/// <summary>
		/// Kept out of the table by [Ignore] but not marked JsonIgnore, so it is still written when
		/// the object is serialized to JSON.
		/// </summary>
		[Ignore]
		public bool IsSelected { get; set; }

		/// <summary>
		/// Rebuilt from RoleStr on every read; a null or empty RoleStr yields null rather than an
		/// empty list, so callers must check for null.
		/// </summary>
		[Ignore]
		[JsonIgnore]
		public List<string> RolesList
		{
			get
			{
				if (!string.IsNullOrEmpty(RoleStr))
				{
					return SerializationExtension.Deserialize<List<string>>(RoleStr);
				}
				else
					return null;
			}

		}

		/// <summary>
		/// Same pattern for DisplayRolestr: deserialized on each access, null when the string is
		/// null or empty.
		/// </summary>
		[Ignore]
		[JsonIgnore]
		public List<string> DisplayRoleList
		{
			get
			{
				if (!string.IsNullOrEmpty(DisplayRolestr))
				{
					return SerializationExtension.Deserialize<List<string>>(DisplayRolestr);
				}
				else
					return null;
			}

		}

		/// <summary>
		/// Children are kept as JSON in childrenStr and rebuilt here on each read; edits to the
		/// returned list are not written back to childrenStr.
		/// </summary>
		[Ignore]
		[JsonIgnore]
		public List<Children> Children
		{
			get
			{
				if (!string.IsNullOrEmpty(childrenStr))
				{
					return SerializationExtension.Deserialize<List<Children>>(childrenStr);
				}
				else
					return null;
			}
		}
	}
	public class GroupMembersChild
	{
		[PrimaryKey, AutoIncrement]

		public int Id { get; set; }
		public string ChildId { get; set; }
		public string ChildName { get; set; }
		public string ChildPhotos { get; set; }
		public string GroupMemberId { get; set; }
	}
	public class GroupMemberSignatures
	{
		[PrimaryKey, AutoIncrement]

		public int Id { get; set; }
		public string SubGroupId { get; set; }
		public string GroupMemberId { get; set; }
		public string Signatures { get; set; }
	}
	public class GroupInfoImages
	{
		[PrimaryKey, AutoIncrement]

		public int Id { get; set; }

		public bool IsDemo { get; set; }
		public string GroupInfoId { get; set; }
		public string GroupInfoImagesId { get; set; }
		public string Url { get; set; }
		public bool CanRemoveLogo { get; set; }
	}

	/// <summary>
	/// Inherits every member of Groups and adds the ids and flags that place a sub group under its
	/// main group.
	/// </summary>
	public class SubGroups : Groups
	{
		public SubGroups()
		{
		}

		public bool IsAllMembers { get; set; }
		public string SubGroupId { get; set; }
		public string MainGroupId { get; set; }
		public bool IsInvitedMemberGroup { get; set; }
		public string ownerId { get; set; }
		public string Title { get; set; }
		public bool isSection { get; set; }
	}

	public class SmartInviteInfo
	{
		/// <summary>
		/// A single shared template set; GetInvitationInfo reads only this field, so it must be
		/// assigned before any invitation is built.
		/// </summary>
		[JsonIgnore]
		public static SmartInviteInfo Instance;

		/// <summary>
		/// All four outputs are first set to empty strings so they are defined even on the false
		/// path. The template is picked by group.Type: "class" gives Class, "comm" gives Community,
		/// and any other value keeps Group.
		/// </summary>
		public static bool GetInvitationInfo(Groups group, string roleType, out string body, out string email, out string subject, out string toEmail)
		{
			body = string.Empty; email = string.Empty; subject = string.Empty; toEmail = string.Empty;

			if (Instance != null)
			{
				var groupType = group.Type;
				var info = Instance.Group;

				// set Class, Group or Community template
				if (groupType == "class")
				{
					info = Instance.Class;
				}
				else if (groupType == "comm")
				{
					info = Instance.Community;
				}

				var greeting = "Hi";
				// Compared after lowercasing, so "Parent" or "PARENT" also gives "Dear Parents";
				// any other role keeps "Hi".
				if (roleType.ToLower() == "parent")
				{
					greeting = "Dear Parents";
				}

				// A blank or whitespace-only template recipient is swapped for a fixed placeholder
				// address that the user is meant to replace.
				toEmail = info.ToEmail;
				if (string.IsNullOrWhiteSpace(toEmail))
				{
					toEmail = "[Enter Emails Here]<smartinvite_to@mail.example>";
				}
				// Both {className} and {groupName} become group.DisplayName, and the name tokens
				// come from Comman.Profile; e.g. "{greeting} {firstName}" with role "parent"
				// becomes "Dear Parents" followed by the profile's first name. The chosen
				// template's Body, EmailPattern and Subject must be non-null.
				body = info.Body.Replace("{greeting}", greeting).Replace("{className}", group.DisplayName).Replace("{firstName}", Comman.Profile.FirstName).Replace("{lastName}", Comman.Profile.LastName).Replace("{groupName}", group.DisplayName);
				// Spaces in the role become underscores, e.g. "school staff" gives "school_staff";
				// letter case is kept as passed in, unlike the greeting check.
				email = info.EmailPattern.Replace("{groupId}", group.GroupId).Replace("{userId}", Comman.Profile.ProfileId).Replace("{role}", roleType.Replace(' ', '_'));
				subject = info.Subject.Replace("{groupName}", group.DisplayName).Replace("{className}", group.DisplayName);

				return true;
			}
			return false;
		}

		public SmartInviteInfoForGroup Class { get; set; }
		public SmartInviteInfoForGroup Group { get; set; }
		/// <summary>
		/// The JSON key "comm" matches the group.Type value that selects this template.
		/// </summary>
		[JsonProperty("comm")]
		public SmartInviteInfoForGroup Community { get; set; }

	}

	public class SmartInviteInfoForGroup
	{
		public string ToEmail { get; set; }
		public string Body { get; set; }
		public string EmailPattern { get; set; }
		public string Subject { get; set; }
	}

	public class DefaultUserNotificationSettings
	{
		/// <summary>
		/// One settings object per role name: parent, staff and student.
		/// </summary>
		public NotificationSettings parent { get; set; }
		public NotificationSettings staff { get; set; }
		public NotificationSettings student { get; set; }
	}

	public class GroupInviteCodes
	{
		public bool CodeEnabled { get; set; }
		public string Code { get; set; }
		public string Role { get; set; }
		public bool VerificationReqd { get; set; }
		public long ExpiryTime { get; set; }
	}
}
