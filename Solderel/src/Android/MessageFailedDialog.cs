/*
 * Shows a dialog that tells the user a chat message was not sent. The failed text is formatted
 * into the message_not_sent_text string, and OK closes the dialog.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Shown on the current screen when a chat message could not be sent.
    /// </summary>
    public class MessageFailedDialog : Dialog
    {
        readonly Activity _activity;
        readonly string _message;
        readonly string _messageThreadId;

        public MessageFailedDialog(Activity activity, string message, string messageThreadId) : base(activity)
        {
            _activity = activity;
            _message = message;
            _messageThreadId = messageThreadId;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.MessageFailedDialog);
                // The message is wrapped as a Java.Lang.String because GetString takes Java
                // objects as format arguments.
                FindViewById<TextView>(Resource.Id.txtMessageFailed).Text = _activity.GetString(Resource.String.message_not_sent_text, new Java.Lang.String(_message));
                FindViewById<Button>(Resource.Id.btnMessageFailedOk).Click += (sender, e) => Dismiss();
            }
            catch (System.Exception ex)
            {
                Comman.MintException("MessageFailedDialog", "OnCreate", ex);
            }
        }
    }
}
