/*
 * Builds the Feed tab's view as one list whose HomeAggregatedAdapter joins the upcoming-events
 * adapter and the feed adapter. Pulling down refreshes the posts and then reloads the events, and
 * scrolling near the end asks the feed adapter for the next page. While the view lives, the
 * fragment and its feed adapter listen to APIClient's singleton events. OnDestroyView removes
 * those handlers, so the singleton stops holding and updating an adapter whose view is gone.
 */
using System;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The page of the Feed tab: the user's upcoming events, then the feed (HomeNewAdpter) with
    /// pull to refresh and the next page on scroll. It follows what other screens do to posts
    /// (likes, comments, translations, deletions) through APIClient's events.
    /// </summary>
    public class HomeNewActivity : BaseFragment
    {
        public HomeNewAdpter adapter;
        UpcomingEventAdapter upcomingEventAdapter;
        ListView lstHomeFeed;
        UIRefreshControlCustomizable refresher;
        LinearLayout lnrLoader;
        EndlessScrollListener scrollListener;

        public static Fragment newInstance(int position)
        {
            var fragment = new HomeNewActivity();
            var args = new Bundle();
            args.PutInt(Util.ARG_POSITION, position);
            fragment.Arguments = args;
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                MainView = inflater.Inflate(Resource.Layout.HomeNewActivityLayout, container, false);
                lstHomeFeed = FindViewById<ListView>(Resource.Id.lstHomeFeed);
                refresher = FindViewById<UIRefreshControlCustomizable>(Resource.Id.refresher);
                lnrLoader = FindViewById<LinearLayout>(Resource.Id.lnrLoader);

                // The feed adapter comes first because the events adapter copies its isDemo flag.
                // A null profile passes a null id through.
                adapter = new HomeNewAdpter(this, Activity, Comman.Profile?.ProfileId, lnrLoader);
                upcomingEventAdapter = new UpcomingEventAdapter(Activity, adapter.isDemo);
                lstHomeFeed.Adapter = new HomeAggregatedAdapter(Activity, adapter, upcomingEventAdapter);
                upcomingEventAdapter.LoadUpcomingEvents();

                // The async handler runs on the UI thread, and posts are awaited before events
                // reload, so the two requests are never in flight together from here.
                refresher.Refresh += async (sender, e) =>
                {
                    try
                    {
                        await adapter.RefreshPosts(true, lstHomeFeed);
                        upcomingEventAdapter.LoadUpcomingEvents();
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException(Class.SimpleName, "refresher.Refresh", ex);
                    }
                    finally
                    {
                        // This sits in finally so the spinner stops even when the refresh throws;
                        // otherwise it would keep spinning.
                        refresher.Refreshing = false;
                    }
                };
                scrollListener = new EndlessScrollListener(refresher);
                // LoadMorePosts pages after the last row holding a post. While a page is loading,
                // LoadNewPosts returns at once, so repeated LoadMore events during one scroll
                // fetch that page only once.
                scrollListener.LoadMore += async (sender, e) =>
                {
                    try
                    {
                        await adapter.LoadMorePosts();
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException(Class.SimpleName, "scrollListener.LoadMore", ex);
                    }
                };
                lstHomeFeed.SetOnScrollListener(scrollListener);

                // Each handler added here has a matching removal in OnDestroyView; a new one needs
                // both, or the singleton keeps this adapter alive.
                APIClient.Instance.UpdatePostLikeAndComment += adapter.Instance_UpdatePostLikeAndComment;
                APIClient.Instance.EventUpdateCommentCount += adapter.Instance_EventUpdateCommentCount;
                APIClient.Instance.UpdateTranslatePost += adapter.Instance_UpdateTranslatePost;
                APIClient.Instance.UpdateCaptionTranslatePost += adapter.Instance_UpdateCaptionTranslatePost;
                APIClient.Instance.UpdateCommentTranslatePost += adapter.Instance_UpdateCommentTranslatePost;
                APIClient.Instance.DeletePost += Instance_DeletePost;
                APIClient.Instance.UpdatePostData += Instance_UpdatePostData;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreateView", ex);
            }
            return MainView;
        }

        public override void OnDestroyView()
        {
            try
            {
                // If OnCreateView threw before the adapters existed, this block throws and is
                // logged, and the base call below still runs.
                APIClient.Instance.UpdatePostLikeAndComment -= adapter.Instance_UpdatePostLikeAndComment;
                APIClient.Instance.EventUpdateCommentCount -= adapter.Instance_EventUpdateCommentCount;
                APIClient.Instance.UpdateTranslatePost -= adapter.Instance_UpdateTranslatePost;
                APIClient.Instance.UpdateCaptionTranslatePost -= adapter.Instance_UpdateCaptionTranslatePost;
                APIClient.Instance.UpdateCommentTranslatePost -= adapter.Instance_UpdateCommentTranslatePost;
                APIClient.Instance.DeletePost -= Instance_DeletePost;
                APIClient.Instance.UpdatePostData -= Instance_UpdatePostData;
                MultipleMemberVerificationPostAdpter.UpdateHomeData -= adapter.UpdateHomeDataHandler;
                CalendarEventActivity.UpdateCalendarData -= adapter.UpdateCalendarDataHandler;
                // The events adapter's own subscriptions are released here too.
                upcomingEventAdapter.Unsubscribe();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnDestroyView", ex);
            }
            // This is kept outside the try so the base teardown always happens.
            base.OnDestroyView();
        }

        /// <summary>
        /// A post deleted anywhere leaves the feed.
        /// </summary>
        void Instance_DeletePost(string postId)
        {
            // Rows without a post (the ads row) are skipped. Only the first row showing the id is
            // taken, and an unknown id changes nothing.
            var post = adapter.items.FirstOrDefault(x => x.Item != null && x.Item.PostsId == postId)?.Item;
            if (post != null)
            {
                adapter.Remove(post);
            }
        }

        /// <summary>
        /// A post stored anew (edited, sent) shows in the feed.
        /// </summary>
        void Instance_UpdatePostData(bool obj)
        {
            // The flag is ignored. The whole list, ads included, is rebuilt from the local
            // database, and nothing happens once the activity has finished.
            adapter.UpdateData();
        }
    }
}
