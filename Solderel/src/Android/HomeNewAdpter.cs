/*
 * Backs a ListView of feed posts that starts with a header row. The items list holds PostsWrapper
 * rows. The indexer, GetItemId, Count and GetView map list positions onto items, shifted by one
 * unless fromScheduled is set. GetItemViewType picks a view type number from each post's Type and
 * attachments, and GeneratePostViewForGetView turns that number into one render method call. The
 * constructors that call setConstructorData seed items, request newer posts and subscribe handlers
 * to static and instance events. The Instance_ methods run on the UI thread once
 * Util.IsActivityNotFinished(activity) passes: they find a post, change it in memory, write its
 * serialized form back through SQLClient and redraw the list.
 */
using Android.App;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Speech;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager.Widget;
using AndroidX.Fragment.App;
using Solderel.Library;
using Solderel.Core;
using Com.Nostra13.Universalimageloader.Core;
using HtmlAgilityPack;
using Markdig;
using Newtonsoft.Json;
using Plugin.CurrentActivity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Auth;
using static OxyPlot.Axes.LogarithmicAxis;
using Android.Net;
using Android.Content.PM;
using Android.Text.Style;
using Android.Util;

namespace Solderel.Android
{
    public partial class HomeNewAdpter : BaseAdapter<PostsWrapper>, IUpdateAdapter<Posts>, IGetItemClickInterface
    {
        #region Private Field 
        private long _LastClickTime = 0;
        /// <summary>
        /// Rows of the feed. With a header row, list position N shows items[N - 1]; with
        /// fromScheduled it shows items[N]. Remove, the event handlers and the Instance_ methods
        /// here change it only inside activity.RunOnUiThread.
        /// </summary>
        public System.Collections.Generic.List<PostsWrapper> items;
        private readonly Activity activity;
        private string _forUserGroupId;
        private ListView _homeListView;
        /// <summary>
        /// fromScheduled drops the header row, so every position maps straight onto items.
        /// fromReview and fromDeleteSubmission are only stored by the constructors here.
        /// </summary>
        private bool fromScheduled, fromReview, fromDeleteSubmission;
        private LinearLayout _lnrLoader;
        private AndroidX.AppCompat.App.AlertDialog dialogAction;
        private Dialog dialogDeclineInvite;
        private string selectedPostId;
        private bool isPost;
        private bool isIgnore;
        private bool IsClickSpanable;
        /// <summary>
        /// Taken from the host activity's own demo flag when it is a GroupMainActivity,
        /// MemberDetailsActivity or ProfileActivity, otherwise from Util.IsDemo. The first
        /// constructor checks only GroupMainActivity before falling back to Util.IsDemo.
        /// </summary>
        public bool isDemo = false;
        private bool _isPull;
        private bool IsFromAssignment, IsSearchAssignment, IsAssignArchive, IsScheduleAssignment;

        /// <summary>
        /// The fragment constructor stores that fragment's ChildFragmentManager, the manager
        /// constructors store the one passed in, and the first constructor leaves it null.
        /// </summary>
        AndroidX.Fragment.App.FragmentManager manager;
        public string selectedPostForPhotoId = string.Empty;
        public string selectedPostForPhotoIdComman = string.Empty;
        /// <summary>
        /// Among the constructors, only the one that takes GroupId fills this; otherwise it starts
        /// empty.
        /// </summary>
        public string StudentGroupId = string.Empty;
        int ProgressOfUpload;
        /// <summary>
        /// Set to the post being rendered at the start of GeneratePostViewForGetView and
        /// GetViewForPost. It is overwritten for every row drawn, so it refers to the current row
        /// only during that call.
        /// </summary>
        private Posts _post;
        private List<WebhookHeightMgmt> _lstWebhookHeightMgmt;
        private SponsorAds sponsorAds;
        #endregion

        #region Public Field
        public bool isFirst = false;
        public bool portfolioPosts = false;
        int AlbumPhotoCount;
        /// <summary>
        /// Static, so one value is shared by every adapter instance in the process.
        /// </summary>
        public static bool IsItemClick = false;
        #endregion
        List<PostsProfilePictureUpdatePost> PostsProfilePictureUpdatePostLst;

        /// <summary>
        /// setConstructorData subscribes a handler that removes items[position] and redraws. The
        /// argument is an index into items, not a list row, so with a header row list position 3
        /// corresponds to argument 2.
        /// </summary>
        public event Action<int> UpdatePostToBeWelcomedCount;
        /// <summary>
        /// setConstructorData subscribes a handler that stores the bool as the Like flag of the
        /// post at that items index and saves the serialized post, without calling
        /// NotifyDataSetChanged.
        /// </summary>
        public event Action<int, bool> UpdateLikeCount;

        /// <summary>
        /// The handlers set on the static UpdateHomeData and UpdateCalendarData events, kept so
        /// the host can remove them when its view is destroyed.
        /// </summary>
        public Action UpdateHomeDataHandler, UpdateCalendarDataHandler;

        #region Constructor

        /// <summary>
        /// Builds a bare adapter: it sets only the activity, the flags and isDemo, and skips
        /// setConstructorData. As a result items is null and no handlers are subscribed, so Count
        /// and GetView need items assigned before the list uses this adapter.
        /// </summary>
        public HomeNewAdpter(Activity ac, bool fromScheduled = false, bool fromReview = false, bool fromDeleteSubmission = false)
        {
            try
            {
                _isPull = false;
                activity = ac;
                this.fromScheduled = fromScheduled;
                this.fromReview = fromReview;
                this.fromDeleteSubmission = fromDeleteSubmission;
                if (activity is GroupMainActivity)
                {
                    isDemo = (activity as GroupMainActivity).IsDemo;
                }
                else
                {
                    isDemo = Util.IsDemo;
                }

            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, nameof(HomeNewAdpter) + "()", ex);
            }
        }
        /// <summary>
        /// Used when a fragment hosts the list. The fragment's ChildFragmentManager becomes
        /// manager, and lnrLoader is the loader view that setConstructorData hides once rows exist.
        /// </summary>
        public HomeNewAdpter(AndroidX.Fragment.App.Fragment fragment, Activity ac, string forUserGroupId,
               LinearLayout lnrLoader, bool fromScheduled = false, bool fromReview = false, bool fromDeleteSubmission = false, bool portfolioPosts = false)
        {
            try
            {
                manager = fragment.ChildFragmentManager;
                activity = ac;
                _forUserGroupId = forUserGroupId;
                _lnrLoader = lnrLoader;
                this.fromScheduled = fromScheduled;
                this.fromReview = fromReview;
                this.fromDeleteSubmission = fromDeleteSubmission;
                this.portfolioPosts = portfolioPosts;
                // Reading the activity, loading posts and subscribing to events all happen here.
                // An exception from any of them is caught below, so the adapter is still created
                // with whatever state was set before the failure.
                setConstructorData();
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, nameof(HomeNewAdpter) + "()1", ex);
            }
        }
        /// <summary>
        /// Same as the fragment constructor, except that it takes the FragmentManager directly
        /// instead of reading it from a fragment.
        /// </summary>
        public HomeNewAdpter(AndroidX.Fragment.App.FragmentManager manager, Activity ac, string filter, string forUserGroupId,
              LinearLayout lnrLoader, bool fromScheduled = false, bool fromReview = false, bool fromDeleteSubmission = false, bool portfolioPosts = false)
        {
            try
            {
                this.manager = manager;
                activity = ac;
                _forUserGroupId = forUserGroupId;
                _lnrLoader = lnrLoader;
                this.fromScheduled = fromScheduled;
                this.fromReview = fromReview;
                this.fromDeleteSubmission = fromDeleteSubmission;
                this.portfolioPosts = portfolioPosts;
                setConstructorData();
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, nameof(HomeNewAdpter) + "()2", ex);
            }
        }

        /// <summary>
        /// Extends the manager constructor with GroupId, kept in StudentGroupId, and
        /// IsFromAssignment.
        /// </summary>
        public HomeNewAdpter(AndroidX.Fragment.App.FragmentManager manager, Activity ac, string filter, string forUserGroupId, string GroupId,
             LinearLayout lnrLoader, bool fromScheduled = false, bool fromReview = false, bool fromDeleteSubmission = false, bool portfolioPosts = false, bool IsFromAssignment = false)
        {
            try
            {
                this.manager = manager;
                activity = ac;
                _forUserGroupId = forUserGroupId;
                StudentGroupId = GroupId;
                _lnrLoader = lnrLoader;
                this.fromScheduled = fromScheduled;
                this.fromReview = fromReview;
                this.fromDeleteSubmission = fromDeleteSubmission;
                this.portfolioPosts = portfolioPosts;
                this.IsFromAssignment = IsFromAssignment;
                setConstructorData();
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, nameof(HomeNewAdpter) + "()2", ex);
            }
        }
        /// <summary>
        /// Shared setup for the three full constructors. items is created first because every later
        /// step reads or fills it. The local load runs before the server request is started. The
        /// handlers are subscribed last, after the initial rows and ads are set up.
        /// </summary>
        void setConstructorData()
        {
            _isPull = false;
            items = new System.Collections.Generic.List<PostsWrapper>();
            // Exact type check: a subclass of HomeNewActivity does not match, so only that
            // activity itself starts from Comman.HomeUpdates.
            if (activity.GetType() == typeof(HomeNewActivity))
            {
                // Each wrapper gets DateTime.Now.Ticks as its ItemId, which GetItemId then returns
                // for its row.
                items = Comman.HomeUpdates.Select(x => new PostsWrapper { Item = x, ItemId = DateTime.Now.Ticks }).ToList();
            }
            if (activity is GroupMainActivity)
            {
                isDemo = (activity as GroupMainActivity).IsDemo;
            }
            else if (activity is MemberDetailsActivity)
            {
                isDemo = (activity as MemberDetailsActivity).isDemo;
            }
            else if (activity is ProfileActivity)
            {
                isDemo = (activity as ProfileActivity).isDemo;
            }
            else
            {
                isDemo = Util.IsDemo;
            }
            // First fetch records from local database. and after that get new records from server so that data will com fast.
            GetPostDataFromDB();
            // The server load is skipped when the activity is a MainActivity opened with the
            // IsNotification extra set to true. In every other case newer posts are requested.
            if (activity.Intent.GetBooleanExtra("IsNotification", false) && activity is MainActivity)
            {
            }
            else
            {
                // LoadNewPosts returns a Task that is not awaited here, so the constructor carries
                // on while the request is pending.
                LoadNewPosts(string.Empty, true);
            }
            // The loader is hidden only when items already has rows and Comman.Profile is set;
            // otherwise it stays visible.
            if (items.Count != 0 && Comman.Profile != null)
            {
                // Posted to the UI thread because Android views may only be changed there.
                activity.RunOnUiThread(() =>
                {
                    try
                    {
                        _lnrLoader.Visibility = ViewStates.Gone;
                    }
                    catch (System.Exception ex)
                    {
                        Comman.MintException(this.Class.SimpleName, "setConstructorData-RunOnUiThread", ex);
                    }
                });
            }
            UpdateAdsData();

            // This is a static event. Each adapter built here adds a handler, which the host
            // removes through UpdateHomeDataHandler when its view is destroyed.
            MultipleMemberVerificationPostAdpter.UpdateHomeData += UpdateHomeDataHandler = () =>
                             {
                                 try
                                 {
                                     // Each handler returns without work when
                                     // Util.IsActivityNotFinished(activity) is false. It does the
                                     // reload on the UI thread because the reload ends in
                                     // NotifyDataSetChanged.
                                     if (!Util.IsActivityNotFinished(activity))
                                         return;
                                     activity.RunOnUiThread(() =>
                                     {
                                         GetPostDataFromDB();
                                         NotifyDataSetChanged();
                                     });
                                 }
                                 catch (System.Exception ex)
                                 {
                                     Comman.MintException(this.Class.SimpleName, nameof(UpdatePostCommentsActivity) + "." + "PostLikeUpdated", ex);
                                 }
                             };

            // Handler for the instance event UpdatePostToBeWelcomedCount. The removal runs on the
            // UI thread together with the redraw it triggers.
            UpdatePostToBeWelcomedCount += (position) =>
            {
                try
                {
                    if (!Util.IsActivityNotFinished(activity))
                        return;
                    activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            // A position at or past items.Count is ignored. For example, with 4
                            // items, position 4 does nothing and position 3 removes the last
                            // entry.
                            if (items.Count > position)
                            {
                                items.RemoveAt(position);
                                NotifyDataSetChanged();
                            }
                        }
                        catch (System.Exception ex)
                        {
                            Comman.MintException(this.Class.SimpleName, "HomeNewAdpter.UpdatePostToBeWelcomedCount-RunOnUiThread", ex);
                        }
                    });
                }
                catch (System.Exception ex)
                {
                    Comman.MintException(this.Class.SimpleName, "HomeNewAdpter.UpdatePostToBeWelcomedCount", ex);
                }
            };

            // Also a static event, removed the same way through UpdateCalendarDataHandler. It
            // reloads posts from the local database so calendar changes show up.
            CalendarEventActivity.UpdateCalendarData += UpdateCalendarDataHandler = () =>
            {
                try
                {
                    if (!Util.IsActivityNotFinished(activity))
                        return;
                    activity.RunOnUiThread(() =>
                    {
                        GetPostDataFromDB();
                        NotifyDataSetChanged();
                       
                    });
                }
                catch (System.Exception ex)
                {
                    Comman.MintException(this.Class.SimpleName, nameof(CalendarEventActivity) + "." + "UpdateCalendarData", ex);
                }
            };

            // Changes only the post's Like flag. It then writes the serialized post into the
            // stored record returned by GetNewPostsById; nothing is written when that lookup
            // returns null.
            UpdateLikeCount += (position, Like) =>
            {
                try
                {
                    if (!Util.IsActivityNotFinished(activity))
                        return;
                    activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            if (items.Count > position)
                            {
                                var p = items[position].Item;
                                p.Like = Like;
                                items[position].Item = p;

                                var postFeeds = SQLClient.Instance.GetNewPostsById(p.PostsId);
                                if (postFeeds != null)
                                {
                                    postFeeds.PostData = p.Serialize();
                                    SQLClient.Instance.UpdateNewPosts(postFeeds);
                                }
                            }
                        }
                        catch (System.Exception ex)
                        {
                            Comman.MintException(this.Class.SimpleName, "UpdateLikeCount-RunOnUiThread", ex);
                        }
                    });
                }
                catch (System.Exception ex)
                {
                    Comman.MintException(this.Class.SimpleName, "UpdateLikeCount", ex);
                }
            };
        }



        /// <summary>
        /// Called with a post id after a comment is added or deleted. The post is found by PostsId,
        /// its Commentcount moves by one, the stored record is rewritten and the list is redrawn. A
        /// post that is not in items is ignored.
        /// </summary>
        public void Instance_EventUpdateCommentCount(string PostId, bool IsDeleteComment)
        {

            try
            {
                if (!Util.IsActivityNotFinished(activity))
                    return;
                activity.RunOnUiThread(() =>
                {
                    try
                    {

                        var position = items.FindIndex(x => x.Item != null && x.Item.PostsId == PostId);
                        if (position == -1)
                        { return; }
                        // Example: Commentcount 5 becomes 6 for an added comment, or 4 when
                        // IsDeleteComment is true.
                        int increment = 1;
                        if (IsDeleteComment)
                            increment = -1;

                        var p = items[position].Item;
                        p.Commentcount = p.Commentcount + increment;
                        items[position].Item = p;

                        // The stored record is looked up by the same id. When none exists, only
                        // the in-memory post changes, but the list is still redrawn.
                        var postFeeds = SQLClient.Instance.GetNewPostsById(PostId);
                        if (postFeeds != null)
                        {
                            postFeeds.PostData = p.Serialize();
                            SQLClient.Instance.UpdateNewPosts(postFeeds);
                        }
                        NotifyDataSetChanged();
                    }
                    catch (System.Exception ex)
                    {
                        Comman.MintException(this.Class.SimpleName, "Instance_EventUpdateCommentCount-RunOnUiThread", ex);
                    }
                });
            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "Instance_EventUpdateCommentCount", ex);
            }
        }


        /// <summary>
        /// Unlike the id-based methods, this one uses obj.Position directly as an index into items.
        /// It does nothing when that position is at or past items.Count.
        /// </summary>
        public void Instance_UpdatePostLikeAndComment(PostUpdatedEventArgs obj)
        {

            try
            {
                if (!Util.IsActivityNotFinished(activity))
                    return;
                activity.RunOnUiThread(() =>
                {
                    try
                    {

                        if (items.Count > obj.Position)
                        {
                            var p = items[obj.Position].Item;
                            p.Like = obj.IsLike;
                            p.Likecount = obj.Count;
                            items[obj.Position].Item = p;

                            // The stored record is rebuilt from the post returned by GetPostsById,
                            // not from the in-memory row, so the like state is set on that object
                            // as well. Both lookups must return a record for anything to be
                            // written; the redraw happens either way.
                            var postFeeds = SQLClient.Instance.GetNewPostsById(obj.PostId);
                            var PostDetail = SQLClient.Instance.GetPostsById(obj.PostId);
                            if (PostDetail != null && postFeeds != null)
                            {
                                PostDetail.Like = obj.IsLike;
                                PostDetail.Likecount = obj.Count;

                                postFeeds.PostData = PostDetail.Serialize();
                                SQLClient.Instance.UpdateNewPosts(postFeeds);
                            }
                            NotifyDataSetChanged();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Comman.MintException(this.Class.SimpleName, "Instance_UpdatePostLikeAndComment-RunOnUiThread", ex);
                    }
                });
            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "Instance_UpdatePostLikeAndComment", ex);
            }
        }

        /// <summary>
        /// Stores a translated recent comment on the post found by postID. Nothing happens when
        /// that post has no RecentComment.
        /// </summary>
        public void Instance_UpdateCommentTranslatePost(PostTranslated postTanslate, string ID, string postID)
        {


            try
            {
                if (!Util.IsActivityNotFinished(activity))
                    return;
                activity.RunOnUiThread(() =>
                {
                    try
                    {
                        var position = items.FindIndex(x => x.Item != null && x.Item.PostsId == postID);
                        if (position == -1)
                        { return; }
                        var p = items[position].Item;
                        if (p.RecentComment != null)
                        {
                            p.RecentComment.ShowTranslatedText = true;
                            p.RecentComment.PostsCommentTranslated = postTanslate;
                            // CommentInfo.DefaultComment gets the same translation. If CommentInfo
                            // or DefaultComment is null this line throws and the catch below
                            // reports it, leaving the RecentComment change in memory without
                            // saving it.
                            p.CommentInfo.DefaultComment.PostsCommentTranslated = postTanslate;
                            items[position].Item = p;

                            var postFeeds = SQLClient.Instance.GetNewPostsById(postID);
                            if (postFeeds != null)
                            {
                                postFeeds.PostData = p.Serialize();
                                SQLClient.Instance.UpdateNewPosts(postFeeds);
                            }
                            NotifyDataSetChanged();
                        }

                    }
                    catch (System.Exception ex)
                    {
                        Comman.MintException(this.Class.SimpleName, "Instance_UpdateCommentTranslatePost-RunOnUiThread", ex);
                    }
                });
            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "Instance_UpdateCommentTranslatePost", ex);
            }
        }


        /// <summary>
        /// Marks as translated the image or video whose id equals ID inside the post found by
        /// postID. Every entry in postImage or Videos with a matching id is updated. The post is
        /// saved and redrawn whenever either list exists, even if no id matched.
        /// </summary>
        public void Instance_UpdateCaptionTranslatePost(PostTranslated postTanslate, string ID, string postID)
        {

            try
            {
                if (!Util.IsActivityNotFinished(activity))
                    return;
                activity.RunOnUiThread(() =>
                {
                    try
                    {
                        var position = items.FindIndex(x => x.Item != null && x.Item.PostsId == postID);
                        if (position == -1)
                        { return; }
                        var p = items[position].Item;
                        if (p.postImage != null || p.Videos != null)
                        {

                            if (p.postImage != null)
                            {
                                for (int i = 0; i < p.postImage.Count; i++)
                                {
                                    if (p.postImage[i].ImageId == ID)
                                    {
                                        p.postImage[i].ShowTranslatedText = true;
                                        p.postImage[i].Translated = postTanslate;
                                    }
                                }
                            }
                            if (p.Videos != null)
                            {
                                for (int i = 0; i < p.Videos.Count; i++)
                                {
                                    if (p.Videos[i].Id == ID)
                                    {
                                        p.Videos[i].ShowTranslatedText = true;
                                        p.Videos[i].Translated = postTanslate;
                                    }
                                }
                            }
                            items[position].Item = p;
                            var postFeeds = SQLClient.Instance.GetNewPostsById(postID);
                            if (postFeeds != null)
                            {
                                postFeeds.PostData = p.Serialize();
                                SQLClient.Instance.UpdateNewPosts(postFeeds);
                            }
                            NotifyDataSetChanged();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        Comman.MintException(this.Class.SimpleName, "Instance_UpdateCaptionTranslatePost-RunOnUiThread", ex);
                    }
                });
            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "Instance_UpdateCaptionTranslatePost", ex);
            }
        }


        /// <summary>
        /// Here ID is the post id itself. The whole post's translation details are replaced by
        /// postTanslate, then the post is saved and redrawn.
        /// </summary>
        public void Instance_UpdateTranslatePost(PostTranslated postTanslate, string ID)
        {

            try
            {
                if (!Util.IsActivityNotFinished(activity))
                    return;
                activity.RunOnUiThread(() =>
                {
                    try
                    {
                        var position = items.FindIndex(x => x.Item != null && x.Item.PostsId == ID);
                        if (position == -1)
                        { return; }
                        var p = items[position].Item;
                        p.PostTranslatedDetails = postTanslate;
                        items[position].Item = p;

                        var postFeeds = SQLClient.Instance.GetNewPostsById(ID);
                        if (postFeeds != null)
                        {
                            postFeeds.PostData = p.Serialize();
                            SQLClient.Instance.UpdateNewPosts(postFeeds);
                        }
                        NotifyDataSetChanged();
                    }
                    catch (System.Exception ex)
                    {
                        Comman.MintException(this.Class.SimpleName, "APIClient.Instance.UpdateTranslatePost-RunOnUiThread", ex);
                    }
                });
            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "APIClient.Instance.UpdateTranslatePost", ex);
            }
        }

        #endregion

        #region Override and Interface members

        /// <summary>
        /// Row 0 is the header slot, so it maps to no post and returns null; every later row N maps
        /// to items[N - 1]. A scheduled list has no header, so its row N is items[N].
        /// </summary>
        public override PostsWrapper this[int index]
        {
            // There is no bounds check. For example, in a header list with 3 items, index 4 reads
            // items[3], and List throws ArgumentOutOfRangeException.
            get { if (fromScheduled) { return items[index]; } if (index == 0) { return null; } return items[index - 1]; }
        }



        /// <summary>
        /// Row 0 is the header and gets the fixed id 1000; other rows return the ItemId of
        /// items[position - 1], and positions outside 0 to items.Count - 1 return -1. A scheduled
        /// list has no header, so its row N is items[N].
        /// </summary>
        public override long GetItemId(int position)
        {
            // Example with 3 items and a header: position 0 gives 1000, position 3 gives
            // items[2].ItemId, and position 4 gives -1. In a scheduled list, position 3 passes
            // this check but fails the next one, giving -1.
            if (position < 0 || position > items.Count)
                return -1;
            if (fromScheduled)
                return position < items.Count ? items[position].ItemId : -1;
            if (position == 0)
                return 1000;
            return items[position - 1].ItemId;
        }

        /// <summary>
        /// Adds one row for the header unless fromScheduled is set, so a header list with no posts
        /// still has a count of 1 and shows the header.
        /// </summary>
        public override int Count
        {
            get
            {
                if (fromScheduled)
                    return items.Count;
                return items.Count + 1;
            }
        }
        /// <summary>
        /// Returns 0 for the header row and for out-of-range positions, and 31 for a wrapper
        /// carrying sponsor ads. Otherwise it returns the post-based type from
        /// GetItemViewTypeForAll. Any exception also yields 0, which GetView renders as a header.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            try
            {
                if ((position == 0 && !fromScheduled) || position < 0 || position > items.Count)
                {
                    return 0;
                }
                // A scheduled list has no header row, so its row N is items[N].
                var item = items[fromScheduled ? position : position - 1];
                // Ads take precedence over the post: a wrapper with a non-empty
                // sponsorAdsCollections is drawn as an ad row whatever its Item holds.
                if (item.sponsorAdsCollections != null && item.sponsorAdsCollections.Count != 0)
                {
                    return 31;
                }
                return GetItemViewTypeForAll(item.Item);

            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "GetItemViewType", ex);
            }
            return 0;
        }

        /// <summary>
        /// Maps a post to a view type number from its Type string. For text, image and announcement
        /// posts without LikesInfo, it then narrows type 1 to a layout that fits the attachments. A
        /// null post, an empty Type or an unlisted type gives 0.
        /// </summary>
        public int GetItemViewTypeForAll(Posts post)
        {
            int i = 0;
            try
            {
                if (post != null && !string.IsNullOrEmpty(post.Type))
                {
                    // Every type in this group starts as 1. objectMetadataPost is compared as a
                    // literal string rather than through PostType.
                    if ((post.Type == PostType.milestonePost.ToString()) ||
                        (post.Type == PostType.image.ToString()) ||
                        (post.Type == PostType.text.ToString()) ||
                        (post.Type == PostType.portfolio.ToString()) ||
                        (post.Type == PostType.notice.ToString()) ||
                        (post.Type == PostType.groupWelcomePost.ToString()) ||
                        (post.Type == PostType.announcement.ToString()) ||
                        (post.Type == "objectMetadataPost") ||
                        (post.Type == PostType.comment.ToString()))
                    {
                        i = 1;
                        if (post.Type == PostType.text.ToString() || post.Type == PostType.image.ToString() || post.Type == PostType.announcement.ToString())
                        {
                            // Only posts without LikesInfo get the narrower layouts 19 to 27 and
                            // 30; a post with LikesInfo stays 1.
                            if (post.LikesInfo == null)
                            {
                                if (post.postImage == null)
                                {
                                    // Without images, a post whose only extras are snippets
                                    // becomes 26 for one snippet or 27 for more. Snippets combined
                                    // with documents, a recent comment or videos leave the type at
                                    // 1.
                                    if (post.Snippets != null && post.Snippets.Count > 0)
                                    {
                                        if ((post.Documents == null || post.Documents.Count == 0)
                                            && post.RecentComment == null && post.Videos == null)
                                        {
                                            if (post.Snippets.Count == 1)
                                            {
                                                i = 26;
                                            }
                                            else
                                            {
                                                i = 27;
                                            }
                                        }
                                    }
                                    else if ((post.Documents == null || post.Documents.Count == 0)
                                        && post.RecentComment == null && post.Audios == null)
                                    {
                                        // Example: a text post with no images, snippets,
                                        // documents, recent comment, audios or videos gives 19.
                                        // The same post gives 21 with one video and 22 with two.
                                        if (post.Videos == null)
                                        {
                                            i = 19;
                                        }
                                        else if (post.Videos.Count == 1)
                                        {
                                            i = 21;
                                        }
                                        else
                                        {
                                            i = 22;
                                        }
                                    }
                                    else if ((post.Documents == null || post.Documents.Count == 0) && (post.RecentComment != null && post.Videos == null))
                                    {
                                        // Reached when there are no documents, a recent comment is
                                        // present and Videos is null, for example a text post that
                                        // shows its latest comment.
                                        i = 20;
                                    }
                                    else if (post.Audios != null && post.Audios.Count > 0)
                                    {
                                        // If no branch above matched, a non-empty Audios list
                                        // gives 30. After that, documents with no recent comment
                                        // and no videos give 25. Any other mix keeps 1.
                                        i = 30;
                                    }
                                    else if (post.Documents != null && post.RecentComment == null && post.Videos == null)
                                    {
                                        i = 25;
                                    }
                                }
                                else
                                {
                                    // With images, the image layouts apply only when nothing else
                                    // is attached and the host is not UpdatePostCommentsActivity.
                                    // One image gives 23 and more give 24, so a post with 3 images
                                    // and nothing else gives 24.
                                    bool hasOtherContent = (post.Snippets != null && post.Snippets.Count != 0) ||
                                     (post.Documents != null && post.Documents.Count != 0) ||
                                     (post.RecentComment != null) ||
                                     (post.Videos != null && post.Videos.Count != 0)
                                     || this.activity is UpdatePostCommentsActivity;
                                    if (!hasOtherContent)
                                    {
                                        if (post.postImage.Count == 1)
                                        {
                                            i = 23;
                                        }
                                        else
                                        {
                                            i = 24;
                                        }
                                    }
                                }
                            }
                        }

                        // Checked after the group above, so a comment post carrying a calendar
                        // entry is drawn with the calendar layout 8.
                        if (post.Type == PostType.comment.ToString() && post.PostCalendarEntry != null)
                        {
                            i = 8;
                        }
                    }
                    else if (post.Type == PostType.assignment.ToString() || post.Type == PostType.assignmentnotification.ToString())
                    {
                        i = 32;
                    }
                    else if (post.Type == PostType.assignmentResponse.ToString() || post.Type == PostType.assignmentResponseReject.ToString() || post.Type == PostType.assignmentResponseApprove.ToString() || post.Type == PostType.assignmentTeacherFeedback.ToString())
                    {
                        i = 33;
                    }
                    else if (post.Type == PostType.memberVerificationPost.ToString())
                    {
                        // A Community-targeted verification post with an empty
                        // PostsVerificationRequests list gets layout 3; any other gets 2. If
                        // PostsVerificationRequests is null on a Community post this throws, and
                        // the catch returns 0.
                        if (!string.IsNullOrEmpty(post.ToParentType) && post.ToParentType.Equals("Community", StringComparison.InvariantCultureIgnoreCase) && post.PostsVerificationRequests.Count == 0)
                        {
                            i = 3;
                        }
                        else
                        {
                            i = 2;
                        }
                    }
                    else if (post.Type == PostType.friendship.ToString())
                    {
                        i = 4;
                    }
                    else if (post.Type == PostType.newGroupMemberNotification.ToString())
                    {
                        // More than one recently joined member gives layout 5. One member, none or
                        // a null list gives 6.
                        if (post.postsRecentlyJoinedGroupMembers != null && post.postsRecentlyJoinedGroupMembers.Count > 1)
                        {
                            i = 5;
                        }
                        else
                        {
                            i = 6;
                        }
                    }
                    else if (post.Type == PostType.welcomeNewGroupMembers.ToString())
                    {
                        i = 7;
                    }
                    else if (post.Type == PostType.calendarentry.ToString())
                    {
                        i = 8;
                    }
                    else if (post.Type == PostType.profilePictureUpdatePost.ToString())
                    {
                        i = 9;
                    }
                    else if (post.Type == PostType.FlagInappropriate.ToString() || post.Type == PostType.flagnotification.ToString())
                    {
                        i = 10;
                    }
                    else if (post.Type == PostType.friendAggr.ToString())
                    {
                        i = 11;
                    }
                    else if (post.Type == PostType.albumNotificationPost.ToString())
                    {
                        // 12 is used for an album post with ShowCreationPost set and no
                        // CommentInfo, and for any album post inside UpdatePostCommentsActivity;
                        // all others get 13.
                        if ((post.ShowCreationPost && post.CommentInfo == null) || this.activity is UpdatePostCommentsActivity)
                        {
                            i = 12; // Share album with you
                        }
                        else
                        {
                            i = 13; // Add more photo to album
                        }
                    }
                    else if (post.Type == PostType.recommendedUserJoinedPost.ToString())
                    {
                        i = 14;
                    }
                    else if (post.Type == PostType.profileupdate.ToString())
                    {
                        i = 15;
                    }
                    else if (post.Type == PostType.webhookCarousel2.ToString())
                    {
                        i = 17;
                    }
                    else if (post.Type == PostType.webhook2.ToString())
                    {
                        i = 18;
                    }
                    else if (post.Type == PostType.documentPost.ToString())
                    {
                        // A document post with neither LikesInfo nor CommentInfo gets its own
                        // layout 28. If either is present, it falls back to the general layout 1.
                        if (post.LikesInfo == null && post.CommentInfo == null)
                        {
                            i = 28;
                        }
                        else
                        {
                            i = 1;
                        }
                    }
                    else if (post.Type == PostType.behaviorSummaryPost.ToString())
                    {
                        i = 29;
                    }
                }
            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "GetItemViewTypeForAll", ex);
            }
            Console.WriteLine("*********************** type {0}", i);
            return i;
        }
        /// <summary>
        /// ListView requires every value returned by GetItemViewType to be below this count. The
        /// highest value returned here is 33, so the count must be at least 34.
        /// </summary>
        public override int ViewTypeCount
        {
            get { return Util.HomeViewTypeCount; }
        }

        /// <summary>
        /// Row 0 and any position that GetItemViewType sends to 0 get a new header view, ignoring
        /// convertView. Other rows index items with position - 1, or with position in a scheduled
        /// list, which has no header.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View convertViewNew;
            var viewType = GetItemViewType(position);
            // A scheduled list has no header row, so its row N is items[N].
            var index = fromScheduled ? position : position - 1;
            // Header rows are built fresh on every call and never reuse convertView.
            if (viewType == 0)
            {
                convertViewNew = GenerateUpdatesHeaderView("");
            }
            else if (viewType == 31)
            {
                // Ad rows pass the wrapper's ads and its items index to AdsPostView.
                convertViewNew = AdsPostView(convertView, items[index].sponsorAdsCollections, index);
            }
            else convertViewNew = GeneratePostViewForGetView(convertView, items[index].Item, index, viewType);
            return convertViewNew;
        }

        /// <summary>
        /// Calls one render method per view type number and returns what it builds, passing
        /// convertView so the render method can reuse it. A type without a branch here, such as 0
        /// or 31, returns convertView unchanged. When a render method throws, the exception is
        /// reported and convertView is returned.
        /// </summary>
        public View GeneratePostViewForGetView(View convertView, Posts post, int postPosition, int type)
        {
            View mainItemView = convertView;
            try
            {
                this._post = post;
                if (type == 1)
                {
                    mainItemView = RenderTextPost(mainItemView, post, postPosition);
                }
                else if (type == 2)
                {
                    mainItemView = RenderMultipleMemberVerificationPost(mainItemView, post, postPosition);
                }
                else if (type == 3)
                {
                    mainItemView = RenderSingleMemberVerificationPost(mainItemView, post, postPosition);
                }
                else if (type == 4)
                {
                    mainItemView = RenderFriendShipPost(mainItemView, post, postPosition);
                }
                else if (type == 5)
                {
                    mainItemView = RenderMultipleNewGroupMemberNotification(mainItemView, post, postPosition);
                }
                else if (type == 6)
                {
                    mainItemView = RenderSingleNewGroupMemberNotification(mainItemView, post, postPosition);
                }
                else if (type == 7)
                {
                    mainItemView = RenderWelcomeNewGroupMembers(mainItemView, post, postPosition);
                }
                else if (type == 8)
                {
                    mainItemView = RenderCalendarEntryPost(mainItemView, post, postPosition);
                }
                else if (type == 9)
                {
                    mainItemView = RenderProfilePictureUpdatePost(mainItemView, post, postPosition);
                }
                else if (type == 10)
                {
                    mainItemView = RenderFlagInappropriatePost(mainItemView, post, postPosition);
                }
                else if (type == 11)
                {
                    mainItemView = RenderFriendAggregationPost(mainItemView, post, postPosition);
                }
                else if (type == 12)
                {
                    mainItemView = RenderShareAlbumWithYouPost(mainItemView, post, postPosition);
                }
                else if (type == 13)
                {
                    mainItemView = RenderAddMorePhotoInAlbumPost(mainItemView, post, postPosition);
                }
                else if (type == 14)
                {
                    mainItemView = RenderRecommendedUserJoinedPost(mainItemView, post, postPosition);
                }
                else if (type == 15)
                {
                    mainItemView = RenderprofileupdatePost(mainItemView, post, postPosition);
                }
                else if (type == 17)
                {
                    mainItemView = WebHookCarouselSimplePostView(mainItemView, post, postPosition);
                }
                else if (type == 18)
                {
                    mainItemView = WebHookSimplePostView(mainItemView, post, postPosition);
                }
                else if (type == 19)
                {
                    mainItemView = RenderNormalTextPost(mainItemView, post, postPosition);
                }
                else if (type == 20)
                {
                    mainItemView = RenderNormalTextWithCommentPost(mainItemView, post, postPosition);
                }
                else if (type == 21)
                {
                    mainItemView = RenderNormalSingleVideoTextPost(mainItemView, post, postPosition);
                }
                else if (type == 22)
                {
                    mainItemView = RenderNormalMultipleVideoTextPost(mainItemView, post, postPosition);
                }
                else if (type == 23)
                {
                    mainItemView = RenderNormalTextWithSingleImagePost(mainItemView, post, postPosition);
                }
                else if (type == 24)
                {
                    mainItemView = RenderNormalTextWithMultipleImagePost(mainItemView, post, postPosition);
                }
                else if (type == 25)
                {
                    mainItemView = RenderNormalTextWithDocumentPost(mainItemView, post, postPosition);
                }
                else if (type == 26)
                {
                    mainItemView = RenderNormalTextWithSingleSnippetPost(mainItemView, post, postPosition);
                }
                else if (type == 27)
                {
                    mainItemView = RenderNormalTextWithMultipleSnippetPost(mainItemView, post, postPosition);
                }
                else if (type == 28)
                {
                    mainItemView = NewRenderNormalTextWithDocumentPost(mainItemView, post, postPosition);
                }
                else if (type == 29)
                {
                    mainItemView = BehaviorSummaryPost(mainItemView, post, postPosition);
                }
                else if (type == 30)
                {
                    mainItemView = RenderSingleAudioPost(mainItemView, post, postPosition);
                }
                else if (type == 32)
                {
                    mainItemView = AssignmentDetailPostView(mainItemView, post, postPosition);
                }
                else if (type == 33)
                {
                    mainItemView = AssignmentResponseostView(mainItemView, post, postPosition);
                }
            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "GeneratePostViewForGetView", ex);
            }
            return mainItemView;
        }
        /// <summary>
        /// Renders a single post outside the normal row flow. The type comes straight from
        /// GetItemViewTypeForAll, so no header offset or ad check applies, and position is passed
        /// through as given.
        /// </summary>
        public View GetViewForPost(View exisitingView, Posts post, int position)
        {
            View mainItemView = exisitingView;
            try
            {
                this._post = post;
                mainItemView = GeneratePostViewForGetView(exisitingView, post, position, GetItemViewTypeForAll(post));
                if (mainItemView != null)
                {
                    // A PostHolder is attached only to a view with no Tag yet. A view that already
                    // has a Tag keeps its old holder, so that holder's Item and Position are not
                    // refreshed here.
                    if (mainItemView.Tag == null)
                    {
                        mainItemView.Tag = new PostHolder() { Item = post, Position = position };
                    }
                }
            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "GetViewForPost", ex);
            }

            return mainItemView;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Removes the first entry whose post has the same PostsId and redraws on the UI thread. A
        /// post that is not in items leaves the list unchanged but still triggers a redraw. An
        /// entry with a null Item throws inside the loop, and the inner catch reports it.
        /// </summary>
        public void Remove(Posts post)
        {
            try
            {
                if (activity != null)
                    activity.RunOnUiThread(() =>
                    {
                        try
                        {
                            for (int i = 0; i < items.Count; i++)
                            {
                                if (items[i].Item.PostsId == post.PostsId)
                                {
                                    items.RemoveAt(i);
                                    break;
                                }
                            }
                            NotifyDataSetChanged();
                        }
                        catch (System.Exception ex)
                        {
                            Comman.MintException(this.Class.SimpleName, "Remove-RunOnUiThread", ex);
                        }
                    });
            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "Remove", ex);
            }
        }
        /// <summary>
        /// Stores the pull flag and list view in _isPull and _homeListView, then awaits
        /// LoadNewPosts with the given group id. These fields are set before the activity check, so
        /// they change even when the method returns without loading.
        /// </summary>
        public async Task RefreshPosts(bool _isPull = false, ListView HomeListView = null, string GroupId = null, string StudentGroupIdLocal = null)
        {
            try
            {
                this._isPull = _isPull;
                _homeListView = HomeListView;
                if (!Util.IsActivityNotFinished(activity))
                    return;
                await LoadNewPosts(string.Empty, _isPull, GroupId);

            }
            catch (System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "RefreshPosts", ex);
            }
        }
        #endregion
    }
}
