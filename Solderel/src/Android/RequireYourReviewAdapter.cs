/*
 * Lists the posts that a profile or group holds back for review, and draws each row through the
 * shared feed adapter. The list is always read from the local database. The constructor shows what
 * is already stored, then LoadNewPosts fetches from the server and reads the database again. The
 * Instance_ handlers either reload the list or edit the in-memory items directly. Every change to
 * items, and every NotifyDataSetChanged, runs on the UI thread through RunOnUiThread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The posts and work submissions of a profile or group that wait for review (or, with
    /// isDiscardedPosts, the ones deleted in review). Rows come from
    /// the local database, filtered to Util.validPostTypes, and are rebuilt from there after each
    /// server refresh; each post is drawn by the feed adapter. The help footer shows while nothing
    /// waits for review.
    /// </summary>
    public class RequireYourReviewAdapter : global::Android.Widget.BaseAdapter<Posts>
    {
        readonly Activity _activity;
        readonly HomeNewAdpter _homeNewAdpter;
        readonly string _forUserGroupId;
        readonly bool isDemo;
        readonly View _footerView;
        readonly bool _isDiscardedPosts;
        /// <summary>
        /// Each database read replaces this with a new list rather than clearing it in place, so a
        /// reference taken earlier goes stale.
        /// </summary>
        public List<Posts> items = new List<Posts>();

        public RequireYourReviewAdapter(Activity ac, HomeNewAdpter hv, string forUserGroupId, bool isDemo, View footerView, bool isDiscardedPosts = false)
        {
            _isDiscardedPosts = isDiscardedPosts;
            _activity = ac;
            _homeNewAdpter = hv;
            _forUserGroupId = forUserGroupId;
            this.isDemo = isDemo;
            _footerView = footerView;
            // Stored rows are shown first, so the screen has content before the network call below
            // finishes, or when it never runs.
            GetPostDataFromDB();
            LoadNewPosts();
        }

        public override Posts this[int position] => items[position];

        public override int Count => items.Count;

        public override long GetItemId(int position) => position;

        /// <summary>
        /// The view type count and each row's type both come from the feed's shared definitions.
        /// This keeps every value GetItemViewTypeForAll returns inside the declared count.
        /// </summary>
        public override int ViewTypeCount => Util.HomeViewTypeCount;

        public override int GetItemViewType(int position) => _homeNewAdpter.GetItemViewTypeForAll(items[position]);

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // The computed type is passed on so the feed adapter can reuse convertView only when
            // it has the matching row layout.
            return _homeNewAdpter.GeneratePostViewForGetView(convertView, items[position], position, GetItemViewType(position));
        }

        /// <summary>
        /// Asks the server for the posts waiting for review (which also brings the deleted count),
        /// then lists what it stored. Offline, only a toast is shown.
        /// </summary>
        public async void LoadNewPosts()
        {
            try
            {
                // Offline, the rows already shown from the database stay as they are.
                if (!Comman.IsNetworkAvailable)
                {
                    Util.CustomToastShort(_activity, _activity.Resources.GetString(Resource.String.network_connection_lost));
                    return;
                }
                try
                {
                    // The last two flags are always opposite, so each call asks for either the
                    // pending posts or the deleted ones, never both.
                    await APIClient.Instance.GetMorePostsAsync(_forUserGroupId, string.Empty, isDemo, false, false, !_isDiscardedPosts, _isDiscardedPosts);
                }
                catch (Exception ex)
                {
                    Comman.MintException("RequireYourReviewAdapter", "GetMorePostsAsync", ex);
                }
                // This runs whether the fetch succeeded or failed. After a failure, the list shows
                // the rows stored earlier.
                GetPostDataFromDB();
            }
            catch (Exception ex)
            {
                Comman.MintException("RequireYourReviewAdapter", "LoadNewPosts", ex);
            }
        }

        public void GetPostDataFromDB()
        {
            try
            {
                _activity.RunOnUiThread(() =>
                {
                    // The query runs inside the UI-thread callback, so the database read itself
                    // happens on the UI thread.
                    var posts = SQLClient.Instance.GetAllReviewPosts(_forUserGroupId, isDemo, _isDiscardedPosts);
                    if (Comman.Profile != null)
                    {
                        // Every post takes the profile's auto-translate setting. With no profile
                        // loaded, each post keeps its stored value.
                        posts.ForEach(x => x.ShowTranslatedText = Comman.Profile.AutoTranslationFlag);
                    }
                    // Rows whose Type is not in Util.validPostTypes are dropped. For example, five
                    // stored posts with one unlisted type give four rows.
                    items = posts.Where(x => Util.validPostTypes.Contains(x.Type)).ToList();
                    var footer = _footerView?.FindViewById<View>(Resource.Id.rlt_ParentView);
                    if (footer != null)
                    {
                        // The help footer shows only when the list is empty, which includes the
                        // case where every stored row was filtered out above.
                        footer.Visibility = items.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
                    }
                    NotifyDataSetChanged();
                });
            }
            catch (Exception ex)
            {
                Comman.MintException("RequireYourReviewAdapter", "GetPostDataFromDB", ex);
            }
        }

        public void Instance_DeletePost(string postId)
        {
            try
            {
                _activity.RunOnUiThread(() =>
                {
                    // Only the in-memory list changes here; this method does not touch the local
                    // database.
                    items.RemoveAll(x => x.PostsId == postId);
                    NotifyDataSetChanged();
                });
            }
            catch (Exception ex)
            {
                Comman.MintException("RequireYourReviewAdapter", "Instance_DeletePost", ex);
            }
        }

        public void Instance_UpdatePostData(bool isUpdate)
        {
            // Any update reloads the whole list from the database.
            GetPostDataFromDB();
        }

        public void Instance_UpdateTranslatePost(PostTranslated postTranslated, string postId)
        {
            try
            {
                _activity.RunOnUiThread(() =>
                {
                    var post = items.FirstOrDefault(x => x.PostsId == postId);
                    // A post that is not currently listed, such as one dropped by the type filter,
                    // is left alone and nothing is stored.
                    if (post == null)
                    {
                        return;
                    }
                    post.PostTranslatedDetails = postTranslated;
                    // The translation is also written into the stored row's serialized PostData,
                    // so later reloads from the database keep it. If no stored row matches, only
                    // the in-memory copy changes.
                    var stored = SQLClient.Instance.GetNewPostsById(postId, _forUserGroupId);
                    if (stored != null)
                    {
                        stored.PostData = post.Serialize();
                        SQLClient.Instance.UpdateNewPosts(stored);
                    }
                    NotifyDataSetChanged();
                });
            }
            catch (Exception ex)
            {
                Comman.MintException("RequireYourReviewAdapter", "Instance_UpdateTranslatePost", ex);
            }
        }
    }
}
