/*
 * Shows the scheduled posts of one user or group in an Android list. Rows come from the local
 * store through SQLClient and are refreshed from the server through APIClient. The constructor
 * fills items from the store, then starts an async server fetch, after which the list is rebuilt
 * from the store. Every change to items runs inside a RunOnUiThread callback, and most of these
 * callbacks end with NotifyDataSetChanged. Row layouts and view types come from the HomeNewAdpter
 * passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Views;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Also serves as an IUpdateAdapter&lt;Posts&gt;, so outside code can push refreshes,
    /// translations and removals into the list.
    /// </summary>
    public class PostScheduledAdapter : global::Android.Widget.BaseAdapter<PostScheduledAdapter.PostsWrapper>, IUpdateAdapter<Posts>
    {
        #region Public events

        /// <summary>
        /// Because the event is static, a subscriber hears deletions from every instance of this
        /// adapter. Only RemoveItemById raises it, after the list and the stored count are updated.
        /// </summary>
        public static event Action PostScheduledHeaderViewAfterDelete;

        #endregion

        #region Public properties

        /// <summary>
        /// The backing list for the indexer, Count, GetView and GetItemViewType. Android reads it
        /// from the UI thread, so it should only be changed there.
        /// </summary>
        public List<PostsWrapper> items;

        public class PostsWrapper
        {
            public Posts Item { get; set; }
            /// <summary>
            /// Set to DateTime.Now.Ticks when the row is built, so a row gets a new id every time
            /// the list is reloaded.
            /// </summary>
            public long ItemId { get; set; }
        } 

        #endregion

        #region Private variables

        private readonly Activity _activity;
        private HomeNewAdpter _homeNewAdpter;
        /// <summary>
        /// Chooses which user's or group's scheduled posts are queried. It also decides, through
        /// IsOwnProfile, which scheduled-post count a deletion updates.
        /// </summary>
        private string _forUserGroupId;
        /// <summary>
        /// Passed unchanged to both the store query and the server request.
        /// </summary>
        private bool isDemo;

        #endregion


        public PostScheduledAdapter(Activity ac, HomeNewAdpter hv, string forUserGroupId, bool isDemo)
        {
            _activity = ac;
            _homeNewAdpter = hv;
            _forUserGroupId = forUserGroupId;
            this.items = new List<PostsWrapper>();
            this.isDemo = isDemo;
            // Fills items from stored data first, so rows can be shown before the network answers.
            // If the constructor runs on the UI thread, RunOnUiThread runs the load at once.
            GetPostDataFromDB();
            // An async void call, so the constructor returns before the server fetch finishes.
            LoadNewPosts();
        }


        #region IUpdateAdapter implementation

        /// <summary>
        /// Starts a full fetch-and-rebuild cycle. The rebuild happens later, when the fetch
        /// completes, and raises its own notification.
        /// </summary>
        public void UpdateData()
        {
            try
            {
                if (_activity != null)
                {
                    _activity.RunOnUiThread(() =>
                    {
                        LoadNewPosts();
                        NotifyDataSetChanged();
                    });

                }
            }
            catch (global::System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "UpdateData", ex);
            }
        }
       
        /// <summary>
        /// Attaches a translation to the matching post in memory. It also rewrites the stored
        /// PostFeeds row, so the translation survives the next reload from the store.
        /// </summary>
        public void Instance_UpdateTranslatePost(PostTranslated postTanslate, string ID)
        {
            try
            {
                if (Util.IsActivityNotFinished(_activity))
                {
                    _activity.RunOnUiThread(() =>
                    {

                        // Wrappers with a null Item are skipped. An unknown ID returns without
                        // changes or notification.
                        int index = items.FindIndex(x => x.Item != null && x.Item.PostsId == ID);

                        if (index == -1)
                            return;

                        PostScheduledAdapter.PostsWrapper postWrapper = items[index];

                        Posts post = postWrapper.Item;
                        post.PostTranslatedDetails = postTanslate;
                        items[index] = postWrapper;
                        PostFeeds item = SQLClient.Instance.GetNewPostsById(ID);
                        if (item != null)
                        {
                            // The whole post, translation included, is re-serialized into
                            // PostData. A stored row that is not found leaves only the in-memory
                            // copy changed.
                            item.PostData = post.Serialize();
                            SQLClient.Instance.UpdateNewPosts(item);
                        }
                        NotifyDataSetChanged();
                    });

                }
            }
            catch (global::System.Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "APIClient.Instance.UpdateTranslatePost", ex);
            }
        }

        #endregion

        /// <summary>
        /// The indexer, Count, GetView, GetItemId and GetItemViewType all index items directly,
        /// so this[n] returns the same row that GetView(n) shows.
        /// </summary>
        public override PostsWrapper this[int index]
        {
            get
            {
                return items[index];
            }
        }

        public override long GetItemId(int position)
        {
            return items[position].ItemId;
        }

        public override int Count
        {
            get
            {
                return items.Count;
            }
        }

        /// <summary>
        /// The view type is computed first so HomeNewAdpter can build or reuse convertView with the
        /// layout for that type.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            int viewType = GetItemViewType(position);
            return _homeNewAdpter.GeneratePostViewForGetView(convertView, items[position].Item, position, viewType);
        }

        public override int GetItemViewType(int position)
        {
            return _homeNewAdpter.GetItemViewTypeForAll(items[position].Item);
        }

        /// <summary>
        /// Android requires each value returned by GetItemViewType to lie between 0 and this count
        /// minus one.
        /// </summary>
        public override int ViewTypeCount
        {
            get { return Util.HomeViewTypeCount; }
        }

        /// <summary>
        /// Removes only the first row whose PostsId matches. With no match, it just notifies.
        /// </summary>
        public void Remove(Posts post)
        {
            try
            {
                if (_activity != null)
                {
                    _activity.RunOnUiThread(() =>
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
                    });
                }
            }
            catch (global::System.Exception ex)
            {
                Comman.MintException("PostScheduledAdapter", "Remove", ex);
            }
        }

        public void Remove(string postId)
        {
        }

        public async void LoadNewPosts()
        {
            try
            {
                // An empty list yields String.Empty; otherwise the last row's id is used.
                string id = items.Count > 0 ? items.Last().Item.PostsId : String.Empty;
                await LoadNewPosts(id);
            }
            catch (global::System.Exception ex)
            {
                Comman.MintException("PostScheduledAdapter", "LoadNewPosts()", ex);
            }
        }

        /// <summary>
        /// Asks the server through GetMorePostsAsync with fixed flags. It then rebuilds the list
        /// from the store on the UI thread, whether or not the request succeeded.
        /// </summary>
        public async Task LoadNewPosts(
            string lastPostId, bool _isPull = false, string GroupId = null)
        {
            try
            {
                if (Comman.IsNetworkAvailable)
                {
                    try
                    {
                        await APIClient.Instance.GetMorePostsAsync
                            (_forUserGroupId, String.Empty, isDemo, _isPull,
                            true, false, false, false, null, null);
                    }
                    catch(Exception ex)
                    {
                        // A failed fetch is only written to the error console. Execution
                        // continues, so the list is still rebuilt from stored data.
                        Console.Error.WriteLine(ex);
                    }
                    

                    if (_activity != null)
                    {
                        _activity.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Clearing and refilling happen in one UI-thread callback, so the
                                // view never reads a half-built list between its calls.
                                items.Clear();

                                var tempNewposts = SQLClient.Instance.GetAllScheduledPosts
                            (_forUserGroupId, isDemo);

                                if (Comman.Profile != null)
                                {
                                    // Sets each post's ShowTranslatedText to the profile's
                                    // auto-translation flag. ToList runs the projection right
                                    // away.
                                    tempNewposts = tempNewposts.Select(x =>
                                    {
                                        x.ShowTranslatedText = Comman.Profile.AutoTranslationFlag;
                                        return x;
                                    }).ToList();
                                }
                                // Keeps only posts whose Type is in Util.validPostTypes. Stored
                                // posts of other types are neither shown nor counted by Count.
                                items.AddRange(tempNewposts.Where(i => Util.validPostTypes.Contains(i.Type)).Select(x => new PostsWrapper
                                {
                                    Item = x,
                                    ItemId = DateTime.Now.Ticks
                                }));
                                NotifyDataSetChanged();

                            }
                            catch (global::System.Exception ex)
                            {
                                Comman.MintException("PostScheduledAdapter", "LoadNewPosts", ex);
                            }
                        });
                    }
                }
                else
                {
                    // When offline, shows a short toast and leaves the list unchanged.
                    Util.CustomToastShort(_activity, _activity.Resources.GetString(Resource.String.network_connection_lost));
                }

            }
            catch (global::System.Exception ex)
            {
                Comman.MintException("PostScheduledAdapter", "LoadNewPosts", ex);
            }

        }

        /// <summary>
        /// Performs the same first-match removal as Remove(Posts), but updates no count and raises
        /// no event.
        /// </summary>
        public void RemoveItem(Posts t)
        {
            try
            {
                _activity.RunOnUiThread(() =>
                {
                    for (int i = 0; i < items.Count; i++)
                    {
                        if (items[i].Item.PostsId == t.PostsId)
                        {
                            items.RemoveAt(i);
                            break;
                        }
                    }
                    NotifyDataSetChanged();
                });
            }
            catch (global::System.Exception ex)
            {
                Comman.MintException("PostScheduledAdapter", "RemoveItem", ex);
            }
        }

        public void RemoveItemById(string postId)
        {
            try
            {
                _activity.RunOnUiThread(() =>
                {
                    for (int i = 0; i < items.Count; i++)
                    {
                        if (items[i].Item.PostsId == postId)
                        {
                            items.RemoveAt(i);
                            break;
                        }
                    }
                    // The count is taken after the removal, so five rows minus one stores 4. Own
                    // profiles use SetScheduledPostsCount; other ids write the group field.
                    if (Validations.IsOwnProfile(_forUserGroupId))
                    {
                        Comman.SetScheduledPostsCount(items.Count);
                    }
                    else
                    {
                        Comman.scheduledPostsCountGroup = items.Count;
                    }

                    NotifyDataSetChanged();
                    // Raised after NotifyDataSetChanged and after the count update, so header
                    // handlers read the new count.
                    PostScheduledHeaderViewAfterDelete?.Invoke();

                });
            }
            catch (global::System.Exception ex)
            {
                Comman.MintException("PostScheduledAdapter", "RemoveItemById", ex);
            }
        }

        public void InsertItem(Posts t)
        {
        }

        /// <summary>
        /// Reloads items from the store only, with no network request. It does not call
        /// NotifyDataSetChanged, so a view already bound to this adapter shows the new rows only
        /// after a later notification.
        /// </summary>
        public void GetPostDataFromDB()
        {
            try
            {
                if (_activity != null)
                {
                    _activity.RunOnUiThread(() =>
                    {
                        items.Clear();
                        var tempNewposts = SQLClient.Instance.GetAllScheduledPosts(_forUserGroupId, isDemo);
                        if (Comman.Profile != null)
                        {
                            tempNewposts = tempNewposts.Select(x =>
                            {
                                x.ShowTranslatedText = Comman.Profile.AutoTranslationFlag;
                                return x;
                            }).ToList();
                        }
                        items.Clear();
                        items.AddRange(tempNewposts.Where(i => Util.validPostTypes.Contains(i.Type)).Select(x => new PostsWrapper
                        {
                            Item = x,
                            ItemId = DateTime.Now.Ticks
                        }));
                    });
                }
            }
            catch (global::System.Exception ex)
            {
                Comman.MintException("PostScheduledAdapter", "GetPostDataFromDB", ex);
            }
        }
    }
}
