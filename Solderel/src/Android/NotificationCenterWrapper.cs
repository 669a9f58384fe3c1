/*
 * Plain data holder that carries a post wrapper, a long id and an invitation together.
 */
using Solderel.Core;

namespace Solderel.Android
{
    public class NotificationCenterWrapper
    {
        public PostsWrapper ItemPost { get; set; }
        public long ItemId { get; set; }
        public Invitation ItemInvitation { get; set; }
    }
}
