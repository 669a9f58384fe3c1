/*
 * Watches a ListView's scroll callbacks so the next page of data is requested as the user nears
 * the end, and so pull-to-refresh is allowed only at the top. OnScroll runs a two-phase flag: once
 * LoadMore is raised, loading stays set until the list reports more items than before, and only
 * then can the threshold check fire again. Scroll state changes are passed on as Scrolling or
 * ScrollingStopped events. When an AppBarLayout is given, the SwipeRefreshLayout is enabled only
 * while the bar's vertical offset is zero. Exceptions go to Comman.MintException and are not
 * rethrown.
 */
using Android.Widget;
using Android.App;
using Solderel.Core;
using System;
using Android.Animation;
using Android.Views.Animations;
using Android.OS;
using Google.Android.Material.AppBar;
using AndroidX.SwipeRefreshLayout.Widget;

namespace Solderel.Android
{
    public class EndlessScrollListener : Java.Lang.Object, AbsListView.IOnScrollListener
    {
        int currentPage;
        int previousTotal;
        /// <summary>
        /// How many items may remain below the visible window before the next page is requested.
        /// </summary>
        int visibleThreshold = 5;
        SwipeRefreshLayout refresher;
        Activity _activity;
        ListView _lstvw;
        AppBarLayout _appBar;

        UIRefreshControlCustomizable uiRefresher;

        /// <summary>
        /// Starts true, so the first scroll does not ask for more until the adapter's item count
        /// has grown past previousTotal, which starts at zero. It is public, so callers can read or
        /// set it.
        /// </summary>
        public bool loading = true;

        public event Action<object, EventArgs> LoadMore;
        public event Action<object, ScrollState> Scrolling;
        public event Action<object, ScrollState> ScrollingStopped;

        public event Action<AbsListView, int, int, int> OnEndlessScroll;

        public EndlessScrollListener()
        {

        }

        public EndlessScrollListener(UIRefreshControlCustomizable refresher = null)
        {
            uiRefresher = refresher;
        }

        /// <summary>
        /// The app bar handler writes to refresher, so pass one whenever appBar is given.
        /// </summary>
        public EndlessScrollListener(AppBarLayout appBar, ListView lstvw, SwipeRefreshLayout refresher = null, Activity activity = null)
        {
            this.refresher = refresher;
            _activity = activity;
            _appBar = appBar;
            _lstvw = lstvw;

            if (_appBar != null)
            {
                AppBarOffSet();
            }
        }

        public EndlessScrollListener(int visibleThreshold)
        {
            try
            {
                this.visibleThreshold = visibleThreshold;
            }
            catch (System.Exception ex)
            {
                Comman.MintException(nameof(EndlessScrollListener), "EndlessScrollListener()", ex);
            }

        }

        public void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
        {
            try
            {
                // While a refresh is running, the enabled state is left alone so the spinner is
                // not cut off. Otherwise refresh is allowed only when the first row is the top
                // item.
                if (uiRefresher != null && !uiRefresher.Refreshing)
                {
                    if (firstVisibleItem == 0)
                    {
                        uiRefresher.Enabled = true;
                    }
                    else
                    {
                        uiRefresher.Enabled = false;
                    }
                }

                if (OnEndlessScroll != null)
                {
                    OnEndlessScroll(view, firstVisibleItem, visibleItemCount, totalItemCount);
                }

                if(loading)
                {
                    
                    // A larger count means the last requested page has arrived, so the guard is
                    // cleared and the next request can fire.
                    if (totalItemCount > previousTotal)
                    {
                        loading = false;
                        previousTotal = totalItemCount;
                        currentPage++;
                    }
                }
                // Fires once the rows left after the visible ones fit within the threshold. With
                // 20 items, 10 visible and a threshold of 5, 10 <= first + 5 holds once
                // firstVisibleItem reaches 5.
                if (!loading && (totalItemCount - visibleItemCount) <= (firstVisibleItem + visibleThreshold))
                {
                    previousTotal = totalItemCount;

                    // Set before LoadMore is raised, so later scroll callbacks do not raise it
                    // again while the page is still loading.
                    loading = true;
                    if (LoadMore != null)
                    {
                        try
                        {
                            // The sender is this listener and the event args are null, so handlers
                            // must not read them.
                            LoadMore?.Invoke(this, null);
                        }
                        catch (System.Exception ex)
                        {
                            System.Console.WriteLine("Load More Calling------------------" + ex.Message);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                Comman.MintException("EndlessScrollListener", "OnScroll", ex);
            }
        }

        public void OnScrollStateChanged(AbsListView view, ScrollState scrollState)
        {
            try
            {
                if (scrollState == ScrollState.Idle)
                {
                    if (ScrollingStopped != null)
                    {
                        ScrollingStopped(view, scrollState);
                    }
                }
                else
                {
                    if (Scrolling != null)
                    {
                        Scrolling(view, scrollState);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Comman.MintException("EndlessScrollListener", "OnScrollStateChanged", ex);
            }
        }

        void AppBarOffSet()
        {
            try
            {
                // Removing the handler first keeps it attached just once, even if this runs again
                // on the same bar.
                _appBar.OffsetChanged -= _appBar_OffsetChanged;
                _appBar.OffsetChanged += _appBar_OffsetChanged;

            }
            catch (System.Exception ex)
            {
                Comman.MintException(Class.SimpleName, nameof(AppBarOffSet), ex);
            }
        }

        void _appBar_OffsetChanged(object sender, AppBarLayout.OffsetChangedEventArgs e)
        {
            try
            {
                // Offset zero is the bar's resting position. Any other offset turns
                // pull-to-refresh off.
                if (e.VerticalOffset == 0)
                {
                    refresher.Enabled = true;
                }
                else
                {
                    refresher.Enabled = false;

                }
            }
            catch (System.Exception ex)
            {
                Comman.MintException(Class.SimpleName, nameof(_appBar_OffsetChanged), ex);
            }
        }
    }
}
