/*
 * Flattens a conference's time slots into one list of mixed rows and draws each row by its kind.
 * AddItem appends, for each local date, a date string followed by each ActualTask slot and its
 * SignedUpTask sign-ups, in the order the day's collection gives them. GetItemViewType and GetView
 * choose the layout from the row's runtime type. ItemClick maps a tapped list position back to
 * _rows and either opens the owner's slot options or asks the parent to confirm a sign-up.
 * RemoveItem lets callers on any thread drop a row.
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
    /// The Time Slots tab of a parent-teacher conference: per date a date row, then each slot and
    /// the parents signed up for it. A parent taps an open slot to take it; the organizer taps any
    /// slot for its options.
    /// </summary>
    public class TimeSlotsSectionAdapter : BaseAdapter
    {
        CalendarEventActivity _activity;
        /// <summary>
        /// Holds three kinds of entry: a string for date and placeholder rows, an ActualTask for a
        /// slot, and a SignedUpTask for a sign-up. GetItemViewType and GetView rely on exactly
        /// these types.
        /// </summary>
        List<object> _rows = new List<object>();

        /// <summary>
        /// With no slots left, still show deletedDate's date row (after the last slot of a date went).
        /// </summary>
        public bool isShowHeader;
        /// <summary>
        /// Read only when AddItem meets a day with no slots while isShowHeader is set; it is parsed
        /// with Comman.GetDateFromString.
        /// </summary>
        public string deletedDate;

        /// <summary>
        /// Other dates of the conference can be chosen (no longer offered).
        /// </summary>
        public bool HasOtherDates;

        /// <summary>
        /// The slot last tapped.
        /// </summary>
        public ActualTask SelectedActualTask;

        public TimeSlotsSectionAdapter(CalendarEventActivity activity)
        {
            _activity = activity;
        }

        /// <summary>
        /// Adds the slots of the given day, grouped under their dates in start order.
        /// </summary>
        public void AddItem(RecurrentEventsForDay day)
        {
            try
            {
                // Missing collections or task lists count as empty, so a day with nothing yields
                // no rows unless the deleted-date case below applies.
                var slots = (day.Collection ?? new List<RecurrentEventInstance>()).SelectMany(x => x.Tasks ?? new List<ActualTask>()).ToList();
                if (slots.Count == 0 && isShowHeader && !string.IsNullOrEmpty(deletedDate))
                {
                    // Both rows added here are strings, so the no-slots text is drawn with the
                    // date-row layout.
                    _rows.Add(DateText(Comman.GetDateFromString(deletedDate)));
                    _rows.Add(_activity.Resources.GetString(Resource.String.timeslot_no_slots));
                }
                // Groups by the local calendar date of each slot's start, so at UTC+2 a slot
                // starting 23:30 UTC appears under the next day. Each call appends to the rows
                // from earlier calls, so a date that shows up in two calls gets two date rows.
                foreach (var date in slots.GroupBy(x => Comman.GetDateFromString(x.startTime).ToLocalTime().Date))
                {
                    _rows.Add(DateText(date.Key));
                    foreach (var slot in date)
                    {
                        _rows.Add(slot);
                        _rows.AddRange(slot.tasks ?? new List<SignedUpTask>());
                    }
                }
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Comman.MintException("TimeSlotsSectionAdapter", "AddItem", ex);
            }
        }

        /// <summary>
        /// Takes the row off the list; may be called from any thread.
        /// </summary>
        public void RemoveItem(int position)
        {
            // Marshalled to the UI thread because the adapter's data and NotifyDataSetChanged must
            // change there. An out-of-range position is ignored, and only that one row goes: a
            // removed slot's sign-up rows and date row stay.
            _activity.RunOnUiThread(() =>
            {
                try
                {
                    if (position >= 0 && position < _rows.Count)
                    {
                        _rows.RemoveAt(position);
                        NotifyDataSetChanged();
                    }
                }
                catch (Exception ex)
                {
                    Comman.MintException("TimeSlotsSectionAdapter", "RemoveItem", ex);
                }
            });
        }

        static string DateText(DateTime date)
        {
            // Invariant culture keeps English day and month names, for example "Tuesday, Mar 5",
            // whatever the device language.
            return date.ToString("dddd, MMM d", CultureInfo.InvariantCulture);
        }

        public override int Count => _rows.Count;

        public override Java.Lang.Object GetItem(int position) => null;

        public override long GetItemId(int position) => position;

        public override int ViewTypeCount => 3;

        /// <summary>
        /// Returns 0 for strings, 1 for slots and 2 for anything else, which matches ViewTypeCount
        /// 3.
        /// </summary>
        public override int GetItemViewType(int position) => _rows[position] is string ? 0 : _rows[position] is ActualTask ? 1 : 2;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = null;
            try
            {
                if (_rows[position] is string text)
                {
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.row_timeslot_header, parent, false);
                    view.FindViewById<TextView>(Resource.Id.txtDate).Text = text;
                }
                else if (_rows[position] is ActualTask slot)
                {
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.row_timeslot, parent, false);
                    var holder = new TimeSlotHolder { Position = position, View = view };
                    holder.llMain = view.FindViewById<LinearLayout>(Resource.Id.llMain);
                    holder.lblItemName = view.FindViewById<TextView>(Resource.Id.lblItemName);
                    holder.lblItemStatus = view.FindViewById<TextView>(Resource.Id.lblItemStatus);
                    holder.btnTimeSlotSignUp = view.FindViewById<Button>(Resource.Id.btnTimeSlotSignUp);
                    holder.btnTimeSlotFilled = view.FindViewById<TextView>(Resource.Id.btnTimeSlotFilled);
                    // The organizer never gets the sign-up button. A parent sees it only while
                    // places remain and they are not signed up. With remaining 0 and the user not
                    // among the sign-ups, the row reads "Filled" and shows the filled marker; the
                    // user's own full slot reads "You're signed up" without the marker.
                    var isOwner = Validations.OwnEventOwner();
                    var mine = slot.tasks != null && slot.tasks.Any(x => Validations.IsOwnProfile(x.assignedto.id));
                    holder.lblItemName.Text = slot.title;
                    holder.lblItemStatus.Text = mine ? "You're signed up" : slot.remaining > 0 ? "Open" : "Filled";
                    holder.btnTimeSlotSignUp.Visibility = !isOwner && !mine && slot.remaining > 0 ? ViewStates.Visible : ViewStates.Gone;
                    holder.btnTimeSlotFilled.Visibility = slot.remaining == 0 && !mine ? ViewStates.Visible : ViewStates.Gone;
                    view.Tag = holder;
                }
                else if (_rows[position] is SignedUpTask signup)
                {
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.row_timeslot_attendee, parent, false);
                    var holder = new TimeSlotAttendeesHolder { Position = position };
                    holder.lblAttendeesName = view.FindViewById<TextView>(Resource.Id.lblAttendeesName);
                    holder.lblcomments = view.FindViewById<TextView>(Resource.Id.lblcomments);
                    holder.lblAttendeesName.Text = signup.assignedto.name;
                    holder.lblcomments.Text = signup.comment;
                    holder.lblcomments.Visibility = string.IsNullOrWhiteSpace(signup.comment) ? ViewStates.Gone : ViewStates.Visible;
                    view.Tag = holder;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("TimeSlotsSectionAdapter", "GetView", ex);
            }
            // A blank view is returned when inflating or binding throws, because the list cannot
            // accept a null view.
            return view ?? new View(_activity);
        }

        /// <summary>
        /// A tap on a row of the list showing these rows (after the list's header).
        /// </summary>
        public void ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // e.Position counts the ListView's header views, so they are subtracted. Taps on
                // headers, date rows and sign-up rows return without doing anything.
                var position = e.Position - ((ListView)sender).HeaderViewsCount;
                if (position < 0 || position >= _rows.Count || !(_rows[position] is ActualTask slot))
                {
                    return;
                }
                SelectedActualTask = slot;
                // The organizer gets the options dialog for any slot, open or full, along with the
                // row index. A parent reaches the confirmation only for an open slot they are not
                // already in, which mirrors the button rule in GetView.
                if (Validations.OwnEventOwner())
                {
                    _activity.ShowSignedTimeSlotDialog(slot, position);
                }
                else if (slot.remaining > 0 && (slot.tasks == null || !slot.tasks.Any(x => Validations.IsOwnProfile(x.assignedto.id))))
                {
                    _activity.ConfirmTimeSlotSignup(slot);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("TimeSlotsSectionAdapter", "ItemClick", ex);
            }
        }
    }
}
