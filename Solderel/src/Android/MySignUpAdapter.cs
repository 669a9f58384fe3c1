/*
 * Builds a flat list of rows for the user's sign-ups in one calendar and draws them with two row
 * types. LoadDataAsync reads the stored day feed on the UI thread and can put a formatted day
 * heading before each day's entries. It then swaps in the whole row list and calls
 * NotifyDataSetChanged. GetView tells headings (strings) from events (CalendarEntryFeedCollection)
 * by their runtime type. When no day has entries, one message row is shown instead.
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
    /// The Signups tab's "My Sign-Ups": per day the user has signed up on, each event with the
    /// tasks (or slots) they took, from the stored sign-ups of the calendar.
    /// </summary>
    public class MySignUpAdapter : BaseAdapter
    {
        Activity _activity;
        string _calendarId;
        bool _showDays;
        /// <summary>
        /// Mixed rows: a string is a day heading or the empty message, and a
        /// CalendarEntryFeedCollection is an event. GetItemViewType and GetView rely on only these
        /// two types appearing here.
        /// </summary>
        List<object> rows = new List<object>();

        public MySignUpAdapter(Activity activity, string groupId, string calendarId, bool showDays)
        {
            _activity = activity;
            _calendarId = calendarId;
            _showDays = showDays;
            // The rows are filled from the constructor, but the work is posted to the UI thread,
            // so Count is zero until that posted work runs.
            LoadDataAsync();
        }

        /// <summary>
        /// Shows the stored sign-ups again; may be called from any thread.
        /// </summary>
        public void LoadDataAsync()
        {
            // Returns early when Util.IsActivityNotFinished reports false, so nothing is posted to
            // the activity.
            if (!Util.IsActivityNotFinished(_activity))
            {
                return;
            }
            // Reading the feed and assigning rows both happen on the UI thread, so the list is
            // only replaced on the thread where the ListView reads it.
            _activity.RunOnUiThread(() =>
            {
                try
                {
                    var list = new List<object>();
                    foreach (var day in SQLClient.Instance.GetCalendarEntryFeedNew(_calendarId, true, Util.IsDemo))
                    {
                        var entries = day.Collections ?? new List<CalendarEntryFeedCollection>();
                        // A day without entries adds nothing, not even a heading.
                        if (entries.Count == 0)
                        {
                            continue;
                        }
                        if (_showDays)
                        {
                            // Day must be in yyyy-MM-dd form; the heading is the weekday name,
                            // abbreviated month and day number in invariant-culture English. A Day
                            // in any other form throws, and the catch leaves the previous rows in
                            // place.
                            list.Add(DateTime.ParseExact(day.Day, "yyyy-MM-dd", CultureInfo.InvariantCulture).ToString("dddd, MMM d", CultureInfo.InvariantCulture));
                        }
                        list.AddRange(entries);
                    }
                    if (list.Count == 0)
                    {
                        // The message row is a string, so it draws as a heading-type row.
                        list.Add(_activity.Resources.GetString(Resource.String.str_no_my_sign_ups));
                    }
                    // The new list is built on the side and swapped in with one assignment, so the
                    // ListView never sees a half-built list.
                    rows = list;
                    NotifyDataSetChanged();
                }
                catch (Exception ex)
                {
                    Comman.MintException("MySignUpAdapter", "LoadDataAsync", ex);
                }
            });
        }

        public override int Count => rows.Count;

        public override Java.Lang.Object GetItem(int position) => null;

        public override long GetItemId(int position) => position;

        public override int ViewTypeCount => 2;

        /// <summary>
        /// Type 0 is the heading or message row and 1 is the event row; ViewTypeCount of 2 must
        /// match these two values.
        /// </summary>
        public override int GetItemViewType(int position) => rows[position] is string ? 0 : 1;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = null;
            try
            {
                if (rows[position] is string text)
                {
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.row_volunteer_day, parent, false);
                    view.FindViewById<TextView>(Resource.Id.txtDate).Text = text;
                }
                else if (rows[position] is CalendarEntryFeedCollection entry)
                {
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.row_my_signup, parent, false);
                    view.FindViewById<TextView>(Resource.Id.txtSignupEvent).Text = entry.title;
                    // Keeps only the slots assigned to the user's own profile, across all tasks of
                    // the event. Item tasks read as "count x title" (count 2 and title "Cupcakes"
                    // give "2 x Cupcakes"), other tasks give the bare title. Null task lists count
                    // as empty.
                    var mine = (entry.tasks ?? new List<ActualTask>())
                        .SelectMany(task => (task.tasks ?? new List<SignedUpTask>()).Where(x => Validations.IsOwnProfile(x.assignedto.id))
                            .Select(x => task.type == "item" ? string.Format("{0} x {1}", x.count, task.title) : task.title));
                    view.FindViewById<TextView>(Resource.Id.txtSignupTasks).Text = string.Join(", ", mine);
                    // The start is converted to local time and shown in a form such as "3:30 PM".
                    view.FindViewById<TextView>(Resource.Id.txtSignupTime).Text = Comman.GetDateFromString(entry.ScheduleStartDate).ToLocalTime().ToString("h:mm tt", CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("MySignUpAdapter", "GetView", ex);
            }
            // A row that failed still returns an empty View, because the ListView needs a non-null
            // view.
            return view ?? new View(_activity);
        }
    }
}
