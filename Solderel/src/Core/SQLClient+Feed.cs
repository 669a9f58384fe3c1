using System;
using System.Collections.Generic;
using System.Linq;

namespace Solderel.Core
{
    /// <summary>
    /// The stored feed: posts kept as PostFeeds rows (one per post and feed), read back as Posts in
    /// the order the server sent them; the feed's sponsored ads; the days of the upcoming-events
    /// feed; and what the other pagers show (notification-centre tabs, award categories).
    /// </summary>
    public partial class SQLClient
    {
        /// <summary>
        /// The live posts of a profile's or group's feed; scheduled, review and discarded posts are
        /// stored apart and left out.
        /// </summary>
        public List<Posts> GetAllNewPosts(string groupId, bool isDemo)
        {
            try
            {
                lock (_lock)
                {
                    return Db<PostFeeds>().Table<PostFeeds>()
                        .Where(x => x.GroupId == groupId && !x.IsScheduled && !x.IsReview && !x.IsDiscardedPosts && x.IsDemo == isDemo)
                        .OrderBy(x => x.Id).ToList()
                        .Select(x => x.PostData.Deserialize<Posts>()).ToList();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetAllNewPosts", ex);
            }
            return new List<Posts>();
        }

        public List<Posts> GetAllScheduledPosts(string groupId, bool isDemo)
        {
            try
            {
                lock (_lock)
                {
                    return Db<PostFeeds>().Table<PostFeeds>()
                        .Where(x => x.GroupId == groupId && x.IsScheduled && x.IsDemo == isDemo)
                        .OrderBy(x => x.Id).ToList()
                        .Select(x => x.PostData.Deserialize<Posts>()).ToList();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetAllScheduledPosts", ex);
            }
            return new List<Posts>();
        }

        /// <summary>
        /// The stored copy of a post, from whichever feed holds it; null when it isn't stored.
        /// </summary>
        public Posts GetPostsById(string postsId)
        {
            try
            {
                var row = GetNewPostsById(postsId);
                if (row != null && !string.IsNullOrEmpty(row.PostData))
                {
                    return row.PostData.Deserialize<Posts>();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetPostsById", ex);
            }
            return null;
        }

        /// <summary>
        /// Removes the post from every feed that stores it.
        /// </summary>
        public void DeleteNewPostsByPost(Posts post)
        {
            try
            {
                lock (_lock)
                {
                    var postsId = post.PostsId;
                    Db<PostFeeds>().Table<PostFeeds>().Delete(x => x.PostsId == postsId);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "DeleteNewPostsByPost", ex);
            }
        }

        /// <summary>
        /// The sponsored ads stored for a feed, or null.
        /// </summary>
        public SponsorAds GetSponsorAds(string groupId, bool isDemo)
        {
            try
            {
                lock (_lock)
                {
                    return Db<SponsorAds>().Table<SponsorAds>().Where(x => x.GroupId == groupId && x.isDemo == isDemo).FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetSponsorAds", ex);
            }
            return null;
        }

        /// <summary>
        /// The stored days of the signed-in user's event feed (no calendar, not sign-ups) from the
        /// given day on, in date order.
        /// </summary>
        public List<CalendarEntryFeedNew> GetUpcomingEventDays(string fromDay, bool isDemo)
        {
            try
            {
                lock (_lock)
                {
                    return Db<CalendarEntryFeedNew>().Table<CalendarEntryFeedNew>()
                        .Where(x => x.CalendarId == null && !x.IsMySignUp && x.IsDemo == isDemo).ToList()
                        .Where(x => string.CompareOrdinal(x.Day, fromDay) >= 0)
                        .OrderBy(x => x.Day).ToList();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetUpcomingEventDays", ex);
            }
            return new List<CalendarEntryFeedNew>();
        }
        /// <summary>
        /// Every stored notification-centre tab, in the order they were stored.
        /// </summary>
        public List<NotificationsCenterTab> GetAllNotificationCenterTabs()
        {
            try
            {
                lock (_lock)
                {
                    return Db<NotificationsCenterTab>().Table<NotificationsCenterTab>().ToList();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetAllNotificationCenterTabs", ex);
            }
            return new List<NotificationsCenterTab>();
        }

        /// <summary>
        /// A group's stored skill (award) categories, in their sort order.
        /// </summary>
        public List<Skills> GetSkillsByGroupId(string groupId)
        {
            try
            {
                lock (_lock)
                {
                    return Db<Skills>().Table<Skills>().Where(x => x.GroupID == groupId).ToList().OrderBy(x => x.SortPosition).ToList();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SQLClient", "GetSkillsByGroupId", ex);
            }
            return new List<Skills>();
        }
    }
}
