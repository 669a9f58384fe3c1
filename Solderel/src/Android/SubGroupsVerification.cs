/*
 * Plain data holder for string ids, a group name and a role, plus household info and an integer
 * position; every setter accepts any value, null included.
 */
using Solderel.Core;

namespace Solderel.Android
{
    public class SubGroupsVerification
    {

        public string ProfileVerificationId { get; set; }
        public string groupId { get; set; }
        public string SelectedgroupName { get; set; }

        public string SelectedGroupId { get; set; }
        public HouseholdInfo householdInfo { get; set; }
        public string role { get; set; }

        public int Position { get; set; }
    }
}
