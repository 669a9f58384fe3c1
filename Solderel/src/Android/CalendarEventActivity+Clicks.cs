/*
 * An Android screen that shows one calendar event and handles the taps on it. OnCreate inflates
 * the layout, finds its views and reads the intent extras, then builds two header view holders:
 * one attached to a list, one placed in a plain container. It subscribes to events on the shared
 * APIClient instance and calls LoadData, and OnDestroy detaches those handlers again. The
 * APIClient handlers and the click handlers read or replace the event feed, which is kept both in
 * the calendarEntryFeed field and in the static Util.calendarEntryFeed. After a change they rebind
 * both holders, so the two copies of the header stay in step. Several handlers depend on
 * CommentId, TaskId, ItemsId or SelectedPosition, which other code must set before the matching
 * dialog is tapped.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Solderel.Core;
using System.Collections.Generic;
using System.Linq;
using Android.Text;

namespace Solderel.Android
{
    public partial class CalendarEventActivity : BaseSolderelActivity, OccuranceDialog.DialogSignUpDateEventHandler
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Create your new layout here

            RequestWindowFeature(WindowFeatures.NoTitle);     //will hide the title

            // This comes after RequestWindowFeature because Android throws if a window feature is
            // requested once content has been added.
            SetContentView(Resource.Layout.eventactivity_2_child_old_layout);
            // The whole setup runs in one try block. If any step throws, the rest is skipped, the
            // error goes to Comman.MintException, and the activity stays open with whatever was
            // bound so far.
            try
            {
                // When the caller leaves an extra out, it becomes the text "Data not available"
                // rather than null, so later string comparisons on it cannot throw.
                GroupActivity = Intent.GetStringExtra("GroupActivity") ?? "Data not available";
                FromActivity = Intent.GetStringExtra("FromActivity") ?? "Data not available";
                // FindViewById returns null for an id missing from the inflated layout, and the
                // first use of such a field then throws into the catch below.
                llCommentsAndGoingTab = FindViewById<LinearLayout>(Resource.Id.llCommentsAndGoingTab);
                llAddHeaderView = FindViewById<LinearLayout>(Resource.Id.llAddHeaderView);
                btnCommentToAll = FindViewById<Button>(Resource.Id.btnCommentToAll);
                btnMessageTeacher = FindViewById<Button>(Resource.Id.btnMessageTeacher);
                sendbtn = FindViewById<ImageView>(Resource.Id.sendbtn);
                TimeSlotsTaskList = FindViewById<ListView>(Resource.Id.listViewTimeSlots);
                taskList = FindViewById<ListView>(Resource.Id.listView2);
                llTaskEdit = FindViewById<LinearLayout>(Resource.Id.llTaskEdit);
                llGoingHeader = FindViewById<LinearLayout>(Resource.Id.llGoingHeader);
                llChangeGoingStatus = FindViewById<LinearLayout>(Resource.Id.llChangeGoingStatus);
                llComments = FindViewById<LinearLayout>(Resource.Id.llComments);
                llVolunteer = FindViewById<LinearLayout>(Resource.Id.llVolunteer);
                llTimeSlots = FindViewById<LinearLayout>(Resource.Id.llTimeSlots);
                llGoingMainContent = FindViewById<LinearLayout>(Resource.Id.llGoingMainContent);
                llAtteAccepted = FindViewById<LinearLayout>(Resource.Id.llAtteAccepted);
                llAtteTentatived = FindViewById<LinearLayout>(Resource.Id.llAtteTentatived);
                llAtteDeclined = FindViewById<LinearLayout>(Resource.Id.llAtteDeclined);
                txtIamGoing = FindViewById<TextView>(Resource.Id.txtIamGoing);
                txtEnterComment = FindViewById<EditText>(Resource.Id.txtEnterComment);
                txtheader1 = FindViewById<TextView>(Resource.Id.txtheader1);
                txtChangeGoing = FindViewById<TextView>(Resource.Id.txtChangeGoing);
                llChangeResponse = FindViewById<LinearLayout>(Resource.Id.llChangeResponse);
                llAttendees = FindViewById<LinearLayout>(Resource.Id.llAttendees);
                txtAttendees = FindViewById<TextView>(Resource.Id.txtAttendees);
                llGoingCount = FindViewById<LinearLayout>(Resource.Id.llGoingCount);
                txtGoingCount = FindViewById<TextView>(Resource.Id.txtGoingCount);
                GoingImagesLinearLayout = FindViewById<LinearLayout>(Resource.Id.llGoingImages);
                llAtteInvited = FindViewById<LinearLayout>(Resource.Id.llAtteInvited);
                txtInvitedCount = FindViewById<TextView>(Resource.Id.txtInvitedCount);
                calendarEventNormalCommentControl = FindViewById<RelativeLayout>(Resource.Id.calendarEventNormalCommentControl);
                calendarEventPTConfCommentControl = FindViewById<RelativeLayout>(Resource.Id.calendarEventPTConfCommentControl);
                llback = FindViewById<LinearLayout>(Resource.Id.llback);
                txtAcceptCount = FindViewById<TextView>(Resource.Id.txtAcceptCount);
                txtTentativeCount = FindViewById<TextView>(Resource.Id.txtTentativeCount);
                txtDeclineCount = FindViewById<TextView>(Resource.Id.txtDeclineCount);
                llmainview = FindViewById<LinearLayout>(Resource.Id.mainview);

                // The four header and count labels share the medium typeface, while the comment
                // input box gets the regular one.
                txtheader1.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);
                txtAcceptCount.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);
                txtTentativeCount.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);
                txtDeclineCount.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);
                txtEnterComment.SetTypeface(FontFactory.GetFontGothamRG(this), TypefaceStyle.Normal);
                // Html.FromHtml turns the markup into "- change" with "change" underlined, and the
                // Spannable buffer type keeps that underline span.
                txtChangeGoing.SetText(Html.FromHtml("- <u>change</u>"), TextView.BufferType.Spannable);

                // Without a static event feed there is nothing to show, so the activity closes at
                // once. The return skips the subscriptions below, and the removals in OnDestroy
                // are then harmless, because removing a handler that was never added does nothing.
                if (Util.calendarEntryFeed == null)
                {
                    Finish();
                    return;
                }
            

                // This holder is for the header that scrolls as part of a list.
                ListCalendarHeaderViewHolder = new CalendarHeaderViewHolder();
                if (Util.calendarEntryFeed == null)
                {
                    Finish();
                    return;
                }
                // A feed tagged "tagPTMeeting" puts the header on the time slot list; any other
                // tag puts it on the task list.
                if (Util.calendarEntryFeed.tag.Equals("tagPTMeeting"))
                {
                    CalendarAddHeaderView(ListCalendarHeaderViewHolder, TimeSlotsTaskList);
                }
                else
                {
                    CalendarAddHeaderView(ListCalendarHeaderViewHolder, taskList);
                }

                // This second holder gets no list and is added to llAddHeaderView instead, so the
                // header exists twice. That is why BindData, SetLoadData and DisplayComments are
                // later called once for each holder.
                LayoutCalendarHeaderViewHolder = new CalendarHeaderViewHolder();
                CalendarAddHeaderView(LayoutCalendarHeaderViewHolder, null, llAddHeaderView);

                txtTaskOption = FindViewById<TextView>(Resource.Id.txtTaskOption);
                txtTaskOption.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);

                // For a deleted event the main view's margins are reset and both comment controls
                // are hidden, so no comment can be entered.
                if (Util.calendarEntryFeed.eventOverallStatus == "eventDeleted")
                {
                    SetMainViewMarging();
                    calendarEventNormalCommentControl.Visibility = ViewStates.Gone;
                    calendarEventPTConfCommentControl.Visibility = ViewStates.Gone;
                }

                isEdit = false;
                isDemo = Util.IsDemo;
                SelectedTaskId = new List<string>();
                // NextOccurance falls back to an empty string, but SelectedDate keeps null when
                // "Day" is absent. SelectedDate is later passed to GetCalendarEntryAsync after an
                // attendee is removed.
                NextOccurance = Intent.GetStringExtra("NextOccurance") ?? string.Empty;
                SelectedDate = Intent.GetStringExtra("Day");
                EventActivity = Intent.GetStringExtra("EventActivity") ?? "Data not available";
                fromPTC = Intent.GetStringExtra("FromPTC") ?? string.Empty;
                FromWeek = Intent.GetBooleanExtra("FromWeek", false);

                // Removing the handler before adding it means UpdateHealthreport is attached at
                // most once, even if OnCreate runs again on the shared APIClient. All of them are
                // removed again in OnDestroy.
                APIClient.Instance.UpdateHealthreport -= Instance_UpdateHealthreport;
                APIClient.Instance.UpdateHealthreport += Instance_UpdateHealthreport;
                APIClient.Instance.CalendarEventDetails += APIClient_Instance_CalendarEventDetails;
                APIClient.Instance.UpdateCommentTranslatePost += Instance_UpdateCommentTranslatePost;
                APIClient.Instance.CalendarEventCreatedOrUpdated += Instance_CalendarEventCreatedOrUpdated;

                // LoadData is called only after the handlers are attached, so any of these events
                // it causes reach this instance.
                LoadData();
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "OnCreate", ex);
            }
        }

        /// <summary>
        /// The APIClient instance is shared, and its events hold delegates that point at this
        /// activity. Removing all four here stops callbacks into a destroyed activity and lets it
        /// be collected.
        /// </summary>
        protected override void OnDestroy()
        {
            APIClient.Instance.UpdateHealthreport -= Instance_UpdateHealthreport;
            APIClient.Instance.CalendarEventDetails -= APIClient_Instance_CalendarEventDetails;
            APIClient.Instance.UpdateCommentTranslatePost -= Instance_UpdateCommentTranslatePost;
            APIClient.Instance.CalendarEventCreatedOrUpdated -= Instance_CalendarEventCreatedOrUpdated;
            base.OnDestroy();
        }

        /// <summary>
        /// This replaces llmainview's layout parameters with new RelativeLayout parameters that
        /// fill the parent in both directions with zero margins. Any other rules the old parameters
        /// carried are dropped, and the parent is assumed to be a RelativeLayout.
        /// </summary>
        private void SetMainViewMarging()
        {
            try
            {
                RelativeLayout.LayoutParams parms = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent,
                                                                                  ViewGroup.LayoutParams.MatchParent);
                parms.SetMargins(0, 0, 0, 0);
                llmainview.LayoutParameters = parms;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "SetMAinViewMarging", ex);
            }
        }

        /// <summary>
        /// This receives a translated post for commentID, marks the matching comments to show the
        /// translation, and redraws the comments in both header holders. The work runs on the UI
        /// thread, so the views are only touched there.
        /// </summary>
        void Instance_UpdateCommentTranslatePost(PostTranslated postTanslate, string commentID, string postId)
        {
            try
            {
                if (Util.IsActivityNotFinished(this))
                {
                    RunOnUiThread(() =>
                    {
                        // The loop does not stop at the first match, so if two entries share
                        // commentID, both get the translation.
                        for (int i=0;i<_comments.Count;i++)
                        {
                            if (_comments[i].CommentId == commentID)
                            {
                                _comments[i].ShowTranslatedText = true;
                                _comments[i].PostsCommentTranslated = postTanslate;
                            }
                        }

                        // Both holders show the comment list, so both are redrawn, or the two
                        // copies would differ.
                        DisplayComments(LayoutCalendarHeaderViewHolder);
                        DisplayComments(ListCalendarHeaderViewHolder);
                    });
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "Instance_UpdateCommentTranslatePost", ex);
            }
        }

        private void BtnCancleSignedTimeSlot_Click(object sender, EventArgs e)
        {
            AlertdialogTimeSlotconfirm.Dismiss();
        }

        /// <summary>
        /// The confirmation dialog is closed before moving on, and the sign-up uses the task the
        /// time slot adapter currently has selected.
        /// </summary>
        private void LlSignUpParent_Click(object sender, EventArgs e)
        {
            AlertdialogTimeSlotconfirm.Dismiss();
            RedirectToTimpeSlotSignup(TimeSlotsAdapter.SelectedActualTask);
        }
        /// <summary>
        /// This is the same sign-up path, started from the yes option of the separate time slot
        /// confirm dialog.
        /// </summary>
        private void TxtTimeSlotconfirmYes_Click(object sender, EventArgs e)
        {
            dialogShowconfirmTimeSlot.Dismiss();
            RedirectToTimpeSlotSignup(TimeSlotsAdapter.SelectedActualTask);
        }
        /// <summary>
        /// The normal and the parent-teacher-conference comment controls are shown one at a time:
        /// showing the normal one hides the other.
        /// </summary>
        private void BtnCommentToAll_Click(object sender, EventArgs e)
        {
            try
            {
                calendarEventNormalCommentControl.Visibility = ViewStates.Visible;
                calendarEventPTConfCommentControl.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "btnCommentToAll", ex);
            }
        }

        /// <summary>
        /// The action dialog is closed first, and then the reminder options dialog opens for the
        /// event id held in the calendarEntryFeed field.
        /// </summary>
        private void LlSendReminder_Click(object sender, EventArgs e)
        {
            try
            {
                dialogAction.Dismiss();
                SendReminderOptionDialog dialog = new SendReminderOptionDialog(this, calendarEntryFeed.id);
                dialog.SetCancelable(true);
                dialog.Show();
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "llSendReminder", ex);
            }
        }

        /// <summary>
        /// The back row acts the same as the system back key.
        /// </summary>
        private void Llback_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }

        /// <summary>
        /// The status dialog opens with these fixed arguments. Being cancelable, it can be closed
        /// with back without changing anything.
        /// </summary>
        private void LlChangeGoingStatus_Click(object sender, EventArgs e)
        {
            try
            {
                ChangeGoingStatusDialog dialog = new ChangeGoingStatusDialog(this, false, null, null, false);
                dialog.SetCancelable(true);
                dialog.Show();
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "llChangeGoingStatus", ex);
            }
        }

        #region "Option Task PopUp"
        private void LlOptionStatus_Click(object sender, EventArgs e)
        {
            try
            {
                EventTaskOpctionDialog();
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "llOptionStatus", ex);
            }
        }
        /// <summary>
        /// This is raised with fresh event details. A null result is ignored, so the screen keeps
        /// its old data. Otherwise the feed is stored both in the field and in the static, so code
        /// reading either one sees the same object. Then both holders are bound first and loaded
        /// second.
        /// </summary>
        private void APIClient_Instance_CalendarEventDetails(CalendarEntryFeedCollection eventDetails)
        {
            try
            {
                // The callback can arrive after the activity has finished, and views must not be
                // touched then.
                if (Util.IsActivityNotFinished(this))
                {
                    RunOnUiThread(() =>
                    {
                        try
                        {
                            if (eventDetails != null)
                            {
                                calendarEntryFeed = eventDetails;
                                Util.calendarEntryFeed = calendarEntryFeed;
                                isEventSet = false;
                                BindData(ListCalendarHeaderViewHolder);
                                BindData(LayoutCalendarHeaderViewHolder);
                                SetLoadData(ListCalendarHeaderViewHolder);
                                SetLoadData(LayoutCalendarHeaderViewHolder);
                            }
                        }
                        catch (Exception ex)
                        {
                            // The lambda runs later on the UI thread, outside the outer try, so it
                            // needs its own catch for errors thrown while binding.
                            Comman.MintException(this.Class.SimpleName, "RunOnUiThread--> APIClient_Instance_CalendarEventDetails", ex);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "CalendarEventDetails", ex);
            }
        }

        /// <summary>
        /// This opens the screen for inviting more people. For a parent-teacher conference that is
        /// the member picker; otherwise it is the sign-up sheet editor in edit mode. Each is
        /// started for a result, and the request codes PTCEditDetails and EditEventDetails tell the
        /// two results apart.
        /// </summary>
        private void llSetInviteMorePeopleHandleClick(object sender, EventArgs e)
        {
            try
            {
                dialogAction.Dismiss();
                // The group id is taken from the first locally stored calendar's OwnerId. If no
                // calendar is stored, it comes from the first group linked to the calendar id. If
                // there is neither, it stays an empty string and is passed on like that.
                List<Calendars> calendars = SQLClient.Instance.GetCalendars(Util.calendarEntryFeed.calendarId);
                string groupId = string.Empty;

                if (calendars == null || calendars.Count == 0)
                {
                    List<Groups> groups = SQLClient.Instance.GetAllGroupsByCalendarId(Util.calendarEntryFeed.calendarId);
                    if (groups != null && groups.Count != 0)
                    {
                        groupId = groups[0].GroupId;
                    }
                }
                else
                {
                    groupId = calendars[0].OwnerId;
                }

                if (calendarEntryFeed.IsParentTeacherConf)
                {
                    Intent memberPickerIntent = new Intent(this, typeof(ClassMemberTabActivity));
                    memberPickerIntent.PutExtra("GroupId", groupId);
                    memberPickerIntent.PutExtra("PostTypeSelect", "PostTypeSelect");
                    memberPickerIntent.PutExtra("FromPTC", true);
                    memberPickerIntent.PutExtra("FormEdit", true);
                    memberPickerIntent.PutExtra("FormSetInviteMorePeople", true);
                    memberPickerIntent.PutExtra("PostType", "Calendarentry");
                    StartActivityForResult(memberPickerIntent, PTCEditDetails);
                    OverridePendingTransition(Resource.Animation.activity_open_translate, Resource.Animation.activity_close_scale);
                }
                else
                {
                    Intent EditEvent = new Intent(this, typeof(SignupSheetActivity));
                    EditEvent.PutExtra("isEdit", true);
                    EditEvent.PutExtra("GroupId", groupId);
                    // The "Day" extra this activity was started with is handed on to the editor
                    // unchanged.
                    EditEvent.PutExtra("Day", Intent.GetStringExtra("Day"));
                    EditEvent.PutExtra("FormSetInviteMorePeople", true);
                    // The serialized task list is sent only when the feed has tasks; otherwise the
                    // extra is left out.
                    if (Util.calendarEntryFeed != null && Util.calendarEntryFeed.tasks != null)
                    {
                        EditEvent.PutExtra("strSignedUpTaskList", Util.calendarEntryFeed.tasks.Serialize());
                    }
                    StartActivityForResult(EditEvent, EditEventDetails);
                    OverridePendingTransition(Resource.Animation.activity_open_translate, Resource.Animation.activity_close_scale);
                }

            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "llSetInviteMorePeopleHandleClick", ex);
            }
        }

        #endregion

        #region "Comment PopUp"

        /// <summary>
        /// Hides the comment chosen in the comment dialog (CommentId) and reloads the post. Nothing
        /// is done when no comment id is set.
        /// </summary>
        private async void HideCommentHandleClick(object sender, EventArgs e)
        {
            try
            {
                // Here the comment dialog closes before the network check, so it is gone even when
                // offline; the delete handler below checks the network first.
                dialogShowDeleteComment.Dismiss();
                if (!Comman.IsNetworkAvailable)
                {
                    Util.CustomToastShort(this, this.Resources.GetString(Resource.String.Networkerror));
                    return;
                }
                if (!string.IsNullOrEmpty(CommentId))
                {
                    using (ProgressDialog dialog = Util.GetProgressDialog(this, "Please wait ..."))
                    {
                        // The hide command is sent for the event's post and the chosen comment id,
                        // passing isDemo along with it.
                        await APIClient.Instance.UpdateCommentAsync(calendarEntryFeed.postId, CommentId, Solderel.Core.SimpleCommentCommand.hideComment, isDemo);
                        if (Util.IsActivityNotFinished(this))
                        {
                            RunOnUiThread(() =>
                            {
                                Util.CustomToastShort(this, "Comment Hidden Successfully!");
                            });
                            // The post is reloaded while the progress dialog is still showing, so
                            // it closes only after the refreshed details arrive.
                            await LoadPostDetails();
                        }
                        else
                        {
                            RunOnUiThread(() =>
                            {
                                Util.CustomToastShort(this, "Failed to hide the comment, please re-try agian");
                            });
                        }
                        dialog.Dismiss();
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "HideCommentHandleClick", ex);
            }
        }

        /// <summary>
        /// Deletes the comment chosen in the comment dialog (CommentId) and reloads the post.
        /// Nothing is done when no comment id is set.
        /// </summary>
        private async void DeleteCommentHandleClick(object sender, EventArgs e)
        {
            try
            {
                // Offline, this returns before the comment dialog is dismissed, so the dialog
                // stays open for another try.
                if (!Comman.IsNetworkAvailable)
                {
                    Util.CustomToastShort(this, this.Resources.GetString(Resource.String.Networkerror));
                    return;
                }

                dialogShowDeleteComment.Dismiss();
                if (!string.IsNullOrEmpty(CommentId))
                {
                    using (ProgressDialog dialog = Util.GetProgressDialog(this, "Please wait ..."))
                    {
                        // The call is the same as for hiding; only the command differs,
                        // deleteComment instead of hideComment.
                        await APIClient.Instance.UpdateCommentAsync(calendarEntryFeed.postId, CommentId, Solderel.Core.SimpleCommentCommand.deleteComment, isDemo);
                        if (Util.IsActivityNotFinished(this))
                        {
                            RunOnUiThread(() =>
                            {
                                Util.CustomToastShort(this, "Comment Deleted Successfully!");
                            });
                            await LoadPostDetails();
                        }
                        else
                        {
                            RunOnUiThread(() =>
                            {
                                Util.CustomToastShort(this, "Failed to delete the comment, please re-try agian");
                            });
                        }
                        dialog.Dismiss();
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "DeleteCommentHandleClick", ex);
            }
        }
        #endregion

        /// <summary>
        /// This opens a chat between the current user and the event owner. A thread is looked for
        /// on the server first, then in the local database. The chat screen opens even when neither
        /// lookup finds a thread, with no thread id extra in that case.
        /// </summary>
        private async void MessageTeacherHandleClick(object sender, EventArgs e)
        {
            try
            {
                List<string> RecipientsProfileIdsList = new List<string>();
                List<string> RecipientsEmailAddressesList = new List<string>();
                // The recipients are the user's own profile id plus the owner's id when there is
                // an owner. The email list stays empty.
                RecipientsProfileIdsList.Add(Comman.Profile.ProfileId);

                if (calendarEntryFeed.owner != null)
                {
                    RecipientsProfileIdsList.Add(calendarEntryFeed.owner.id);
                }

                if (!Comman.IsNetworkAvailable)
                {
                    Util.CustomToastShort(this, this.Resources.GetString(Resource.String.Networkerror));
                    return;
                }
                using (ProgressDialog progressDialog = Util.GetProgressDialog(this, "Please wait ..."))
                {
                    // If this inner block fails, the error is written to the console only and the
                    // chat screen is not opened.
                    try
                    {
                        MessageThread messageThread = await APIClient.Instance.FindMessageThreadAsync(RecipientsProfileIdsList, RecipientsEmailAddressesList, isDemo, null, false);
                        Intent intent = new Intent(this, typeof(ChatScreenActivity));
                        progressDialog.Dismiss();
                        intent.PutExtra("FromActivity", "CalendarEventActivity");
                        // Server thread data is used only when it has a non-blank id and the
                        // activity is still open; everything else goes to the local fallback.
                        if (messageThread != null && !string.IsNullOrWhiteSpace(messageThread.MessageThreadId) && Util.IsActivityNotFinished(this))
                        {
                            intent.PutExtra("MessageThreadId", messageThread.MessageThreadId);
                            intent.PutExtra("MessageThread", messageThread.Serialize<MessageThread>());

                            // MessagingEnabled is added only when the thread's commands allow
                            // sending; otherwise the extra is left out.
                            if (messageThread.cmds != null && messageThread.cmds.SendMsg)
                            {
                                intent.PutExtra("MessagingEnabled", true);
                            }
                        }
                        else
                        {
                            // Before the local fallback, Util._postGroupList is cleared.
                            Util._postGroupList.Clear();

                            if (calendarEntryFeed.owner != null)
                            {
                                // The stored thread is looked up by the owner's id and the user's
                                // own profile id.
                                MessageThread storedThread = SQLClient.Instance.GetMessageThreadId(calendarEntryFeed.owner.id, Comman.Profile.ProfileId);

                                if (storedThread != null)
                                {
                                    intent.PutExtra("MessageThreadId", storedThread.MessageThreadId);
                                    intent.PutExtra("MessageThread", storedThread.Serialize<MessageThread>());

                                    if (storedThread.cmds != null && storedThread.cmds.SendMsg)
                                    {
                                        intent.PutExtra("MessagingEnabled", true);
                                    }
                                }
                            }
                        }

                        // Title and ProfileId are set in both branches whenever the event has an
                        // owner.
                        if (calendarEntryFeed.owner != null)
                        {
                            intent.PutExtra("Title", calendarEntryFeed.owner.name);
                            intent.PutExtra("ProfileId", calendarEntryFeed.owner.id);
                        }

                        StartActivity(intent);
                        OverridePendingTransition(Resource.Animation.activity_open_translate, Resource.Animation.activity_close_scale);
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine("CalendarEvent :" + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "MessageTeacherHandleClick", ex);
            }
        }


        /// <summary>
        /// This opens the profile of whoever signed up for the time slot task TaskId. The current
        /// user gets ProfileActivity; anyone else goes through
        /// Util.CallMemberDetailsAndProfileActivityAsync with that person's id and name.
        /// </summary>
        private async void llViewProfileSignedTimeSlotHandleClick(object sender, EventArgs e)
        {
            try
            {
                AlertdialogTimeSlotconfirm.Dismiss();
                isEditModeTimeSlot = true;
                itemTaskID = TaskId;
                // The lookup takes the first ActualTask whose tasks contain the id, then that
                // entry within it. Example: tasks = [A(tasks null), B(tasks s1, s2)] with TaskId
                // s2 skips A, picks B and returns s2.
                SignedUpTask SignedUpTask = calendarEntryFeed.tasks
                                 .Where(x => x.tasks != null && x.tasks.Where(y => y.id == itemTaskID).FirstOrDefault() != null)
                                 .FirstOrDefault().tasks
                                 .Where(y => y.id == itemTaskID).FirstOrDefault();
                if (!Validations.IsOwnProfile(SignedUpTask.assignedto.id))
                {
                    await Util.CallMemberDetailsAndProfileActivityAsync(this, SignedUpTask.assignedto.id, SignedUpTask.assignedto.name);
                }
                else
                {
                    Intent intent = new Intent(this, typeof(ProfileActivity));
                    this.StartActivity(intent);
                    OverridePendingTransition(Resource.Animation.activity_open_translate, Resource.Animation.activity_close_scale);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "llViewProfileSignedTimeSlotHandleClick", ex);
            }
        }

        /// <summary>
        /// This removes the attendee from the signed-up slot TaskId on the server, then fetches the
        /// event again for SelectedDate. A null refetch keeps the old feed in the field.
        /// </summary>
        private async void llRemoveAttendeeSignedTimeSlotHandleClick(object sender, EventArgs e)
        {
            try
            {
                AlertdialogTimeSlotconfirm.Dismiss();
                itemTaskID = TaskId;
                if (!Comman.IsNetworkAvailable)
                {
                    Util.CustomToastShort(this, this.Resources.GetString(Resource.String.Networkerror));
                    return;
                }

                using (ProgressDialog progress = Util.GetProgressDialog(this, "Please wait ..."))
                {
                    try
                    {
                        // The removal is awaited before the refetch, so the fetched entry already
                        // reflects it.
                        await APIClient.Instance.RemoveAttendee(itemTaskID, isDemo);
                        CalendarEntryFeedCollection calCollection = await APIClient.Instance.GetCalendarEntryAsync(calendarEntryFeed.id, SelectedDate, false, isDemo);

                        if (calCollection != null)
                        {
                            calendarEntryFeed = calCollection;
                        }

                        Util.CustomToast(this, "Attendee Removed Successfully!");
                    }
                    catch (Exception ex)
                    {
                        System.Console.WriteLine("Error signing up task. Error: " + ex.Message);
                        Util.CustomToast(this, "There was an error while signing up for the task!");
                    }
                    finally
                    {
                        // In the finally block the progress dialog is cancelled and dismissed on
                        // success and on error alike.
                        progress.Cancel();
                        progress.Dismiss();
                    }
                }
                // The rebinding and reloading of time slots sit after the using block, so they
                // also run when the removal failed.
                BindData(ListCalendarHeaderViewHolder);
                BindData(LayoutCalendarHeaderViewHolder);
                LoadTimeSlotsData();
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "llRemoveAttendeeSignedTimeSlotHandleClick", ex);
            }
        }

        /// <summary>
        /// Deleting a slot uses ItemsId, the slot id, not TaskId. A slot with no sign-ups is
        /// removed at once; a slot someone has signed up for shows a non-cancelable dialog naming
        /// the first person assigned.
        /// </summary>
        private void llDeleteSlotHandleClick(object sender, EventArgs e)
        {
            try
            {
                isEditModeTimeSlot = true;
                itemTaskID = ItemsId;
                ActualTask ActualTask = calendarEntryFeed.tasks.Where(x => x.id == itemTaskID).FirstOrDefault();

                AlertdialogTimeSlotconfirm.Dismiss();
                if (ActualTask != null && ActualTask.tasks == null)
                {
                    RemoveTimeSlot(itemTaskID);
                }
                else
                {
                    DeleteAlreadySignupDialog dialog = new DeleteAlreadySignupDialog(this, ActualTask.tasks[0].assignedto.name);
                    dialog.SetCancelable(false);
                    dialog.Show();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "llDeleteSlotHandleClick", ex);
            }
        }

        /// <summary>
        /// This deletes the slot on the server. Only a reply equal to "success", ignoring case,
        /// changes anything locally: the first task with that id is removed from the feed, the
        /// static feed is synced, both holders are rebound, and the adapter row is dropped. Any
        /// other reply shows the failure toast.
        /// </summary>
        public async void RemoveTimeSlot(string itemTaskID)
        {
            using (ProgressDialog dialog = Util.GetProgressDialog(this, "Please wait ..."))
            {
                string deleteResult = await APIClient.Instance.DeleteCalendarEntryFeedTimeSlotAsync(itemTaskID, isDemo);
                // deleteResult is not checked for null before Equals is called on it.
                if (deleteResult.Equals("success", StringComparison.InvariantCultureIgnoreCase))
                {

                    // All matching tasks are collected, but only the first is removed. If none
                    // match, no toast appears even though the server call succeeded.
                    List<ActualTask> ActualTaskList = calendarEntryFeed.tasks.Where(x => x.id == itemTaskID).ToList();
                    if (ActualTaskList.Count != 0)
                    {
                        calendarEntryFeed.tasks.Remove(ActualTaskList[0]);
                        Util.calendarEntryFeed = calendarEntryFeed;
                        BindData(ListCalendarHeaderViewHolder);
                        BindData(LayoutCalendarHeaderViewHolder);
                        RunOnUiThread(() =>
                        {
                            // Removes the row at SelectedPosition from the adapter on the UI
                            // thread. SelectedPosition has to still point at the deleted slot.
                            TimeSlotsAdapter.RemoveItem(SelectedPosition);
                        });
                        // The toast is shown right after the removal is queued on the UI thread.
                        Util.CustomToastShort(this, "Slot Removed Successfully!");
                    }
                }
                else
                {
                    Util.CustomToastShort(this, "Slot Removed Unsuccessfully!");
                }
                dialog.Dismiss();
            }
        }

        /// <summary>
        /// This finds the signed-up task for TaskId with the same two-step lookup as the profile
        /// handler and opens the time slot edit dialog for it.
        /// </summary>
        private void llEditSignedTimeSlotHandleClick(object sender, EventArgs e)
        {
            try
            {
                AlertdialogTimeSlotconfirm.Dismiss();
                isEditModeTimeSlot = true;
                itemTaskID = TaskId;
                SignedUpTask SignedUpTask = calendarEntryFeed.tasks
                                 .Where(x => x.tasks != null && x.tasks.Where(y => y.id == itemTaskID).FirstOrDefault() != null)
                                 .FirstOrDefault().tasks
                                 .Where(y => y.id == itemTaskID).FirstOrDefault();

                showTimeSlotCustomDialog(SignedUpTask, itemTaskID);
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "llEditSignedTimeSlotHandleClick", ex);
            }
        }

        /// <summary>
        /// This invites people to the event. When the first editable calendar is owned by the
        /// current user, the group id stays empty and a recipient picker opens. Otherwise the class
        /// member picker opens for the calendar owner's group.
        /// </summary>
        private void llTaskInvite_Click(object sender, EventArgs e)
        {
            try
            {
                List<Calendars> ListCalendarsList = SQLClient.Instance.GetAllEditableCalendars(calendarEntryFeed.calendarId);
                // An empty calendar list makes this index throw ArgumentOutOfRangeException, which
                // the catch below receives.
                Solderel.Core.Calendars calendars = ListCalendarsList[0];
                string groupId = string.Empty;

                if (!Validations.IsOwnProfile(calendars.OwnerId))
                {
                    groupId = calendars.OwnerId;
                }

                // Example: an OwnerId equal to the user's own profile leaves groupId empty, and so
                // does an OwnerId of only whitespace. Both lead to the recipient picker.
                if (string.IsNullOrWhiteSpace(groupId))
                {
                    Intent RecipientPicker = new Intent(this, typeof(RecipientPickerActivity));
                    RecipientPicker.PutExtra("FromActivity", "CalendarEventActivity");
                    RecipientPicker.PutExtra("ReturnEmailAddresses", false);
                    this.StartActivity(RecipientPicker);
                }
                else
                {
                    Intent intent = new Intent(this, typeof(ClassMemberTabActivity));
                    intent.PutExtra("GroupId", calendars.OwnerId);
                    intent.PutExtra("PostTypeSelect", "PostTypeSelect");
                    intent.PutExtra("PostType", "Calendarentry");
                    this.StartActivity(intent);
                    OverridePendingTransition(Resource.Animation.activity_open_translate, Resource.Animation.activity_close_scale);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "llTaskInvite_Click", ex);
            }
        }
    }
}
