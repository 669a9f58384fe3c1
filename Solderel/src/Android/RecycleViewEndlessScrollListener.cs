/*
 * Watches a RecyclerView's scroll events for two jobs: asking for the next page of data as the
 * user nears the end of the list, and turning a SwipeRefreshLayout on only while the list sits at
 * its top. OnScrolled reads the visible and total item counts and compares them with previousTotal
 * and the loading flag. When a request is due, it raises LoadMore with the next page number.
 * Callers then add items to the adapter, and the larger count clears the flag for the next
 * request.
 */
using System;
using AndroidX.RecyclerView.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    public class RecycleViewEndlessScrollListener : RecyclerView.OnScrollListener
    {
        /// <summary>
        /// Raised with the page number to fetch. The first raise passes 2 because currentPage
        /// starts at 1.
        /// </summary>
        public event Action<int> LoadMore;

        /// <summary>
        /// Adapter item count recorded when the last load finished; a count above it means new
        /// items have arrived.
        /// </summary>
        public int previousTotal = 0;
        /// <summary>
        /// True while a page request is outstanding. It starts true, so nothing is requested until
        /// the adapter count first rises above previousTotal.
        /// </summary>
        public bool loading = true;
        /// <summary>
        /// How many items may remain beyond the visible window before the next page is requested.
        /// </summary>
        private int visibleThreshold = 10;
        private int currentPage = 1;

        public bool allowPullToRefresh = true;

        private LinearLayoutManager _linearLayoutManager;

        private GridLayoutManager _gridLayoutManager;

        private SwipeRefreshLayout refresher;
        private int verticalOffset;
        private int scrollOffset;

        private int firstVisibleItem, visibleItemCount, totalItemCount;

        public RecycleViewEndlessScrollListener() : base() { }

        public RecycleViewEndlessScrollListener(int visibleThreshold)
            : base()
        {
            this.visibleThreshold = visibleThreshold;
        }

        /// <summary>
        /// This layout manager supplies the first visible position. The refresher is optional, and
        /// when it is null the pull-to-refresh handling is skipped.
        /// </summary>
        public RecycleViewEndlessScrollListener(LinearLayoutManager linearLayoutManager, SwipeRefreshLayout refresher = null) : base()
        {
            _linearLayoutManager = linearLayoutManager;
            this.refresher = refresher;
        }

        public RecycleViewEndlessScrollListener(GridLayoutManager gridLayoutManager, SwipeRefreshLayout refresher = null) : base()
        {
            _gridLayoutManager = gridLayoutManager;
            this.refresher = refresher;
        }

        public override void OnScrolled(AndroidX.RecyclerView.Widget.RecyclerView recyclerView, int dx, int dy)
        {
            try
            {
                base.OnScrolled(recyclerView, dx, dy);

                // Top edge of the first attached child view, or 0 when there is none.
                var verticalOffset = recyclerView == null || recyclerView.ChildCount == 0 ? 0 : recyclerView.GetChildAt(0).Top;

                if (this.refresher != null)
                {
                    this.refresher.Enabled = false;
                    if (this.allowPullToRefresh && verticalOffset >= 0 && this.verticalOffset == 0)
                        this.refresher.Enabled = true;
                }
                visibleItemCount = recyclerView.ChildCount;

                if (_linearLayoutManager != null)
                {
                    totalItemCount = _linearLayoutManager.ItemCount;
                    firstVisibleItem = _linearLayoutManager.FindFirstVisibleItemPosition();
                }
                else if (_gridLayoutManager != null)
                {
                    totalItemCount = _gridLayoutManager.ItemCount;
                    firstVisibleItem = _gridLayoutManager.FindFirstVisibleItemPosition();
                }
                else if (recyclerView.GetLayoutManager() is LinearLayoutManager layoutManager)
                {
                    firstVisibleItem = layoutManager.FindFirstVisibleItemPosition();
                }

                // The total used for paging always comes from the adapter, whatever the layout
                // manager reported.
                totalItemCount = recyclerView.GetAdapter().ItemCount;

                // A larger count means the pending page has arrived, so requesting is allowed
                // again.
                if (loading && totalItemCount > previousTotal)
                {
                    loading = false;
                    previousTotal = totalItemCount;
                }

                // Example: with total 30, visible 8, first 12 and threshold 10, 22 <= 22 holds, so
                // page 2 is requested.
                if (!loading && (totalItemCount - visibleItemCount) <= (firstVisibleItem + visibleThreshold))
                {
                    currentPage++;
                    if (LoadMore != null)
                        LoadMore(currentPage);
                    // Set after raising so that no further request fires until the adapter count
                    // grows past previousTotal.
                    loading = true;
                }

                if (this.refresher != null)
                {
                    // The refresher stays enabled only while the vertical scroll offset is below
                    // 5, and this check decides its final state for each call.
                    scrollOffset = recyclerView.ComputeVerticalScrollOffset();
                    if (scrollOffset < 5)
                        this.refresher.Enabled = true;
                    else
                        this.refresher.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                // Any exception during scroll handling is passed to Comman.MintException with the
                // class and method names instead of escaping the callback.
                Comman.MintException(this.Class.SimpleName, "OnScrolled", ex);
            }

        }
    }
}
