/*
 * Lets the user choose when an event reminder fires: none, at the event, minutes or hours before,
 * or one or two days before at a picked time. OnCreate reads the event type and current choice
 * from the Intent, preselects it via CheckSelection and sets which options are enabled from
 * Util.calendarEntryFeed's start date. Clicks set SelectedRB, and the day options go through a
 * time picker whose text the next picker parses back. Saving, from Done or back, returns or stores
 * the label and, given a CalendarId, sends an offset in seconds to the reminder API before
 * closing.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Solderel.Core;
using Android.Text;

namespace Solderel.Android
{
    /// <summary>
    /// Most methods below catch every exception and report it through Comman.MintException, so a
    /// failing step ends that handler quietly instead of crashing the screen.
    /// </summary>
    [Activity(Label = "Event Alert Repeat Screen"
        , ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait, Theme = "@style/ThemeAppCompatCustomToolbarGray")]
    public class EventAlertRepeatActivity : BaseSolderelActivity
    {
        private TextView txteventheader;
        /// <summary>
        /// AlertOptionHandleClick derives the reminder offset from the Text of the chosen button,
        /// so these labels must keep the number-first forms it parses, such as "5 minutes before".
        /// </summary>
        public RadioButton radioNoAlert;
        public RadioButton radioSameTime;
        public RadioButton radio5M;
        public RadioButton radio15M;
        public RadioButton radio30M;
        public RadioButton radio1H;
        public RadioButton radio2H;
        public RadioButton radio1D;
        public RadioButton radio2D;
        /// <summary>
        /// The option chosen so far, null until CheckSelection, a radio click or a time pick sets
        /// it. Llback_Click treats null as nothing to save, and AlertOptionHandleClick reads its
        /// Text as the result label.
        /// </summary>
        public RadioButton SelectedRB;
        /// <summary>
        /// These hold the clock time for the one- and two-day options in h:mm AM/PM form. The text
        /// is both shown and parsed, so it doubles as the stored time.
        /// </summary>
        private TextView txtTimeOneDay;
        private TextView txtTimeTwoDay;
        private TextView BtnDone;
        public string EventType, CalenderEvent, AlertType;
        /// <summary>
        /// Tappable rows around the day options; their clicks open the time pickers.
        /// </summary>
        private LinearLayout llOneDays;
        private LinearLayout llTwoDays;
        private LinearLayout llback;
        /// <summary>
        /// Holds the suffix of the last picked time; it is shared by both picker callbacks, and
        /// each callback reads only the value it has just set.
        /// </summary>
        String AM_PM;//Tell system to dont show 24 hr indicator

        /// <summary>
        /// Copied from Util.IsDemo once and passed through to the reminder API call.
        /// </summary>
        private bool isDemo;

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.EventAlertRepeatLayout);
                isDemo = Util.IsDemo;
                //FindViewById
                llback = FindViewById<LinearLayout>(Resource.Id.Common_Title_Back);
                txteventheader = FindViewById<TextView>(Resource.Id.txteventheader);
                radioNoAlert = FindViewById<RadioButton>(Resource.Id.radioNoAlert);
                radioSameTime = FindViewById<RadioButton>(Resource.Id.radioSameTime);
                radio5M = FindViewById<RadioButton>(Resource.Id.radio5M);
                radio15M = FindViewById<RadioButton>(Resource.Id.radio15M);
                radio30M = FindViewById<RadioButton>(Resource.Id.radio30M);
                radio1H = FindViewById<RadioButton>(Resource.Id.radio1H);
                radio2H = FindViewById<RadioButton>(Resource.Id.radio2H);
                radio1D = FindViewById<RadioButton>(Resource.Id.radio1D);
                radio2D = FindViewById<RadioButton>(Resource.Id.radio2D);
                txtTimeOneDay = FindViewById<TextView>(Resource.Id.txtTimeOneDay);
                txtTimeTwoDay = FindViewById<TextView>(Resource.Id.txtTimeTwoDay);
                llOneDays = FindViewById<LinearLayout>(Resource.Id.llOneDays);
                llTwoDays = FindViewById<LinearLayout>(Resource.Id.llTwoDays);
                BtnDone = FindViewById<TextView>(Resource.Id.Common_Title_BtnDone);

                //Intent
                EventType = Intent.GetStringExtra("EventType") ?? "Data not available";
              
                    // The raw extra is shown first and is replaced with "Reminder" below only for
                    // the Alert type; without an extra, the fallback text is shown.
                    txteventheader.Text = EventType;
                
                //Visbility Handle
                BtnDone.Visibility = ViewStates.Gone;
                // The comparison here ignores case, while OnResume and OnPause compare with ==, so
                // only an exact "Alert" gets click handlers.
                if (EventType.Equals("Alert", StringComparison.OrdinalIgnoreCase))
                {
                    txteventheader.Text = "Reminder";
                    BtnDone.Visibility = ViewStates.Visible;
                    // The current choice comes in as a label. When it is missing, the fallback
                    // text matches no case in CheckSelection and selects No Reminders.
                    AlertType = Intent.GetStringExtra("AlertType") ?? "Data not available";
                    CheckSelection(AlertType);
                }

                //Disable alert that already passed & events dont have an alert past the current time.
                //If event is tomorrow.
                if (Util.calendarEntryFeed != null && !String.IsNullOrEmpty(Util.calendarEntryFeed.ScheduleStartDate))
                {
                    // This block runs only when the shared feed has a start date; otherwise every
                    // option keeps its layout state. The branches compare calendar dates before
                    // times, so a start at 00:30 tomorrow counts as tomorrow, and the minute
                    // cascade applies only to events today.
                    var eventStart = Comman.GetDateFromString(Util.calendarEntryFeed.ScheduleStartDate);

                    //date compare
                    if (DateTime.Today.AddDays(1) >= eventStart.Date)
                    {
                        // For a start today, the day-before options would fall before now, so both
                        // rows and both buttons are turned off.
                        if (DateTime.Today.Date == eventStart.Date)  //event is today.
                        {
                            llOneDays.Enabled = false;
                            llTwoDays.Enabled = false;
                            radio1D.Enabled = false;
                            radio2D.Enabled = false;

                            // Comparing only the time of day is enough because the date is already
                            // known to be today. Once the start is reached, every timed option is
                            // disabled, leaving No Reminders.
                            if (DateTime.Now.TimeOfDay >= eventStart.TimeOfDay)
                            {
                                //show the event time
                                radioSameTime.Enabled = false;
                                radio5M.Enabled = false;
                                radio15M.Enabled = false;
                                radio30M.Enabled = false;
                                radio1H.Enabled = false;
                                radio2H.Enabled = false;
                            }
                            else
                            {
                                // The cascade reads the total minutes of the remaining time.
                                // Example: 1 h 20 m left disables 2H but keeps 1H, 30M, 15M and
                                // 5M. 10 m left disables 2H, 1H, 30M and 15M, leaving only 5M and
                                // "same time".
                                TimeSpan getTime = eventStart - DateTime.Now;
                                // Each level's else re-enables only the option just above its
                                // threshold; the options below it are not touched and keep their
                                // earlier state.
                                if (getTime.TotalMinutes <= 120)
                                {
                                    radio2H.Enabled = false;

                                    if (getTime.TotalMinutes <= 60)
                                    {
                                        radio1H.Enabled = false;

                                        if (getTime.TotalMinutes <= 30)
                                        {
                                            radio30M.Enabled = false;

                                            if (getTime.TotalMinutes <= 15)
                                            {
                                                radio15M.Enabled = false;

                                                if (getTime.TotalMinutes <= 5)
                                                {
                                                    radio5M.Enabled = false;
                                                }
                                                else { radio5M.Enabled = true; }
                                            }
                                            else { radio15M.Enabled = true; }
                                        }
                                        else { radio30M.Enabled = true; }
                                    }
                                    else { radio1H.Enabled = true; }
                                }
                                else
                                {
                                    //Enable all other options: same time as event, 5, 15, 30, 1 hr, 2 hrs.
                                    radioSameTime.Enabled = true;
                                    radio5M.Enabled = true;
                                    radio15M.Enabled = true;
                                    radio30M.Enabled = true;
                                    radio1H.Enabled = true;
                                    radio2H.Enabled = true;
                                }
                            }
                        }
                        else
                        {
                            //event is the day after today's date.
                            radio1D.Enabled = true;
                            llOneDays.Enabled = true;
                            llTwoDays.Enabled = false;
                            radio2D.Enabled = false;
                        }
                    }
                    else   //event is starting 2 or more days after today.
                    {
                        //Enable all other options: same time as event, 5, 15, 30, 1 hr, 2 hrs, 1 day & 2 day before.
                        radio1D.Enabled = true;
                        // The timed options are not touched in this branch; only the two day
                        // options are turned on.
                        llOneDays.Enabled = true;
                        llTwoDays.Enabled = true;
                        radio2D.Enabled = true;
                    }
                }

                
            }
            catch (Exception ex)
            {
                // After a failure here, the screen stays open with whatever was set up before the
                // failing step.
                Comman.MintException("EventAlertRepeatActivity", "OnCreate", ex);
            }
        }  
        //End

        #region Alert 

        private void Llback_Click(object sender, EventArgs e)
        {
            // Backing out with a choice made commits it through the same path as Done, which also
            // closes the screen; with no choice, Back just closes.
            if (SelectedRB == null)
            {
                OnBackPressed();
                return;
            }
            AlertOptionHandleClick();
        }

        private void Radio2H_Click(object sender, EventArgs e)
        {
            // Each timed option's handler records its button and clears only radio1D and radio2D;
            // the other buttons' Checked state is not changed here.
            SelectedRB = radio2H;
            radio1D.Checked = false;
            radio2D.Checked = false;
        }

        private void Radio1H_Click(object sender, EventArgs e)
        {
            SelectedRB = radio1H;
            radio1D.Checked = false;
            radio2D.Checked = false;
        }

        private void Radio30M_Click(object sender, EventArgs e)
        {
            SelectedRB = radio30M;
            radio1D.Checked = false;
            radio2D.Checked = false;
        }

        private void Radio15M_Click(object sender, EventArgs e)
        {
            SelectedRB = radio15M;
            radio1D.Checked = false;
            radio2D.Checked = false;
        }

        private void Radio5M_Click(object sender, EventArgs e)
        {
            SelectedRB = radio5M;
            radio1D.Checked = false;
            radio2D.Checked = false;
        }

        private void RadioSameTime_Click(object sender, EventArgs e)
        {
            SelectedRB = radioSameTime;
            radio1D.Checked = false;
            radio2D.Checked = false;
        }

        private void RadioNoAlert_Click(object sender, EventArgs e)
        {
            // No Reminders goes through the same steps. When its label contains none of the
            // keywords tested in AlertOptionHandleClick, the API receives 0.
            SelectedRB = radioNoAlert;
            radio1D.Checked = false;
            radio2D.Checked = false;
        }

        private void BtnDone_Click(object sender, EventArgs e)
        {
            try
            {
                // AlertOptionHandleClick is async void, so this call returns at its first await,
                // and later failures are handled by that method's own catch, not this one.
                AlertOptionHandleClick();
            }
            catch (Exception ex)
            {
                Comman.MintException("EventAlertRepeatActivity", "BtnDone_Click", ex);
            }
        }

        private void LlTwoDays_Click(object sender, EventArgs e)
        {
            try
            {

                // OnCreateDialog parses this text, so when it is empty it is seeded with the
                // current time in 12-hour form, e.g. "02:05 PM".
                if (String.IsNullOrEmpty(txtTimeTwoDay.Text))
                {
                    txtTimeTwoDay.Text = DateTime.Now.ToString("hh:mm tt");
                }
                // Only the time text of the tapped day option is shown.
                txtTimeOneDay.Visibility = ViewStates.Gone;
                txtTimeTwoDay.Visibility = ViewStates.Visible;

                // OnCreateDialog is called directly, so each tap builds a new dialog from the
                // current text. The selection itself changes only when the picker reports a time.
                Dialog picker = this.OnCreateDialog(1);
                picker.Show();

              
            }
            catch (Exception ex)
            {
                Comman.MintException("EventAlertRepeatActivity", "LlTwoDays_Click", ex);
            }
        }

        private void LlOneDays_Click(object sender, EventArgs e)
        {
            try
            {
                // This mirrors LlTwoDays_Click, using the one-day text view and dialog id 0.
                if (String.IsNullOrEmpty(txtTimeOneDay.Text))
                {
                    txtTimeOneDay.Text = DateTime.Now.ToString("hh:mm tt");
                }
                txtTimeOneDay.Visibility = ViewStates.Visible;
                txtTimeTwoDay.Visibility = ViewStates.Gone;

                Dialog picker = this.OnCreateDialog(0);
                picker.Show();
            }
            catch (Exception ex)
            {
                Comman.MintException("EventAlertRepeatActivity", "LlOneDays_Click", ex);
            }
        }

        /// <summary>
        /// Builds a 12-hour TimePickerDialog for id 0 (one day) or 1 (two days), starting at the
        /// time already shown. It returns null for any other id or when the text cannot be parsed.
        /// </summary>
        [Obsolete("deprecated")]
        protected override Dialog OnCreateDialog(int id)
        {
            try
            {
                switch (id)
                {
                    case 0:
                        // A text without "PM" is taken as AM.
                        bool checkPMOne = txtTimeOneDay.Text.Contains("PM");
                        // create the TimePickerDialog using the setCallBack Method
                        int hoursOne = Convert.ToInt32(txtTimeOneDay.Text.Split(':')[0]);      //because hour is in 12hr format
                        // Parsing expects "h:mm", then a space and a suffix. For example, "2:05
                        // PM" splits into "2" and "05 PM", giving 2 and 5; a text without ':'
                        // throws here and lands in the catch.
                        int minutesOne = Convert.ToInt32(txtTimeOneDay.Text.Split(':')[1].Split(' ')[0]);
                        // Converts 12-hour to 24-hour: "2:05 PM" gives 14, "12:10 PM" stays 12 and
                        // "12:30 AM" becomes 0, since the picker takes an hour from 0 to 23.
                        if (checkPMOne && hoursOne < 12)
                        {
                            hoursOne = hoursOne + 12;      //convert 12 to 24 hrs format
                        }
                        else if (!checkPMOne && hoursOne == 12)
                        {
                            hoursOne = 0;
                        }
                        // The last argument, false, shows the picker in 12-hour mode;
                        // TimePickerDayOne receives the chosen time.
                        return new TimePickerDialog(this,
                            TimePickerDayOne, hoursOne, minutesOne,
                            false); 
                    case 1:
                        // Uses the same parsing as case 0, applied to the two-day text.
                        bool checkPMTwo = txtTimeTwoDay.Text.Contains("PM");
                        // create the TimePickerDialog using the setCallBack Method
                        int hoursTwo = Convert.ToInt32(txtTimeTwoDay.Text.Split(':')[0]);      //because hour is in 12hr format
                        int minutesTwo = Convert.ToInt32(txtTimeTwoDay.Text.Split(':')[1].Split(' ')[0]);
                        if (checkPMTwo && hoursTwo < 12)
                        {
                            hoursTwo = hoursTwo + 12;      //convert 12 to 24 hrs format
                        }
                        else if (!checkPMTwo && hoursTwo == 12)
                        {
                            hoursTwo = 0;
                        }
                        return new TimePickerDialog(this,
                            TimePickerDayTwo, hoursTwo, minutesTwo,
                            false); 
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("EventAlertRepeatActivity", "OnCreateDialog", ex);
            }
            return null;
        }

        private void TimePickerDayTwo(object sender, TimePickerDialog.TimeSetEventArgs e)
        {
            try
            {

                // HourOfDay runs from 0 to 23. For example, 0:07 gives "12:07 AM", 12:30 gives
                // "12:30 PM" and 13:05 gives "1:05 PM"; minutes are zero-padded but hours are not,
                // and OnCreateDialog parses the result back.
                int hour = e.HourOfDay;
                int min = e.Minute;
                if (hour < 12)
                {
                    AM_PM = "AM";
                }
                else
                {
                    AM_PM = "PM";
                    hour = hour - 12;//convert 24 to 12 Hours
                }

                if (hour == 0)
                    hour = 12;

                // The two-day option becomes the selection only now that a time exists, so a
                // cancelled picker leaves SelectedRB as it was.
                CheckAfterClick(radio2D);
                txtTimeTwoDay.Text = string.Format("{0}:{1} {2}", hour, min.ToString().PadLeft(2, '0'), AM_PM);
            }
            catch (Exception ex)
            {
                Comman.MintException("EventAlertRepeatActivity", "TimePickerDayTwo", ex);
            }
        }


        private void TimePickerDayOne(object sender, TimePickerDialog.TimeSetEventArgs e)
        {
            try
            {
                int hour = e.HourOfDay;
                int min = e.Minute;
                if (hour < 12)
                {
                    AM_PM = "AM";
                }
                else
                {
                    AM_PM = "PM";
                    hour = hour - 12;//convert 24 to 12 Hours
                }

                if (hour == 0)
                    hour = 12;


                // Works like TimePickerDayTwo, but for the one-day option and its text view.
                CheckAfterClick(radio1D);
                txtTimeOneDay.Text = string.Format("{0}:{1} {2}", hour, min.ToString().PadLeft(2, '0'), AM_PM);
            }
            catch (Exception ex)
            {
                Comman.MintException("EventAlertRepeatActivity", "TimePickerDayOne", ex);
            }
        }


        /// <summary>
        /// Commits SelectedRB: it builds the label, hands it back, optionally updates the server
        /// reminder, then closes. Because it is async void, its callers continue as soon as it
        /// reaches its first await.
        /// </summary>
        private async void AlertOptionHandleClick()
        {
            try
            {
                // Without a network, nothing is saved and the screen stays open, even for a choice
                // that would not need the API.
                if (!Comman.IsNetworkAvailable)
                {
                    Util.CustomToastShort(this, Resources.GetString(Resource.String.toast_network_error));
                    return;
                }

                // When the launching Intent sets UseOnlyResult, the label goes back as the
                // activity result instead of into Util.AlertType.
                bool useOnlyResult = Intent.GetBooleanExtra("UseOnlyResult", false);
                string TheResultText = string.Empty;

                if (SelectedRB == radio1D)
                {
                    // Day options carry their time in parentheses after the button text, e.g. "1
                    // day before (9:00 AM)".
                    TheResultText = string.Format("{0} ({1})", SelectedRB.Text, txtTimeOneDay.Text);
                    var tomorrow =  DateTime.Now;
                    tomorrow = tomorrow.AddDays(1);
                    var difference = Comman.GetDateFromString(tomorrow.ToString("MM/dd/yyyy") + " " + txtTimeOneDay.Text) - DateTime.Now;
                    Console.WriteLine("Libe ========= "+ (int)difference.TotalSeconds);
                }
                else if (SelectedRB == radio2D)
                {
                    TheResultText = string.Format("{0} ({1})", SelectedRB.Text, txtTimeTwoDay.Text);
                }
                else
                {
                    TheResultText = SelectedRB.Text;
                }

                if (useOnlyResult)
                {
                    Intent resultIntent = new Intent();
                    resultIntent.PutExtra("Result", TheResultText);
                    // The result has to be set before the Finish call in OnBackPressed for the
                    // caller to receive it.
                    this.SetResult(Result.Ok, resultIntent);
                }
                else
                {
                    // Otherwise the label is kept in the shared Util.AlertType.
                    Util.AlertType = TheResultText;
                }

                
                // Without a CalendarId, only the local result is saved.
                var CalendarId = Intent.GetStringExtra("CalendarId") ?? string.Empty;

                //call reminder API to update
                if (!String.IsNullOrWhiteSpace(CalendarId))
                {
                    using (var dialog = Util.GetProgressDialog(this, "Please wait ..."))
                    {
                        // Holds seconds before the event start, derived from the label text; it
                        // stays 0 when the label matches no rule below.
                        int time = 0;

                        //check which alert id going to set then add date to it.
                        if (TheResultText.Contains("minutes"))
                        {
                            // The first two characters are the number. "5 minutes before" yields
                            // "5 ", which Convert.ToInt32 accepts with its trailing space, giving
                            // 300; "15" gives 900 and "30" gives 1800.
                            time = Convert.ToInt32(TheResultText.Substring(0, 2)) * 60;
                        }
                        else if (TheResultText.Contains("hour"))
                        {
                            // Only the first character is read, so "1 hour before" gives 3600 and
                            // "2 hours before" gives 7200; this relies on a one-digit count.
                            time = Convert.ToInt32(TheResultText.Substring(0, 1)) * 60 * 60;
                        }
                        else if (TheResultText.Contains("day"))
                        {
                            // Takes the text between the parentheses, e.g. "9:00 AM" from "1 day
                            // before (9:00 AM)".
                            var eventTime = TheResultText.Substring(TheResultText.IndexOf('(') + 1).Replace(")", "");
                            var reminderDay = Comman.GetDateFromString(Util.calendarEntryFeed.ScheduleStartDate);
                            // Moves the start date back by the day count in the first character;
                            // the reminder moment is that date at the chosen time.
                            reminderDay = reminderDay.AddDays(-Convert.ToInt32(TheResultText.Substring(0, 1)));
                            // For example, a start at 14:00 with one day before at 9:00 AM puts
                            // the reminder at 09:00 the previous day, 29 hours earlier, so 104400
                            // seconds.
                            var difference = Comman.GetDateFromString(Util.calendarEntryFeed.ScheduleStartDate) - Comman.GetDateFromString(reminderDay.ToString("MM/dd/yyyy") + " " + eventTime);
                            time = (int)difference.TotalSeconds;
                        }
                        else if (TheResultText.Contains("At time of event"))
                        {
                            // The at-event option sends 1, a value distinct from the 0 left when
                            // no rule matches.
                            time = 1;
                        }



                        // ContinueWith absorbs the outcome, so awaiting it does not throw for a
                        // failed or cancelled update: the error only goes to the console, and the
                        // screen still closes. The toast goes through RunOnUiThread because the
                        // continuation may run off the UI thread.
                        await APIClient.Instance.UpdateReminderCalendarAsync(CalendarId, time, isDemo).ContinueWith(t =>
                        {
                            if (t.Status == System.Threading.Tasks.TaskStatus.RanToCompletion)
                            {
                                this.RunOnUiThread(() =>
                                {
                                    Util.CustomToastShort(this, "Reminder updated!");
                                });
                            }
                            else
                            {
                                System.Console.Error.WriteLine(t.Exception);
                            }

                        });

                        // Dismissed once the update has finished; the using block then disposes
                        // it.
                        dialog.Dismiss();
                    }
                }

                // Reached on every path except the offline return and an exception, so the screen
                // closes whether or not an update was sent.
                OnBackPressed();
            }
            catch (Exception ex)
            {
                Comman.MintException("EventAlertRepeatActivity", "AlertOptionHandleClick", ex);
            }
        }
        //End

        public override void OnBackPressed()
        {
            try
            {
                // There is no base call, so Back always finishes this activity with the fade and
                // slide transition.
                Finish();
                OverridePendingTransition(Resource.Animation.fade_in, Resource.Animation.slide_out_right);
            }
            catch (Exception ex)
            {
                Comman.MintException("EventAlertRepeatActivity", "OnBackPressed", ex);
            }
        }

        /// <summary>
        /// Unchecks all nine buttons, then checks rb and makes it the selection. No other method
        /// clears them all, and the time picker callbacks call it once a time is set.
        /// </summary>
        private void CheckAfterClick(RadioButton rb)
        {
            try
            {
                radioNoAlert.Checked = false;
                radioSameTime.Checked = false;
                radio5M.Checked = false;
                radio15M.Checked = false;
                radio30M.Checked = false;
                radio1H.Checked = false;
                radio2H.Checked = false;
                radio1D.Checked = false;
                radio2D.Checked = false;
                rb.Checked = true;
                SelectedRB = rb;
            }
            catch (Exception ex)
            {
                Comman.MintException("EventAlertRepeatActivity", "CheckAfterClick", ex);
            }
        }

        /// <summary>
        /// Maps a stored label to its button, and both "2 hours before" and "2 hour before" map to
        /// radio2H. Day labels match by Contains and may carry a time in parentheses, which is
        /// restored into the text view so the picker opens at it. Any other string, including the
        /// "Data not available" fallback, selects No Reminders.
        /// </summary>
        private void CheckSelection(string AlertType)
        {
            try
            {
                switch (AlertType)
                {
                    case "No Reminders":
                        radioNoAlert.Checked = true;
                        SelectedRB = radioNoAlert;
                        break;
                    case "At time of event":
                        radioSameTime.Checked = true;
                        SelectedRB = radioSameTime;
                        break;
                    case "5 minutes before":
                        radio5M.Checked = true;
                        SelectedRB = radio5M;
                        break;
                    case "15 minutes before":
                        radio15M.Checked = true;
                        SelectedRB = radio15M;
                        break;
                    case "30 minutes before":
                        radio30M.Checked = true;
                        SelectedRB = radio30M;
                        break;
                    case "1 hour before":
                        radio1H.Checked = true;
                        SelectedRB = radio1H;
                        break;
                    case "2 hours before":
                    case "2 hour before":
                        radio2H.Checked = true;
                        SelectedRB = radio2H;
                        break;
                    default:
                        if (AlertType.Contains("1 day before"))
                        {
                            radio1D.Checked = true;
                            SelectedRB = radio1D;
                            txtTimeOneDay.Visibility = ViewStates.Visible;
                            if (AlertType.Contains("("))
                            {
                                // For example, "1 day before (9:00 AM)" leaves "9:00 AM". Without
                                // parentheses, the text keeps its earlier value, and
                                // LlOneDays_Click seeds it when empty.
                                txtTimeOneDay.Text = AlertType.Substring(AlertType.IndexOf('(') + 1).Replace(")", "");
                            }
                        }
                        else if (AlertType.Contains("2 days before"))
                        {
                            radio2D.Checked = true;
                            SelectedRB = radio2D;
                            txtTimeTwoDay.Visibility = ViewStates.Visible;
                            if (AlertType.Contains("("))
                            {
                                txtTimeTwoDay.Text = AlertType.Substring(AlertType.IndexOf('(') + 1).Replace(")", "");
                            }

                        }
                        else
                        {
                            radioNoAlert.Checked = true;
                            SelectedRB = radioNoAlert;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {

                Comman.MintException("EventAlertRepeatActivity", "CheckSelection", ex);
            }
        }
        //End

        #endregion

        protected override void OnResume()
        {
            base.OnResume();

            try
            {
                // Each += here has a matching -= in OnPause, so resuming again does not stack a
                // second subscription that would run a handler twice per click. Tapping radio1D or
                // radio2D opens the same time picker as tapping its row.
                if (EventType == "Alert")
                {
                    this.radioNoAlert.Click += RadioNoAlert_Click;
                    this.radioSameTime.Click += RadioSameTime_Click;
                    this.radio5M.Click += Radio5M_Click;
                    this.radio15M.Click += Radio15M_Click;
                    this.radio30M.Click += Radio30M_Click;
                    this.radio1H.Click += Radio1H_Click;
                    this.radio2H.Click += Radio2H_Click;
                    this.radio1D.Click += LlOneDays_Click;
                    this.radio2D.Click += LlTwoDays_Click;
                    this.llOneDays.Click += LlOneDays_Click;
                    this.llTwoDays.Click += LlTwoDays_Click;
                    this.BtnDone.Click += BtnDone_Click;
                }

                // Back is wired for every event type; with no selection, it only closes the
                // screen.
                this.llback.Click += Llback_Click;
            }
            catch (Exception ex)
            {

                Comman.MintException("EventAlertRepeatActivity", "OnResume", ex);
            }
        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                // Detaches exactly what OnResume attached, under the same exact "Alert" test.
                if (EventType == "Alert")
                {
                    this.radioNoAlert.Click -= RadioNoAlert_Click;
                    this.radioSameTime.Click -= RadioSameTime_Click;
                    this.radio5M.Click -= Radio5M_Click;
                    this.radio15M.Click -= Radio15M_Click;
                    this.radio30M.Click -= Radio30M_Click;
                    this.radio1H.Click -= Radio1H_Click;
                    this.radio2H.Click -= Radio2H_Click;
                    this.radio1D.Click -= LlOneDays_Click;
                    this.radio2D.Click -= LlTwoDays_Click;
                    this.llOneDays.Click -= LlOneDays_Click;
                    this.llTwoDays.Click -= LlTwoDays_Click;
                    this.BtnDone.Click -= BtnDone_Click;
                }

                this.llback.Click -= Llback_Click;
            }
            catch (Exception ex)
            {

                Comman.MintException("EventAlertRepeatActivity", "OnPause", ex);
            }
        }

        protected override void OnDestroy()
        {
            try
            {
                base.OnDestroy();
                AM_PM = null;
                EventType = null;
                CalenderEvent = null;
                AlertType = null;


            }
            catch (Exception ex)
            {

                Comman.MintException("EventAlertRepeatActivity", "OnDestroy", ex);
            }
        }
    }
}
