using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The feed's data side: the stored posts first, then the server's pages (stored by
    /// GetMorePostsAsync and read back), the sponsored ads, the header row and taking posts out.
    /// </summary>
    public partial class HomeNewAdpter
    {
        /// <summary>
        /// The server's post kinds GetItemViewTypeForAll tells apart (the Core PostType class is
        /// the post tag of a post's details, a different thing).
        /// </summary>
        enum PostType
        {
            milestonePost, image, text, portfolio, notice, groupWelcomePost, announcement, comment,
            assignment, assignmentnotification, assignmentResponse, assignmentResponseReject, assignmentResponseApprove, assignmentTeacherFeedback,
            memberVerificationPost, friendship, newGroupMemberNotification, welcomeNewGroupMembers, calendarentry, profilePictureUpdatePost,
            FlagInappropriate, flagnotification, friendAggr, albumNotificationPost, recommendedUserJoinedPost, profileupdate,
            webhookCarousel2, webhook2, documentPost, behaviorSummaryPost
        }

        /// <summary>
        /// The index in PostsProfilePictureUpdatePostLst of the profile-picture card being drawn;
        /// the card's views carry it as their tag.
        /// </summary>
        int Position;
        int removeCommentPosition;
        bool isLoadingPosts;

        /// <summary>
        /// The feed this adapter shows: the group's, or the signed-in user's own.
        /// </summary>
        string FeedId
        {
            get { return !string.IsNullOrEmpty(_forUserGroupId) ? _forUserGroupId : Comman.Profile?.ProfileId; }
        }

        /// <summary>
        /// Rebuilds the rows from the local database: the feed's posts of the kinds this adapter
        /// draws, each post shown translated when the profile translates automatically.
        /// </summary>
        public void GetPostDataFromDB()
        {
            try
            {
                var posts = fromScheduled
                    ? SQLClient.Instance.GetAllScheduledPosts(FeedId, isDemo)
                    : SQLClient.Instance.GetAllNewPosts(FeedId, isDemo);
                if (Comman.Profile != null)
                {
                    posts.ForEach(x => x.ShowTranslatedText = Comman.Profile.AutoTranslationFlag);
                }
                var ticks = DateTime.Now.Ticks;
                items.Clear();
                items.AddRange(posts.Where(x => Util.validPostTypes.Contains(x.Type)).Select((x, i) => new PostsWrapper { Item = x, ItemId = ticks + i }));
                PostsProfilePictureUpdatePostLst = new List<PostsProfilePictureUpdatePost>();
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "GetPostDataFromDB", ex);
            }
        }

        /// <summary>
        /// Asks the server for the page after lastPostId (the first page when it is empty or on a
        /// pull), then shows the stored feed again. A page already on its way makes this a no-op.
        /// </summary>
        public async Task LoadNewPosts(string lastPostId, bool isPull, string GroupId = null)
        {
            try
            {
                if (isLoadingPosts || FeedId == null)
                    return;
                if (!Comman.IsNetworkAvailable)
                {
                    HideLoader();
                    if (isPull)
                        Util.CustomToastShort(activity, activity.Resources.GetString(Resource.String.network_connection_lost));
                    return;
                }
                isLoadingPosts = true;
                try
                {
                    await APIClient.Instance.GetMorePostsAsync(FeedId, lastPostId, isDemo, isPull, fromScheduled, fromReview, fromDeleteSubmission, portfolioPosts, GroupId ?? StudentGroupId);
                }
                finally
                {
                    isLoadingPosts = false;
                }
                if (!Util.IsActivityNotFinished(activity))
                    return;
                activity.RunOnUiThread(() =>
                {
                    try
                    {
                        GetPostDataFromDB();
                        UpdateAdsData();
                        HideLoader();
                        NotifyDataSetChanged();
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException(this.Class.SimpleName, "LoadNewPosts-RunOnUiThread", ex);
                    }
                });
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "LoadNewPosts", ex);
            }
        }

        /// <summary>
        /// The next page, after the last post shown.
        /// </summary>
        public Task LoadMorePosts()
        {
            var last = items.LastOrDefault(x => x.Item != null);
            return last == null ? Task.CompletedTask : LoadNewPosts(last.Item.PostsId, false);
        }

        void HideLoader()
        {
            activity.RunOnUiThread(() =>
            {
                if (_lnrLoader != null)
                    _lnrLoader.Visibility = ViewStates.Gone;
            });
        }

        /// <summary>
        /// Puts the feed's stored sponsored ads in as one row after the first post.
        /// </summary>
        void UpdateAdsData()
        {
            try
            {
                items.RemoveAll(x => x.sponsorAdsCollections != null);
                sponsorAds = SQLClient.Instance.GetSponsorAds(FeedId, isDemo);
                var ads = sponsorAds?.Collections;
                if (ads != null && ads.Count > 0)
                {
                    items.Insert(Math.Min(1, items.Count), new PostsWrapper { sponsorAdsCollections = ads, ItemId = DateTime.Now.Ticks });
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "UpdateAdsData", ex);
            }
        }

        /// <summary>
        /// The feed's first row, with the given title or the default one.
        /// </summary>
        View GenerateUpdatesHeaderView(string title)
        {
            var view = activity.LayoutInflater.Inflate(Resource.Layout.FeedUpdatesHeaderLayout, null);
            try
            {
                if (!string.IsNullOrEmpty(title))
                    view.FindViewById<TextView>(Resource.Id.txtHeaderTitle).Text = title;
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "GenerateUpdatesHeaderView", ex);
            }
            return view;
        }

        /// <summary>
        /// Takes the post out of the list (the first row that shows it).
        /// </summary>
        public void RemoveItem(Posts t)
        {
            try
            {
                activity.RunOnUiThread(() =>
                {
                    var index = items.FindIndex(x => x.Item != null && x.Item.PostsId == t.PostsId);
                    if (index != -1)
                    {
                        items.RemoveAt(index);
                        NotifyDataSetChanged();
                    }
                });
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "RemoveItem", ex);
            }
        }

        /// <summary>
        /// Shows the stored feed again.
        /// </summary>
        public void UpdateData()
        {
            try
            {
                if (!Util.IsActivityNotFinished(activity))
                    return;
                activity.RunOnUiThread(() =>
                {
                    GetPostDataFromDB();
                    UpdateAdsData();
                    NotifyDataSetChanged();
                });
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "UpdateData", ex);
            }
        }

        Posts GetPost(int position)
        {
            return position >= 0 && position < items.Count ? items[position].Item : null;
        }

        /// <summary>
        /// A flagged post the moderator has dealt with leaves the list and the local feed.
        /// </summary>
        void IgnorePost(string postId)
        {
            try
            {
                var post = GetPost(removeCommentPosition);
                if (post == null || post.PostsId != postId)
                {
                    post = items.FirstOrDefault(x => x.Item != null && x.Item.PostsId == postId)?.Item;
                }
                if (post == null)
                    return;
                SQLClient.Instance.DeleteNewPostsByPost(post);
                RemoveItem(post);
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "IgnorePost", ex);
            }
        }

        /// <summary>
        /// A tap on one of the new members of a new-members card: the welcome prompt welcomes that
        /// member; once every member is welcomed the card leaves the feed.
        /// </summary>
        public void onItemClick(int itemPostion, int InnerPosition, bool isViewItemClick)
        {
            try
            {
                var post = GetPost(itemPostion);
                if (isViewItemClick || post?.postsRecentlyJoinedGroupMembers == null || InnerPosition >= post.postsRecentlyJoinedGroupMembers.Count)
                    return;
                post.postsRecentlyJoinedGroupMembers[InnerPosition].Welcomed = true;
                var postFeeds = SQLClient.Instance.GetNewPostsById(post.PostsId);
                if (postFeeds != null)
                {
                    postFeeds.PostData = post.Serialize();
                    SQLClient.Instance.UpdateNewPosts(postFeeds);
                }
                if (post.postsRecentlyJoinedGroupMembers.All(x => x.Welcomed))
                {
                    UpdatePostToBeWelcomedCount?.Invoke(itemPostion);
                }
                else
                {
                    activity.RunOnUiThread(NotifyDataSetChanged);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "onItemClick", ex);
            }
        }
    }
}
