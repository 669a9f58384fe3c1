using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json.Linq;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The calendar tab's list of upcoming events: a row per day, then that day's events. The
    /// stored days show at once; the server's feed from today replaces them, and later days are
    /// added a page at a time. Tapping an event opens it in CalendarEventActivity.
    /// </summary>
    public class CommunitiesEventsNewAdapter : BaseAdapter<CalandarEventItem>
    {
        Activity _activity;
        List<CalandarEventItem> items = new List<CalandarEventItem>();
        ListView _list;
        bool noMoreEvents;
        Task loading = Task.CompletedTask;

        /// <summary>
        /// The days shown, by "yyyy-MM-dd". A next page is added to them, so another list's load
        /// from today (which replaces the stored days) doesn't take it off this one.
        /// </summary>
        SortedDictionary<string, List<CalendarEntryFeedCollection>> days = new SortedDictionary<string, List<CalendarEntryFeedCollection>>(StringComparer.Ordinal);

        public CommunitiesEventsNewAdapter(Activity activity)
        {
            _activity = activity;
            try
            {
                ShowStoredDays(true);
                Reload();
            }
            catch (Exception ex)
            {
                Comman.MintException("CommunitiesEventsNewAdapter", "CommunitiesEventsNewAdapter", ex);
            }
        }

        public override CalandarEventItem this[int position] => items[position];

        public override int Count => items.Count;

        public override long GetItemId(int position) => position;

        public override int ViewTypeCount => 3;

        public override int GetItemViewType(int position) => items[position].header ? 0 : items[position].footer ? 2 : 1;

        /// <summary>
        /// Shows the stored days, then (fromServer) reloads the feed from today.
        /// </summary>
        public Task LoadDataAsync(bool fromServer = true) => InTurn(() => LoadFromTodayAsync(fromServer));

        /// <summary>
        /// reload: the feed again from today (an answer to an invitation changed it); otherwise
        /// the next page, from the day after the last day shown.
        /// </summary>
        public Task LoadMoreEvents(bool reload) => reload ? LoadDataAsync() : InTurn(LoadNextPageAsync);

        /// <summary>
        /// The list's loads run one after another, so a reload from today never lands while a
        /// page is loading.
        /// </summary>
        Task InTurn(Func<Task> load) => loading = AfterAsync(loading, load);

        static async Task AfterAsync(Task previous, Func<Task> load)
        {
            await previous;
            await load();
        }

        async Task LoadFromTodayAsync(bool fromServer)
        {
            try
            {
                ShowStoredDays(false);
                if (!fromServer || Comman.Profile == null || !Comman.IsNetworkAvailable)
                {
                    return;
                }
                noMoreEvents = false;
                await APIClient.Instance.GetEventsAfterAsync(Comman.Profile.ProfileId, DateTime.Now.Date, Comman.RenameTimeZone(""), null, true, null, Util.IsDemo);
                ShowStoredDays(true);
            }
            catch (Exception ex)
            {
                Comman.MintException("CommunitiesEventsNewAdapter", "LoadDataAsync", ex);
            }
        }

        /// <summary>
        /// The next page is added from the server's answer itself, and an empty page means there
        /// are no more events; the stored days may meanwhile have been replaced by another list's
        /// reload from today.
        /// </summary>
        async Task LoadNextPageAsync()
        {
            try
            {
                var last = days.Keys.LastOrDefault();
                if (noMoreEvents || last == null || Comman.Profile == null || !Comman.IsNetworkAvailable)
                {
                    return;
                }
                var next = DateTime.ParseExact(last, "yyyy-MM-dd", CultureInfo.InvariantCulture).AddDays(1);
                var timeStamp = (int)next.ToUniversalTime().Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
                var page = await APIClient.Instance.GetDataAsync(string.Format("{0}/calendarEntryFeed?startDate={1}000&tz={2}", Comman.Profile.ProfileId, timeStamp, Comman.RenameTimeZone("")), Util.IsDemo);
                if (!page.HasValues)
                {
                    return;
                }
                var pageDays = page.GetWithDefault("collection", new JArray()).OfType<JObject>()
                    .Select(x => new CalendarEntryFeedNew { IsDemo = Util.IsDemo, Day = x.GetWithDefault("day", string.Empty), strCollection = x.GetWithDefault("collection", new JArray()).ToString() }).ToList();
                noMoreEvents = pageDays.Count == 0;
                SQLClient.Instance.SaveMySignUp(pageDays);
                foreach (var day in pageDays.Where(x => x.Collections?.Count > 0))
                {
                    days[day.Day] = day.Collections;
                }
                ShowDays();
            }
            catch (Exception ex)
            {
                Comman.MintException("CommunitiesEventsNewAdapter", "LoadMoreEvents", ex);
            }
        }

        public void Instance_CalendarEventCreatedOrUpdated(string calendarEntryId)
        {
            Reload();
        }

        public void Instance_EventUpdateInvite(string calendarEntryId, string status)
        {
            Reload();
        }

        public void Instance_CalendarEventDeleted(string calendarEntryId, string day)
        {
            Reload();
        }

        void Reload()
        {
            if (Util.IsActivityNotFinished(_activity))
            {
                _activity.RunOnUiThread(async () => await LoadDataAsync());
            }
        }

        /// <summary>
        /// The stored days from today on, with their events.
        /// </summary>
        SortedDictionary<string, List<CalendarEntryFeedCollection>> StoredDays()
        {
            var today = DateTime.Now.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            var stored = new SortedDictionary<string, List<CalendarEntryFeedCollection>>(StringComparer.Ordinal);
            foreach (var day in SQLClient.Instance.GetCalendarEntryFeedNew(null, false, Util.IsDemo).Where(x => string.CompareOrdinal(x.Day, today) >= 0).GroupBy(x => x.Day))
            {
                var events = day.SelectMany(x => x.Collections ?? new List<CalendarEntryFeedCollection>()).GroupBy(x => x.id).Select(x => x.First()).ToList();
                if (events.Count > 0)
                {
                    stored[day.Key] = events;
                }
            }
            return stored;
        }

        /// <summary>
        /// Shows the stored days: only those (replace), or added to the days shown.
        /// </summary>
        void ShowStoredDays(bool replace)
        {
            var stored = StoredDays();
            if (replace)
            {
                days = stored;
            }
            else
            {
                foreach (var day in stored)
                {
                    days[day.Key] = day.Value;
                }
            }
            ShowDays();
        }

        /// <summary>
        /// The days shown as day rows and event rows; a last row says when there is nothing
        /// (more) to come.
        /// </summary>
        void ShowDays()
        {
            var rows = new List<CalandarEventItem>();
            foreach (var day in days)
            {
                rows.Add(new CalandarEventItem { header = true, EventDate = day.Key });
                rows.AddRange(day.Value.Select(x => new CalandarEventItem { EventDate = day.Key, CollectionItem = x }));
            }
            if (rows.Count == 0 || noMoreEvents)
            {
                rows.Add(new CalandarEventItem { footer = true });
            }
            items = rows;
            NotifyDataSetChanged();
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = null;
            try
            {
                if (parent is ListView list && list != _list)
                {
                    _list = list;
                    _list.ItemClick += List_ItemClick;
                }
                var item = items[position];
                if (item.header)
                {
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.row_calendar_day, parent, false);
                    var date = DateTime.ParseExact(item.EventDate, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                    view.FindViewById<TextView>(Resource.Id.txtCalendarDay).Text = date == DateTime.Today
                        ? _activity.Resources.GetString(Resource.String.today)
                        : date == DateTime.Today.AddDays(1) ? _activity.Resources.GetString(Resource.String.tomorrow) : date.ToString("dddd, MMM d", CultureInfo.InvariantCulture);
                }
                else if (item.footer)
                {
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.row_calendar_footer, parent, false);
                    view.FindViewById<TextView>(Resource.Id.txtCalendarFooter).Text = items.Count == 1
                        ? _activity.Resources.GetString(Resource.String.calendar_no_upcoming_events)
                        : _activity.Resources.GetString(Resource.String.calendar_no_more_events);
                }
                else
                {
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.row_calendar_event, parent, false);
                    var entry = item.CollectionItem;
                    view.FindViewById<TextView>(Resource.Id.txtEventTitle).Text = entry.title;
                    var start = Comman.GetDateFromString(entry.ScheduleStartDate).ToLocalTime();
                    var end = Comman.GetDateFromString(entry.ScheduleEndDate).ToLocalTime();
                    view.FindViewById<TextView>(Resource.Id.txtEventTime).Text = entry.ScheduleAllDay
                        ? "All day"
                        : start.ToString("h:mm tt", CultureInfo.InvariantCulture) + " - " + end.ToString("h:mm tt", CultureInfo.InvariantCulture);
                    view.FindViewById<TextView>(Resource.Id.txtEventTag).Text = entry.EventTagText;
                    view.FindViewById<TextView>(Resource.Id.txtEventCalendar).Text = entry.calendarName;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("CommunitiesEventsNewAdapter", "GetView", ex);
            }
            return view ?? new View(_activity);
        }

        /// <summary>
        /// The event screen reads the event from Util.calendarEntryFeed.
        /// </summary>
        void List_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                var position = e.Position - _list.HeaderViewsCount;
                if (position < 0 || position >= items.Count || items[position].CollectionItem == null)
                {
                    return;
                }
                Util.calendarEntryFeed = items[position].CollectionItem;
                _activity.StartActivity(new Intent(_activity, typeof(CalendarEventActivity)));
                _activity.OverridePendingTransition(Resource.Animation.right_in, Resource.Animation.left_out);
            }
            catch (Exception ex)
            {
                Comman.MintException("CommunitiesEventsNewAdapter", "List_ItemClick", ex);
            }
        }
    }
}
