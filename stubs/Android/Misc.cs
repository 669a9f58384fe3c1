// Stand-in for smaller parts of Mono.Android that the app's screens name: permissions, the
// preference manager, external storage, the locale, dates and their formats, telephony and friends.
using System;
using Android.Content;
using Device;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string Camera = "android.permission.CAMERA";
            public const string RecordAudio = "android.permission.RECORD_AUDIO";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
            public const string ReadContacts = "android.permission.READ_CONTACTS";
            public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
            public const string ReadMediaImages = "android.permission.READ_MEDIA_IMAGES";
            public const string ReadMediaVideo = "android.permission.READ_MEDIA_VIDEO";
            public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string ReadMediaAudio = "android.permission.READ_MEDIA_AUDIO";
            public const string CaptureAudioOutput = "android.permission.CAPTURE_AUDIO_OUTPUT";
            public const string CaptureVideoOutput = "android.permission.CAPTURE_VIDEO_OUTPUT";
            public const string CaptureSecureVideoOutput = "android.permission.CAPTURE_SECURE_VIDEO_OUTPUT";
        }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Granted = 0,
        Denied = -1,
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context) => Phone.Current.Preferences(Phone.Current.PackageName + "_preferences");
    }
}

namespace Android.OS
{
    public static class Environment
    {
        public const string DirectoryPictures = "Pictures";
        public const string DirectoryDownloads = "Download";
        public const string MediaMounted = "mounted";
        public static string ExternalStorageState => MediaMounted;
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Phone.Current.ExternalDir);
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(System.IO.Path.Combine(Phone.Current.ExternalDir, type));
    }
}

namespace Java.Util
{
    public class Locale : Java.Lang.Object
    {
        public static Locale Default { get; } = new Locale();
        public string DisplayCountry => System.Globalization.RegionInfo.CurrentRegion.EnglishName;
        public string Country => System.Globalization.RegionInfo.CurrentRegion.TwoLetterISORegionName;
        public string Language => System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
    }

    /// <summary>A moment in time, in milliseconds since 1970 (UTC).</summary>
    public class Date : Java.Lang.Object
    {
        public Date() : this(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()) { }
        public Date(long date) { Time = date; }

        public long Time { get; set; }

        internal DateTime Local => DateTimeOffset.FromUnixTimeMilliseconds(Time).LocalDateTime;

        public override string ToString() => Local.ToString("ddd MMM dd HH:mm:ss yyyy", System.Globalization.CultureInfo.InvariantCulture);
    }
}

namespace Java.Text
{
    public abstract class DateFormat : Java.Lang.Object
    {
        public abstract string Format(Java.Util.Date date);
    }

    /// <summary>Formats a date in the device's time zone with a Java pattern (yyyy, MM, dd, HH, mm, ss, SSS, a, E, 'text').</summary>
    public class SimpleDateFormat : DateFormat
    {
        readonly string _format;

        public SimpleDateFormat(string pattern) { _format = ToDotNet(pattern); }
        public SimpleDateFormat(string pattern, Java.Util.Locale locale) : this(pattern) { }

        public override string Format(Java.Util.Date date) => date.Local.ToString(_format, System.Globalization.CultureInfo.InvariantCulture);

        static string ToDotNet(string pattern)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < pattern.Length;)
            {
                char c = pattern[i];
                if (c == '\'')
                {
                    int end = pattern.IndexOf('\'', i + 1);
                    if (end == i + 1)
                    {
                        sb.Append("\\'");
                        i += 2;
                        continue;
                    }
                    end = end < 0 ? pattern.Length : end;
                    foreach (var literal in pattern.Substring(i + 1, end - i - 1))
                    {
                        sb.Append('\\').Append(literal);
                    }
                    i = end + 1;
                    continue;
                }
                int n = 1;
                while (i + n < pattern.Length && pattern[i + n] == c)
                {
                    n++;
                }
                i += n;
                switch (c)
                {
                    case 'y': sb.Append(n == 2 ? "yy" : "yyyy"); break;
                    case 'M': sb.Append(new string('M', Math.Min(n, 4))); break;
                    case 'd': sb.Append(new string('d', Math.Min(n, 2))); break;
                    case 'H': sb.Append(new string('H', Math.Min(n, 2))); break;
                    case 'h': sb.Append(new string('h', Math.Min(n, 2))); break;
                    case 'm': sb.Append(new string('m', Math.Min(n, 2))); break;
                    case 's': sb.Append(new string('s', Math.Min(n, 2))); break;
                    case 'S': sb.Append(new string('f', Math.Min(n, 7))); break;
                    case 'a': sb.Append("tt"); break;
                    case 'E': sb.Append(n <= 3 ? "ddd" : "dddd"); break;
                    case 'z':
                    case 'Z':
                    case 'X': sb.Append("zzz"); break;
                    default:
                        for (int k = 0; k < n; k++)
                        {
                            sb.Append('\\').Append(c);
                        }
                        break;
                }
            }
            return sb.ToString();
        }
    }
}

namespace Android.Telephony
{
    public class TelephonyManager : Java.Lang.Object
    {
    }
}

namespace Android.Bluetooth
{
    public class BluetoothAdapter : Java.Lang.Object
    {
    }
}

namespace Android.Appwidget
{
    public class AppWidgetManager : Java.Lang.Object
    {
    }
}

namespace Android
{
    /// <summary>The framework's own resource ids.</summary>
    public static class Resource
    {
        public static class Id
        {
            public const int Content = 16908290;
        }
    }
}
