/*
 * Builds the event's volunteer list as mixed rows, appended one occurrence day at a time, and
 * draws each row by its type. AddItem drops tasks whose id is already among the rows, so loading
 * the same day again adds nothing, and a day with no new tasks gets no date row either.
 * GetItemViewType and GetView pick among the day, task and attendee layouts from the row's runtime
 * type. ItemClick maps a tapped position back to _items and hands an open task to the activity's
 * sign-up flow.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The Volunteer tab of the event screen: per occurrence day a date row, then each task with
    /// what it still needs, then the people signed up for it. Tapping a task that still needs
    /// people opens the sign-up dialog. _items holds the rows: the day text (string), the task
    /// (ActualTask) or a sign-up (SignedUpTask).
    /// </summary>
    public class VolunteerSectionAdapter : BaseAdapter
    {
        CalendarEventActivity _activity;
        /// <summary>
        /// Public, so code that changes it outside AddItem has to call NotifyDataSetChanged itself.
        /// </summary>
        public List<object> _items = new List<object>();

        /// <summary>
        /// The event repeats and its other occurrences are loaded only when a task is tapped.
        /// </summary>
        public bool HasOtherOccurences { get; set; }

        public VolunteerSectionAdapter(CalendarEventActivity activity)
        {
            _activity = activity;
        }

        /// <summary>
        /// Adds one occurrence day with its tasks; tasks already listed are left out.
        /// </summary>
        public void AddItem(RecurrentEventsForDay day)
        {
            try
            {
                // Each incoming task is compared by id with every task already in _items, so
                // loading day A and then day A again adds nothing the second time.
                var tasks = (day.Collection ?? new List<RecurrentEventInstance>())
                    .SelectMany(x => x.Tasks ?? new List<ActualTask>())
                    .Where(x => !_items.OfType<ActualTask>().Any(y => y.id == x.id))
                    .ToList();
                if (tasks.Count == 0)
                {
                    return;
                }
                // The date row is taken from the day's own Day value converted to local time, not
                // from the task times.
                _items.Add(Comman.GetDateFromString(day.Day).ToLocalTime().ToString("dddd, MMM d", CultureInfo.InvariantCulture));
                foreach (var task in tasks)
                {
                    _items.Add(task);
                    _items.AddRange(task.tasks ?? new List<SignedUpTask>());
                }
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Comman.MintException("VolunteerSectionAdapter", "AddItem", ex);
            }
        }

        public override int Count => _items.Count;

        public override Java.Lang.Object GetItem(int position) => null;

        public override long GetItemId(int position) => position;

        public override int ViewTypeCount => 3;

        public override int GetItemViewType(int position) => _items[position] is string ? 0 : _items[position] is ActualTask ? 1 : 2;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = null;
            try
            {
                // One holder type serves all three kinds of row; only the fields for the row's
                // kind are filled.
                var holder = new VolunteerHolder { Position = position };
                if (_items[position] is string day)
                {
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.row_volunteer_day, parent, false);
                    holder.txtDate = view.FindViewById<TextView>(Resource.Id.txtDate);
                    holder.txtDate.Text = day;
                }
                else if (_items[position] is ActualTask task)
                {
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.row_volunteer_task, parent, false);
                    holder.llMain = view.FindViewById<LinearLayout>(Resource.Id.llMain);
                    holder.lblItemName = view.FindViewById<TextView>(Resource.Id.lblItemName);
                    holder.lblItemCount = view.FindViewById<TextView>(Resource.Id.lblItemCount);
                    holder.lblItemStatus = view.FindViewById<TextView>(Resource.Id.lblItemStatus);
                    holder.DueBy = view.FindViewById<TextView>(Resource.Id.DueBy);
                    holder.lblItemName.Text = task.title;
                    // Count 5 with remaining 2 reads "2 of 5 still needed"; remaining 0, or any
                    // negative value, reads "5 of 5 filled".
                    holder.lblItemCount.Text = task.remaining > 0
                        ? string.Format("{0} of {1} still needed", task.remaining, task.count)
                        : string.Format("{0} of {0} filled", task.count);
                    holder.lblItemStatus.Text = task.remaining > 0 ? "Sign Up" : "Filled";
                    // Only local clock times are shown, so the date comes from the day row above.
                    holder.DueBy.Text = Comman.GetDateFromString(task.startTime).ToLocalTime().ToString("h:mm tt", CultureInfo.InvariantCulture)
                        + " - " + Comman.GetDateFromString(task.endTime).ToLocalTime().ToString("h:mm tt", CultureInfo.InvariantCulture);
                }
                else if (_items[position] is SignedUpTask signup)
                {
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.row_volunteer_attendee, parent, false);
                    holder.lblAttendeesName = view.FindViewById<TextView>(Resource.Id.lblAttendeesName);
                    holder.lblItemCount = view.FindViewById<TextView>(Resource.Id.lblItemCount);
                    holder.lblcomments = view.FindViewById<TextView>(Resource.Id.lblcomments);
                    holder.lblAttendeesName.Text = signup.assignedto.name;
                    // Item sign-ups show their quantity, for example "x3"; other types show an
                    // empty text.
                    holder.lblItemCount.Text = signup.type == "item" ? "x" + signup.count : string.Empty;
                    holder.lblcomments.Text = signup.comment;
                    holder.lblcomments.Visibility = string.IsNullOrWhiteSpace(signup.comment) ? ViewStates.Gone : ViewStates.Visible;
                }
                // The holder is attached only when a known kind of row produced a view; otherwise
                // the blank fallback below is returned.
                if (view != null)
                {
                    holder.View = view;
                    view.Tag = holder;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("VolunteerSectionAdapter", "GetView", ex);
            }
            return view ?? new View(_activity);
        }

        /// <summary>
        /// A tap on a row of the list showing these rows (after the list's header).
        /// </summary>
        public void ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // Header views shift positions, so they are subtracted before indexing _items.
                // Taps on date rows, attendee rows and full tasks are ignored.
                var position = e.Position - ((ListView)sender).HeaderViewsCount;
                if (position >= 0 && position < _items.Count && _items[position] is ActualTask task && task.remaining > 0)
                {
                    _activity.RedirectToVolunteerSignup(task);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("VolunteerSectionAdapter", "ItemClick", ex);
            }
        }
    }
}
