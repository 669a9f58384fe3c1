/*
 * Carries a GroupMembers item and a SubGroups item alongside display text, an id string and four
 * boolean flags; it holds state only, with no logic.
 */
using Solderel.Core;

namespace Solderel.Android
{
    public class ShowAllGroupMembers
    {
        public GroupMembers Item { get; set; }
        public string DisplayName { get; set; }

        public string GroupedId { get; set; }

        public bool isSelected { get; set; }

        public bool IsHeaderMain { get; set; }
        public bool IsSubgroupItem { get; set; }
        public SubGroups SubGroupsItem { get; set; }

        public bool canNotUpdate { get; set; }
    }
}
