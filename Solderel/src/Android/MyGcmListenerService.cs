using Android.App;
using Android.Content;

namespace Solderel.Android
{
    /// <summary>
    /// The app's push message service; it also posts the local notices the app raises itself.
    /// </summary>
    public class MyGcmListenerService : Service
    {
        const int MessageFailedNotificationId = 1001;

        /// <summary>
        /// Tells the user that a chat message could not be sent.
        /// </summary>
        public static void MessagesendFailedNotification(Activity activity, string message, string messageThreadId)
        {
            Context context = activity ?? Application.Context;
            var notification = new Notification.Builder(context, context.GetString(Resource.String.CHANNEL_ID))
                .SetContentTitle(context.GetString(Resource.String.message_not_sent))
                .SetContentText(message)
                .SetAutoCancel(true)
                .Build();
            var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            notificationManager.Notify(MessageFailedNotificationId, notification);
        }
    }
}
