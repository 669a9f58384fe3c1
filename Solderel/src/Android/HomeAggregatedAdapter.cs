/*
 * Merges two list adapters into one list, with the upcoming-event rows first and the home rows
 * after them. Each position is routed by subtracting the upcoming adapter's Count. One data set
 * observer is registered on both child adapters. When either child changes or is invalidated, the
 * observer raises RefreshUI, and this adapter then calls NotifyDataSetChanged on the UI thread so
 * the list re-reads the combined count and rows. Exceptions in the refresh path and in GetView are
 * reported through MintException instead of being thrown.
 */
using Android.Content;
using Android.Database;
using Android.Views;
using Android.Widget;
using System;
using static Android.Widget.ListView;
using static Solderel.Android.Helpers.UiHelper;
using static Solderel.Core.Comman;
using static Solderel.Core.Helpers.DateTimeHelper;

namespace Solderel.Android
{
    /// <summary>
    /// Passes change and invalidation signals from the child adapters to whoever subscribes to
    /// RefreshUI.
    /// </summary>
    class HomeAggregatedAdapterDatasetObserver : DataSetObserver
    {
        private HomeAggregatedAdapter _parent;
        public event Action RefreshUI;
        public HomeAggregatedAdapterDatasetObserver(HomeAggregatedAdapter parent)
        {
            this._parent = parent;
        }

        public override void OnChanged()
        {
            // A failing subscriber is only reported, so base.OnChanged below still runs.
            try
            {
                RefreshUI?.Invoke();
            }
            catch (Exception ex)
            {
                MintException(nameof(HomeAggregatedAdapter), nameof(OnChanged), ex);
            }
            base.OnChanged();
        }

        public override void OnInvalidated()
        {
            // Same handling as OnChanged: a failing subscriber is reported and base.OnInvalidated
            // still runs.
            try
            {
                RefreshUI?.Invoke();
            }
            catch (Exception ex)
            {
                MintException(nameof(HomeAggregatedAdapter), nameof(OnInvalidated), ex);
            }
            base.OnInvalidated();
        }

        protected override void Dispose(bool disposing)
        {
            // Drops the back reference to the aggregate adapter when the observer is disposed.
            _parent = null;
            base.Dispose(disposing);
        }


    }

    public class HomeAggregatedAdapter : BaseAdapter
    {
        private readonly HomeNewAdpter _homeAdapter;
        private readonly UpcomingEventAdapter _upcomingEventAdapter;

	    private readonly global::Android.App.Activity _context;
        public HomeAggregatedAdapter(global::Android.App.Activity context, HomeNewAdpter ha, UpcomingEventAdapter uea)
        {
	    _context = context;
            _homeAdapter = ha;
            _upcomingEventAdapter = uea;

            // A single observer instance serves both child adapters, so a change in either one
            // takes the same refresh path.
            var observer = new HomeAggregatedAdapterDatasetObserver(this);

	          observer.RefreshUI += () => {
                   try{
                     // Observer callbacks may arrive off the UI thread, so the notification is
                     // posted to the activity's UI thread; nothing is posted when the context is
                     // null.
                     _context?.RunOnUiThread(() => {
                                NotifyDataSetChanged();
                     });
                   }
                   catch(Exception ex) {
                      MintException(nameof(HomeAggregatedAdapter), nameof(observer.RefreshUI), ex);

                   }

      };
            _homeAdapter.RegisterDataSetObserver(observer);
            _upcomingEventAdapter.RegisterDataSetObserver(observer);


       }

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            long resp = -1;
            // With 3 upcoming events, positions 0 to 2 go to the upcoming adapter unchanged, and
            // position 5 becomes home position 2.
            if ((position - _upcomingEventAdapter.Count) < 0)
            {
                var pos = position;
                resp = _upcomingEventAdapter.GetItemId(pos);
            }
            else
            {
                var pos = position - _upcomingEventAdapter.Count;
                resp = _homeAdapter.GetItemId(pos);

            }
            return resp;

        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // If the child adapter throws, the error is reported and null is returned.
            View view = null;
            try
            {
                if ((position - _upcomingEventAdapter.Count) < 0)
                {
                    var pos = position;
                    view = _upcomingEventAdapter.GetView(pos, convertView, parent);

                }
                else
                {
                    var pos = position - _upcomingEventAdapter.Count;
                    view = _homeAdapter.GetView(pos, convertView, parent);

                }
            }
            catch(Exception ex)
            {
                MintException(nameof(HomeAggregatedAdapter),nameof(GetView),ex);
            }
            return view;

        }

        public override int Count
        {
            get
            {
                // This count is read again after each NotifyDataSetChanged, so it follows the
                // current sizes of both child adapters.
                return _homeAdapter.Count + _upcomingEventAdapter.Count;
            }
        }

        public override int GetItemViewType(int position)
        {
            if ((position - _upcomingEventAdapter.Count) < 0)
            {
                // Within the upcoming section, the first row gets type 1 and every later upcoming
                // row gets type 2.
                if (position == 0)
                {
                    return 1;
                }
                return 2;
            }
            else
            {
                // For example, a home row whose home type is 0 is reported here as type 3.
                var pos = position - _upcomingEventAdapter.Count;
                //On homeNewAdapter number of getItemViewType may starts from zero so to distingush them need to add + 3
                return 3 + _homeAdapter.GetItemViewType(pos);
            }

        }


        public void HandleClick(int position)
        {
            Console.Error.WriteLine(position);
        }

        public override int ViewTypeCount
        {
            get
            {
                // The total type count is the sum of both child adapters' type counts plus one.
                return _homeAdapter.ViewTypeCount + _upcomingEventAdapter.ViewTypeCount + 1;
            }

        }
    }
}
