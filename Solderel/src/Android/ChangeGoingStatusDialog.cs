/*
 * Offers three answers and, when opened from a CalendarEventActivity, forwards the tapped one to
 * that activity's matching change method after closing itself. The constructor keeps only the
 * activity; its other arguments are not stored.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Changes the user's answer to an event: Going, Maybe or Not going. On the event screen the
    /// answer goes through the screen's own RSVP handling.
    /// </summary>
    public class ChangeGoingStatusDialog : Dialog
    {
        Activity _activity;

        public ChangeGoingStatusDialog(Activity activity, bool isFromFeed, string calendarEntryId, string postId, bool isDemo) : base(activity)
        {
            _activity = activity;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // The feature request must precede SetContentView, which is why it comes before
                // base.OnCreate here.
                Window.RequestFeature(WindowFeatures.NoTitle);
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.dialog_change_going);
                // Each row maps to one RSVPStatus value passed to Answer.
                FindViewById<LinearLayout>(Resource.Id.llChangeToGoing).Click += (s, e) => Answer(CalendarEventActivity.RSVPStatus.Going);
                FindViewById<LinearLayout>(Resource.Id.llChangeToMaybe).Click += (s, e) => Answer(CalendarEventActivity.RSVPStatus.Maybe);
                FindViewById<LinearLayout>(Resource.Id.llChangeToDecline).Click += (s, e) => Answer(CalendarEventActivity.RSVPStatus.Decline);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        /// <summary>
        /// Dismisses first, so the dialog closes even when its owner is another kind of activity,
        /// where nothing else happens.
        /// </summary>
        void Answer(CalendarEventActivity.RSVPStatus status)
        {
            try
            {
                Dismiss();
                if (_activity is CalendarEventActivity eventActivity)
                {
                    switch (status)
                    {
                        case CalendarEventActivity.RSVPStatus.Going:
                            eventActivity.ChangeEventGoing_Click();
                            break;
                        case CalendarEventActivity.RSVPStatus.Maybe:
                            eventActivity.ChangeMaybe_Click();
                            break;
                        // Decline and any other value end up here.
                        default:
                            eventActivity.ChangeDecline_Click();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "Answer", ex);
            }
        }
    }
}
