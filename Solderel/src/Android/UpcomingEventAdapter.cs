/*
 * Shows upcoming events as a header row plus one row per stored event entry from today on. The
 * constructor reads the local store and subscribes to EventUpdateUpcomingEvent. LoadUpcomingEvents
 * asks the server; when the event fires, the handler rereads the store on the UI thread and
 * refreshes the list. Unsubscribe must be called when the adapter is done, because the APIClient
 * singleton otherwise keeps a reference to it and its activity.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The signed-in user's upcoming events above the feed: a header row, then one row per event
    /// from today on. The stored event feed is shown first; the server's answer (stored by
    /// GetEventsAfterAsync, announced by EventUpdateUpcomingEvent) replaces it.
    /// </summary>
    public class UpcomingEventAdapter : BaseAdapter
    {
        readonly Activity _activity;
        readonly bool _isDemo;
        List<CalendarEntryFeedCollection> _events = new List<CalendarEntryFeedCollection>();

        public UpcomingEventAdapter(Activity activity, bool isDemo)
        {
            _activity = activity;
            _isDemo = isDemo;
            try
            {
                LoadFromDB();
                APIClient.Instance.EventUpdateUpcomingEvent += Instance_EventUpdateUpcomingEvent;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "UpcomingEventAdapter()", ex);
            }
        }

        /// <summary>
        /// Asks the server for the events from today on.
        /// </summary>
        public async void LoadUpcomingEvents()
        {
            try
            {
                // Skipped when there is no profile or no network; the list then keeps whatever the
                // store held.
                if (Comman.Profile == null || !Comman.IsNetworkAvailable)
                    return;
                // The awaited result is not used here. The rows change only when the update event
                // fires and the store is read again.
                await APIClient.Instance.GetEventsAfterAsync(Comman.Profile.ProfileId, DateTime.Now.Date, TimeZoneInfo.Local.Id, null, true, null, _isDemo);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "LoadUpcomingEvents", ex);
            }
        }

        public void Unsubscribe()
        {
            APIClient.Instance.EventUpdateUpcomingEvent -= Instance_EventUpdateUpcomingEvent;
        }

        void Instance_EventUpdateUpcomingEvent()
        {
            try
            {
                // Returns early when Util.IsActivityNotFinished(_activity) is false, so nothing is
                // posted to the UI thread in that case.
                if (!Util.IsActivityNotFinished(_activity))
                    return;
                _activity.RunOnUiThread(() =>
                {
                    LoadFromDB();
                    NotifyDataSetChanged();
                });
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "Instance_EventUpdateUpcomingEvent", ex);
            }
        }

        void LoadFromDB()
        {
            // Today is formatted as yyyy-MM-dd with the invariant culture, so the query key does
            // not depend on the device locale. Each stored day's collections are flattened into
            // one list, and a null collection counts as none.
            var today = DateTime.Now.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            _events = SQLClient.Instance.GetUpcomingEventDays(today, _isDemo)
                .SelectMany(x => x.Collections ?? new List<CalendarEntryFeedCollection>())
                .ToList();
        }

        /// <summary>
        /// The header counts only when there is at least one event: no events give 0 rows, three
        /// events give 4, and event i sits at position i + 1.
        /// </summary>
        public override int Count => _events.Count == 0 ? 0 : _events.Count + 1;

        public override Java.Lang.Object GetItem(int position)
        {
            return null;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override int ViewTypeCount => 2;

        public override int GetItemViewType(int position)
        {
            return position == 0 ? 0 : 1;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            if (position == 0)
            {
                // A recycled header view is reused as it is; view type 0 means any convertView
                // passed here is a header.
                return convertView ?? _activity.LayoutInflater.Inflate(Resource.Layout.UpcomingEventHeaderLayout, null);
            }
            var view = convertView ?? _activity.LayoutInflater.Inflate(Resource.Layout.UpcomingEventRowLayout, null);
            try
            {
                var item = _events[position - 1];
                view.FindViewById<TextView>(Resource.Id.txtUpcomingEventTitle).Text = item.title ?? string.Empty;
                // A Day that is not in yyyy-MM-dd form is shown as stored, and a location, when
                // present, is appended after a middle dot.
                var day = DateTime.TryParseExact(item.Day, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
                    ? date.ToString("ddd, MMM d", CultureInfo.InvariantCulture) : item.Day;
                view.FindViewById<TextView>(Resource.Id.txtUpcomingEventDay).Text = string.IsNullOrEmpty(item.location) ? day : day + " · " + item.location;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "GetView", ex);
            }
            return view;
        }
    }
}
