using System.Collections.Generic;

namespace Solderel.Android
{
    /// <summary>
    /// What is new in each of the user's groups (posts, messages, notifications); the side menu
    /// marks a group that has anything new.
    /// </summary>
    public class SolderelStatus
    {
        public static SolderelStatus Instance { get; } = new SolderelStatus();

        public List<GroupStatus> SolderelGroupStatusData { get; set; }

        public class GroupStatus
        {
            public string GroupContextId { get; set; }
            public int NumNewPosts { get; set; }
            public bool messagesModified { get; set; }
            public int NumTotalNotifications { get; set; }
        }
    }
}
