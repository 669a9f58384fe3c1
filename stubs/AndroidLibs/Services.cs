// Stand-ins for services the app starts but that can't be had here: Google Places, Firebase
// messaging, and the ZXing.Net.Mobile scanner's set-up. They keep the state the app sets.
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
