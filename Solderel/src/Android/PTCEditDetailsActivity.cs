/*
 * Lets the user edit a PTC calendar event held in the shared Util.calendarEntryFeed. OnCreate
 * copies its title, location, notes, sign-up limit and privacy flag into the form; OnResume
 * attaches the click handlers and OnPause removes them. Tapping save checks the form and opens the
 * common post dialog. The dialog's callback runs UpdateData, which sends a changed slot limit
 * through UpdatePTCSlot and then calls SaveData. SaveData posts the details, replaces
 * Util.calendarEntryFeed with the server's reply and returns a result to the calling activity.
 * Each step logs its errors through Comman.MintException instead of throwing them.
 */
namespace Solderel.Android
{
    using System;
    using System.Linq;
    using global::Android.App;
    using global::Android.OS;
    using global::Android.Widget;
    using Solderel.Core;
    using global::Android.Content.PM;
    using global::Android.Views.InputMethods;
    using global::Android.Content.Res;
    using System.Collections.Generic;
    using Solderel.Core.Service;
    using Org.Json;
    using System.Threading.Tasks;
    using Newtonsoft.Json.Linq;
    using global::Android.Content;
    using static global::Android.Views.View;
    using global::Android.Views;
    using global::Android.Text;
    using global::Android.Graphics;
    using global::Android.Text.Method;
    
    using global::Android.Text.Util;
    using Markdig;
    using static Solderel.Android.CommonFacebookPostDialog;

    [Activity(Label = "PTC Edit Details Screen", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PTCEditDetailsActivity : BaseSolderelActivity, CommonFacebookPostDialog.SaveCommonFacebookEventHandler
    {
        TextView txtMessage,SaveBtn;
        EditText editTitle, editNotes, editLocation,edtMaxSignupEdit;
        LinearLayout llback;
        /// <summary>
        /// Copied from Util.IsDemo in OnCreate and passed to both UpdatePTCCalendarEntryFeedAsync
        /// calls, so one session on this screen stays in a single mode.
        /// </summary>
        bool isDemo;
        LinearLayout lnrKeepSignupPrivate;
        ToggleButton toggleKeepSignupPrivate;
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                // A window feature has to be requested before SetContentView, so these two calls
                // cannot swap places.
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.activity_ptc_edit_details);
                isDemo = Util.IsDemo;
                editTitle = FindViewById<EditText>(Resource.Id.editTitle);
                editLocation = FindViewById<EditText>(Resource.Id.editLocation);
                editNotes = FindViewById<EditText>(Resource.Id.editNotes);
                // The header's topSchedule text view acts as the save button, and its label is
                // replaced with Save just below.
                SaveBtn = FindViewById<TextView>(Resource.Id.topSchedule);
                llback = FindViewById<LinearLayout>(Resource.Id.llback);
                txtMessage = FindViewById<TextView>(Resource.Id.txtMessage);
                lnrKeepSignupPrivate = FindViewById<LinearLayout>(Resource.Id.lnrKeepSignupPrivate);
                toggleKeepSignupPrivate = FindViewById<ToggleButton>(Resource.Id.toggleKeepSignupPrivate);
                edtMaxSignupEdit = FindViewById<EditText>(Resource.Id.edtMaxSignupEdit);
                SaveBtn.Text = "Save";
                FindViewById<TextView>(Resource.Id.txtHeader).Text = this.Resources.GetString(Resource.String.edit_schedule);
                editTitle.Text = Util.calendarEntryFeed.title;
                editLocation.Text = Util.calendarEntryFeed.location;
                editNotes.Text = Util.calendarEntryFeed.notes;
                // The first slot's count stands for the limit of all slots, because UpdatePTCSlot
                // writes one value into every slot. If there are no slots the field stays empty,
                // and SaveBtn_Click then refuses to save.
                if (Util.calendarEntryFeed.tasks != null && Util.calendarEntryFeed.tasks.Count > 0)
                {
                    edtMaxSignupEdit.Text = Util.calendarEntryFeed.tasks[0].count.ToString();
                }

                // The phrase must occur in the ptc_description string. When it is absent, IndexOf
                // gives -1 and SetSpan below gets a negative start, which ends in the catch and
                // skips the rest of setup.
                int start = this.Resources.GetString(Resource.String.ptc_description).IndexOf("overview video");
                using (var sp = new SpannableString(this.Resources.GetString(Resource.String.ptc_description)))
                {
                    // Tapping the linked phrase opens VideoPlayerActivity and passes the video
                    // address in the bundle under the key "u".
                    URLSpanNoUnderline clickableSpanExpands = new URLSpanNoUnderline();
                    clickableSpanExpands.Click += v =>
                    {
                        try
                        {
                            string videoUrl = "http://media.example/Mobile/ptcOverview-v1.01.webm";
                            var mBundle = new Bundle();
                            mBundle.PutString("u", videoUrl);
                            this.LaunchActivity(typeof(VideoPlayerActivity), mBundle, AppAnimations.Default, false);
                        }
                        catch (Exception e)
                        {
                            Comman.MintException("CalendarPTCActivity", "clickableSpanExpands", e);
                        }
                    };
                    // The span covers the 14 characters of the phrase; for example, a start of 20
                    // covers 20 to 34. ExclusiveExclusive keeps text typed at either edge out of
                    // the link.
                    sp.SetSpan(clickableSpanExpands, start, start + "overview video".Length, SpanTypes.ExclusiveExclusive);

                    // start is reused for the second phrase, whose span opens the support article
                    // in a browser.
                    start = this.Resources.GetString(Resource.String.ptc_description).IndexOf("FAQ");
                    sp.SetSpan(new MainURLSpanNoUnderline("https://support.example/support/solutions/articles/62000080363-scheduling-parent-teacher-conference"), start, start + "FAQ".Length, SpanTypes.ExclusiveExclusive);

                    txtMessage.TextFormatted = sp;
                }
                // Without LinkMovementMethod the spans are drawn, but taps on them never reach
                // their click handlers.
                txtMessage.MovementMethod = new LinkMovementMethod();

                // The toggle is switched on only when the feed marks sign-ups as private.
                // Otherwise it keeps the state set in the layout.
                if (Util.calendarEntryFeed != null && Util.calendarEntryFeed.keepSignupsPrivate)
                {
                    toggleKeepSignupPrivate.Checked = true;
                }
            }
            catch (Exception e)
            {
                Comman.MintException("PTCEditDetailsActivity", "OnCreate", e);
            }
        }
        private void Llback_Click(object sender, EventArgs e)
        {
            this.OnBackPressed();
        }
        /// <summary>
        /// Checks the form before anything is sent. The limit must be filled in, no slot may
        /// already hold more sign-ups than the new limit, and the title must not be blank. Only
        /// then is the dialog shown, and the save itself starts in OnSaveCommonFacebookClick.
        /// </summary>
        private void SaveBtn_Click(object sender, EventArgs e)
        {
            try
            {
                if (string.IsNullOrEmpty(edtMaxSignupEdit.Text))
                {
                    Util.CustomToastShort(this, Resources.GetString(Resource.String.allocations_cannot_be_empty));
                    return;
                }

                // Example: with a limit of 3 and a slot whose tasks list holds 4 entries, 4 > 3 is
                // true. A cannot-decrement toast naming that slot appears for each such slot, and
                // nothing is saved. Text that is not a number makes int.Parse throw, which the
                // catch below logs, and the save stops.
                if (Util.calendarEntryFeed.tasks != null && Util.calendarEntryFeed.tasks.Count > 0 && Util.calendarEntryFeed.tasks.Any(x => x.tasks != null && x.tasks.Count > int.Parse(edtMaxSignupEdit.Text)))
                {
                    foreach (var item in Util.calendarEntryFeed.tasks)
                    {
                        if (item.tasks != null && item.tasks.Count > int.Parse(edtMaxSignupEdit.Text))
                        {
                            string timeslot = string.Format(this.Resources.GetString(Resource.String.cannot_decrement_the), item.title);
                            Util.CustomToast(this, timeslot);
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(editTitle.Text.Trim()))
                {
                    // The dialog is not shown while the activity is finishing, because showing a
                    // window on an activity being torn down can fail.
                    if (!IsFinishing)
                    {
                        // This activity is passed in as the handler, so the user's choice in the
                        // dialog arrives in OnSaveCommonFacebookClick.
                        var dialog = new CommonFacebookPostDialog(this, "PTCEditDetails", this);
                        dialog.Show();
                    }
                }
                else
                {
                    Util.CustomToastShort(this, "Please enter event title");
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("PTCEditDetailsActivity", "SaveBtn_Click", ex);
            }
        }
        /// <summary>
        /// Sends the edited details with the action updateDetails, and notifyOnUpdate carries the
        /// dialog choice. On a reply it swaps in the new feed, returns Result.Ok and closes the
        /// screen. On a null reply it shows a failure toast and the screen stays open.
        /// </summary>
        async Task SaveData(bool notifyOnUpdate)
        {
            try
            {
                var jobj = new JObject();
                jobj.Add("action", "updateDetails");
                jobj.Add("title", editTitle.Text.Trim());
                jobj.Add("location", editLocation.Text.Trim());
                jobj.Add("notes", editNotes.Text.Trim());
                jobj.Add("notifyOnUpdate", notifyOnUpdate);
                jobj.Add("keepSignupsPrivate", toggleKeepSignupPrivate.Checked);

                // The date argument is today's local date written as year-month-day.
                CalendarEntryFeedCollection updatedFeed = await APIClient.Instance.UpdatePTCCalendarEntryFeedAsync(Util.calendarEntryFeed.id, jobj, DateTime.Now.ToString("yyyy-MM-dd"), isDemo);
                // _postGroupList is cleared before the reply is checked, so it is emptied whether
                // or not the update succeeded.
                Util._postGroupList.Clear();
                if (updatedFeed == null)
                {
                    Util.CustomToastShort(this, "Failed to update event");
                    return;
                }
                // After this, later reads of Util.calendarEntryFeed see the server's version of
                // the event and not the form values.
                Util.calendarEntryFeed = updatedFeed;
                var returnIntent = new Intent();
                returnIntent.PutExtra("FromPTC", "Update");
                returnIntent.PutExtra("notifyOnUpdate", notifyOnUpdate);
                returnIntent.PutExtra("isEventEdit", true);
                // These extras let the calling activity recognise an event edit and know whether
                // notifications were requested.
                this.SetResult(Result.Ok, returnIntent);
                Finish();
                Util._postGroupList.Clear();
                // OnBackPressed uses the same slide animations, so leaving by saving and leaving
                // by back look alike.
                OverridePendingTransition(Resource.Animation.SlideDefaultEnter, Resource.Animation.SlideDefaultExit);
            }
            catch (Exception Ex)
            {
                Comman.MintException("PTCEditDetailsActivity", "SaveData", Ex);
            }
        }
        /// <summary>
        /// Closes the screen without saving, and anything typed into the form is dropped.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                Finish();
                OverridePendingTransition(Resource.Animation.SlideDefaultEnter, Resource.Animation.SlideDefaultExit);
            }
            catch (Exception e)
            {
                Comman.MintException("PTCEditDetailsActivity", "OnBackPressed", e);
            }
        }

        /// <summary>
        /// Called by the dialog, with isSave becoming the notifyOnUpdate flag. UpdateData is
        /// started and not awaited, so its own catch handles any failure.
        /// </summary>
        public void OnSaveCommonFacebookClick(Dialog dialog, bool isSave)
        {
            try
            {
                UpdateData(isSave);
            }
            catch (Exception e)
            {
                Comman.MintException("PTCEditDetailsActivity", "OnSaveCommonFacebookClick", e);
            }
        }

        /// <summary>
        /// Handlers are attached here and removed in OnPause, so each resume adds one subscription.
        /// Without the removal, every resume would add another, and one tap would run the handler
        /// several times.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                llback.Click += Llback_Click;
                SaveBtn.Click += SaveBtn_Click;
                lnrKeepSignupPrivate.Click += LnrKeepSignupPrivate_Click;
            }
            catch (Exception e)
            {
                Comman.MintException("PTCEditDetailsActivity", "OnResume", e);
            }
        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                llback.Click -= Llback_Click;
                SaveBtn.Click -= SaveBtn_Click;
                lnrKeepSignupPrivate.Click -= LnrKeepSignupPrivate_Click;
            }
            catch (Exception e)
            {
                Comman.MintException("PTCEditDetailsActivity", "OnPause", e);
            }
        }

        /// <summary>
        /// The whole row flips the toggle, so a tap beside the switch still changes it.
        /// </summary>
        private void LnrKeepSignupPrivate_Click(object sender, EventArgs e)
        {
            try
            {
                toggleKeepSignupPrivate.Checked = !toggleKeepSignupPrivate.Checked;
            }
            catch (Exception ex)
            {
                Comman.MintException($@"{this.Class.SimpleName}", "LnrKeepSignupPrivate_Click", ex);
            }
        }

        /// <summary>
        /// Runs the two server steps in order behind a progress dialog. Slot limits go first, and
        /// only when the entered limit differs from the first slot's count; the details go second.
        /// Example: first slot count 5 and field 5 means only SaveData runs, while field 6 runs
        /// UpdatePTCSlot and then SaveData.
        /// </summary>
        async Task UpdateData(bool notifyOnUpdate)
        {
            try
            {
                using (var progressBar = Util.GetProgressDialog(this, "Please wait ..."))
                {
                    int MaxSignup = Convert.ToInt32(edtMaxSignupEdit.Text);
                    if (Util.calendarEntryFeed != null && Util.calendarEntryFeed.tasks != null && Util.calendarEntryFeed.tasks.Count > 0 &&
                    Util.calendarEntryFeed.tasks[0].count != MaxSignup)
                    {
                        await UpdatePTCSlot(notifyOnUpdate);
                    }
                    await SaveData(notifyOnUpdate);
                    // The dialog is dismissed once SaveData returns. If something throws before
                    // that, the using block still disposes it.
                    progressBar?.Dismiss();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException($@"{this.Class.SimpleName}", "UpdateData", ex);
            }
        }

        /// <summary>
        /// Sends every slot again with its count set to the new limit, using the action
        /// updatePTSlots, then fetches the event again. Network errors are logged under their own
        /// tag and swallowed, so UpdateData still goes on to SaveData.
        /// </summary>
        private async Task UpdatePTCSlot(bool notifyOnUpdate)
        {
            List<PTCEventTask> slotTasks = new List<PTCEventTask>();
            try
            {
                if (Util.calendarEntryFeed.tasks != null && Util.calendarEntryFeed.tasks.Count > 0 && !string.IsNullOrEmpty(edtMaxSignupEdit.Text))
                {
                    var jobj = new JObject();
                    jobj.Add("action", "updatePTSlots");
                    jobj.Add("notifyOnUpdate", notifyOnUpdate);
                    int MaxSignup = Convert.ToInt32(edtMaxSignupEdit.Text);
                    if (Util.calendarEntryFeed != null && Util.calendarEntryFeed.tasks != null && Util.calendarEntryFeed.tasks.Count > 0 &&
                    Util.calendarEntryFeed.tasks[0].count != MaxSignup)
                    {
                        foreach (var item in Util.calendarEntryFeed.tasks)
                        {
                            // Each slot is rebuilt from the feed. taskId ties it to the existing
                            // slot, notes are set to null and type is fixed to help.
                            PTCEventTask slotTask = new PTCEventTask();
                            slotTask.title = item.title;
                            slotTask.notes = null;
                            slotTask.count = MaxSignup;
                            slotTask.type = "help";
                            slotTask.taskId = item.id;
                            PTCEventTaskSchedule slotSchedule = new PTCEventTaskSchedule();
                            // The start value is scaled by 1000 after conversion and keeps its
                            // fraction; for example, 1700000000.5 becomes 1700000000500.
                            double startTime = Util.GetUnixtimeStamp(Comman.GetDateFromString(item.startTime));
                            slotSchedule.startDateTime = (long)(startTime * 1000);
                            double endTime = Util.GetUnixtimeStamp(Comman.GetDateFromString(item.endTime));
                            // The end value is cast to long before scaling, so its fraction is
                            // dropped; for example, 1700000000.5 becomes 1700000000000.
                            slotSchedule.endDateTime = (long)(endTime) * 1000;
                            slotTask.schedule = slotSchedule;
                            slotTasks.Add(slotTask);
                        }

                        // Serialize turns the list into JSON text, which is parsed back into a
                        // JArray so it can be nested inside jobj.
                        JArray json = JArray.Parse(slotTasks.Serialize());

                        jobj.Add("tasks", json);
                    }
                    try
                    {
                        await APIClient.Instance.UpdatePTCCalendarEntryFeedAsync(Util.calendarEntryFeed.id, jobj, DateTime.Now.ToString("yyyy-MM-dd"), isDemo);
                        // The result of this fetch is not kept here. SaveData later replaces the
                        // shared feed with its own reply.
                        await APIClient.Instance.GetCalendarEntryAsync(Util.calendarEntryFeed.id, DateTime.Now.ToString("yyyy-MM-dd"), false, false, false); //fetching data
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException($@"{this.Class.SimpleName}", "UpdatePTCSlot-API", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException($@"{this.Class.SimpleName}", "UpdatePTCSlot", ex);
            }
        }
    }
}
