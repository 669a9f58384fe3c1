using System.Collections.Generic;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// A row of the invite screen: a section heading (isSection), a group to invite into with its
    /// counts, or one of the "Other" rows named by GroupTitle.
    /// </summary>
    public class InviteItems
    {
        public bool isSection { get; set; }
        public string Heading { get; set; }
        public string GroupId { get; set; }
        public string GroupTitle { get; set; }
        public string GroupIcon { get; set; }
        public string Type { get; set; }
        public string subType { get; set; }
        public bool isAdmin { get; set; }
        public bool HasInvitableSubGroups { get; set; }
        public List<GroupInvitableRoles> GroupInvitableRoles { get; set; }
        public int GroupCount { get; set; }
        public int AdminCount { get; set; }
        public int StudentCount { get; set; }
        public int RoomParentcount { get; set; }
        public int TeacherCount { get; set; }
        public int SubgroupCount { get; set; }
    }
}
