/*
 * Lists volunteer requests for one calendar, or for all calendars with an empty id, reading them
 * from the local store. The constructor shows the stored rows at once, then posts RefreshData to
 * the UI thread. RefreshData asks the server for requests from today's UTC midnight and then
 * rereads the store, so the server's answer reaches the list only through what GetVolunteerAsync
 * stores. The footer shows during the request, and both the footer and the swipe refresher are
 * reset in finally, also when the request fails or is skipped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The Signups tab's open volunteer requests of one calendar ("" for all of the user's): the
    /// stored ones at once, then the server's. The footer shows while a load runs.
    /// </summary>
    public class VolunteerAdapter : BaseAdapter<VolunteerEntryFeed>
    {
        Activity _activity;
        string _calendarId;
        ViewGroup _footer;
        SwipeRefreshLayout _refresher;
        public List<VolunteerEntryFeed> items = new List<VolunteerEntryFeed>();

        public VolunteerAdapter(Activity activity, string calendarId, ViewGroup footer, SwipeRefreshLayout refresher)
        {
            _activity = activity;
            // A null calendar id becomes empty, the value that stands for all calendars.
            _calendarId = calendarId ?? string.Empty;
            _footer = footer;
            _refresher = refresher;
            try
            {
                ShowStored();
                // Posted instead of awaited because a constructor cannot await; the lambda runs on
                // the UI thread, where the footer may be changed.
                _activity.RunOnUiThread(async () => await RefreshData(_calendarId));
            }
            catch (Exception ex)
            {
                Comman.MintException("VolunteerAdapter", "VolunteerAdapter", ex);
            }
        }

        public override VolunteerEntryFeed this[int position] => items[position];

        public override int Count => items.Count;

        public override long GetItemId(int position) => position;

        /// <summary>
        /// Fetches the calendar's requests from today on and shows them.
        /// </summary>
        public async Task RefreshData(string calendarId)
        {
            try
            {
                // The id is stored before the network check, so a later ShowStored reads this
                // calendar even when the check returns early.
                _calendarId = calendarId ?? string.Empty;
                if (!Comman.IsNetworkAvailable || Comman.Profile == null)
                {
                    return;
                }
                if (_footer != null)
                {
                    _footer.Visibility = ViewStates.Visible;
                }
                // Milliseconds from the Unix epoch to today's UTC midnight, a whole number held in
                // a double; one day after the epoch gives 86400000.
                var startDate = Math.Floor(DateTime.UtcNow.Date.Subtract(new DateTime(1970, 1, 1)).TotalMilliseconds);
                await APIClient.Instance.GetVolunteerAsync(_calendarId, startDate, Util.IsDemo);
                ShowStored();
            }
            catch (Exception ex)
            {
                Comman.MintException("VolunteerAdapter", "RefreshData", ex);
            }
            finally
            {
                if (_footer != null)
                {
                    _footer.Visibility = ViewStates.Gone;
                }
                if (_refresher != null)
                {
                    _refresher.Refreshing = false;
                }
            }
        }

        void ShowStored()
        {
            // Replaces the whole list, so positions taken before this call now refer to the new
            // rows.
            items = SQLClient.Instance.GetVolunteerEntryFeed(_calendarId, Util.IsDemo);
            NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = _activity.LayoutInflater.Inflate(Resource.Layout.row_volunteer_request, parent, false);
            try
            {
                var item = items[position];
                view.FindViewById<TextView>(Resource.Id.txtRequestTitle).Text = item.Title;
                view.FindViewById<TextView>(Resource.Id.txtRequestDate).Text = string.IsNullOrEmpty(item.NextOccurrence)
                    ? string.Empty
                    : Comman.GetDateFromString(item.NextOccurrence).ToLocalTime().ToString("ddd, MMM d · h:mm tt", CultureInfo.InvariantCulture);
                view.FindViewById<TextView>(Resource.Id.txtRequestNeeds).Text = Needs(item);
                view.FindViewById<TextView>(Resource.Id.txtRequestCalendar).Text = item.CalendarName;
            }
            catch (Exception ex)
            {
                Comman.MintException("VolunteerAdapter", "GetView", ex);
            }
            return view;
        }

        /// <summary>
        /// "Need 2 items & 3 people", "3 slots available", or "Request Filled".
        /// </summary>
        static string Needs(VolunteerEntryFeed item)
        {
            if (item.Tag == "tagPTMeeting")
            {
                // PT meeting requests count slots: 1 gives "1 slot available", and 0 or less gives
                // "Slots Filled".
                return item.helpCount > 0 ? string.Format("{0} slot{1} available", item.helpCount, item.helpCount == 1 ? string.Empty : "s") : "Slots Filled";
            }
            // Other requests list what is still needed: ItemCount 2 with helpCount 3 gives "Need 2
            // items & 3 people", ItemCount 1 alone gives "Need 1 item", and both at 0 give
            // "Request Filled". People stay plural, so helpCount 1 reads "1 people".
            var parts = new List<string>();
            if (item.ItemCount > 0)
            {
                parts.Add(string.Format("{0} item{1}", item.ItemCount, item.ItemCount == 1 ? string.Empty : "s"));
            }
            if (item.helpCount > 0)
            {
                parts.Add(string.Format("{0} people", item.helpCount));
            }
            return parts.Count == 0 ? "Request Filled" : "Need " + string.Join(" & ", parts);
        }
    }
}
