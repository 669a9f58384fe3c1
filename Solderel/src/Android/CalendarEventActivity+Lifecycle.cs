/*
 * Drives the lifecycle and tab switching of the event detail screen. OnResume wires click handlers
 * that OnPause removes, restores the volunteer or time-slot tab after an edit, styles the
 * event-type badge and refreshes header text. LoadData and EventActionClickHandler fetch or change
 * the event through APIClient and then rebind the header. Each header change is applied to both
 * ListCalendarHeaderViewHolder and LayoutCalendarHeaderViewHolder so that the two stay alike. The
 * event is shared through the calendarEntryFeed field and Util.calendarEntryFeed, which LoadData
 * and a successful RSVP keep in step. Each method catches its own exceptions and passes them to
 * Comman.MintException with the class and method names, so a failure ends only that method.
 */
using Android.Widget;
using System;
using Android.Content;
using Android.Content.PM;
using System.Text;
using Android.Views;
using Android.Text;
using Android.Text.Method;
using Android.Graphics;
using Java.Text;
using Solderel.Core;
using Android.Util;
using Android.Graphics.Drawables;
using Java.Util;
using Calendar = System.Globalization.Calendar;
using Solderel.Android;

namespace Solderel.Android
{
    public partial class CalendarEventActivity : BaseSolderelActivity, OccuranceDialog.DialogSignUpDateEventHandler
    {
        #region Initialization
        /// <summary>
        /// Handles the Going tab button. The same tab button is checked in both header holders so
        /// that either copy of the header shows the same selection, and then the body panels are
        /// switched to match.
        /// </summary>
        void btnGoing_Click(object sender, EventArgs e)
        {
            // Both holders must be updated together; checking only the clicked one would leave the
            // other header showing the previous tab.
            ListCalendarHeaderViewHolder.btnGoing.Checked = true;
            LayoutCalendarHeaderViewHolder.btnGoing.Checked = true;
            SwitchTabView(TabView.Going);
        }

        /// <summary>
        /// Handles the Volunteer tab button the same way as the Going handler: it checks the button
        /// in both header holders and then swaps the body to the volunteer panel.
        /// </summary>
        void btnVolunteer_Click(object sender, EventArgs e)
        {
            ListCalendarHeaderViewHolder.btnVolunteer.Checked = true;
            LayoutCalendarHeaderViewHolder.btnVolunteer.Checked = true;
            SwitchTabView(TabView.Volunteer);
        }

        /// <summary>
        /// Handles the Time Slots tab button: it checks the button in both headers, then shows the
        /// time-slot panel and picks which comment box applies.
        /// </summary>
        void btnTimeSlots_Click(object sender, EventArgs e)
        {
            ListCalendarHeaderViewHolder.btnTimeSlots.Checked = true;
            LayoutCalendarHeaderViewHolder.btnTimeSlots.Checked = true;
            SwitchTabView(TabView.TimeSlots);
        }

        /// <summary>
        /// Shows and hides the body panels for the chosen tab and records it in _currentTab. Each
        /// case sets only the panels it names. Panels that a case leaves out keep whatever
        /// visibility an earlier call gave them, so the result can depend on the previous tab.
        /// </summary>
        void SwitchTabView(TabView tabView)
        {
            try
            {
                // The tab is recorded before any view is touched, so _currentTab reflects the
                // request even if setting a visibility throws into the catch below.
                _currentTab = tabView;
                switch (tabView)
                {
                    case TabView.Going:
                        llCommentsAndGoingTab.Visibility = ViewStates.Visible;
                        llTimeSlots.Visibility = ViewStates.Gone;
                        llAttendees.Visibility = ViewStates.Visible;
                        llGoingMainContent.Visibility = ViewStates.Visible;
                        llComments.Visibility = ViewStates.Gone;
                        llVolunteer.Visibility = ViewStates.Gone;
                        break;
                    // Comments shares the going/comments container with Going but swaps the
                    // attendee list for the comment list.
                    case TabView.Comments:
                        llCommentsAndGoingTab.Visibility = ViewStates.Visible;
                        llTimeSlots.Visibility = ViewStates.Gone;
                        llAttendees.Visibility = ViewStates.Gone;
                        llVolunteer.Visibility = ViewStates.Gone;
                        llComments.Visibility = ViewStates.Visible;
                        break;
                    case TabView.Volunteer:
                        llCommentsAndGoingTab.Visibility = ViewStates.Gone;
                        llTimeSlots.Visibility = ViewStates.Gone;
                        llVolunteer.Visibility = ViewStates.Visible;
                        llAttendees.Visibility = ViewStates.Gone;
                        llComments.Visibility = ViewStates.Gone;
                        llGoingMainContent.Visibility = ViewStates.Gone;
                        break;
                    // The time-slot tab also decides which comment input appears below it, based
                    // on the event state checked next.
                    case TabView.TimeSlots:
                        llCommentsAndGoingTab.Visibility = ViewStates.Gone;
                        llTimeSlots.Visibility = ViewStates.Visible;
                        llVolunteer.Visibility = ViewStates.Gone;
                        llAttendees.Visibility = ViewStates.Gone;
                        llComments.Visibility = ViewStates.Gone;
                        llGoingMainContent.Visibility = ViewStates.Gone;

                        // A muted or deleted event gets no comment input at all: both comment
                        // controls are hidden and the main view margin is adjusted instead.
                        // Example: with eventOverallStatus "eventDeleted", this branch runs
                        // whatever the owner or conference flags say.
                        if (calendarEntryFeed.muted || calendarEntryFeed.eventOverallStatus == "eventDeleted")
                        {
                            //Set main view margin
                            SetMainViewMarging();
                            calendarEventNormalCommentControl.Visibility = ViewStates.Gone;
                            calendarEventPTConfCommentControl.Visibility = ViewStates.Gone;
                        }
                        else if (calendarEntryFeed.owner != null
                               && !Validations.IsOwnProfile(calendarEntryFeed.owner.id)
                               && Validations.CalendarIsPTC(calendarEntryFeed))
                        {
                            // Reached only when the event has an owner, the owner is not the
                            // current profile, and Validations.CalendarIsPTC holds. Such an event
                            // shows the conference comment control instead of the normal one.
                            calendarEventNormalCommentControl.Visibility = ViewStates.Gone;
                            calendarEventPTConfCommentControl.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            // All remaining cases, including events with no owner and events the
                            // current user owns, fall back to the normal comment control.
                            calendarEventNormalCommentControl.Visibility = ViewStates.Visible;
                            calendarEventPTConfCommentControl.Visibility = ViewStates.Gone;
                        }

                        break;
                    // Any other TabView value only adjusts the attendee, comment and volunteer
                    // panels and leaves the rest as they were.
                    default:
                        llAttendees.Visibility = ViewStates.Gone;
                        llComments.Visibility = ViewStates.Gone;
                        llVolunteer.Visibility = ViewStates.Visible;
                        break;
                }
            }
            catch (System.Exception ex)
            {
                  Comman.MintException("CalendarEventActivity", "SwitchTabView", ex);
            }
        }

        /// <summary>
        /// Leaves the volunteer layout for the given header. It brings back the going/comments
        /// container and the non-volunteer header view, and hides the volunteer and time-slot
        /// panels. Only the passed holder's tabs are changed, so callers pick which header to
        /// update.
        /// </summary>
        void SwitchVolunteerView(CalendarHeaderViewHolder cHolder)
        {
            try
            {
                llCommentsAndGoingTab.Visibility = ViewStates.Visible;
                llVolunteer.Visibility = ViewStates.Gone;
                llTimeSlots.Visibility = ViewStates.Gone;
                cHolder.llVolTabs.Visibility = ViewStates.Gone;
                cHolder.llNonVolView.Visibility = ViewStates.Visible;
            }
            catch (System.Exception ex)
            {
                  Comman.MintException("CalendarEventActivity", "SwitchVolunteerView", ex);
            }
        }

        /// <summary>
        /// Sends an RSVP for the event, chosen by which status row was tapped, then updates the
        /// cached post and rebinds both headers. The sender is compared against the Going, Decline
        /// and Maybe rows of both holders, so a tap in either header has the same effect. If no
        /// network is reported, only a toast is shown.
        /// </summary>
        async void EventActionClickHandler(object sender, EventArgs e)
        {
            try
            {
                if (Comman.IsNetworkAvailable)
                {
                    using (var progress = Util.GetProgressDialog(this, "Please wait ..."))
                    {
                        // Stays null unless one of the three status calls returns. An unmatched
                        // sender or a thrown call therefore both end in the failure toast below.
                        CalendarEntryFeedCollection newEntryFeed = null;
                        string toastString = string.Empty;

                        try
                        {
                            if (sender == ListCalendarHeaderViewHolder.llGoing
                                      || sender == LayoutCalendarHeaderViewHolder.llGoing)
                            {
                                // Going maps to Accept. The false and isDemo arguments are passed
                                // unchanged to each of the three calls.
                                newEntryFeed = await APIClient.Instance.SetEventStatusAsync(calendarEntryFeed.id, APIClient.EventStatus.Accept, false, isDemo);
                                toastString = "Invitation accepted";
                            }
                            else if (sender == ListCalendarHeaderViewHolder.llDecline
                                      || sender == LayoutCalendarHeaderViewHolder.llDecline)
                            {
                                newEntryFeed = await APIClient.Instance.SetEventStatusAsync(calendarEntryFeed.id, APIClient.EventStatus.Decline, false, isDemo);
                                toastString = "Invitation declined";
                            }
                            else if (sender == ListCalendarHeaderViewHolder.llMaybe
                                      || sender == LayoutCalendarHeaderViewHolder.llMaybe)
                            {
                                newEntryFeed = await APIClient.Instance.SetEventStatusAsync(calendarEntryFeed.id, APIClient.EventStatus.Tentative, false, isDemo);
                                toastString = "Invitation accepted tentatively";
                            }
                        }
                        catch (Exception ex)
                        {
                            // The exception is written to standard error but not reported further.
                            // The finally block still runs and shows the failure toast because
                            // newEntryFeed stays null.
                            System.Console.Error.WriteLine(ex);
                        }
                        finally
                        {
                            // The dialog is dismissed explicitly here, before the using block
                            // disposes it, so it disappears before the cache update and rebinding.
                            progress.Cancel();
                            progress.Dismiss();

                            // The cached post is updated whether or not the API call succeeded.
                            // The post is looked up by Util.calendarEntryFeed.postId, which is the
                            // event as it was before the response replaces it further down.
                            var postDetails = SQLClient.Instance.GetPostsById(Util.calendarEntryFeed.postId);
                            if (postDetails != null)
                            {
                                // The stored post is flagged to allow comments and to stop showing
                                // event actions. It is then serialized back into the matching
                                // entry from GetNewPostsById.
                                postDetails.CommandCanComment = true;
                                postDetails.CommandShowEventActions = false;

                                var postFeed = SQLClient.Instance.GetNewPostsById(Util.calendarEntryFeed.postId);
                                if (postFeed != null)
                                {
                                    postFeed.PostData = postDetails.Serialize();
                                    SQLClient.Instance.UpdateNewPosts(postFeed);

                                    // Listeners on UpdateCalendarData are notified only when both
                                    // cached rows exist and the update was written.
                                    if (UpdateCalendarData != null)
                                        UpdateCalendarData.Invoke();
                                }
                            }

                            // On success, the returned feed replaces both the shared Util copy and
                            // the local field before rebinding, so later reads see the new status.
                            if (newEntryFeed != null)
                            {
                                Util.CustomToastShort(this, toastString);
                                Util.calendarEntryFeed = newEntryFeed;
                                calendarEntryFeed = newEntryFeed;
                                BindData(ListCalendarHeaderViewHolder);
                                BindData(LayoutCalendarHeaderViewHolder);
                            }
                            else
                            {
                                Util.CustomToast(this, "Failed to update the event. Please retry again.");
                            }
                        } // End finally
                    } // End using
                } // End if check network
                else
                {
                    Util.CustomToastShort(this, Resources.GetString(Resource.String.network_error));
                }
            }
            catch (Exception ex)
            {
                  Comman.MintException("CalendarEventActivity", "EventActionClickHandler", ex);
            }
        }

        #endregion Initialiation
        /// <summary>
        /// Removes the click handlers that OnResume adds. Each pause and resume pair therefore
        /// leaves exactly one subscription per button, instead of adding another on every return to
        /// the screen.
        /// </summary>
        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                txtTaskOption.Click -= LlOptionStatus_Click;
                llChangeGoingStatus.Click -= LlChangeGoingStatus_Click;
                llback.Click -= Llback_Click;
                sendbtn.Click -= sendbtn_Click;
                btnCommentToAll.Click -= BtnCommentToAll_Click;
                btnMessageTeacher.Click -= MessageTeacherHandleClick;
            }
            catch (Exception ex)
            {
                  Comman.MintException("CalendarEventActivity", "OnPause", ex);
            }
        }

        /// <summary>
        /// Event callback that reloads the screen from the server. The string argument is ignored,
        /// and any update notification triggers a full LoadData.
        /// </summary>
        private void Instance_CalendarEventCreatedOrUpdated(string obj)
        {
            try
            {
                LoadData();
            }
            catch (Exception ex)
            {
                  // The tag here is the Java class simple name rather than a fixed string.
                  Comman.MintException(this.Class.SimpleName, "Instance_CalendarEventCreatedOrUpdated", ex);
            }
        }

        // Reset the alert text when the user changes the
        // reminder through the notification screen
        void SetAlertInOnresume(CalendarHeaderViewHolder cHolder)
        {
            // Updates the reminder row from Util.AlertType. All three of the holder, the alert
            // text and the event must be present, otherwise nothing changes.
            try
            {
                if (cHolder != null && Util.AlertType != null && calendarEntryFeed != null)
                {
                    cHolder.txtaleart.Text = Util.AlertType;

                    // "No Reminders" is compared without regard to case. The row is shown first
                    // and then hidden in the cases below, so the final state depends on the event.
                    if (Util.AlertType.Equals("No Reminders", StringComparison.InvariantCultureIgnoreCase))
                    {
                        cHolder.llalert.Visibility = ViewStates.Visible;

                        // The row is hidden when the event's Reminder converts to -2. It is also
                        // hidden when someone other than the current profile owns the event and
                        // its status is declined, subscribed, received or deleted. Example: an
                        // event owned by another user with status "eventSubscribed" and AlertType
                        // "No Reminders" ends with the row Gone.
                        if ((calendarEntryFeed != null && System.Convert.ToInt32(calendarEntryFeed.Reminder) == -2)
                             || (calendarEntryFeed.owner != null && !Validations.IsOwnProfile(calendarEntryFeed.owner.id)
                                     && (calendarEntryFeed.eventOverallStatus == "eventDeclined"
                                             || calendarEntryFeed.eventOverallStatus == "eventSubscribed"
                                             || calendarEntryFeed.eventOverallStatus == "eventReceived"
                                             || calendarEntryFeed.eventOverallStatus == "eventDeleted")))
                        {
                            cHolder.llalert.Visibility = ViewStates.Gone;
                        }
                    }
                    else if (calendarEntryFeed != null)
                    {
                        // For any other alert text, the row is shown when the current user owns
                        // the event or the status is not one of the four listed. This branch only
                        // ever makes the row visible and never hides it.
                        if ((calendarEntryFeed.owner != null && Validations.IsOwnProfile(calendarEntryFeed.owner.id))
                               || (calendarEntryFeed.eventOverallStatus != "eventDeclined"
                                       && calendarEntryFeed.eventOverallStatus != "eventSubscribed"
                                       && calendarEntryFeed.eventOverallStatus != "eventReceived"
                                       && calendarEntryFeed.eventOverallStatus != "eventDeleted"))
                        {
                            cHolder.llalert.Visibility = ViewStates.Visible;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                  Comman.MintException("CalendarEventActivity", "SetAlertInOnresume", ex);
            }

        }

        /// <summary>
        /// Sets the event-type label, colour and icon on one header from
        /// Util.calendarEntryFeed.tag. It also sets isEventSet and EventType, and swaps the first
        /// header line for volunteer events. Nothing happens when the tag is null.
        /// </summary>
        void SetEventType(CalendarHeaderViewHolder cHolder)
        {
            try
            {
                if (Util.calendarEntryFeed.tag != null)
                {
                    isEventSet = true;
                    // The first three characters of the tag are dropped to get the type name; for
                    // example, a tag "abcParty" gives "Party". A blank tag gives the empty string.
                    // A non-blank tag shorter than three characters makes Substring throw, and the
                    // catch ends the method before the badge is set.
                    EventType = string.IsNullOrWhiteSpace(Util.calendarEntryFeed.tag) ? string.Empty : Util.calendarEntryFeed.tag.Substring(3, Util.calendarEntryFeed.tag.Length - 3);
                    if (EventType.Equals("Volunteer", StringComparison.InvariantCultureIgnoreCase))
                    {
                        txtheader1.Text = Resources.GetString(Resource.String.calendar_volunteer_event_string1);
                    }
                    //Set Tag
                    cHolder.txtimported.Visibility = ViewStates.Gone;

                    // The imported marker appears only for iCal events whose tag is blank. It is
                    // hidden first, so a rebind clears a marker left from an earlier event.
                    if ((Util.calendarEntryFeed.isICal) && string.IsNullOrWhiteSpace(Util.calendarEntryFeed.tag))
                    {
                        cHolder.txtimported.Visibility = ViewStates.Visible;
                        cHolder.txtimported.Text = Resources.GetString(Resource.String.calender_import_file_event);
                        cHolder.txtimported.SetTextColor(Color.ParseColor("#ec5153"));
                    }

                    // Tags whose type name matches no case leave the label and icon as they were.
                    // A blank tag matches the empty case and shows the generic Event badge.
                    switch (EventType)
                    {
                        case "GeneralEvent":
                        case "":
                            cHolder.txteventtype.Text = "Event";
                            cHolder.txteventtype.SetTextColor(Color.ParseColor("#17bdcd"));
                            cHolder.imgeventtype.SetImageResource(Resource.Drawable.calendar_event_event_xhdpi);
                            break;
                        case "DropOff":
                            cHolder.txteventtype.Text = "Pick Up/Drop Off";
                            cHolder.txteventtype.SetTextColor(Color.ParseColor("#61B518"));
                            cHolder.imgeventtype.SetImageResource(Resource.Drawable.calendar_dropoff_xhdpi);
                            break;
                        case "RegDeadline":
                            cHolder.txteventtype.Text = "Reminder";
                            cHolder.txteventtype.SetTextColor(Color.ParseColor("#2B4AC0"));
                            cHolder.imgeventtype.SetImageResource(Resource.Drawable.calendar_deadline_xhdpi);
                            break;
                        case "Party":
                            cHolder.txteventtype.Text = "No School Day";
                            cHolder.txteventtype.SetTextColor(Color.ParseColor("#18BECD"));
                            cHolder.imgeventtype.SetImageResource(Resource.Drawable.calendar_party_xhdpi);
                            break;
                        case "Birthday":
                            cHolder.txteventtype.Text = "Birthday";
                            cHolder.txteventtype.SetTextColor(Color.ParseColor("#18BECD"));
                            cHolder.imgeventtype.SetImageResource(Resource.Drawable.birthdaynext_xxhdpi);
                            break;
                        case "FieldTrip":
                            cHolder.txteventtype.Text = "Field Trip";
                            cHolder.txteventtype.SetTextColor(Color.ParseColor("#996633"));
                            cHolder.imgeventtype.SetImageResource(Resource.Drawable.fieldtrip_xxxhdpi);
                            break;
                        case "PTMeeting":
                            cHolder.txteventtype.Text = Resources.GetString(Resource.String.calendar_pt_event_string);
                            cHolder.txteventtype.SetTextColor(Color.ParseColor("#DC3A30"));
                            cHolder.imgeventtype.SetImageResource(Resource.Drawable.calendar_parenttecherconference_xxhdpi);
                            break;
                        case "PlayDate":
                            cHolder.txteventtype.Text = "Play Date";
                            cHolder.txteventtype.SetTextColor(Color.ParseColor("#961DE2"));
                            cHolder.imgeventtype.SetImageResource((Resource.Drawable.calendar_playdate_xhdpi));
                            break;
                        case "HealthCheck":
                            cHolder.txteventtype.Text = "Health Check";
                            cHolder.txteventtype.SetTextColor(Color.ParseColor("#ec5153"));
                            cHolder.imgeventtype.SetImageResource((Resource.Drawable.health_check_xxhdpi));
                            break;
                        case "Volunteer":
                            // A volunteer event uses its own inside tag text when present and
                            // falls back to a fixed label otherwise.
                            if (string.IsNullOrEmpty(Util.calendarEntryFeed.InSideEventTagText))
                                cHolder.txteventtype.Text = "Volunteer Help";
                            else
                                cHolder.txteventtype.Text = Util.calendarEntryFeed.InSideEventTagText;
                            cHolder.txteventtype.SetTextColor(Color.ParseColor("#FD82AB"));
                            cHolder.imgeventtype.SetImageResource((Resource.Drawable.volunteer_xxhdpi));
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                  Comman.MintException("CalendarEventActivity", "SetEventType", ex);
            }
        }

        /// <summary>
        /// Refreshes header details that can change while the screen is in the background. These
        /// are the reminder text, the picked sign-up person, the repeat summary and the success
        /// banner. Nothing runs once the activity is finishing.
        /// </summary>
        private void BindOnResumeData(CalendarHeaderViewHolder cHolder)
        {
            try
            {
                if (!this.IsFinishing)
                {
                    SetAlertInOnresume(cHolder);

                    // A name on Util.SignupPickerUser takes precedence. The searched user is used
                    // only when the picker user has no name and the searched user has an Id; if
                    // neither holds, the text is left unchanged.
                    if (tvPickPerson != null && !string.IsNullOrEmpty(Util.SignupPickerUser.Name))
                    {
                        tvPickPerson.Text = string.IsNullOrEmpty(Util.SignupPickerUser.Name) ? "" : Util.SignupPickerUser.Name;
                        tvPickPerson.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);
                    }
                    else if (tvPickPerson != null && !string.IsNullOrEmpty(Util.SignupPickerSearchedUser.Id))
                    {
                        tvPickPerson.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);
                        tvPickPerson.Text = string.IsNullOrEmpty(Util.SignupPickerSearchedUser.Name) ? "" : Util.SignupPickerSearchedUser.Name;
                    }

                    // The time-slot sign-up label follows the same precedence as the pick-person
                    // label above.
                    if (txtTimeSlotSignUpUser != null && !string.IsNullOrEmpty(Util.SignupPickerUser.Name))
                    {
                        txtTimeSlotSignUpUser.Text = string.IsNullOrEmpty(Util.SignupPickerUser.Name) ? "" : Util.SignupPickerUser.Name;
                        txtTimeSlotSignUpUser.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);
                    }
                    else if (txtTimeSlotSignUpUser != null && !string.IsNullOrEmpty(Util.SignupPickerSearchedUser.Id))
                    {
                        txtTimeSlotSignUpUser.Text = string.IsNullOrEmpty(Util.SignupPickerSearchedUser.Name) ? "" : Util.SignupPickerSearchedUser.Name;
                        txtTimeSlotSignUpUser.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);
                    }

                    if (calendarEntryFeed != null)
                    {
                        BindRepeatInformation(cHolder);
                    }

                    // fromPTC controls the success banner. "Create", compared without regard to
                    // case, shows the created message and the reminder row. Any other non-blank
                    // value shows an updated message, whose second line depends on notifyOnUpdate.
                    // A blank value hides the banner.
                    if (!string.IsNullOrWhiteSpace(fromPTC))
                    {
                        if (fromPTC.Equals("Create", StringComparison.InvariantCultureIgnoreCase))
                        {
                            cHolder.txtPTCheader1.Text = "✓Successfully added to Calendar!";
                            cHolder.txtPTCheader2.Text = "Email Notification has been sent to all the invitees.";
                            cHolder.llalert.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            cHolder.txtPTCheader1.Text = "✓Successfully Updated!";
                            if (notifyOnUpdate)
                            {
                                cHolder.txtPTCheader2.Text = "Event has been updated successfully and the invitees have been notified.";
                            }
                            else if (FormSetInviteMore)
                            {
                                cHolder.txtPTCheader2.Text = "Event has been updated successfully.";
                            }
                            else
                            {
                                cHolder.txtPTCheader2.Text = "Event has been updated successfully.";
                            }
                        }

                        cHolder.llPTCHeader.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        cHolder.llPTCHeader.Visibility = ViewStates.Gone;
                    }
                }
            }
            catch (Exception ex)
            {
                  Comman.MintException("CalendarEventActivity", "BindOnResumeData", ex);
            }
        }

        /// <summary>
        /// Re-subscribes the click handlers removed in OnPause and resets the edit flags. It then
        /// restores the volunteer or time-slot tab after an edit, or offers the rating dialog, and
        /// rebinds both headers. Handler subscription comes first so the buttons work even if a
        /// later step throws into the catch.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();

                txtTaskOption.Click += LlOptionStatus_Click;
                llChangeGoingStatus.Click += LlChangeGoingStatus_Click;
                llback.Click += Llback_Click;
                sendbtn.Click += sendbtn_Click;
                btnCommentToAll.Click += BtnCommentToAll_Click;
                btnMessageTeacher.Click += MessageTeacherHandleClick;

                isEdit = false;
                isPickPersonClick = false;
                Util.ClearNotification(NotificationType.Event, this);

                // After an edit, the tab row that matches the event's flags is shown, the data is
                // reloaded, and _isEventEdit is cleared so the next resume takes the normal path.
                if (_isEventEdit)
                {
                    // An event with volunteer tasks that is not a parent-teacher conference shows
                    // the Volunteer tab and hides Time Slots on both headers.
                    if (calendarEntryFeed.hasVolunteerTasks && !calendarEntryFeed.IsParentTeacherConf)
                    {
                        isEdit = true;
                        ListCalendarHeaderViewHolder.llVolTabs.Visibility = ViewStates.Visible;
                        ListCalendarHeaderViewHolder.llNonVolView.Visibility = ViewStates.Gone;
                        ListCalendarHeaderViewHolder.btnVolunteer.Visibility = ViewStates.Visible;
                        ListCalendarHeaderViewHolder.btnTimeSlots.Visibility = ViewStates.Gone;
                        ListCalendarHeaderViewHolder.btnVolunteer.Checked = true;
                        LayoutCalendarHeaderViewHolder.llVolTabs.Visibility = ViewStates.Visible;
                        LayoutCalendarHeaderViewHolder.llNonVolView.Visibility = ViewStates.Gone;
                        LayoutCalendarHeaderViewHolder.btnVolunteer.Visibility = ViewStates.Visible;
                        LayoutCalendarHeaderViewHolder.btnTimeSlots.Visibility = ViewStates.Gone;
                        LayoutCalendarHeaderViewHolder.btnVolunteer.Checked = true;

                        SwitchTabView(TabView.Volunteer);
                    }
                    else if (calendarEntryFeed.hasVolunteerTasks && calendarEntryFeed.IsParentTeacherConf)
                    {
                        isEdit = true;
                        ListCalendarHeaderViewHolder.llVolTabs.Visibility = ViewStates.Visible;
                        ListCalendarHeaderViewHolder.btnVolunteer.Visibility = ViewStates.Gone;
                        ListCalendarHeaderViewHolder.btnTimeSlots.Visibility = ViewStates.Visible;
                        llTimeSlots.Visibility = ViewStates.Visible;
                        ListCalendarHeaderViewHolder.btnTimeSlots.Checked = true;
                        LayoutCalendarHeaderViewHolder.llVolTabs.Visibility = ViewStates.Visible;
                        LayoutCalendarHeaderViewHolder.btnVolunteer.Visibility = ViewStates.Gone;
                        LayoutCalendarHeaderViewHolder.btnTimeSlots.Visibility = ViewStates.Visible;
                        LayoutCalendarHeaderViewHolder.btnTimeSlots.Checked = true;

                        SwitchTabView(TabView.TimeSlots);
                    }
                    LoadData();
                    _isEventEdit = false;
                }
                else
                {
                    // Util.isShowRating is cleared before the dialog is shown, so the rating
                    // prompt appears at most once until something sets the flag again.
                    if (!this.IsFinishing && Util.CanShowRating(false) && Util.isShowRating)
                    {
                        Util.isShowRating = false;
                        RatingDialog dg = new RatingDialog(this);
                        dg.Show();
                    }
                }

                // The type badge is set only when a shared event exists, because SetEventType
                // reads Util.calendarEntryFeed rather than the local field.
                if (Util.calendarEntryFeed != null)
                {
                    SetEventType(ListCalendarHeaderViewHolder);
                    SetEventType(LayoutCalendarHeaderViewHolder);
                }

                // After a delete, the screen goes back. The header binding below still runs, but
                // BindOnResumeData does nothing if the activity is already finishing.
                if (_isEventDeleted)
                {
                    OnBackPressed();
                    _isEventDeleted = false;
                }
                BindOnResumeData(ListCalendarHeaderViewHolder);
                BindOnResumeData(LayoutCalendarHeaderViewHolder);
            }
            catch (Exception ex)
            {
                  Comman.MintException("CalendarEventActivity", "OnResume", ex);
            }
        }

        /// <summary>
        /// Reloads the event when a health report update is signalled, just as the create-or-update
        /// callback does.
        /// </summary>
        private void Instance_UpdateHealthreport()
        {
            try
            {
                LoadData();
            }
            catch (Exception ex)
            {
                  Comman.MintException(this.Class.SimpleName, "Instance_UpdateHealthreport", ex);
            }
        }

        /// <summary>
        /// Fills in the repeat line for a recurring event, or hides it. A null ScheduleFrequency or
        /// the value "once" counts as not repeating and hides the row.
        /// </summary>
        void BindRepeatInformation(CalendarHeaderViewHolder cHolder)
        {
            try
            {
                if (calendarEntryFeed.ScheduleFrequency != null && calendarEntryFeed.ScheduleFrequency != "once")
                {
                    cHolder.txtheaderrepeat.Text = CalendarEntryFeedCollection.GenerateEventRepeatText(calendarEntryFeed, true);

                    cHolder.txtheaderendrepeat.Visibility = ViewStates.Visible;
                    cHolder.txtrepeat.Text = "Repeats ";
                    cHolder.txtrepeatseperator.Text = " - ";
                    cHolder.llrepeatedit.Visibility = ViewStates.Visible;
                    // With no end-type text, both the end text and the separator are hidden, so
                    // the line reads only the repeat description.
                    if (string.IsNullOrWhiteSpace(calendarEntryFeed.ScheduleEndTypeText))
                    {
                        cHolder.txtheaderendrepeat.Visibility = ViewStates.Gone;
                        cHolder.txtrepeatseperator.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        cHolder.txtheaderendrepeat.Text = calendarEntryFeed.ScheduleEndTypeText;
                        cHolder.txtrepeatseperator.Visibility = ViewStates.Visible;
                    }
                    cHolder.txtheaderendrepeat.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);
                    cHolder.txtrepeatseperator.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);
                }
                else
                {
                    cHolder.llrepeatedit.Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                  Comman.MintException("CalendarEventActivity", "BindRepeatInformation", ex);
            }
        }

        /// <summary>
        /// Fetches the event from the server, then rebinds both headers and loads the post details.
        /// The id comes from the shared Util event when one exists, otherwise from the CalendarId
        /// intent extra, which becomes empty when missing. Without a network, only a toast is
        /// shown.
        /// </summary>
        async void LoadData()
        {
            try
            {
                string calendarEntryFeedId = string.Empty;
                if (Comman.IsNetworkAvailable)
                {
                    if (Util.calendarEntryFeed != null)
                    {
                        calendarEntryFeedId = Util.calendarEntryFeed.id;
                        // Copying the shared event into the local field keeps both references on
                        // the same object before the fetch.
                        this.calendarEntryFeed = Util.calendarEntryFeed;
                    }
                    else
                    {
                        calendarEntryFeedId = Intent.GetStringExtra("CalendarId");
                        if (string.IsNullOrEmpty(calendarEntryFeedId))
                            calendarEntryFeedId = string.Empty;
                    }

                    // Marks whether the fetch threw. Only a thrown exception counts as failure;
                    // the call's return value isn't checked here.
                    bool failed = false;
                    using (var progress = Util.GetProgressDialog(this, "Loading..."))
                    {
                        try
                        {
                            // The awaited result isn't assigned here. On success, the headers are
                            // rebound from the fields as they stand after this call.
                            await APIClient.Instance.GetCalendarEntryAsync(calendarEntryFeedId,
                                                           SelectedDate, true, isDemo, true);
                        }
                        catch (Exception ex)
                        {
                            Console.Error.WriteLine(ex);
                            failed = true;
                        }

                        // The dialog is dismissed on both success and failure, because the catch
                        // above does not rethrow.
                        progress.Dismiss();
                    }

                    if (!failed)
                    {
                        BindData(ListCalendarHeaderViewHolder);
                        BindData(LayoutCalendarHeaderViewHolder);

                        // Post details are loaded only after both headers are bound, and only when
                        // the fetch didn't throw.
                        await LoadPostDetails();
                    }
                    else
                    {
                        Util.CustomToast(this, "There was an error accessing the event details. Please retry again.");

                    }
                }
                else
                {
                    Util.CustomToastShort(this, Resources.GetString(Resource.String.network_error));
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarEventActivity", "LoadData", ex);
            }
        }
    }
}
