using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Content.PM;
using Solderel.Core;

namespace Solderel.Android
{
    public partial class CalendarEventActivity : BaseSolderelActivity, OccuranceDialog.DialogSignUpDateEventHandler
    {
        void CreateDialogPicker(ActualTask itemObj)
        {
            try
            {
                // No dialog is built once the activity is finishing, because its window is going
                // away.
                if (!IsFinishing)
                {
                    dialogSignup = null;
                    dialogSignup = new Dialog(this, Resource.Style.dialogStyle);
                    dialogSignup.SetContentView(Resource.Layout.layout_volunteer_singup);

                    tvSignupTaskTitle = (TextView)dialogSignup.FindViewById(Resource.Id.tvCancellationDetailsBack);
                    tvSignupRemaining = (TextView)dialogSignup.FindViewById(Resource.Id.textView8);
                    tvPickPerson = (TextView)dialogSignup.FindViewById(Resource.Id.tvSignupUserPickTitle);
                    this.txtview_Alert = (TextView)dialogSignup.FindViewById(Resource.Id.textViewTaskAlert);
                    etxtQTY = (EditText)dialogSignup.FindViewById(Resource.Id.etxtQTY);
                    llJustOnce = (LinearLayout)dialogSignup.FindViewById(Resource.Id.llJustOnce);
                    txtTaskJustOne = (TextView)dialogSignup.FindViewById(Resource.Id.txtTaskJustOne);
                    var repeatNote = (TextView)dialogSignup.FindViewById(Resource.Id.repeatNote);
                    tvSignupRemaining.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);
                     
                    tvTaskAlert = (TextView)dialogSignup.FindViewById(Resource.Id.tvTaskAlert);
                    txtComment = (EditText)dialogSignup.FindViewById(Resource.Id.txtComment);
                    btnTaskcancel = (Button)dialogSignup.FindViewById(Resource.Id.btnTaskCancel);
                    btnTaskSignup = (Button)dialogSignup.FindViewById(Resource.Id.btnTaskSignup);
                    txtComment.Hint = this.Resources.GetString(Resource.String.str_note);
                    btnTaskcancel.SetTypeface(FontFactory.GetFontGothamBold(this), TypefaceStyle.Normal);
                    btnTaskSignup.SetTypeface(FontFactory.GetFontGothamBold(this), TypefaceStyle.Normal);
                    var date = DateTime.Now.ToLocalTime();
                    txtTaskJustOne.Text = "Just Once: " + Comman.GetStringFromDate(Comman.GetDateFromString(Util.SignupTaskFeed.startTime));

                    // A task whose end time has already passed shows "0 Openings" instead of its
                    // date.
                    if (itemObj != null && date.CompareTo(Comman.GetDateFromString(itemObj.endTime).ToLocalTime()) > 0)
                        txtTaskJustOne.Text = "0 Openings";

                    // A null frequency is treated like a repeating event here, but the "once"
                    // check further down hides the single-occurrence row only for an explicit
                    // "once".
                    if (calendarEntryFeed.ScheduleFrequency != null && calendarEntryFeed.ScheduleFrequency != "once")
                    {
                        if (!string.IsNullOrEmpty(calendarEntryFeed.ScheduleEndTypeText))
                        {
                            repeatNote.Text = string.Format("Repeats {0} - {1}", CalendarEntryFeedCollection.GenerateEventRepeatText(calendarEntryFeed, true), calendarEntryFeed.ScheduleEndTypeText);
                        }
                        else
                        {
                            // The end-date fallback order is the main end date, then
                            // ScheduleEndDate, then the schedule's end date. The first non-empty
                            // one wins.
                            string repeatEndDate = calendarEntryFeed.ScheduleMainEndDate;
                            if (string.IsNullOrEmpty(repeatEndDate) && !string.IsNullOrEmpty(calendarEntryFeed.ScheduleEndDate))
                            {
                                repeatEndDate = calendarEntryFeed.ScheduleEndDate;
                            }
                            else if(string.IsNullOrEmpty(repeatEndDate) && calendarEntryFeed.schedule != null && calendarEntryFeed.schedule.end != null && !string.IsNullOrEmpty(calendarEntryFeed.schedule.end.date))
                            {
                                repeatEndDate = calendarEntryFeed.schedule.end.date;
                            }



                            repeatNote.Text = string.Format("Repeats {0} - Ends on {1}", CalendarEntryFeedCollection.GenerateEventRepeatText(calendarEntryFeed, true), Comman.GetStringFromDate(Comman.GetDateFromString(repeatEndDate)));
                        }
                        repeatNote.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        repeatNote.Visibility = ViewStates.Gone;
                    }
                    tvPickPerson.Text = "Pick Person";
                    // Someone who is not the owner is signing up for themselves, hence the "Remind
                    // Me" wording.
                    if (calendarEntryFeed.owner != null && !Validations.IsOwnProfile(calendarEntryFeed?.owner.id))
                        this.txtview_Alert.Text = "Remind Me";
                    else
                        this.txtview_Alert.Text = "Reminder";

                    llVolunteerPick = (LinearLayout)dialogSignup.FindViewById(Resource.Id.llVolunteerPick);
                    llTaskQuantity = (LinearLayout)dialogSignup.FindViewById(Resource.Id.llTaskQuantity);
                    spItemQuantity = (Spinner)dialogSignup.FindViewById(Resource.Id.spItemQuantity);
                    // Each handler is detached before it is attached, so a listener is never
                    // registered twice on the same view if this runs again.
                    spItemQuantity.ItemSelected -= spItemQuantity_ItemSelected;
                    spItemQuantity.ItemSelected += spItemQuantity_ItemSelected;
                    etxtQTY.TextChanged -= EtxtQTY_TextChanged;
                    etxtQTY.TextChanged += EtxtQTY_TextChanged;
                    tvPickPerson.Click -= tvPickPerson_Click;
                    tvPickPerson.Click += tvPickPerson_Click;
                     
                    tvTaskAlert.Click -= tvTaskAlert_Click;
                    tvTaskAlert.Click += tvTaskAlert_Click;
                    btnTaskcancel.Click -= btnTaskcancel_Click;
                    btnTaskcancel.Click += btnTaskcancel_Click;
                    btnTaskSignup.Click -= btnTaskSignup_Click;
                    btnTaskSignup.Click += btnTaskSignup_Click;
                    llJustOnce.Click -= llJustOnce_Click;
                    llJustOnce.Click += llJustOnce_Click;
                    // The dialog starts with only the current task selected. The occurrence picker
                    // can add more.
                    SelectedTaskId.Clear();
                    SelectedTaskId.Add(Util.SignupTaskFeed.id);
                    // One-off events have no other occurrences, so the "Just Once" row is hidden.
                    if (calendarEntryFeed.ScheduleFrequency != null && calendarEntryFeed.ScheduleFrequency == "once")
                    {
                        txtTaskJustOne.Text = string.Empty;
                        llJustOnce.Visibility = ViewStates.Gone;
                    }
                    // The activity may have started finishing while the views were set up. Showing
                    // a dialog then would fail.
                    if (!IsFinishing)
                    {
                        dialogSignup.Show();
                    }

                }
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "CreateDialogPicker", ex);
            }
        }

        void EtxtQTY_TextChanged(object sender, global::Android.Text.TextChangedEventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(etxtQTY.Text))
                {
                    tvSignupRemaining.Text = string.Format("({0} of {1} filled)", Util.SignupTaskFeed.count - Util.SignupTaskFeed.remaining, Util.SignupTaskFeed.remaining);
                }
                else
                {
                    // Non-numeric or overflowing input makes int.Parse throw. The exception is
                    // logged and the label is left unchanged.
                    int Value = int.Parse(etxtQTY.Text);
                    // A value above the remaining openings also leaves the label unchanged.
                    if (Value <= Util.SignupTaskFeed.remaining)
                        tvSignupRemaining.Text = string.Format("({0} of {1} filled)", Value, Util.SignupTaskFeed.remaining);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "EtxtQTY_TextChanged", ex);
            }
        }

        void llJustOnce_Click(object sender, EventArgs e)
        {
            try
            {
                if (volAdapter != null && volAdapter._items != null && volAdapter._items.Count > 0)
                {
                    // Only occurrences of the same root task as the selected one are offered in
                    // the occurrence picker.
                    var actTask = volAdapter._items.Where(x => x.GetType() == typeof(ActualTask) && (x as ActualTask).rootTaskId == Util.SignupTaskFeed.rootTaskId).ToList();
                    var dataList = new List<TableItem>();
                    var checkItems = 0;

                    for (int i = 0; i < actTask.Count; i++)
                    {
                        var act = actTask[i] as ActualTask;
                        var isEnabled = false;
                        if (SelectedTaskId.Contains(act.id))
                        {
                            isEnabled = true;
                            checkItems++;
                        }
                        // An occurrence counts as filled when it has no openings left. Its start
                        // date is shown in local time.
                        dataList.Add(new TableItem { ischecked = isEnabled, TaskId = act.id, isFilled = act.remaining == 0, Date = Comman.GetStringFromDate(Comman.GetDateFromString(act.startTime).ToLocalTime()),endDate = act.endTime });
                    }
                    var filledCount = dataList.Where(x => x.isFilled);
                    var freeCount = dataList.Where(x => !x.isFilled);
                    var selectedCount = dataList.Where(x => x.ischecked);
                    // The "all" row starts checked when every occurrence is filled, when exactly
                    // one is still free, or when every occurrence is already selected. Otherwise
                    // it starts unchecked.
                    if (filledCount.Count() == actTask.Count || (freeCount.Count() == 1 || selectedCount.Count() == actTask.Count))
                    {
                        // "all" is a sentinel TaskId, not a real task id. Code that reads the
                        // occurrence list must tell this row apart from the actual tasks.
                        dataList.Insert(0, new TableItem { Date = "Sign up for all openings", ischecked=true, TaskId = "all" });
                    }
                    else {

                        dataList.Insert(0, new TableItem { Date = "Sign up for all openings", TaskId = "all" });
                    }

                  OccuranceDialog occ = new OccuranceDialog(this,this, dataList, true);
                    occ.Show();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "llJustOnce_Click", ex);
            }
        }

        void CreateDialogPickerForTimeSlot()
        {
            try
            {
                if (!IsFinishing)
                {
                    this.dialogTimeSlotSignup = null;
                    this.dialogTimeSlotSignup = new Dialog(this, Resource.Style.dialogStyle);
                    this.dialogTimeSlotSignup.SetContentView(Resource.Layout.layoutTimeSlotVolunteerSingup);

                    txtTimeSlotSignupTime = this.dialogTimeSlotSignup.FindViewById<TextView>(Resource.Id.txtTimeSlotSignUpTitle);
                    this.txtTimeSlotSignUpUser = this.dialogTimeSlotSignup.FindViewById<TextView>(Resource.Id.txtTimeSlotSignUpUser);
                    this.txtTimeSlotTaskAlertName = this.dialogTimeSlotSignup.FindViewById<TextView>(Resource.Id.txtTimeSlotTaskAlertName);
                    this.EidtTimeSlotTaskNote = this.dialogTimeSlotSignup.FindViewById<EditText>(Resource.Id.EidtTimeSlotTaskNote);
                    this.btnTimeSlotTaskcancel = this.dialogTimeSlotSignup.FindViewById<Button>(Resource.Id.btnTimeSlotTaskcancel);
                    this.btnTimeSlotTaskSignup = this.dialogTimeSlotSignup.FindViewById<Button>(Resource.Id.btnTimeSlotTaskSignup);
                    llTimeSlotUserPick = this.dialogTimeSlotSignup.FindViewById<LinearLayout>(Resource.Id.llTimeSlotUserPick);
                    llTimeSlotTaskAlert = this.dialogTimeSlotSignup.FindViewById<LinearLayout>(Resource.Id.llTimeSlotTaskAlert);

                    // A member who does not own the event cannot pick another person, and writes
                    // the note to the event owner.
                    if (calendarEntryFeed.owner != null && !Validations.IsOwnProfile(calendarEntryFeed?.owner.id))
                    {
                        llTimeSlotUserPick.Visibility = ViewStates.Gone;
                        this.dialogTimeSlotSignup.FindViewById<View>(Resource.Id.llUserPick).Visibility = ViewStates.Gone;
                        this.dialogTimeSlotSignup.FindViewById<TextView>(Resource.Id.EidtTimeSlotTaskNote).Hint = "Personal Note for Teacher";
                        this.dialogTimeSlotSignup.FindViewById<TextView>(Resource.Id.txtTimeSlotTaskAlert).Text = "Remind Me";
                    }
                    else
                    {
                        llTimeSlotUserPick.Visibility = ViewStates.Visible;
                        this.dialogTimeSlotSignup.FindViewById<View>(Resource.Id.llUserPick).Visibility = ViewStates.Visible;
                        if (Validations.IsCityUser())
                            this.dialogTimeSlotSignup.FindViewById<TextView>(Resource.Id.EidtTimeSlotTaskNote).Hint = "Personal Note for Citizen";
                        else
                            this.dialogTimeSlotSignup.FindViewById<TextView>(Resource.Id.EidtTimeSlotTaskNote).Hint = "Personal Note for Parent";
                        this.dialogTimeSlotSignup.FindViewById<TextView>(Resource.Id.txtTimeSlotTaskAlert).Text = "Reminder";

                    }

                    // The time-slot dialog reuses the same person-picker handler as the task
                    // dialog.
                    llTimeSlotUserPick.Click -= tvPickPerson_Click;
                    llTimeSlotUserPick.Click += tvPickPerson_Click;
                    llTimeSlotTaskAlert.Click -= llTimeSlotTaskAlert_Click;
                    llTimeSlotTaskAlert.Click += llTimeSlotTaskAlert_Click;
                    btnTimeSlotTaskcancel.Click -= btnTimeSlotTaskcancel_Click;
                    btnTimeSlotTaskcancel.Click += btnTimeSlotTaskcancel_Click;
                    btnTimeSlotTaskSignup.Click -= btnTimeSlotTaskSignup_Click;
                    btnTimeSlotTaskSignup.Click += btnTimeSlotTaskSignup_Click;

                    if (!IsFinishing)
                    {
                        this.dialogTimeSlotSignup.Show();
                    }

                }
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "CreateDialogPickerForTimeSlot", ex);
            }
        }

        /// <summary>
        /// This is async void: the await completes before the dialog fields are filled, and any
        /// failure is only logged.
        /// </summary>
        public async void showCustomDialog(ActualTask itemObj)
        {
            try
            {
                
                if (itemObj != null)
                {
                    isEditMode = false;
                    Util.SignupTaskFeed = itemObj;

                    // Repeating events fetch their other occurrences before the dialog is built.
                    // That way the "Just Once" selector has data to list.
                    if (volAdapter.HasOtherOccurences == true)
                    {
                        await LoadAllOccurencesAsync();
                    }

                    CreateDialogPicker(itemObj);
                    // The flag is set after the dialog exists, because the dialog's handlers may
                    // check it.
                    isNotSignUpEdit = true;
                    tvSignupTaskTitle.Text = Util.SignupTaskFeed.title;
                    tvTaskAlert.Text = "No Reminders";
                    if (!Validations.OwnEventOwner())
                    {
                        llVolunteerPick.Visibility = ViewStates.Gone;

                    }
                    if (!Util.SignupTaskFeed.type.ToLower().Equals("item"))
                    {

                        llTaskQuantity.Visibility = ViewStates.Gone;
                        tvSignupRemaining.Text = string.Format("({0} of {1} filled)", Util.SignupTaskFeed.count-Util.SignupTaskFeed.remaining, Util.SignupTaskFeed.count);
                    }
                    else
                    {
                        llTaskQuantity.Visibility = ViewStates.Visible;
                        tvSignupRemaining.Text = string.Format("({0} of {1} filled)", Util.SignupTaskFeed.count - Util.SignupTaskFeed.remaining, Util.SignupTaskFeed.count);
                    }

                    // More than 10 openings switches to free-text quantity entry. Otherwise a
                    // spinner lists 0..remaining. With 3 remaining, the spinner holds four
                    // entries: the prompt, then "1 x T", "2 x T" and "3 x T".
                    if (Util.SignupTaskFeed.remaining > 10)
                    {
                        etxtQTY.Visibility = ViewStates.Visible;
                        spItemQuantity.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        var SpinnerArrayObj = new Solderel.Android.Adapters.SpinnerItem[Util.SignupTaskFeed.remaining + 1];

                        for (int i = 0; i < SpinnerArrayObj.Length; i++)
                        {
                            var spinitem = new Solderel.Android.Adapters.SpinnerItem();
                            if (i > 0)
                            {
                                spinitem.Name = string.Format("{0} x {1}", i, Util.SignupTaskFeed.title);
                            }
                            else
                            {
                                // Index 0 is the prompt row rather than a quantity, so quantity i
                                // sits at index i.
                                spinitem.Name = "How many can you bring?";
                                spinitem.IsSelected = true;
                            }
                            SpinnerArrayObj[i] = spinitem;
                        }

                        var quantityAdapter = new Solderel.Android.Adapters.SpinnerAdapter(this, SpinnerArrayObj, false);
                        spItemQuantity.Adapter = quantityAdapter;
                        spItemQuantity.SetSelection(0);
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "showCustomDialog 1", ex);
            }
        }

        public void showTimeSlotCustomDialog(ActualTask itemObj)
        {
            try
            {
                CreateDialogPickerForTimeSlot();
                Util.SignupTaskFeed = itemObj;
                this.txtTimeSlotSignupTime.Text = Util.SignupTaskFeed.title;
                this.txtTimeSlotSignUpUser.Text = "Pick Person";
                this.txtTimeSlotTaskAlertName.Text = "No Reminders";
                EidtTimeSlotTaskNote.Text = string.Empty;
                if (!Validations.OwnEventOwner())
                {
                    this.llTimeSlotUserPick.Visibility = ViewStates.Gone;
                    this.dialogTimeSlotSignup.FindViewById<View>(Resource.Id.llUserPick).Visibility = ViewStates.Gone;
                    this.dialogTimeSlotSignup.FindViewById<TextView>(Resource.Id.EidtTimeSlotTaskNote).Hint = "Personal Note for Teacher";
                    this.dialogTimeSlotSignup.FindViewById<TextView>(Resource.Id.txtTimeSlotTaskAlert).Text = "Remind Me";
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "showTimeSlotCustomDialog", ex);
            }
        }

        public void showTimeSlotCustomDialog(SignedUpTask item, string taskID)
        {
            try
            {
                if (item != null)
                {
                    CreateDialogPickerForTimeSlot();
                    // This picks the first parent task whose first sub-entry is this same object,
                    // compared by reference. It becomes the task the time-slot dialog works on.
                    Util.SignupTaskFeed = calendarEntryFeed.tasks.Where(x => x.tasks != null && x.tasks.Select(y => y == item).FirstOrDefault()).FirstOrDefault();


                    this.txtTimeSlotSignupTime.Text = item.title;
                    this.txtTimeSlotSignUpUser.Text = item.assignedto.name;
                    EidtTimeSlotTaskNote.Text = item.comment;
                    llTimeSlotUserPick.Enabled = false;

                    int reminder = 0;
                    // Only the first reminder is shown. With no reminder list, 0 is passed as the
                    // reminder value.
                    if(item.reminders != null && item.reminders.Count > 0)
                    {
                        reminder = item.reminders[0];
                    }
                    GetAlertType(txtTimeSlotTaskAlertName, reminder);
                    // The assignee is fixed when editing, so the existing assignment is kept and
                    // the picker is disabled.
                    assignedToUserId = item.assignedto.id;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "showTimeSlotCustomDialog", ex);
            }
        }

        public void showCustomDialog(SignedUpTask item, string taskID)
        {
            try
            {
                if (item != null)
                {
                    CreateDialogPicker(null);
                    tvSignupTaskTitle.Text = item.title;
                    GetAlertType(tvTaskAlert, item.reminders != null && item.reminders.Count > 0 ? item.reminders[0] : 0);
                    tvPickPerson.Text = item.assignedto.name;
                    txtComment.Text = item.comment;
                    tvPickPerson.Enabled = false;
                    if (!Validations.OwnEventOwner())
                    {
                        llVolunteerPick.Visibility = ViewStates.Gone;
                    }
                    if (!Util.SignupTaskFeed.type.ToLower().Equals("item"))
                    {

                        llTaskQuantity.Visibility = ViewStates.Gone;
                        tvSignupRemaining.Text = string.Format("({0} of {1} filled)", Util.SignupTaskFeed.count-Util.SignupTaskFeed.remaining, Util.SignupTaskFeed.count);
                    }
                    else
                    {
                        llTaskQuantity.Visibility = ViewStates.Visible;
                        tvSignupRemaining.Text = string.Format("({0} of {1} filled)", Util.SignupTaskFeed.count - Util.SignupTaskFeed.remaining, Util.SignupTaskFeed.count);
                    }

                    // In edit mode the cutoff uses the total count, not remaining. This lets the
                    // user's current quantity still appear in the list.
                    if (Util.SignupTaskFeed.count > 10)
                    {
                        etxtQTY.Visibility = ViewStates.Visible;
                        spItemQuantity.Visibility = ViewStates.Gone;
                        etxtQTY.Text = item.count.ToString();

                    }
                    else
                    {
                        var arraySpinner = new List<Solderel.Android.Adapters.SpinnerItem>();
                        for (int i = 0; i < Util.SignupTaskFeed.count+ 1; i++)
                        {
                            var spinitem = new Solderel.Android.Adapters.SpinnerItem();
                            if (i > 0)
                                spinitem.Name = string.Format("{0} x {1}", i, Util.SignupTaskFeed.title);
                            else spinitem.Name = "How many can you bring?";
                            arraySpinner.Add(spinitem);
                        }
                        // The current quantity is found by matching the label text, so the format
                        // must equal the one used to build the entries.
                        var typed = string.Format("{0} x {1}", item.count, Util.SignupTaskFeed.title);
                        var currentQuantityItem = arraySpinner.Where(x => x.Name == typed).FirstOrDefault();
                        currentQuantityItem.IsSelected = currentQuantityItem != null ? true : false;
                        var quantityAdapter = new Solderel.Android.Adapters.SpinnerAdapter(this, arraySpinner.ToArray(), false);
                        spItemQuantity.Adapter = quantityAdapter;
                        var index = arraySpinner.IndexOf(currentQuantityItem);
                        spItemQuantity.SetSelection(index);
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "showCustomDialog", ex);
            }
        }

        public  void RedirectToVolunteerSignup(ActualTask task)
        {
            try
            {
               showCustomDialog(task);
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "RedirectToVolunteerSignup", ex);
            }
        }

        public void RedirectToTimpeSlotSignup(ActualTask task)
        {
            try
            {
                // The task argument is not used; the adapter's currently selected task is what the
                // dialog opens for.
                var selectedTask = TimeSlotsAdapter.SelectedActualTask;
                showTimeSlotCustomDialog(selectedTask);
                isEditModeTimeSlot = true;
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "RedirectToTimpeSlotSignup", ex);
            }
        }

        async Task LoadVolunteerData()
        {
            try
            {
                // Volunteer data loads when the event has tasks, or when it was opened from the
                // volunteer list and repeats.
                if (calendarEntryFeed.tasks != null || (Intent.GetBooleanExtra("IsFromVOL", false) && calendarEntryFeed.RepeatOptions.Type != RepeatType.None))
                {
                    volAdapter = new VolunteerSectionAdapter(this);
                    // For a repeating event not opened from the volunteer list, occurrences are
                    // loaded lazily when a task is tapped. Otherwise they are loaded right away
                    // below, but only when the event has volunteer tasks.
                    if (calendarEntryFeed.RepeatOptions.Type != RepeatType.None && Intent.GetBooleanExtra("IsFromVOL", false) == false)
                        volAdapter.HasOtherOccurences = true;
                    else
                        volAdapter.HasOtherOccurences = false;

                    taskList.DividerHeight = 0;
                    taskList.Adapter = volAdapter;

                    // The event's own tasks are wrapped as one instance on the start date, so the
                    // adapter can treat them like a recurring day.
                    var recEvent = new RecurrentEventsForDay
                    {
                        Day = calendarEntryFeed.ScheduleStartDate,
                        Collection = new List<RecurrentEventInstance>()
                        {
                            new RecurrentEventInstance()
                            {
                                Tasks = calendarEntryFeed.tasks
                            }
                        }
                    };
                    volAdapter.AddItem(recEvent);
                    if (calendarEntryFeed.hasVolunteerTasks && !volAdapter.HasOtherOccurences)
                    {
                        await LoadAllOccurencesAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "LoadVolunteerData", ex);
            }
        }

        // Built instead: the LoadTimeSlotsData in CalendarEventActivity+TimeSlots.cs, which fits this screen's fields; this version
        // needs a recycler list of occurrences and model members (RepeatType.Until, CalendarEntryFeed) the app lacks.
#if RECURRING_TIMESLOTS
        async public Task LoadTimeSlotsData(bool fromAdapter = false,bool fromDelete = false,string deleteDate = null)
        {
            try
            {
                // Data is rebuilt only when no recurrence data is cached, or when the caller says
                // the adapter or a delete needs a refresh.
                if (calendarEntryFeed.RecurrentEvents == null || fromAdapter || fromDelete)
                {
                    CalendarEntryFeed calendarEntryFeedTemp = calendarEntryFeed;

                    if (fromDelete)
                    {
                        // After a delete, the feed is reloaded from the stored calendar data, so
                        // later steps see the updated entry when it is found.
                        var calendarId = calendarEntryFeed.id;
                        var cal = CalendarEntryFeedCollection.GettingCalendarData().Where(x => x.id == calendarId).ToList();
                        if (cal != null && cal.Count > 0)
                            calendarEntryFeed = cal[0];
                        calendarEntryFeedTemp = calendarEntryFeed;
                    }
                    
                   // A repeating event always fetches its occurrences. A one-off event fetches
                   // only when it is under way today.
                   bool isSetUp = calendarEntryFeed.RepeatOptions.Type != RepeatType.None;
                    if (calendarEntryFeed.RepeatOptions.Type == RepeatType.None)
                    {
                        calendarEntryFeedTemp.ScheduleStartDate = calendarEntryFeed.ScheduleStartDate;

                        if (!string.IsNullOrEmpty(calendarEntryFeedTemp.ScheduleStartDate))
                        {
                            DateTime currentDate = DateTime.Now.ToLocalTime();
                            DateTime eventDate = Comman.GetDateFromString(calendarEntryFeedTemp.ScheduleStartDate);
                            // isSetUp ends up true only when the event is today and its start time
                            // has already passed. For an event at 14:00 today, checking at 15:00
                            // gives true, and checking at 13:00 gives false. An event on any other
                            // day gives false.
                            if (currentDate.Date != eventDate.Date || (currentDate.Date == eventDate.Date && currentDate < eventDate))
                            {
                                isSetUp = false;
                            }
                            else
                            {
                                isSetUp = true;
                            }
                        }
                    }

                    if (fromAdapter)
                    {
                        // A call from the adapter clears the temp feed, which forces the
                        // occurrence fetch below whatever isSetUp says.
                        calendarEntryFeedTemp = null;
                    }
                    if (calendarEntryFeedTemp == null || isSetUp)
                    {
                        //Get all occurences
                        DateTime minDate = DateTime.UtcNow.AddDays(-90);
                        if (minDate < timeSlotsAdapter.minDate)
                            minDate = timeSlotsAdapter.minDate;
                        DateTime endDate = timeSlotsAdapter.minDate.AddDays(timeSlotsAdapter.daysSpan);
                        var result2 = await CalendarEntryFeedCollection.GetAllTimeslotOccurences(calendarEntryFeedId, minDate, endDate);
                        if (result2.result != null && result2.result.Count > 0)
                        {
                            var recurringEvent = result2.selectedRecurringCalendarEntry;
                            if (!fromDelete)
                            {
                                // Result keys are "yyyy-MM-dd" strings, so the lookup has to
                                // format the date the same way or it will never match.
                                if (result2.result.ContainsKey(minDate.Date.ToString("yyyy-MM-dd")))
                                {
                                    var actualEvent = recurringEvent;
                                    var recEvent = new RecurrentEventsForDay
                                    {

                                        Day = string.IsNullOrEmpty(actualEvent.ScheduleStartDate) ? actualEvent.ScheduleMinDate : actualEvent.ScheduleStartDate,
                                        Collection = new List<RecurrentEventInstance>()
                                            {
                                                new RecurrentEventInstance()
                                                {
                                                    Tasks = actualEvent.tasks
                                                }
                                            }
                                    };
                                    // Date-set markers are stripped before the new day is added,
                                    // so only the fresh entries carry section markers.
                                    timeSlotsAdapter._items = timeSlotsAdapter._items.Where(x => x.GetType() != typeof(CollectionDateSet)).ToList();
                                    timeSlotsAdapter.AddItem(recEvent);
                                    timeSlotsAdapter.NotifyListChanged();

                                    realCount = realCount + 1;
                                }

                            }
                            else
                            {
                                string setrText = "Repeats " + recurringEvent.GenerateEventRepeatText();
                                if(recurringEvent.schedule != null && recurringEvent.schedule.end != null) {
                                    if (!String.IsNullOrEmpty(recurringEvent.ScheduleEndTypeText))
                                    {
                                        setrText = "Repeats " + recurringEvent.GenerateEventRepeatText() + " - " + recurringEvent.ScheduleEndTypeText;
                                    }
                                    else
                                    {
                                        setrText = "Repeats " + recurringEvent.GenerateEventRepeatText() + " - Ends on " +Comman.GetStringFromDate(Comman.GetDateFromString(recurringEvent.schedule.end.date));
                                    }
                                }

                                TSCollectionHeaderViewHolder.TxtTemplateGroup.Text = setrText;
                                TSCollectionHeaderViewHolder.TxtTemplateGroup.Visibility = ViewStates.Visible;
                                LstcalHeaderViewHolder.TxtTemplateGroup.Visibility = ViewStates.Visible;
                                LstcalHeaderViewHolder.TxtTemplateGroup.Text = setrText;
                                // If the deleted date is no longer in the result, only that day's
                                // section is removed. Otherwise the whole list is rebuilt from the
                                // result.
                                if (!result2.result.ContainsKey(deleteDate))
                                {
                                    timeSlotsAdapter._items.RemoveAll(item => item.GetType() == typeof(CollectionDateSet) && ((CollectionDateSet)item).StartDay == deleteDate);
                                    timeSlotsAdapter.NotifyListChanged();
                                }
                                else
                                {
                                    realCount = 1;
                                    timeSlotsAdapter._items.Clear();
                                    timeSlotsAdapter.NotifyListChanged();
                                    var collectionList = result2.result;
                                    var mydates = collectionList.Where(x => x.Value.Count != 0);
                                    // When no day has entries, FirstOrDefault yields a default
                                    // pair whose Key is null. The null check before MoveToDate
                                    // relies on this.
                                    var mydate = mydates.FirstOrDefault().Key;
                                    CollectionDateSet CollectionSet = null;
                                    foreach (var keyItem1 in collectionList.Keys)
                                    {
                                        if (collectionList[keyItem1].Count > 0)
                                        {
                                            foreach (var item_ in calendarEntryFeed.RecurrentEvents.Collection)
                                            {
                                                // Each task copies the recurrence settings of the
                                                // fetched recurring entry, so every rendered
                                                // occurrence shows the same repeat rules.
                                                item_.Tasks.ForEach(x => x.repeatMaxReg = recurringEvent.RepeatOptions.Type == RepeatType.Until);
                                                item_.Tasks.ForEach(x => x.repeatUntilDate = recurringEvent.RepeatOptions.Until);
                                                item_.Tasks.ForEach(x => x.repeatEvery = recurringEvent.RepeatOptions.Value);
                                                item_.Tasks.ForEach(x => x.repeatRemainingOccurances = recurringEvent.RepeatOptions.Occurance);
                                                item_.Tasks.ForEach(x => x.repeatMax = recurringEvent.RepeatOptions.MaxOccurance);
                                            }
                                            calendarEntryFeed.RecurrentEvents.Day = keyItem1;
                                            timeSlotsAdapter.AddItem(calendarEntryFeed.RecurrentEvents);

                                            // Only one CollectionDateSet is added, for the first
                                            // non-empty day in the result.
                                            if (CollectionSet == null)
                                            {
                                                CollectionSet = new CollectionDateSet
                                                {
                                                    StartDay = keyItem1
                                                };
                                                timeSlotsAdapter.AddItem(CollectionSet);
                                            }
                                            timeSlotsAdapter.NotifyListChanged();
                                        }
                                    }
                                    timeSlotsAdapter.NotifyListChanged();
                                    // The adapter is attached here only when the view currently
                                    // shows nothing.
                                    if (detScrollView.Adapter.ItemCount == 0)
                                    {
                                        detScrollView.Adapter = timeSlotsAdapter;
                                    }
                                    if (timeSlotsAdapter.ItemCount == 0 || calendarEntryFeed.RecurrentEvents == null)
                                    {
                                        loadmoreProgress.Visibility = ViewStates.Gone;
                                        isLoadMoreViewVisible = false;
                                        isTimeSlotLoading = false;
                                        if (timeSlotsAdapter.ItemCount == 0)
                                        {
                                            // With no rows at all, the empty placeholder is shown
                                            // instead of a blank list.
                                            timeSlotsAdapter.AddItem(emptyText);
                                            detScrollView.Adapter = timeSlotsAdapter;
                                        }
                                    }
                                    // The automatic scroll to the first populated date happens
                                    // only once, and never on adapter-driven reloads.
                                    if (!fromAdapter && !deaultScrollApplied)
                                    {
                                        if (mydate != null)
                                            MoveToDate(Comman.GetDateFromString(mydate));
                                    }
                                    InvalidateList();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "LoadTimeSlotsData", ex);
            }
        }
#endif

        public void ChangeDecline_Click()
        {
            try
            {
                // The RSVP is applied to both header copies, the list one and the layout one, so
                // they stay in sync.
                this.ChangeRSVPStatus(RSVPStatus.Decline, this.ListCalendarHeaderViewHolder);
                this.ChangeRSVPStatus(RSVPStatus.Decline, this.LayoutCalendarHeaderViewHolder);
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "ChangeDecline_Click", ex);
            }
        }

        public void ChangeEventGoing_Click()
        {
            try
            {
                this.ChangeRSVPStatus(RSVPStatus.Going, this.ListCalendarHeaderViewHolder);
                this.ChangeRSVPStatus(RSVPStatus.Going, this.LayoutCalendarHeaderViewHolder);
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "ChangeEventGoing_Click", ex);
            }
        }

        public void ChangeMaybe_Click()
        {
            try
            {
                this.ChangeRSVPStatus(RSVPStatus.Maybe, this.ListCalendarHeaderViewHolder);
                this.ChangeRSVPStatus(RSVPStatus.Maybe, this.LayoutCalendarHeaderViewHolder);
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "ChangeMaybe_Click", ex);
            }
        }

        /// <summary>
        /// Each status reuses the click handler of the matching header button, so it follows the
        /// same path as a tap.
        /// </summary>
        public void ChangeRSVPStatus(RSVPStatus status, CalendarHeaderViewHolder cHolder)
        {
            try
            {
                switch (status)
                {
                    case RSVPStatus.Going:
                        this.EventActionClickHandler(cHolder.llGoing, null);
                        break;
                    case RSVPStatus.Decline:
                        this.EventActionClickHandler(cHolder.llDecline, null);
                        break;
                    case RSVPStatus.Maybe:
                        this.EventActionClickHandler(cHolder.llMaybe, null);
                        break;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "ChangeRSVPStatus", ex);
            }
        }
        private async void sendbtn_Click(object sender, EventArgs e)
        {
            try
            {
                this.inputManager = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                // The keyboard is hidden only when it is accepting text. The window token comes
                // from the focused view.
                if (this.inputManager.IsAcceptingText)
                {
                    this.inputManager.HideSoftInputFromWindow(this.CurrentFocus.WindowToken, HideSoftInputFlags.NotAlways);
                }
                // Comments that are empty or whitespace only are rejected before any tab switch or
                // post.
                if (string.IsNullOrWhiteSpace(this.txtEnterComment.Text.Trim()))
                {
                    Util.CustomToastShort(this, "Please input a valid comment.");
                    return;
                }
                // The view moves to the comments tab before posting, and the tab button is checked
                // only after the post completes.
                this.SwitchTabView(TabView.Comments);
                await MakePostComment();
                this.ListCalendarHeaderViewHolder.btnComments.Checked = true;
                this.LayoutCalendarHeaderViewHolder.btnComments.Checked = true;
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "sendbtn_Click", ex);
            }
        }
        private void btnComments_Click(object sender, EventArgs e)
        {
            // Both header copies are checked so that either visible header shows the comments tab
            // as active.
            this.ListCalendarHeaderViewHolder.btnComments.Checked = true;
            this.LayoutCalendarHeaderViewHolder.btnComments.Checked = true;
            this.SwitchTabView(TabView.Comments);
        }
    }
}
