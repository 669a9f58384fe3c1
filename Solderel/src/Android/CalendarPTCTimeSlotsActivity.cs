/*
 * Lists a conference's slots grouped by date, lets the user add or delete slots, and saves what is
 * left. OnCreate turns Util.calendarEntryFeed's tasks into one flat list of header, slot and "add
 * another" footer rows that the adapter shows. AddAnother and the delete dialog change that list
 * in place, then call ShowSlots to redraw and recount it. Rows are flagged, never removed, so
 * adapter positions stay valid between a tap and the call here. Save_Click reads the same list,
 * skips flagged rows, and replaces Util.calendarEntryFeed with the server's answer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json.Linq;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The slots of a parent-teacher conference (Util.calendarEntryFeed) by date, to delete,
    /// restore, or add one more after a date's last slot (CalendarParentTeacherTimeSlotsAdapter).
    /// Deleting a slot or a date that parents signed up for asks first (DialogTitle, IsAllSlot).
    /// Save sends the slots that are left; the caller gets the PTCEditDetails result.
    /// </summary>
    [Activity(Label = "PTC Time Slots Screen", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CalendarPTCTimeSlotsActivity : BaseSolderelActivity
    {
        /// <summary>
        /// Used as the delete dialog's title when the dialog is built, so it must be set before
        /// ShowTimeSlotDeleteOptionDialog is called.
        /// </summary>
        public string DialogTitle;
        /// <summary>
        /// Read only when Yes is tapped: true deletes every slot of adapter.SelectedDate, false
        /// deletes only the row at adapter.SelectedPosion.
        /// </summary>
        public bool IsAllSlot;
        CalendarParentTeacherTimeSlotsAdapter adapter;
        /// <summary>
        /// Flat rows in display order; adapter positions index straight into this list.
        /// </summary>
        List<TimeSlotListItems> slots = new List<TimeSlotListItems>();
        /// <summary>
        /// Server task id of each slot loaded in OnCreate; slots added by AddAnother have no entry,
        /// so Save_Click sends them with a null taskId.
        /// </summary>
        Dictionary<TimeSlotListItems, string> slotTaskIds = new Dictionary<TimeSlotListItems, string>();
        TextView txtSave;
        Dialog dialogDelete;
        /// <summary>
        /// Taken once here and passed to the save call.
        /// </summary>
        bool isDemo;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                // Must come before SetContentView, or Android throws.
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.activity_ptc_timeslots);
                // Every later step reads the feed, so without one the screen closes at once.
                if (Util.calendarEntryFeed == null)
                {
                    Finish();
                    return;
                }
                isDemo = Util.IsDemo;
                FindViewById<TextView>(Resource.Id.txtHeader).Text = Util.calendarEntryFeed.title;
                FindViewById<LinearLayout>(Resource.Id.llback).Click += (s, e) => OnBackPressed();
                txtSave = FindViewById<TextView>(Resource.Id.ptctimeSlotList_btnSave);
                txtSave.Click += Save_Click;
                // FromEdit defaults to true when the caller did not pass it.
                adapter = new CalendarParentTeacherTimeSlotsAdapter(this, Intent.GetBooleanExtra("FromEdit", true));
                FindViewById<ListView>(Resource.Id.ptctimeSlotList).Adapter = adapter;
                // Sorting before GroupBy keeps dates in order and slots in time order within a
                // date, since GroupBy keeps source order. For example, tasks at 3:20 PM and 3:00
                // PM on one day become header, 3:00, 3:20, footer. A null task list gives no rows.
                foreach (var date in (Util.calendarEntryFeed.tasks ?? new List<ActualTask>())
                    .OrderBy(x => Comman.GetDateFromString(x.startTime))
                    .GroupBy(x => Comman.GetDateFromString(x.startTime).Date))
                {
                    slots.Add(new TimeSlotListItems { isHeader = true, TimeSlotDate = date.Key });
                    foreach (var task in date)
                    {
                        // The assignee is the first sub-task's assignedto name, or null when there
                        // are no sub-tasks.
                        var item = new TimeSlotListItems
                        {
                            TimeSlotTitle = task.title,
                            TimeSlotDate = date.Key,
                            TimeSlotStartDate = Comman.GetDateFromString(task.startTime),
                            TimeSlotEndDate = Comman.GetDateFromString(task.endTime),
                            TimeSlotCount = task.count,
                            TimeSlotAssigneName = task.tasks?.FirstOrDefault()?.assignedto.name,
                        };
                        slots.Add(item);
                        slotTaskIds[item] = task.id;
                    }
                    // The footer carries its date, which AddAnother uses to find the slots to
                    // extend.
                    slots.Add(new TimeSlotListItems { isAddNew = true, TimeSlotDate = date.Key });
                }
                ShowSlots();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        void ShowSlots()
        {
            adapter.UpdateData(slots);
            // Counts real slots still kept; for example, three slots with one deleted shows "2
            // Time Slots". Save is disabled at zero, so an empty slot list is never sent.
            var total = slots.Count(x => !x.isDeleted && !x.isBreak && !x.isHeader && !x.isAddNew);
            FindViewById<TextView>(Resource.Id.ptctimeSlotList_txtTimeslot).Text = total == 0 ? "No Time Slots" : total == 1 ? "1 Time Slot" : total + " Time Slots";
            txtSave.Enabled = total > 0;
        }

        /// <summary>
        /// One more slot after the last one of the date whose "add another" was tapped, as long
        /// as the slot before it.
        /// </summary>
        public void AddAnother()
        {
            try
            {
                // SelectedPosion is the tapped footer; inserting there pushes the footer down, so
                // the new slot lands last in its date.
                var footer = slots[adapter.SelectedPosion];
                var last = slots.LastOrDefault(x => x.TimeSlotDate == footer.TimeSlotDate && !x.isHeader && !x.isAddNew);
                // The length copies the last slot when its end is after its start, else it is 15
                // minutes. The start is that slot's end, or 9:00 AM on the date when it has none.
                // For example, a last slot of 3:00 to 3:20 PM gives 3:20 to 3:40 PM, titled "3:20
                // PM - 3:40 PM".
                var length = last != null && last.TimeSlotEndDate > last.TimeSlotStartDate ? last.TimeSlotEndDate - last.TimeSlotStartDate : TimeSpan.FromMinutes(15);
                var start = last != null ? last.TimeSlotEndDate : footer.TimeSlotDate.AddHours(9);
                var end = start + length;
                // The count copies the last slot's, or is 1 when the date has none.
                slots.Insert(adapter.SelectedPosion, new TimeSlotListItems
                {
                    TimeSlotTitle = start.ToString("h:mm tt", CultureInfo.InvariantCulture) + " - " + end.ToString("h:mm tt", CultureInfo.InvariantCulture),
                    TimeSlotDate = footer.TimeSlotDate,
                    TimeSlotStartDate = start,
                    TimeSlotEndDate = end,
                    TimeSlotCount = last?.TimeSlotCount ?? 1,
                });
                ShowSlots();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "AddAnother", ex);
            }
        }

        /// <summary>
        /// Asks (with DialogTitle) before deleting a slot, or the whole date when isAllSlot, that
        /// parents signed up for.
        /// </summary>
        public void ShowTimeSlotDeleteOptionDialog(bool isAllSlot)
        {
            try
            {
                dialogDelete = new Dialog(this);
                dialogDelete.SetContentView(Resource.Layout.dialog_timeslot_delete);
                dialogDelete.FindViewById<TextView>(Resource.Id.txtTimeSlotDeleteTitle).Text = DialogTitle;
                dialogDelete.FindViewById<Button>(Resource.Id.btnTimeSlotDeleteNo).Click += (s, e) => dialogDelete.Dismiss();
                dialogDelete.FindViewById<Button>(Resource.Id.btnTimeSlotDeleteYes).Click += (s, e) =>
                {
                    try
                    {
                        dialogDelete.Dismiss();
                        if (IsAllSlot)
                        {
                            // Break rows are left alone; the others are only flagged, so positions
                            // and slotTaskIds stay valid and Save_Click skips them.
                            slots.Where(x => x.TimeSlotDate == adapter.SelectedDate && !x.isHeader && !x.isAddNew && !x.isBreak).ToList().ForEach(x => x.isDeleted = true);
                            // First throws when the date has no header row; the catch below
                            // reports it.
                            slots.First(x => x.isHeader && x.TimeSlotDate == adapter.SelectedDate).isDateDelete = true;
                        }
                        else
                        {
                            // The row at the adapter's current position is flagged, not removed.
                            slots[adapter.SelectedPosion].isDeleted = true;
                        }
                        ShowSlots();
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException(Class.SimpleName, "btnTimeSlotDeleteYes", ex);
                    }
                };
                dialogDelete.Show();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "ShowTimeSlotDeleteOptionDialog", ex);
            }
        }

        /// <summary>
        /// Sends the slots that are left (deleted ones and their sign-ups go) and hands the
        /// updated conference back.
        /// </summary>
        async void Save_Click(object sender, EventArgs e)
        {
            try
            {
                // Checked before anything is built, so an offline tap only shows a toast.
                if (!Comman.IsNetworkAvailable)
                {
                    Util.CustomToastShort(this, Resources.GetString(Resource.String.network_error));
                    return;
                }
                var tasks = new List<PTCEventTask>();
                // Only kept, real slots go into the request.
                foreach (var slot in slots.Where(x => !x.isDeleted && !x.isBreak && !x.isHeader && !x.isAddNew))
                {
                    // Times are GetUnixtimeStamp's value times 1000, truncated to long.
                    tasks.Add(new PTCEventTask
                    {
                        title = slot.TimeSlotTitle,
                        count = slot.TimeSlotCount,
                        type = "help",
                        taskId = slotTaskIds.TryGetValue(slot, out var id) ? id : null,
                        schedule = new PTCEventTaskSchedule
                        {
                            startDateTime = (long)(Util.GetUnixtimeStamp(slot.TimeSlotStartDate) * 1000),
                            endDateTime = (long)(Util.GetUnixtimeStamp(slot.TimeSlotEndDate) * 1000),
                        },
                    });
                }
                // JArray.Parse puts the serialized tasks into the body as JSON, not as a string.
                var body = new JObject { { "action", "updatePTSlots" }, { "notifyOnUpdate", false }, { "tasks", JArray.Parse(tasks.Serialize()) } };
                CalendarEntryFeedCollection updated;
                // The using block disposes the progress dialog even when the call throws.
                using (var progress = Util.GetProgressDialog(this, "Please wait ..."))
                {
                    // Today's local date goes with the request in yyyy-MM-dd form.
                    updated = await APIClient.Instance.UpdatePTCCalendarEntryFeedAsync(Util.calendarEntryFeed.id, body, DateTime.Now.ToString("yyyy-MM-dd"), isDemo);
                    progress.Dismiss();
                }
                // On failure the screen stays open with the edits kept.
                if (updated == null)
                {
                    Util.CustomToastShort(this, "Failed to update event");
                    return;
                }
                // Later screens read this shared feed, so it takes the server's copy before the
                // result is set.
                Util.calendarEntryFeed = updated;
                var result = new Intent();
                result.PutExtra("FromPTC", "Update");
                result.PutExtra("isEventEdit", true);
                SetResult(Result.Ok, result);
                Finish();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "Save_Click", ex);
            }
        }
    }
}
