/*
 * Binds a loaded calendar event (calendarEntryFeed) into either of two header copies, the layout's
 * and the list's, and keeps the comment, sign-up and conference dialogs in step with it. BindData
 * fills the event fields and the reminder text, wires handlers by removing then adding them so
 * rebinding never doubles them, and finishes with DisplayComments; LoadPostDetails and the comment
 * actions reload _comments and redraw both copies. The sign-up dialogs gather occurrences,
 * quantity, note, reminder and assignee from activity fields into a JSON signUp or updateSignUp
 * payload for SignUpTask. Reminders travel as seconds before the start: GetAlertType turns seconds
 * into a label and GetAlertSeconds parses that label back.
 */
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
    /// The event screen's binding of the loaded event and its comments, the buttons of its sign-up
    /// dialogs, the organizer's options and the parent-teacher slot dialogs.
    /// </summary>
    public partial class CalendarEventActivity
    {
        /// <summary>
        /// Request codes for StartActivityForResult. Each started screen answers under its own
        /// code, so results for the event reminder, task reminder, slot reminder and conference
        /// editor can be told apart.
        /// </summary>
        const int EditEventDetails = 101;
        const int TaskAlertId = 102;
        const int TaskAlertTimeSlotId = 103;
        const int EventAlertId = 104;
        const int PTCEditDetails = 105;

        /// <summary>
        /// Newest-first comments of the event's post, shared by both header copies and the Comments
        /// tab; empty until LoadPostDetails succeeds.
        /// </summary>
        List<PostComment> _comments = new List<PostComment>();
        /// <summary>
        /// Set by ShowCommentOptions to the comment whose options dialog is open.
        /// </summary>
        string CommentId;
        /// <summary>
        /// Non-empty only while a slot sign-up is being edited. In that case
        /// btnTimeSlotTaskSignup_Click sends updateSignUp instead of signUp; both cancel and send
        /// reset it.
        /// </summary>
        string assignedToUserId;

        /// <summary>
        /// Shows the event in one header copy: title, when, type, calendar, repeat, place,
        /// reminder, notes and the answers so far; the organizer gets the options link, everyone
        /// else the RSVP row and the message button.
        /// </summary>
        void BindData(CalendarHeaderViewHolder cHolder)
        {
            try
            {
                // Before the event has loaded, or for a holder whose views were not found, the
                // call is skipped without any message.
                if (cHolder == null || cHolder.txtheader == null || calendarEntryFeed == null)
                {
                    return;
                }
                // CalendarHeader also holds the calendar tab's help header; this screen shows only the event part.
                ((View)cHolder.lleventdetails.Parent).FindViewById(Resource.Id.llCalendarHelpHeader).Visibility = ViewStates.Gone;
                cHolder.lleventdetails.Visibility = ViewStates.Visible;
                // Ownership drives most of the layout below: organizers get the options link,
                // invitees get the RSVP row and the message button.
                var isOwner = calendarEntryFeed.owner != null && Validations.IsOwnProfile(calendarEntryFeed.owner.id);
                // Both ends are converted to local time before formatting, so the hours shown
                // match the device's zone.
                var start = Comman.GetDateFromString(calendarEntryFeed.ScheduleStartDate).ToLocalTime();
                var end = Comman.GetDateFromString(calendarEntryFeed.ScheduleEndDate).ToLocalTime();

                cHolder.txtheader.Text = calendarEntryFeed.title;
                cHolder.txtName.Text = calendarEntryFeed.owner != null ? "By " + calendarEntryFeed.owner.name : string.Empty;
                // Invariant culture keeps month and weekday names in English whatever the device
                // language. The date block shows the month as three capital letters, then the day
                // number, then the short weekday.
                cHolder.txtMonths.Text = start.ToString("MMM", CultureInfo.InvariantCulture).ToUpperInvariant();
                cHolder.txtDates.Text = start.Day.ToString(CultureInfo.InvariantCulture);
                cHolder.txtDays.Text = start.ToString("ddd", CultureInfo.InvariantCulture);
                // A timed event reads like "weekday, month day, year · 9:00 AM - 10:00 AM"; an
                // all-day event shows "All day" instead of the hours.
                cHolder.txtdatetime.Text = start.ToString("ddd, MMM d, yyyy", CultureInfo.InvariantCulture) + " · "
                    + (calendarEntryFeed.ScheduleAllDay ? "All day" : start.ToString("h:mm tt", CultureInfo.InvariantCulture) + " - " + end.ToString("h:mm tt", CultureInfo.InvariantCulture));
                cHolder.txtcalender.Text = calendarEntryFeed.calendarName;
                cHolder.ivimportant.Visibility = calendarEntryFeed.important ? ViewStates.Visible : ViewStates.Gone;
                SetEventType(cHolder);
                BindRepeatInformation(cHolder);

                // Location and notes sections collapse when blank or whitespace, so no empty
                // heading is shown.
                if (string.IsNullOrWhiteSpace(calendarEntryFeed.location))
                {
                    cHolder.llLocation.Visibility = ViewStates.Gone;
                }
                else
                {
                    cHolder.llLocation.Visibility = ViewStates.Visible;
                    cHolder.txtLocationDetails.Text = calendarEntryFeed.location;
                }

                GetAlertType(cHolder.txtaleart, (int)calendarEntryFeed.Reminder);
                // The reminder row always shows for the organizer and for parent-teacher
                // conferences. Otherwise it shows only while the viewer's status is not declined,
                // received or deleted.
                cHolder.llalert.Visibility = isOwner || calendarEntryFeed.IsParentTeacherConf
                    || (calendarEntryFeed.eventOverallStatus != "eventDeclined"
                        && calendarEntryFeed.eventOverallStatus != "eventReceived"
                        && calendarEntryFeed.eventOverallStatus != "eventDeleted") ? ViewStates.Visible : ViewStates.Gone;
                // Removed before adding because BindData runs for each header copy and again on
                // every refresh; without this, one tap would open the reminder screen once per
                // bind.
                cHolder.llalert.Click -= Llalert_Click;
                cHolder.llalert.Click += Llalert_Click;

                if (string.IsNullOrWhiteSpace(calendarEntryFeed.notes))
                {
                    cHolder.llDetails.Visibility = ViewStates.Gone;
                }
                else
                {
                    cHolder.llDetails.Visibility = ViewStates.Visible;
                    cHolder.txtDetailsDiscri.Text = calendarEntryFeed.notes;
                }

                // Yes falls back to totalAcceptedCount when there is no accept list; Maybe, No and
                // Invited fall back to 0. "Going" always shows totalAcceptedCount, so it can
                // differ from Yes when the list exists.
                var accepted = calendarEntryFeed.responses?.accept?.Count ?? calendarEntryFeed.totalAcceptedCount;
                var tentative = calendarEntryFeed.responses?.tentative?.Count ?? 0;
                var declined = calendarEntryFeed.responses?.decline?.Count ?? 0;
                var invited = calendarEntryFeed.recipients?.Count ?? 0;
                cHolder.txtGoingCountNonVol.Text = calendarEntryFeed.totalAcceptedCount + " Going";
                cHolder.txtAcceptCountNonVol.Text = accepted + " Yes";
                cHolder.txtTentativeCountNonVol.Text = tentative + " Maybe";
                cHolder.txtDeclineCountNonVol.Text = declined + " No";
                cHolder.txtInvitedCountNonVol.Text = invited + " Invited";
                // These tab-header text views are activity fields, not holder views, so every bind
                // rewrites them with the same counts.
                txtAcceptCount.Text = accepted + " Yes";
                txtTentativeCount.Text = tentative + " Maybe";
                txtDeclineCount.Text = declined + " No";
                txtInvitedCount.Text = invited + " Invited";
                txtGoingCount.Text = calendarEntryFeed.totalAcceptedCount + " Going";
                // Cleared first so a rebind doesn't append the names again; one text view is added
                // per accepted name.
                GoingImagesLinearLayout.RemoveAllViews();
                foreach (var name in (calendarEntryFeed.responses?.accept ?? new List<Accept>()).Select(x => x.name))
                {
                    GoingImagesLinearLayout.AddView(new TextView(this) { Text = name });
                }

                // The answer row is for invitees who haven't answered; an answer shows with a link to change it.
                var answered = calendarEntryFeed.eventOverallStatus == "eventAccepted" || calendarEntryFeed.eventOverallStatus == "eventTentative"
                    || calendarEntryFeed.eventOverallStatus == "eventDeclined";
                // Shown only when the event asks for answers and the viewer is not the organizer,
                // has not answered yet, and the event is not deleted.
                cHolder.llShowEvent.Visibility = calendarEntryFeed.needRsvp && !isOwner && !answered && calendarEntryFeed.eventOverallStatus != "eventDeleted"
                    ? ViewStates.Visible : ViewStates.Gone;
                llGoingHeader.Visibility = calendarEntryFeed.needRsvp && !isOwner && answered ? ViewStates.Visible : ViewStates.Gone;
                // This label is visible only once the viewer has answered, so the last fallback
                // stands for the declined status.
                txtIamGoing.Text = calendarEntryFeed.eventOverallStatus == "eventAccepted" ? "I'm going"
                    : calendarEntryFeed.eventOverallStatus == "eventTentative" ? "I might go" : "I'm not going";

                // Same remove-then-add pattern for list taps; the click work itself is done by the
                // adapters.
                taskList.ItemClick -= TaskList_ItemClick;
                taskList.ItemClick += TaskList_ItemClick;
                TimeSlotsTaskList.ItemClick -= TimeSlotsTaskList_ItemClick;
                TimeSlotsTaskList.ItemClick += TimeSlotsTaskList_ItemClick;
                // The options link is for the organizer only. The message button needs a known
                // owner who is someone other than the viewer.
                txtTaskOption.Visibility = isOwner ? ViewStates.Visible : ViewStates.Gone;
                btnMessageTeacher.Visibility = calendarEntryFeed.owner != null && !isOwner ? ViewStates.Visible : ViewStates.Gone;
                // Comments are redrawn from _comments, so a rebind after LoadPostDetails keeps
                // them.
                DisplayComments(cHolder);
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "BindData", ex);
            }
        }

        void TaskList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Null-conditional because the list can be tapped before the sign-up adapter exists;
            // such taps do nothing.
            volAdapter?.ItemClick(sender, e);
        }

        void TimeSlotsTaskList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            TimeSlotsAdapter?.ItemClick(sender, e);
        }

        /// <summary>
        /// The reminder as the reminder screen words it: seconds before the event (0 none, 1 at
        /// the time); a day option names the time of day it goes off.
        /// </summary>
        void GetAlertType(TextView textView, int seconds)
        {
            try
            {
                string text;
                switch (seconds)
                {
                    // 1 rather than 0 stands for "at the time", because 0 or less means no
                    // reminder.
                    case 1:
                        text = "At time of event";
                        break;
                    case 300:
                        text = "5 minutes before";
                        break;
                    case 900:
                        text = "15 minutes before";
                        break;
                    case 1800:
                        text = "30 minutes before";
                        break;
                    case 3600:
                        text = "1 hour before";
                        break;
                    case 7200:
                        text = "2 hours before";
                        break;
                    default:
                        // Values outside the fixed list land here: zero or negative means none,
                        // half a day (43200) or more is worded in days, and anything else in whole
                        // minutes.
                        if (seconds <= 0)
                        {
                            text = "No Reminders";
                        }
                        else if (seconds >= 43200 && calendarEntryFeed != null)
                        {
                            // Example: a 10:00 AM start with 90000 seconds (25 hours) gives a
                            // moment of 9:00 AM the day before; the date difference is 1, so the
                            // text is "1 day before (9:00 AM)".
                            var start = Comman.GetDateFromString(calendarEntryFeed.ScheduleStartDate);
                            var moment = start.AddSeconds(-seconds);
                            // Counts calendar dates crossed, not 24-hour blocks. So 43200 seconds
                            // before an 8:00 AM start lands at 8:00 PM the evening before and
                            // counts as 1 day.
                            var days = (start.Date - moment.Date).Days;
                            text = string.Format("{0} ({1})", days > 1 ? days + " days before" : "1 day before", moment.ToString("h:mm tt", CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            // Integer division drops the remainder: 600 gives "10 minutes before"
                            // and 90 gives "1 minutes before".
                            text = string.Format("{0} minutes before", seconds / 60);
                        }
                        break;
                }
                // Only reached without an exception; after a failure the text view keeps its old
                // text.
                textView.Text = text;
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "GetAlertType", ex);
            }
        }

        /// <summary>
        /// The reminder text as seconds before the task starts, the way the reminder screen counts
        /// them for the event.
        /// </summary>
        int GetAlertSeconds(string alertText, string startTime)
        {
            // No label means no reminder, sent as 0.
            if (string.IsNullOrWhiteSpace(alertText))
            {
                return 0;
            }
            // Labels made by GetAlertType contain only one of the words checked below. "No
            // Reminders" matches none of them and ends as 0.
            if (alertText.Contains("minutes"))
            {
                // The count comes from the first two characters: "15 minutes before" gives 15 × 60
                // = 900, and "5 minutes before" gives "5 ", trimmed to 5, so 300.
                return Convert.ToInt32(alertText.Substring(0, 2).Trim()) * 60;
            }
            if (alertText.Contains("hour"))
            {
                // Only the first character is read: "2 hours before" gives 2 × 3600 = 7200.
                return Convert.ToInt32(alertText.Substring(0, 1)) * 60 * 60;
            }
            if (alertText.Contains("day") && alertText.Contains("("))
            {
                // The time of day inside the brackets, e.g. "9:00 AM" from "1 day before (9:00
                // AM)".
                var time = alertText.Substring(alertText.IndexOf('(') + 1).Replace(")", "");
                var start = Comman.GetDateFromString(startTime);
                var day = start.AddDays(-Convert.ToInt32(alertText.Substring(0, 1)));
                // Example: a 10:00 AM start and "1 day before (9:00 AM)" give the previous date at
                // 9:00 AM, 25 hours earlier, so 90000 seconds. GetAlertType turns that value back
                // into the same label.
                return (int)(start - Comman.GetDateFromString(day.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture) + " " + time)).TotalSeconds;
            }
            // "At time of event" maps back to 1; any other text maps to 0.
            return alertText.Contains("At time of event") ? 1 : 0;
        }

        /// <summary>
        /// Opens the reminder screen for the event; it saves the choice on the server and leaves
        /// it in Util.AlertType, which OnResume shows.
        /// </summary>
        void Llalert_Click(object sender, EventArgs e)
        {
            try
            {
                var intent = new Intent(this, typeof(EventAlertRepeatActivity));
                intent.PutExtra("EventType", "Alert");
                // The current label is sent so the reminder screen opens on the present choice. It
                // is always read from the layout copy of the header, whichever copy was tapped.
                intent.PutExtra("AlertType", LayoutCalendarHeaderViewHolder.txtaleart.Text);
                intent.PutExtra("CalendarId", calendarEntryFeed.id);
                StartActivityForResult(intent, EventAlertId);
                Util.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "Llalert_Click", ex);
            }
        }

        #region Comments

        /// <summary>
        /// Loads the event post's comments (newest first) and shows them in both header copies.
        /// </summary>
        async Task LoadPostDetails()
        {
            try
            {
                // Events without a post have no comments; _comments is left as it was.
                if (calendarEntryFeed == null || string.IsNullOrEmpty(calendarEntryFeed.postId))
                {
                    return;
                }
                var details = await APIClient.Instance.GetPostDetailsAsync(calendarEntryFeed.postId, isDemo, false, false, false);
                // The second element of the details list carries the comments. Any other shape
                // leaves the shown comments unchanged.
                if (details.Count > 1 && details[1] is List<PostComment> comments)
                {
                    _comments = comments.OrderByDescending(x => x.CreatedDateTime).ToList();
                    // Both copies are redrawn, since either may be on screen.
                    DisplayComments(LayoutCalendarHeaderViewHolder);
                    DisplayComments(ListCalendarHeaderViewHolder);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "LoadPostDetails", ex);
            }
        }

        /// <summary>
        /// The comments under the header (events without tabs) and on the Comments tab (events
        /// with sign-ups or slots).
        /// </summary>
        void DisplayComments(CalendarHeaderViewHolder cHolder)
        {
            try
            {
                // A holder without a comments container is skipped, so either copy can be passed
                // before its views exist.
                if (cHolder?.commentsLinearLayoutNonVol == null)
                {
                    return;
                }
                // Rebuilt from scratch each time, so repeated calls never duplicate rows.
                cHolder.commentsLinearLayoutNonVol.RemoveAllViews();
                foreach (var comment in _comments)
                {
                    cHolder.commentsLinearLayoutNonVol.AddView(CommentRow(comment));
                }
                // "1 Comment" for one and the plural otherwise; at zero the next step hides the
                // whole block.
                cHolder.txtCommentsCountNonVol.Text = _comments.Count == 1 ? "1 Comment" : _comments.Count + " Comments";
                cHolder.rltComments.Visibility = _comments.Count > 0 ? ViewStates.Visible : ViewStates.Gone;
                // Events with sign-ups also list the comments on their Comments tab.
                if (calendarEntryFeed != null && calendarEntryFeed.hasVolunteerTasks)
                {
                    llComments.RemoveAllViews();
                    foreach (var comment in _comments)
                    {
                        llComments.AddView(CommentRow(comment));
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "DisplayComments", ex);
            }
        }

        View CommentRow(PostComment comment)
        {
            // Inflated without a parent because the row is added to a LinearLayout by the caller.
            var row = LayoutInflater.Inflate(Resource.Layout.row_event_comment, null);
            row.FindViewById<TextView>(Resource.Id.txtCommentBy).Text = comment.ByDisplayTitle1;
            // The translation shows only when it was asked for and has already been fetched.
            var translated = comment.ShowTranslatedText && comment.PostsCommentTranslated != null;
            row.FindViewById<TextView>(Resource.Id.txtCommentMessage).Text = translated ? comment.PostsCommentTranslated.Message : comment.Message;
            var translate = row.FindViewById<TextView>(Resource.Id.txtCommentTranslate);
            translate.Visibility = comment.ShowTranslateLink ? ViewStates.Visible : ViewStates.Gone;
            translate.Text = translated ? "See Original" : "See Translation";
            // Each row's handlers capture its own comment. Rows are rebuilt on every redraw, so no
            // handler outlives its row.
            translate.Click += (s, e) => CommentTranslate_Click(comment);
            var options = row.FindViewById<TextView>(Resource.Id.txtCommentOptions);
            var isOwner = calendarEntryFeed?.owner != null && Validations.IsOwnProfile(calendarEntryFeed.owner.id);
            // The options link shows for the organizer, or when the comment can be deleted.
            options.Visibility = isOwner || comment.canDelete ? ViewStates.Visible : ViewStates.Gone;
            options.Click += (s, e) => ShowCommentOptions(comment, isOwner);
            return row;
        }

        /// <summary>
        /// Asks the server for the comment's translation (shown through UpdateCommentTranslatePost),
        /// or turns a shown translation back to the original.
        /// </summary>
        async void CommentTranslate_Click(PostComment comment)
        {
            try
            {
                // Going back to the original happens locally: the flag is cleared and both copies
                // are redrawn, with no request.
                if (comment.ShowTranslatedText)
                {
                    comment.ShowTranslatedText = false;
                    DisplayComments(LayoutCalendarHeaderViewHolder);
                    DisplayComments(ListCalendarHeaderViewHolder);
                    return;
                }
                // Fetching needs the network; without it a toast shows and the comment stays as it
                // is.
                if (!Comman.IsNetworkAvailable)
                {
                    Util.CustomToastShort(this, Resources.GetString(Resource.String.Networkerror));
                    return;
                }
                // The translation is requested by comment id together with the event's post id.
                await APIClient.Instance.GetTanslateAsync(comment.CommentId, "comment", isDemo, calendarEntryFeed.postId);
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "CommentTranslate_Click", ex);
            }
        }

        /// <summary>
        /// The comment's options: the organizer may hide it, its author (or the organizer) delete it.
        /// </summary>
        void ShowCommentOptions(PostComment comment, bool isOwner)
        {
            try
            {
                CommentId = comment.CommentId;
                var view = LayoutInflater.Inflate(Resource.Layout.dialog_comment_options, null);
                var llHide = view.FindViewById<LinearLayout>(Resource.Id.llHideComment);
                var llDelete = view.FindViewById<LinearLayout>(Resource.Id.llDeleteComment);
                // Hiding is offered to the organizer only, and deleting only when canDelete is
                // set.
                llHide.Visibility = isOwner ? ViewStates.Visible : ViewStates.Gone;
                llDelete.Visibility = comment.canDelete ? ViewStates.Visible : ViewStates.Gone;
                llHide.Click += HideCommentHandleClick;
                llDelete.Click += DeleteCommentHandleClick;
                // Held in dialogShowDeleteComment, which the cancel text below dismisses, so it is
                // assigned before the dialog is shown.
                dialogShowDeleteComment = new AlertDialog.Builder(this).SetView(view).Create();
                view.FindViewById<TextView>(Resource.Id.txtCancelComment).Click += (s, e) => dialogShowDeleteComment.Dismiss();
                dialogShowDeleteComment.Show();
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "ShowCommentOptions", ex);
            }
        }

        /// <summary>
        /// Posts the typed comment on the event's post and reloads the comments.
        /// </summary>
        async Task MakePostComment()
        {
            try
            {
                if (!Comman.IsNetworkAvailable)
                {
                    Util.CustomToastShort(this, Resources.GetString(Resource.String.network_error));
                    return;
                }
                bool posted;
                // Dismissed as soon as the request returns; the using block disposes it either
                // way.
                using (var progress = Util.GetProgressDialog(this, "Please wait ..."))
                {
                    // The typed text is trimmed before sending.
                    posted = await APIClient.Instance.PostCommentAsync(calendarEntryFeed.postId, txtEnterComment.Text.Trim(), isDemo);
                    progress.Dismiss();
                }
                if (posted)
                {
                    // The box is cleared only on success, so a failed comment stays typed for
                    // another try.
                    txtEnterComment.Text = string.Empty;
                    // Reloading fetches the whole comment list again, including the new comment.
                    await LoadPostDetails();
                }
                else
                {
                    Util.CustomToastShort(this, "Failed to post the comment, please re-try again");
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "MakePostComment", ex);
            }
        }

        #endregion

        #region Sign-up dialogs

        /// <summary>
        /// The other occurrences of a repeating event, each with its own tasks, added after the
        /// event's first day in the Volunteer list.
        /// </summary>
        async Task LoadAllOccurencesAsync()
        {
            try
            {
                // The current time is sent as an invariant-culture string.
                var days = await APIClient.Instance.GetCalendarEventVolunteerOccurences(calendarEntryFeed.id, DateTime.Now.ToString(CultureInfo.InvariantCulture), isDemo);
                // When the call returns nothing, or the volunteer adapter isn't built yet, no rows
                // are added.
                if (days == null || volAdapter == null)
                {
                    return;
                }
                foreach (var day in days)
                {
                    // Each occurrence is appended after the rows the adapter already shows.
                    volAdapter.AddItem(day);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "LoadAllOccurencesAsync", ex);
            }
        }

        /// <summary>
        /// The occurrences picked in the occurrence dialog become the tasks the sign-up is for.
        /// </summary>
        public void OnSignUpDateSelected(List<TableItem> items)
        {
            try
            {
                // The "all" row is a choice, not a task: when checked, every unfilled occurrence
                // counts as picked.
                isAllSelected = items.Any(x => x.TaskId == "all" && x.ischecked);
                // Full occurrences are never included, even under "all".
                var picked = items.Where(x => x.TaskId != "all" && !x.isFilled && (x.ischecked || isAllSelected)).ToList();
                if (picked.Count == 0)
                {
                    // Picking nothing keeps the previous selection and label.
                    return;
                }
                SelectedTaskId = picked.Select(x => x.TaskId).ToList();
                // Label examples: all checked gives "All openings", one pick gives "Just Once: "
                // plus its date, and three picks give "3 dates".
                txtTaskJustOne.Text = isAllSelected ? "All openings" : picked.Count == 1 ? "Just Once: " + picked[0].Date : picked.Count + " dates";
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "OnSignUpDateSelected", ex);
            }
        }

        void spItemQuantity_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                // Position n means n items chosen and is shown against the remaining count: 2
                // chosen with 4 left gives "(2 of 4 filled)". Position 0 shows the task's own
                // fill, so count 10 with 4 remaining gives "(6 of 10 filled)".
                if (e.Position > 0)
                {
                    tvSignupRemaining.Text = string.Format("({0} of {1} filled)", e.Position, Util.SignupTaskFeed.remaining);
                }
                else
                {
                    tvSignupRemaining.Text = string.Format("({0} of {1} filled)", Util.SignupTaskFeed.count - Util.SignupTaskFeed.remaining, Util.SignupTaskFeed.count);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "spItemQuantity_ItemSelected", ex);
            }
        }

        /// <summary>
        /// The organizer picks who the sign-up is for among the event group's members.
        /// </summary>
        void tvPickPerson_Click(object sender, EventArgs e)
        {
            try
            {
                // The flag makes both sign-up buttons use Util.SignupPickerSearchedUser instead of
                // the viewer's own profile.
                isPickPersonClick = true;
                var intent = new Intent(this, typeof(ClassMemberTabActivity));
                // The group's member list opens with this screen named as the caller.
                intent.PutExtra("GroupId", calendarEntryFeed.groupId);
                intent.PutExtra("FromActivity", "CalendarEventActivity");
                StartActivity(intent);
                Util.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "tvPickPerson_Click", ex);
            }
        }

        void tvTaskAlert_Click(object sender, EventArgs e)
        {
            // The task dialog's reminder has its own request code, separate from the slot dialog's
            // and the event's.
            OpenTaskReminder(tvTaskAlert.Text, TaskAlertId);
        }

        void llTimeSlotTaskAlert_Click(object sender, EventArgs e)
        {
            OpenTaskReminder(txtTimeSlotTaskAlertName.Text, TaskAlertTimeSlotId);
        }

        /// <summary>
        /// The reminder screen only hands the choice back; it is sent with the sign-up.
        /// </summary>
        void OpenTaskReminder(string current, int requestCode)
        {
            try
            {
                var intent = new Intent(this, typeof(EventAlertRepeatActivity));
                intent.PutExtra("EventType", "Alert");
                // The current label is passed so the screen opens on it.
                intent.PutExtra("AlertType", current);
                intent.PutExtra("UseOnlyResult", true);
                StartActivityForResult(intent, requestCode);
                Util.EnterAnim(this);
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "OpenTaskReminder", ex);
            }
        }

        void btnTaskcancel_Click(object sender, EventArgs e)
        {
            dialogSignup?.Dismiss();
        }

        void btnTimeSlotTaskcancel_Click(object sender, EventArgs e)
        {
            // Clearing the edit marker makes the next slot dialog start as a new sign-up.
            assignedToUserId = null;
            dialogTimeSlotSignup?.Dismiss();
        }

        /// <summary>
        /// Signs up for the task: for each picked occurrence, with the quantity (items), the note
        /// and the reminder; the list reloads when the server has it.
        /// </summary>
        async void btnTaskSignup_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Comman.IsNetworkAvailable)
                {
                    Util.CustomToastShort(this, Resources.GetString(Resource.String.Networkerror));
                    return;
                }
                // Tasks that are not items always sign up for one.
                var count = 1;
                // The type is compared in lower case, so "Item" and "ITEM" match too.
                if (Util.SignupTaskFeed.type.ToLower().Equals("item"))
                {
                    // The quantity comes from the typed number or the spinner position. Unparsable
                    // text leaves 0 and position 0 gives 0; both are refused with a toast.
                    if (etxtQTY.Visibility == ViewStates.Visible)
                    {
                        int.TryParse(etxtQTY.Text, out count);
                    }
                    else
                    {
                        count = spItemQuantity.SelectedItemPosition;
                    }
                    if (count <= 0)
                    {
                        Util.CustomToastShort(this, "Please choose how many you can bring.");
                        return;
                    }
                }
                // The picked member is used only when the picker was opened and returned an id;
                // otherwise the viewer signs up.
                var assignee = !string.IsNullOrEmpty(Util.SignupPickerSearchedUser?.Id) && isPickPersonClick ? Util.SignupPickerSearchedUser.Id : Comman.Profile.ProfileId;
                var tasks = new JArray();
                // With no occurrences picked, the single task opened in the dialog is used.
                foreach (var taskId in SelectedTaskId.Count > 0 ? SelectedTaskId : new List<string> { Util.SignupTaskFeed.id })
                {
                    // One entry per occurrence, each with the same count, note, reminder seconds
                    // and assignee.
                    tasks.Add(new JObject
                    {
                        { "taskId", taskId },
                        { "count", count },
                        { "comment", txtComment.Text.Trim() },
                        { "reminders", new JArray(GetAlertSeconds(tvTaskAlert.Text, Util.SignupTaskFeed.startTime)) },
                        { "assignedTo", assignee },
                    });
                }
                var payload = new JObject { { "action", "signUp" }, { "tasks", tasks } };
                string failure;
                using (var progress = Util.GetProgressDialog(this, "Please wait ..."))
                {
                    // An empty answer means success; any other text is the server's reason and is
                    // shown in a toast.
                    failure = await APIClient.Instance.SignUpTask(calendarEntryFeed.id, payload, isDemo);
                    progress.Dismiss();
                }
                // The dialog closes on both outcomes.
                dialogSignup.Dismiss();
                if (string.IsNullOrEmpty(failure))
                {
                    Util.CustomToastShort(this, "Thanks for signing up!");
                }
                else
                {
                    Util.CustomToast(this, failure);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "btnTaskSignup_Click", ex);
            }
        }

        /// <summary>
        /// Takes the parent-teacher slot (or, editing a sign-up, saves its note and reminder).
        /// </summary>
        async void btnTimeSlotTaskSignup_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Comman.IsNetworkAvailable)
                {
                    Util.CustomToastShort(this, Resources.GetString(Resource.String.Networkerror));
                    return;
                }
                // Reminder seconds are counted from the slot's start, the same way as for tasks.
                var reminders = new JArray(GetAlertSeconds(txtTimeSlotTaskAlertName.Text, Util.SignupTaskFeed.startTime));
                JObject payload;
                // When a sign-up is being edited, only the note and reminder of itemTaskID are
                // updated.
                if (!string.IsNullOrEmpty(assignedToUserId))
                {
                    payload = new JObject { { "action", "updateSignUp" }, { "signupId", itemTaskID }, { "comment", EidtTimeSlotTaskNote.Text.Trim() }, { "reminders", reminders } };
                }
                else
                {
                    var assignee = !string.IsNullOrEmpty(Util.SignupPickerSearchedUser?.Id) && isPickPersonClick ? Util.SignupPickerSearchedUser.Id : Comman.Profile.ProfileId;
                    // A new slot sign-up is always for one place on the single task held in
                    // Util.SignupTaskFeed.
                    var slot = new JObject { { "taskId", Util.SignupTaskFeed.id }, { "count", 1 }, { "comment", EidtTimeSlotTaskNote.Text.Trim() }, { "reminders", reminders }, { "assignedTo", assignee } };
                    payload = new JObject { { "action", "signUp" }, { "tasks", new JArray(slot) } };
                }
                string failure;
                using (var progress = Util.GetProgressDialog(this, "Please wait ..."))
                {
                    failure = await APIClient.Instance.SignUpTask(calendarEntryFeed.id, payload, isDemo);
                    progress.Dismiss();
                }
                // Reset before the result is shown, so the next dialog opens as a new sign-up.
                assignedToUserId = null;
                dialogTimeSlotSignup.Dismiss();
                if (string.IsNullOrEmpty(failure))
                {
                    Util.CustomToastShort(this, "You're signed up for " + Util.SignupTaskFeed.title + "!");
                }
                else
                {
                    Util.CustomToast(this, failure);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "btnTimeSlotTaskSignup_Click", ex);
            }
        }

        #endregion

        #region Parent-teacher slots

        /// <summary>
        /// A parent taking a slot: when they already have another slot of this conference they
        /// are asked first, otherwise the sign-up dialog opens.
        /// </summary>
        public void ConfirmTimeSlotSignup(ActualTask slot)
        {
            try
            {
                // Looks for another slot of this event that already has a sign-up assigned to the
                // viewer.
                var mine = calendarEntryFeed.tasks?.FirstOrDefault(x => x.id != slot.id && x.tasks != null && x.tasks.Any(y => Validations.IsOwnProfile(y.assignedto.id)));
                if (mine == null)
                {
                    // The viewer holds no other slot, so the sign-up dialog opens directly.
                    RedirectToTimpeSlotSignup(slot);
                    return;
                }
                var view = LayoutInflater.Inflate(Resource.Layout.dialog_timeslot_confirm, null);
                // The message names both slots. Yes continues through TxtTimeSlotconfirmYes_Click;
                // No only closes the dialog.
                view.FindViewById<TextView>(Resource.Id.txtTimeSlotconfirmMessage).Text = string.Format("You're already signed up for {0}. Sign up for {1} too?", mine.title, slot.title);
                view.FindViewById<TextView>(Resource.Id.txtTimeSlotconfirmYes).Click += TxtTimeSlotconfirmYes_Click;
                dialogShowconfirmTimeSlot = new AlertDialog.Builder(this).SetView(view).Create();
                view.FindViewById<TextView>(Resource.Id.txtTimeSlotconfirmNo).Click += (s, e) => dialogShowconfirmTimeSlot.Dismiss();
                dialogShowconfirmTimeSlot.Show();
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "ConfirmTimeSlotSignup", ex);
            }
        }

        /// <summary>
        /// The organizer's choices for one slot: sign up a parent while it has room, see, edit or
        /// remove the parent signed up, or delete the slot.
        /// </summary>
        public void ShowSignedTimeSlotDialog(ActualTask slot, int position)
        {
            try
            {
                // Slot id, list position and sign-up id are kept in fields because the option
                // handlers receive only the click.
                ItemsId = slot.id;
                SelectedPosition = position;
                // Only the first sign-up of the slot is offered for viewing, editing or removal.
                var signed = slot.tasks?.FirstOrDefault();
                TaskId = signed?.id;
                var view = LayoutInflater.Inflate(Resource.Layout.dialog_timeslot_options, null);
                view.FindViewById<TextView>(Resource.Id.txtTimeSlotOptionTitle).Text = slot.title;
                var llSignUpParent = view.FindViewById<LinearLayout>(Resource.Id.llSignUpParent);
                // Signing up a parent is offered only while the slot has room left.
                llSignUpParent.Visibility = slot.remaining > 0 ? ViewStates.Visible : ViewStates.Gone;
                llSignUpParent.Click += LlSignUpParent_Click;
                // The profile, edit and remove rows appear only when someone is signed up.
                foreach (var id in new[] { Resource.Id.llViewProfileSignedTimeSlot, Resource.Id.llEditSignedTimeSlot, Resource.Id.llRemoveAttendeeSignedTimeSlot })
                {
                    view.FindViewById<LinearLayout>(id).Visibility = signed != null ? ViewStates.Visible : ViewStates.Gone;
                }
                if (signed != null)
                {
                    view.FindViewById<TextView>(Resource.Id.txtRemoveAttendeeSignedTimeSlot).Text = "Remove " + signed.assignedto.name;
                }
                view.FindViewById<LinearLayout>(Resource.Id.llViewProfileSignedTimeSlot).Click += llViewProfileSignedTimeSlotHandleClick;
                view.FindViewById<LinearLayout>(Resource.Id.llEditSignedTimeSlot).Click += llEditSignedTimeSlotHandleClick;
                view.FindViewById<LinearLayout>(Resource.Id.llRemoveAttendeeSignedTimeSlot).Click += llRemoveAttendeeSignedTimeSlotHandleClick;
                view.FindViewById<LinearLayout>(Resource.Id.llDeleteSlot).Click += llDeleteSlotHandleClick;
                view.FindViewById<TextView>(Resource.Id.btnCancleSignedTimeSlot).Click += BtnCancleSignedTimeSlot_Click;
                AlertdialogTimeSlotconfirm = new AlertDialog.Builder(this).SetView(view).Create();
                AlertdialogTimeSlotconfirm.Show();
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "ShowSignedTimeSlotDialog", ex);
            }
        }

        #endregion

        /// <summary>
        /// The organizer's options: invite more people, send a reminder, invite from the calendar's
        /// group, and for a parent-teacher conference edit its details or its slots.
        /// </summary>
        void EventTaskOpctionDialog()
        {
            try
            {
                var view = LayoutInflater.Inflate(Resource.Layout.dialog_event_options, null);
                // The option views are kept in fields, which are replaced each time the dialog
                // opens.
                txtEventTaskOptions = view.FindViewById<TextView>(Resource.Id.txtEventTaskOptions);
                txtEventTaskOptions.Text = calendarEntryFeed.title;
                llSetInviteMorePeople = view.FindViewById<LinearLayout>(Resource.Id.llSetInviteMorePeople);
                llSendReminder = view.FindViewById<LinearLayout>(Resource.Id.llSendReminder);
                llEditPTCOptionDetails = view.FindViewById<LinearLayout>(Resource.Id.llEditPTCOptionDetails);
                llEditPTCOptionSlots = view.FindViewById<LinearLayout>(Resource.Id.llEditPTCOptionSlots);
                // Falls back to "Invite more" when no invite title is set.
                view.FindViewById<TextView>(Resource.Id.txtSetInviteMorePeople).Text = string.IsNullOrEmpty(InviteTitle) ? "Invite more" : InviteTitle;
                // Conference editing is offered only for parent-teacher conferences.
                llEditPTCOptionDetails.Visibility = calendarEntryFeed.IsParentTeacherConf ? ViewStates.Visible : ViewStates.Gone;
                llEditPTCOptionSlots.Visibility = calendarEntryFeed.IsParentTeacherConf ? ViewStates.Visible : ViewStates.Gone;
                llSetInviteMorePeople.Click += llSetInviteMorePeopleHandleClick;
                llSendReminder.Click += LlSendReminder_Click;
                llTaskInvite = view.FindViewById<LinearLayout>(Resource.Id.llTaskInvite);
                llTaskInvite.Click += llTaskInvite_Click;
                llEditPTCOptionDetails.Click += (s, e) => OpenPTCEditor(typeof(PTCEditDetailsActivity));
                llEditPTCOptionSlots.Click += (s, e) => OpenPTCEditor(typeof(CalendarPTCTimeSlotsActivity));
                // Held in dialogAction so the cancel text and OpenPTCEditor can close it.
                dialogAction = new AlertDialog.Builder(this).SetView(view).Create();
                view.FindViewById<TextView>(Resource.Id.txtEventOptionsCancel).Click += (s, e) => dialogAction.Dismiss();
                dialogAction.Show();
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "EventTaskOpctionDialog", ex);
            }
        }

        /// <summary>
        /// The conference's details or slots editor; it works on Util.calendarEntryFeed and
        /// answers with the PTCEditDetails result.
        /// </summary>
        void OpenPTCEditor(Type editor)
        {
            try
            {
                // The options dialog closes before the editor opens.
                dialogAction.Dismiss();
                // Set before the editor starts, so it works on this screen's current event.
                Util.calendarEntryFeed = calendarEntryFeed;
                var intent = new Intent(this, editor);
                intent.PutExtra("FromEdit", true);
                StartActivityForResult(intent, PTCEditDetails);
                // Uses its own open/close animations instead of Util.EnterAnim.
                OverridePendingTransition(Resource.Animation.activity_open_translate, Resource.Animation.activity_close_scale);
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "OpenPTCEditor", ex);
            }
        }
    }
}
