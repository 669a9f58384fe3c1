// Stand-in for parts of Mono.Android that the app's files import: each namespace holds the
// types of it that the app names (members are added as the app calls them).
namespace Android.Locations
{
    public class Geocoder : Java.Lang.Object
    {
    }
}

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
    }
}

namespace Android.Provider
{
    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";

        public static class Images
        {
            public static class Media
            {
                public static Android.Net.Uri ExternalContentUri { get; } = Android.Net.Uri.Parse("content://media/external/images/media");
            }
        }

        public static class Video
        {
            public static class Media
            {
                public static Android.Net.Uri ExternalContentUri { get; } = Android.Net.Uri.Parse("content://media/external/video/media");
            }
        }
    }

    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>The device's Android id is the one the device stand-in keeps for itself.</summary>
            public static string GetString(Android.Content.ContentResolver resolver, string name)
            {
                return name == AndroidId ? Device.Phone.Current.DeviceId : null;
            }
        }
    }
}

namespace Android.Graphics.Pdf
{
    public class PdfDocument : Java.Lang.Object
    {
    }
}

namespace Android.InputMethodServices
{
    public class InputMethodService : Java.Lang.Object
    {
    }
}

namespace Android.Content
{
    public class ClipData : Java.Lang.Object
    {
    }
}

namespace Javax.Crypto
{
    public class Cipher : Java.Lang.Object
    {
    }
}

namespace Javax.Crypto.Spec
{
    public class SecretKeySpec : Java.Lang.Object
    {
    }
}

namespace Xamarin.Android.Net
{
    public class AndroidMessageHandler : System.Net.Http.HttpClientHandler
    {
    }
}

namespace Org.Json
{
    /// <summary>A JSON object as Java's org.json keeps it.</summary>
    public class JSONObject : Java.Lang.Object
    {
        readonly Newtonsoft.Json.Linq.JObject _values = new Newtonsoft.Json.Linq.JObject();

        public JSONObject Put(string name, Java.Lang.Object value)
        {
            _values[name] = value?.ToString();
            return this;
        }

        public override string ToString() => _values.ToString(Newtonsoft.Json.Formatting.None);
    }
}

namespace Android.Locations
{
    public class Location : Java.Lang.Object
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
