// Stand-ins for services the app starts but that can't be had here: Google Places, Firebase
// messaging and analytics, Play services' availability, and the ZXing.Net.Mobile scanner's
// set-up. They keep the state the app sets (analytics events are kept, not sent).
using Android.App;
using Android.Content;

namespace Google.Places
{
    public static class PlacesApi
    {
        public static bool IsInitialized { get; private set; }

        public static void Initialize(Context context, string apiKey) => IsInitialized = true;
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessaging : Java.Lang.Object
    {
        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        public bool AutoInitEnabled { get; set; }
    }
}

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner : Java.Lang.Object
    {
        public static Application Application { get; private set; }

        public static void Initialize(Application application) => Application = application;
    }
}

namespace Android.Gms.Extensions
{
    /// <summary>Stand-in for the Play services task extensions that the code-entry screen imports.</summary>
    public static class TasksExtensions
    {
    }
}

namespace Com.Squareup.Timessquare
{
    /// <summary>Stand-in for the TimesSquare calendar picker binding that the feed adapter imports.</summary>
    public class CalendarPickerView : Android.Widget.FrameLayout
    {
        public CalendarPickerView(Context context) : base(context) { }
    }
}

namespace Firebase.Analytics
{
    /// <summary>Analytics: events are kept on the device (nothing is sent), so a test can see what was logged.</summary>
    public class FirebaseAnalytics : Java.Lang.Object
    {
        static FirebaseAnalytics _instance;

        public static FirebaseAnalytics GetInstance(Context context) => _instance ??= new FirebaseAnalytics();

        public System.Collections.Generic.List<(string Name, Android.OS.Bundle Parameters)> Events { get; } = new System.Collections.Generic.List<(string, Android.OS.Bundle)>();
        public System.Collections.Generic.Dictionary<string, string> UserProperties { get; } = new System.Collections.Generic.Dictionary<string, string>();
        public string UserId { get; private set; }
        public bool CollectionEnabled { get; private set; } = true;

        public void LogEvent(string name, Android.OS.Bundle parameters)
        {
            if (CollectionEnabled)
            {
                Events.Add((name, parameters));
            }
        }

        public void SetUserId(string id) => UserId = id;
        public void SetUserProperty(string name, string value) => UserProperties[name] = value;
        public void SetAnalyticsCollectionEnabled(bool enabled) => CollectionEnabled = enabled;
        public void SetCurrentScreen(Activity activity, string screenName, string screenClassOverride) { }

        public static class Event
        {
            public const string Login = "login";
            public const string SignUp = "sign_up";
            public const string SelectContent = "select_content";
            public const string Share = "share";
            public const string ScreenView = "screen_view";
        }

        public static class Param
        {
            public const string ItemId = "item_id";
            public const string ItemName = "item_name";
            public const string ContentType = "content_type";
            public const string Method = "method";
            public const string ScreenName = "screen_name";
        }
    }
}

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
    }

    /// <summary>Play services are on the device.</summary>
    public class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();
        public int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;
        public bool IsUserResolvableError(int errorCode) => false;
    }
}
