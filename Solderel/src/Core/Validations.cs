using System;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Content;

namespace Solderel.Core
{
    /// <summary>
    /// Rules on groups, users and events that the screens and the REST client share.
    /// </summary>
    public static class Validations
    {
        /// <summary>
        /// The server's "comm" type, or the collection name "community".
        /// </summary>
        public static bool GroupIsCommunity(string groupType)
        {
            return "community".Equals(groupType, StringComparison.OrdinalIgnoreCase) || IsType(groupType, "comm");
        }

        public static bool GroupIsClass(string groupType)
        {
            return IsType(groupType, "class");
        }

        public static bool GroupIsGroup(string groupType)
        {
            return IsType(groupType, "group");
        }

        public static bool GroupIsDistrict(string groupType)
        {
            return IsType(groupType, "district");
        }

        public static bool GroupisCity(string groupType)
        {
            return IsType(groupType, "city");
        }

        public static bool GroupIsNeighborhood(string groupType)
        {
            return IsType(groupType, "neighborhood");
        }

        public static bool GroupIsDepartment(string subType)
        {
            return IsType(subType, "department");
        }

        public static bool GroupIsCommunityOrganisations(string subType)
        {
            return IsType(subType, "organization");
        }

        public static bool GroupIsCommunityOrDistrict(string groupType)
        {
            return GroupIsCommunity(groupType) || GroupIsDistrict(groupType);
        }

        /// <summary>
        /// A day-care room is a class whose subtype is "daycare".
        /// </summary>
        public static bool IsDayCareRoom(Groups group)
        {
            return group != null && GroupIsClass(group.Type) && IsType(group.subType, "daycare");
        }

        /// <summary>
        /// The name a group's kind is shown by: "Room" for a day-care room, else by the subtype
        /// (department, organization, neighborhood) and then the type.
        /// </summary>
        public static string GetGroupTypeName(string groupType, string subType)
        {
            if (GroupIsClass(groupType) && IsType(subType, "daycare"))
            {
                return "Room";
            }
            if (GroupIsDepartment(subType))
            {
                return "Department";
            }
            if (GroupIsCommunityOrganisations(subType))
            {
                return "Organization";
            }
            if (GroupIsNeighborhood(subType) || GroupIsNeighborhood(groupType))
            {
                return "Neighborhood";
            }
            if (GroupIsClass(groupType))
            {
                return "Class";
            }
            if (GroupIsCommunity(groupType))
            {
                return "Community";
            }
            if (GroupIsDistrict(groupType))
            {
                return "District";
            }
            if (GroupisCity(groupType))
            {
                return "City";
            }
            return "Group";
        }

        /// <summary>
        /// Members see an unverified group's content only once it is verified; its admins always do.
        /// </summary>
        public static bool IsVerifiedGroup(Groups group, bool isAdmin)
        {
            return group != null && (group.Verified || isAdmin);
        }

        /// <summary>
        /// The stored group with the id (the intent's "GroupId" extra when the id is empty); of a
        /// group stored both for the demo and the real session, the current session's row.
        /// </summary>
        public static Groups GroupsGetGroupDataFromGroupId(string groupId, Intent intent)
        {
            try
            {
                if (string.IsNullOrEmpty(groupId))
                {
                    groupId = intent?.GetStringExtra("GroupId");
                }
                if (string.IsNullOrEmpty(groupId))
                {
                    return null;
                }
                var rows = SQLClient.Instance.GetAllGroupsById(groupId);
                return rows.FirstOrDefault(x => x.isDemo == Solderel.Android.Util.IsDemo) ?? rows.FirstOrDefault();
            }
            catch (Exception ex)
            {
                Comman.MintException("Validations", "GroupsGetGroupDataFromGroupId", ex);
            }
            return null;
        }

        public static bool IsOwnProfile(string profileId)
        {
            return !string.IsNullOrEmpty(profileId) && Comman.Profile != null && profileId == Comman.Profile.ProfileId;
        }

        /// <summary>
        /// The signed-in user owns the event that is open (Util.calendarEntryFeed).
        /// </summary>
        public static bool OwnEventOwner()
        {
            var feed = Solderel.Android.Util.calendarEntryFeed;
            return feed?.owner != null && IsOwnProfile(feed.owner.id);
        }

        public static bool CalendarIsPTC(CalendarEntryFeedCollection feed)
        {
            return feed != null && (feed.IsParentTeacherConf || "tagPTMeeting".Equals(feed.tag));
        }

        /// <summary>
        /// The calendar help header shows until the user closes it (Profile.HideCalendarToolTip).
        /// </summary>
        public static bool CanAddHeaderViewInCalendar()
        {
            return Comman.Profile != null && !Comman.Profile.HideCalendarToolTip;
        }

        /// <summary>
        /// Teachers sign in with the role "Teacher" or "instructor".
        /// </summary>
        public static bool UserIsTeacher()
        {
            return RoleIs("Teacher", "instructor");
        }

        /// <summary>
        /// Parents sign in with the role "Parent" or "RoomParent".
        /// </summary>
        public static bool UserIsParent()
        {
            return RoleIs("Parent", "RoomParent");
        }

        public static bool UserIsStudent()
        {
            return RoleIs(Solderel.Android.Util.RoleStudent);
        }

        public static bool UserIsAdmin()
        {
            return RoleIs("Admin", "Administrator");
        }

        public static bool IsCityUser()
        {
            return Comman.Profile != null && Comman.Profile.isCitizen;
        }

        public static bool IsImageContentInHTML(string html)
        {
            return !string.IsNullOrEmpty(html) && Regex.IsMatch(html, "<img\\b", RegexOptions.IgnoreCase);
        }

        static bool IsType(string value, string type)
        {
            return type.Equals(value, StringComparison.OrdinalIgnoreCase);
        }

        static bool RoleIs(params string[] roles)
        {
            var role = Comman.Profile?.Role;
            return !string.IsNullOrEmpty(role) && roles.Any(r => r.Equals(role, StringComparison.OrdinalIgnoreCase));
        }
    }
}
