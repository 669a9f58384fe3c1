/*
 * Sets up process-wide services once at startup and then tracks which activity is in front.
 * OnCreate initializes the current-activity plugin, registers this object for activity lifecycle
 * callbacks, configures the image loader, creates the notification channel, initializes the Places
 * API and enables Firebase auto-init. The callbacks then keep the plugin's current activity and
 * the shared Comman fields up to date. A count of started activities sets AppInBackground when it
 * drops to zero, and resuming any activity clears it.
 */
using System;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.OS;
using UniversalImageLoader.Core;
using Android.Widget;
using UniversalImageLoader.Core.Assist;
using UniversalImageLoader.Cache.Disc.Naming;
using Google.Places;
using Solderel.Core;
using Firebase.Messaging;


namespace Solderel.Android
{
    // You can specify additional application information in this attribute
    [Application]
    public class UILApplication : Application, Application.IActivityLifecycleCallbacks
    {
        /// <summary>
        /// Xamarin.Android uses this JNI-handle constructor when it builds the managed peer of the
        /// Java application object.
        /// </summary>
        protected UILApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();

            Plugin.CurrentActivity.CrossCurrentActivity.Current.Init(this);
            // From here on, the callback methods below run for every activity in the process.
            this.RegisterActivityLifecycleCallbacks(this);

            // The disk cache holds 50 MB (52,428,800 bytes) in at most 100 files. Five threads run
            // at two below normal priority, the newest requests are served first, and only one
            // size of each image stays in memory.
            var config = new ImageLoaderConfiguration.Builder(ApplicationContext)
                    .ThreadPriority(Java.Lang.Thread.NormPriority - 2)
                    .ThreadPoolSize(5)
                    .DenyCacheImageMultipleSizesInMemory()
                    .DiskCacheSize(50 * 1024 * 1024)
                    .DiskCacheFileCount(100)
                    .TasksProcessingOrder(QueueProcessingType.Lifo)
                    .DiskCacheFileNameGenerator(new HashCodeFileNameGenerator())
                    .WriteDebugLogs().Build();

            ImageLoader.Instance.Init(config);
            ImageLoader.Instance.HandleSlowNetwork(true);

            CreateNotificationChannel();

            // This guard means Initialize runs at most once per process.
            if (!PlacesApi.IsInitialized)
            {
                PlacesApi.Initialize(ApplicationContext, "YOUR_PLACES_API_KEY");
            }
            FirebaseMessaging.Instance.AutoInitEnabled = true;

        }
       
        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivityDestroyed(Activity activity)
        {
        }

        public void OnActivityPaused(Activity activity)
        {
            // Stores the most recently paused activity in the shared Comman.BgActivity field.
            Comman.BgActivity = activity;
        }

        public void OnActivitySaveInstanceState(Activity activity, Bundle outState)
        {
        }

        /// <summary>
        /// Counts activities that are started but not yet stopped. Moving from A to B starts B (2)
        /// before A stops (1), so the count does not reach zero during the switch.
        /// </summary>
        private int startedActivities;

        public void OnActivityStarted(Activity activity)
        {
            startedActivities++;
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;

        }

        public void OnActivityStopped(Activity activity)
        {
            startedActivities--;
            // Using <= means the flag is still set if the count ever falls below zero.
            if (startedActivities <= 0)
            {
                Comman.AppInBackground = true;
            }
        }

        public void OnActivityResumed(Activity activity)
        {
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
            // Clears the background flag that OnActivityStopped sets.
            Comman.AppInBackground = false;
        }

        public override void OnTerminate()
        {
            base.OnTerminate();
            // Undoes the registration made in OnCreate.
            this.UnregisterActivityLifecycleCallbacks(this); 
        }

        /**
        Create a channel for the IntentService incase app is closed
        so we can receive messages.
        */
        private void CreateNotificationChannel()
        {
            try {
                // Notification channels exist only from Android 8.0 (API 26), so older versions
                // return early.
                if (Build.VERSION.SdkInt < BuildVersionCodes.O)
                {
                    return;
                }
            
                var channelId = Resources.GetString(Resource.String.CHANNEL_ID);
                var channelName = Resources.GetString(Resource.String.CHANNEL_NAME);
                var channelDescription = Resources.GetString(Resource.String.CHANNEL_DESCRIPTION);
                var channel = new NotificationChannel(channelId, channelName, NotificationImportance.Max)
                {
                    Description = channelDescription
                };

                channel.SetShowBadge(true);

                // Public visibility shows the full notification content on the lock screen.
                channel.LockscreenVisibility = NotificationVisibility.Public;

                var notificationManager = (NotificationManager)GetSystemService(NotificationService);
                notificationManager.CreateNotificationChannel(channel);
            }  catch(Exception ex){
                // Any failure is reported with the class and method name, and app startup
                // continues.
                Comman.MintException(Class.SimpleName, "CreateNotificationChannel", ex);
            }
        }
    }
}
