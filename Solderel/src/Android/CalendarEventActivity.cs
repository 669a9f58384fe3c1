/*
 * Handles results returned from screens this activity launched, and builds the header for a
 * calendar event. OnActivityResult switches on the request code and copies the returned extras
 * into activity fields. For a reminder result it uses AlertData, which updates both header holders
 * so the list header and the layout header show the same reminder. CalendarAddHeaderView inflates
 * the header, attaches it to a ListView or a LinearLayout, fills a CalendarHeaderViewHolder with
 * its child views, sets fonts and attaches click handlers. Both methods catch every exception and
 * report it through Comman.MintException with a tag, so a failure does not end the activity.
 */
using Android.OS;
using Android.Graphics;
using Android.Content;
using Android.Webkit;
using Android.App;
using Android.Widget;
using Android.Content.PM;
using Android.Provider;
using Android.Runtime;
using Android.Text;
using Android.Views;
using System.Collections.Generic;
using Android.Views.InputMethods;
using System.Timers;
using System;
using NimbusKit.ClipperBinding.Android;
using Android.Views.Animations;
using System.Diagnostics;
using Solderel.Core;
using HtmlAgilityPack;
using Solderel.Core.DashboardCommunication;
using Java.Lang;
using Debug = System.Diagnostics.Debug;
using Exception = System.Exception;
using Git.WeeklyCalendarViewLibrary;
using Solderel.Core.CalendarCommunication;
using WebRequestFramework;
using Solderel.Core.CalendarCommunication.PhotosAndReactions;

namespace Solderel.Android
{
    // Registers the screen as an Android activity fixed to portrait orientation, so device
    // rotation does not change its layout.
    [Activity(Label = "Calendar Event Screen",
              ScreenOrientation = ScreenOrientation.Portrait)]

#pragma warning disable CS0618 // Type or member is obsolete
    public partial class CalendarEventActivity : BaseSolderelActivity, OccuranceDialog.DialogSignUpDateEventHandler
#pragma warning restore CS0618 // Type or member is obsolete
    {
        TextView txtDeclineCount, txtTentativeCount, txtAcceptCount;
        TextView txtheader1, txtview_Alert, txtEventTaskQuantity;

        /// <summary>
        /// PostId, FromActivity, EventActivity and EventType are public, so code holding the
        /// activity instance can set or read them.
        /// </summary>
        public string PostId, FromActivity, EventActivity, EventType;
        public int alert;
        public List<Posts> posts;
        LinearLayout linerMainCommentView, llGoingMainContent;
        TextView txtGoingCount, txtChangeGoing, txtInvitedCount, txtAttendees, txtIamGoing;
        /// <summary>
        /// AlertData reads IsParentTeacherConf from this feed, so it must be set before an
        /// EventAlertId result is handled; otherwise the handler throws, and the exception is
        /// caught and logged.
        /// </summary>
        public Solderel.Core.CalendarEntryFeedCollection calendarEntryFeed;
        RelativeLayout calendarEventPTConfCommentControl, calendarEventNormalCommentControl;
        TextView etxtQTY;
        ImageView sendbtn;
        public string GroupActivity;
        InputMethodManager inputManager;


        public LinearLayout llJustOnce, llCommentsAndGoingTab, llAddHeaderView, llTaskDeleteAll, llTaskDeleteFromDate, llGoingHeader, ptionsForRequest, llChangeGoingStatus,
            llGoingCount, GoingImagesLinearLayout, llAtteInvited, llAttendees, llEventType, llComments, llVolunteer, llTimeSlots, llOptionStatus, llTaskEdit, llSetAlert, llChangeResponse,
            llViewProfile, llCantVolunteer, llEditThisTask, calendarEventTopCommands, llback, llEditPTCOptionSlots, llEditPTCOptionDetails, linerMainCommentViewNonVol, llCommentsNonVol, llAtteAccepted,
            llAtteDeclined, llAtteTentatived, llSharableLink, llmainview, lleventtimeslotmain;
        ListView taskList, TimeSlotsTaskList;
        Button btnTaskcancel, btnTaskSignup, btnTimeSlotTaskcancel, btnTimeSlotTaskSignup, btnMessageTeacher, btnCommentToAll;
        TextView txtTaskJustOne, txtTimeSlotSignUpUser, txtTimeSlotSignupTime, txtEditThisTask, txtCantVolunteer, txtViewProfile, tvSignupTaskTitle, tvSignupRemaining, tvTaskAlert,
            tvPickPerson, txtTaskOption, txtTimeSlotTaskAlertName;
        EditText txtComment, EidtTimeSlotTaskNote;
        EditText txtEnterComment;
        LinearLayout llVolunteerPick, llTaskQuantity, llTimeSlotUserPick, llTimeSlotTaskAlert;
        Spinner spItemQuantity;
        Dialog dialogSignup, dialogTimeSlotSignup;
        VolunteerSectionAdapter volAdapter;
        TimeSlotsSectionAdapter TimeSlotsAdapter;
        bool isEditMode, isEditModeTimeSlot, isNotSignUpEdit;
        /// <summary>
        /// OnActivityResult sets both flags from an EditEventDetails result; a PTCEditDetails
        /// result sets only _isEventEdit. A missing extra gives false.
        /// </summary>
        public bool _isEventEdit, _isEventDeleted;
        public string SelectedDate, itemTaskID;
        public string eventTitle;
        public bool isDemo;
        TabView _currentTab;
        /// <summary>
        /// notifyOnUpdate is set only from a PTCEditDetails result and defaults to false when that
        /// extra is absent.
        /// </summary>
        bool isEventSet = false, llAceptFlage, notifyOnUpdate;
        /// <summary>
        /// Holds the "FromPTC" extra from a PTCEditDetails result, stored as an empty string rather
        /// than null when the extra is missing.
        /// </summary>
        string fromPTC;
        public int SelectedPosition;
        /// <summary>
        /// There are two header holders, one for a header added to a ListView and one for a header
        /// added to a LinearLayout. CalendarAddHeaderView fills whichever holder it is given, and
        /// AlertData writes to both.
        /// </summary>
        CalendarHeaderViewHolder ListCalendarHeaderViewHolder,LayoutCalendarHeaderViewHolder;
        bool isPickPersonClick;
        /// <summary>
        /// FormSetInviteMore is taken from a PTCEditDetails result and is false when the extra is
        /// missing.
        /// </summary>
        bool FormSetInviteMore,isEdit;
        /// <summary>
        /// After an EditEventDetails result this is never null; a missing "NextOccurance" extra is
        /// stored as an empty string.
        /// </summary>
        string NextOccurance;
        List<RecurrentEventsForDay> allOccurances;
        List<string> SelectedTaskId;
        bool isAllSelected;
        string InviteTitle;
        AlertDialog dialogAction, AlertdialogOptionforRequest, AlertdialogTimeSlotconfirm, dialogShowconfirmTimeSlot, dialogShowDeleteComment;
        TextView txtEventTaskOptions, txtTaskEdit, txtTaskInvite, txtTaskDelete;
        LinearLayout llSetInviteMorePeople, llShare, llSendReminder, llTaskInvite, llTaskDelete;
        string taskId1, ItemsId, TaskId;
        bool FromWeek = false;


        /// <summary>
        /// Because the event is static, its subscribers are shared by every instance of this
        /// activity and stay referenced until they unsubscribe.
        /// </summary>
        public static event Action UpdateCalendarData;
        /// <summary>
        /// Any result code other than Result.Ok, such as a cancelled screen, leaves every field and
        /// view unchanged. Request codes that match no branch are ignored.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            // Line is a breadcrumb. Each step sets it before running, so the exception report
            // names the last step that started. For example, a failure while reading "FromPTC" is
            // reported as "Line no.12".
            int Line = 0;
            try
            {
                Line = 1;
                if (resultCode == Result.Ok)
                {
                    Line = 2;
                    // An edited or deleted event reports its state back through boolean extras.
                    // Both default to false, so a result without extras counts as "not edited, not
                    // deleted".
                    if (requestCode == EditEventDetails)
                    {
                        Line = 3;
                        _isEventEdit = data.GetBooleanExtra("isEventEdit", false); Line = 4;
                        _isEventDeleted = data.GetBooleanExtra("isEventDeleted", false); Line = 5;
                        // The ?? fallback keeps later string use free of null checks when the
                        // editor does not send a next occurrence.
                        NextOccurance = data.GetStringExtra("NextOccurance") ?? string.Empty;
                    }
                    else if (requestCode == TaskAlertId)
                    {
                        Line = 6;
                        // The alert picker returns its chosen label in "Result", and that label is
                        // shown as is in the volunteer task sign-up alert field.
                        tvTaskAlert.Text = data.GetStringExtra("Result");
                    }
                    else if (requestCode == TaskAlertTimeSlotId)
                    {
                        Line = 7;
                        // Same handling as the task alert above, but the label goes to the alert
                        // field of the time-slot sign-up dialog.
                        txtTimeSlotTaskAlertName.Text = data.GetStringExtra("Result");
                    }
                    else if (requestCode == EventAlertId)
                    {
                        Line = 8;
                        // The header may exist in two places, so both holders are updated to keep
                        // them consistent. Line is set to 9 between the two calls, so a failure in
                        // the second holder is reported apart from a failure in the first.
                        AlertData(data, ListCalendarHeaderViewHolder);Line = 9;
                        AlertData(data, LayoutCalendarHeaderViewHolder);
                    }
                    else if (requestCode == PTCEditDetails)
                    {
                        // A parent-teacher conference edit returns its own set of extras. Unlike
                        // EditEventDetails, it does not set _isEventDeleted or NextOccurance.
                        Line = 10;
                        _isEventEdit = data.GetBooleanExtra("isEventEdit", false); Line = 11;
                        fromPTC = data.GetStringExtra("FromPTC") ?? string.Empty; Line = 12;
                        notifyOnUpdate = data.GetBooleanExtra("notifyOnUpdate", false); Line = 13;
                        FormSetInviteMore = data.GetBooleanExtra("FormSetInviteMore", false);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so a failed result leaves the fields
                // assigned before the failing step changed and the ones after it unchanged.
                Comman
                    .MintException(
                    nameof(CalendarEventActivity),
                    "OnActivityResult - Line no." + Line,
                    ex);
            }
        }

        /// <summary>
        /// Shows the picked reminder label in the header and decides whether the reminder row stays
        /// visible. The row is hidden only when the label is "No Reminders" and the event is not a
        /// parent-teacher conference.
        /// </summary>
        private void AlertData(Intent data, CalendarHeaderViewHolder cHolder)
        {
            cHolder.txtaleart.Text = data.GetStringExtra("Result");
            // The comparison ignores case and uses invariant culture, so "no reminders" also
            // counts as no reminder.
            if (cHolder.txtaleart.Text.Equals("No Reminders", StringComparison.InvariantCultureIgnoreCase))
            {
                cHolder.llalert.Visibility = ViewStates.Gone;
                // For parent-teacher conferences the reminder row stays visible even with no
                // reminder set, so the Gone set just above is overridden.
                if (calendarEntryFeed.IsParentTeacherConf)
                {
                    cHolder.llalert.Visibility = ViewStates.Visible;
                }
            }
            else
            {
                // Any other label, such as a chosen reminder time, always shows the row.
                cHolder.llalert.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// The header goes into lst when it is non-null, and into ll otherwise. If both are null,
        /// ll.AddView throws, the exception is caught and logged, and the holder stays unfilled.
        /// </summary>
        public void CalendarAddHeaderView(CalendarHeaderViewHolder calendarHeaderViewHolder, ListView lst, LinearLayout ll = null)
        {

            try
            {
                // The view is inflated with lst as the parent and attachToRoot false. Layout
                // parameters come from the list, but the view is attached only by the explicit
                // AddHeaderView or AddView below. When lst is null it is inflated with no parent.
                var calHeader = LayoutInflater.From(this).Inflate(Resource.Layout.CalendarHeader, lst, false);

                if (lst != null)
                {
                    // A ListView header scrolls with the list rows. ListView itself recommends
                    // adding headers before an adapter is set.
                    lst.AddHeaderView(calHeader);
                }
                else
                {
                    // In the layout case the header is a plain child view, placed after any
                    // children ll already has.
                    ll.AddView(calHeader);
                }

                // The holder is filled only after the header is attached. If a lookup below
                // throws, the header is already on screen while the holder is only partly filled.
                calendarHeaderViewHolder.llPTCHeader = calHeader.FindViewById<LinearLayout>(Resource.Id.llPTCHeader);
                calendarHeaderViewHolder.txtPTCheader1 = calHeader.FindViewById<TextView>(Resource.Id.txtPTCheader1);
                calendarHeaderViewHolder.txtPTCheader2 = calHeader.FindViewById<TextView>(Resource.Id.txtPTCheader2);
                calendarHeaderViewHolder.txtheader = calHeader.FindViewById<TextView>(Resource.Id.txtheader);
                calendarHeaderViewHolder.ivimportant = calHeader.FindViewById<ImageView>(Resource.Id.ivimportant);
                calendarHeaderViewHolder.txtAttendeesNonVol = calHeader.FindViewById<TextView>(Resource.Id.txtAttendeesNonVol);
                calendarHeaderViewHolder.txtName = calHeader.FindViewById<TextView>(Resource.Id.txtName);
                calendarHeaderViewHolder.txtdiscription = calHeader.FindViewById<TextView>(Resource.Id.txtdiscription);
                calendarHeaderViewHolder.txtdatetime = calHeader.FindViewById<TextView>(Resource.Id.txtdatetime);
                calendarHeaderViewHolder.txteventtype = calHeader.FindViewById<TextView>(Resource.Id.txteventtype);
                calendarHeaderViewHolder.txtcalender = calHeader.FindViewById<TextView>(Resource.Id.txtcalender);
                calendarHeaderViewHolder.txtdefault = calHeader.FindViewById<TextView>(Resource.Id.txtdefault);
                calendarHeaderViewHolder.txtrepeat = calHeader.FindViewById<TextView>(Resource.Id.txtrepeat);
                calendarHeaderViewHolder.txtLocation = calHeader.FindViewById<TextView>(Resource.Id.txtLocation);
                calendarHeaderViewHolder.txtLocationDetails = calHeader.FindViewById<TextView>(Resource.Id.txtLocationDetails);
                calendarHeaderViewHolder.txtheaderrepeat = calHeader.FindViewById<TextView>(Resource.Id.txtheaderrepeat);
                calendarHeaderViewHolder.txtheaderendrepeat = calHeader.FindViewById<TextView>(Resource.Id.txtheaderendrepeat);
                calendarHeaderViewHolder.txtrepeatseperator = calHeader.FindViewById<TextView>(Resource.Id.txtrepeatseperator);
                calendarHeaderViewHolder.txtaleartheader = calHeader.FindViewById<TextView>(Resource.Id.txtaleartheader);
                calendarHeaderViewHolder.txtaleart = calHeader.FindViewById<TextView>(Resource.Id.txtaleart);
                calendarHeaderViewHolder.txtDetailsDiscri = calHeader.FindViewById<TextView>(Resource.Id.txtDetailsDiscri);
                calendarHeaderViewHolder.txtdetails = calHeader.FindViewById<TextView>(Resource.Id.txtdetails);
                calendarHeaderViewHolder.llCalenderDetails = calHeader.FindViewById<LinearLayout>(Resource.Id.llCalenderDetails);
                calendarHeaderViewHolder.llDetails = calHeader.FindViewById<LinearLayout>(Resource.Id.llDetails);
                calendarHeaderViewHolder.llrepeatedit = calHeader.FindViewById<LinearLayout>(Resource.Id.llrepeatedit);
                calendarHeaderViewHolder.llLocation = calHeader.FindViewById<LinearLayout>(Resource.Id.llLocation);
                calendarHeaderViewHolder.llalert = calHeader.FindViewById<LinearLayout>(Resource.Id.llalert);
                calendarHeaderViewHolder.txtGoingCountNonVol = calHeader.FindViewById<TextView>(Resource.Id.txtGoingCountNonVol);
                calendarHeaderViewHolder.llAttendeesNonVol = calHeader.FindViewById<LinearLayout>(Resource.Id.llAttendeesNonVol);
                calendarHeaderViewHolder.llGoingCountNonVol = calHeader.FindViewById<LinearLayout>(Resource.Id.llGoingCountNonVol);
                calendarHeaderViewHolder.llAtteInvitedNonVol = calHeader.FindViewById<LinearLayout>(Resource.Id.llAtteInvitedNonVol);
                calendarHeaderViewHolder.imgeventtype = calHeader.FindViewById<ImageView>(Resource.Id.imgeventtype);
                calendarHeaderViewHolder.btnTimeSlots = calHeader.FindViewById<RadioButton>(Resource.Id.btnTimeSlots);
                calendarHeaderViewHolder.btnVolunteer = calHeader.FindViewById<RadioButton>(Resource.Id.btnVolunteer);
                calendarHeaderViewHolder.btnComments = calHeader.FindViewById<RadioButton>(Resource.Id.btnComments);
                calendarHeaderViewHolder.btnGoing = calHeader.FindViewById<RadioButton>(Resource.Id.btnGoing);
                calendarHeaderViewHolder.llVolTabs = calHeader.FindViewById<LinearLayout>(Resource.Id.llVolTabs);
                calendarHeaderViewHolder.llShowEvent = calHeader.FindViewById<LinearLayout>(Resource.Id.llShowEvent);
                calendarHeaderViewHolder.llGoing = calHeader.FindViewById<LinearLayout>(Resource.Id.llGoing);
                calendarHeaderViewHolder.llNonVolView = calHeader.FindViewById<LinearLayout>(Resource.Id.llNonVolView);
                calendarHeaderViewHolder.txtVerify = calHeader.FindViewById<TextView>(Resource.Id.txtVerify);
                calendarHeaderViewHolder.llDecline = calHeader.FindViewById<LinearLayout>(Resource.Id.llDecline);
                calendarHeaderViewHolder.txtDecline = calHeader.FindViewById<TextView>(Resource.Id.txtDecline);
                calendarHeaderViewHolder.llMaybe = calHeader.FindViewById<LinearLayout>(Resource.Id.llMaybe);
                calendarHeaderViewHolder.txtMaybe = calHeader.FindViewById<TextView>(Resource.Id.txtMaybe);
                calendarHeaderViewHolder.txteventVR = calHeader.FindViewById<TextView>(Resource.Id.txteventVR);
                calendarHeaderViewHolder.vrImageType = calHeader.FindViewById<ImageView>(Resource.Id.vrImageType);
                calendarHeaderViewHolder.GoingImagesLinearLayoutNonVol = calHeader.FindViewById<LinearLayout>(Resource.Id.GoingImagesLinearLayoutNonVol);
                calendarHeaderViewHolder.llCommentsNonVol = calHeader.FindViewById<LinearLayout>(Resource.Id.llCommentsNonVol);
                calendarHeaderViewHolder.llNonVolView = calHeader.FindViewById<LinearLayout>(Resource.Id.llNonVolView);
                calendarHeaderViewHolder.linerMainCommentViewNonVol =calHeader.FindViewById<LinearLayout>(Resource.Id.linerMainCommentViewNonVol);
                calendarHeaderViewHolder.txtCommentsCountNonVol = calHeader.FindViewById<TextView>(Resource.Id.txtCommentsCountNonVol);
                calendarHeaderViewHolder.commentsLinearLayoutNonVol = calHeader.FindViewById<LinearLayout>(Resource.Id.commentsLinearLayoutNonVol);
                calendarHeaderViewHolder.txtInvitedCountNonVol = calHeader.FindViewById<TextView>(Resource.Id.txtInvitedCountNonVol);
                calendarHeaderViewHolder.llAtteDeclinedNonVol = calHeader.FindViewById<LinearLayout>(Resource.Id.llAtteDeclinedNonVol);
                calendarHeaderViewHolder.txtDeclineCountNonVol = calHeader.FindViewById<TextView>(Resource.Id.txtDeclineCountNonVol);
                calendarHeaderViewHolder.llAtteTentativedNonVol = calHeader.FindViewById<LinearLayout>(Resource.Id.llAtteTentativedNonVol);
                calendarHeaderViewHolder.txtTentativeCountNonVol = calHeader.FindViewById<TextView>(Resource.Id.txtTentativeCountNonVol);
                calendarHeaderViewHolder.llAtteAcceptedNonVol = calHeader.FindViewById<LinearLayout>(Resource.Id.llAtteAcceptedNonVol);
                calendarHeaderViewHolder.txtAcceptCountNonVol = calHeader.FindViewById<TextView>(Resource.Id.txtAcceptCountNonVol);
                // This lookup uses the activity's FindViewById rather than calHeader's, so it
                // searches the activity's content view and not the inflated header.
                calendarHeaderViewHolder.settingweight = FindViewById<RadioGroup>(Resource.Id.radio_settingweight);
                calendarHeaderViewHolder.lleventdetails = calHeader.FindViewById<LinearLayout>(Resource.Id.lleventdetails);
                calendarHeaderViewHolder.llhealthchecksubmit = calHeader.FindViewById<LinearLayout>(Resource.Id.llhealthchecksubmit);
                calendarHeaderViewHolder.calEntyView = calHeader.FindViewById<View>(Resource.Id.calEntyView);
                calendarHeaderViewHolder.txtMonths = calHeader.FindViewById<TextView>(Resource.Id.txtMonths);
                calendarHeaderViewHolder.txtDates = calHeader.FindViewById<TextView>(Resource.Id.txtDates);
                calendarHeaderViewHolder.txtDays = calHeader.FindViewById<TextView>(Resource.Id.txtDays);
                calendarHeaderViewHolder.txtCalTime = calHeader.FindViewById<TextView>(Resource.Id.txtCalTime);
                calendarHeaderViewHolder.rltComments = calHeader.FindViewById<RelativeLayout>(Resource.Id.rltComments);
                // The comments block, recent-accepted list and down arrow start hidden, and other
                // code must make them visible when it has content for them.
                calendarHeaderViewHolder.rltComments.Visibility = ViewStates.Gone;
                calendarHeaderViewHolder.linerMainRecentAccepated = calHeader.FindViewById<LinearLayout>(Resource.Id.linerMainRecentAccepated);
                calendarHeaderViewHolder.linerMainRecentAccepated.Visibility = ViewStates.Gone;
                calendarHeaderViewHolder.headerdetailview = calHeader.FindViewById<View>(Resource.Id.headerdetailview);
                calendarHeaderViewHolder.imgDownArrow = calHeader.FindViewById<ImageView>(Resource.Id.imgDownArrow);
                calendarHeaderViewHolder.imgDownArrow.Visibility = ViewStates.Gone;
                calendarHeaderViewHolder.imgProfile = calHeader.FindViewById<ImageView>(Resource.Id.imgProfile);
                calendarHeaderViewHolder.txtProfileName = calHeader.FindViewById<TextView>(Resource.Id.txtProfileName);
                calendarHeaderViewHolder.txtProfileDisc = calHeader.FindViewById<TextView>(Resource.Id.txtProfileDisc);
                calendarHeaderViewHolder.txtprofileTime = calHeader.FindViewById<TextView>(Resource.Id.txtprofileTime);
                calendarHeaderViewHolder.txtdiscriptionMain = calHeader.FindViewById<TextView>(Resource.Id.txtdiscriptionMain);
                calendarHeaderViewHolder.txtimported = calHeader.FindViewById<TextView>(Resource.Id.txtimported);
                //Typeface for header
                calendarHeaderViewHolder.txtPTCheader1.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);
                calendarHeaderViewHolder.txtPTCheader2.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);
                calendarHeaderViewHolder.txtheader.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);
                calendarHeaderViewHolder.txtAttendeesNonVol.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);
                calendarHeaderViewHolder.txtName.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);
                calendarHeaderViewHolder.txtdiscription.SetTypeface(FontFactory.GetFontGothamRG(this), TypefaceStyle.Normal);
                calendarHeaderViewHolder.txtdatetime.SetTypeface(FontFactory.GetFontGothamRG(this), TypefaceStyle.Normal);
                calendarHeaderViewHolder.txteventtype.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);
                calendarHeaderViewHolder.txtcalender.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);
                calendarHeaderViewHolder.txtdefault.SetTypeface(FontFactory.GetFontGothamRG(this), TypefaceStyle.Normal);
                calendarHeaderViewHolder.txtrepeat.SetTypeface(FontFactory.GetFontGothamRG(this), TypefaceStyle.Normal);
                calendarHeaderViewHolder.txtLocation.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);
                calendarHeaderViewHolder.txtLocationDetails.SetTypeface(FontFactory.GetFontGothamRG(this), TypefaceStyle.Normal);
                calendarHeaderViewHolder.txtheaderrepeat.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);
                calendarHeaderViewHolder.txtheaderendrepeat.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);
                calendarHeaderViewHolder.txtrepeatseperator.SetTypeface(FontFactory.GetFontGothamRG(this), TypefaceStyle.Normal);
                calendarHeaderViewHolder.txtaleartheader.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);
                calendarHeaderViewHolder.txtaleart.SetTypeface(FontFactory.GetFontGothamRG(this), TypefaceStyle.Normal);
                calendarHeaderViewHolder.txtDetailsDiscri.SetTypeface(FontFactory.GetFontGothamRG(this), TypefaceStyle.Normal);
                calendarHeaderViewHolder.txtdetails.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);
                // The three response rows share one handler, which receives the clicked row as its
                // sender. Each call adds handlers to newly inflated views, so calling this method
                // again does not double them on an existing header.
                calendarHeaderViewHolder.llGoing.Click += EventActionClickHandler;
                calendarHeaderViewHolder.llDecline.Click += EventActionClickHandler;
                calendarHeaderViewHolder.llMaybe.Click += EventActionClickHandler;
                // The four radio buttons act as the header's tab bar for time slots, volunteer,
                // going and comments, and each has its own click handler.
                calendarHeaderViewHolder.btnTimeSlots.Click += btnTimeSlots_Click;
                calendarHeaderViewHolder.btnVolunteer.Click += btnVolunteer_Click;
                calendarHeaderViewHolder.btnGoing.Click += btnGoing_Click;
                calendarHeaderViewHolder.btnComments.Click += btnComments_Click;

            }
            catch (Exception ex)
            {
                // The error is logged under the tag "AddHeaderViewk". Because nothing is rethrown,
                // the caller continues even if the holder is incomplete.
                Comman
                    .MintException(
                    nameof(CalendarEventActivity),
                "AddHeaderViewk",
                    ex);
            }
        }
    }
}
