/*
 * A two-button dialog that asks the server to send a reminder for one calendar entry. Cancel only
 * closes it. Send checks the network, closes the dialog, waits for the server's status and shows a
 * success or failure toast on the hosting activity.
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
    /// The organizer confirms sending a reminder about the event to its invitees.
    /// </summary>
    public class SendReminderOptionDialog : Dialog
    {
        Activity _activity;
        string _calendarEntryId;

        public SendReminderOptionDialog(Activity activity, string calendarEntryId) : base(activity)
        {
            _activity = activity;
            _calendarEntryId = calendarEntryId;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // The no-title feature is requested before the base call and the layout, because
                // Android requires it before any content exists.
                Window.RequestFeature(WindowFeatures.NoTitle);
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.dialog_send_reminder);
                FindViewById<Button>(Resource.Id.btnSendReminderCancel).Click += (s, e) => Dismiss();
                FindViewById<Button>(Resource.Id.btnSendReminder).Click += SendReminder_Click;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        async void SendReminder_Click(object sender, EventArgs e)
        {
            try
            {
                if (!Comman.IsNetworkAvailable)
                {
                    // When offline, the dialog stays open so the user can try again.
                    Util.CustomToastShort(_activity, _activity.Resources.GetString(Resource.String.Networkerror));
                    return;
                }
                // The dialog closes before the await, which is why the result toast goes through
                // the activity rather than the dialog.
                Dismiss();
                var status = await APIClient.Instance.SendCalendarEntryFeedReminderAsync(_calendarEntryId, Comman.RenameTimeZone(""), Util.IsDemo);
                // Only a status equal to JsonConstant.SUCCESS, ignoring case, counts as sent. Any
                // other value, including null, shows the failure text.
                Util.CustomToastShort(_activity, JsonConstant.SUCCESS.Equals(status, StringComparison.OrdinalIgnoreCase) ? "Reminder sent!" : "Failed to send the reminder, please re-try again");
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "SendReminder_Click", ex);
            }
        }
    }
}
