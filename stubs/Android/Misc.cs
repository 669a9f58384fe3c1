// Stand-in for smaller parts of Mono.Android that the app's screens name: permissions, the
// preference manager, external storage, the locale, dates and their formats, telephony and friends,
// and the framework's own resources (android.R: its ids, simple row layouts, colours and strings).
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
        /// <summary>
        /// The context argument is ignored here: the name comes from the device's package name,
        /// whereas Android builds it from the given context's package name.
        /// </summary>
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
        /// <summary>
        /// Always mounted, unlike Android, which reports the storage's real state.
        /// </summary>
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
        /// <summary>
        /// Always the English name, whereas Java gives the country's name in the default locale's
        /// language.
        /// </summary>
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

        /// <summary>
        /// Java's Date.toString also prints the time-zone name between the time and the year; this
        /// stub leaves it out.
        /// </summary>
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
        /// <summary>
        /// The locale is ignored: day names and the AM/PM marker always come out in the invariant
        /// (English) culture.
        /// </summary>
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
                    // An unclosed quote takes the rest of the pattern as text, whereas Java throws
                    // IllegalArgumentException. A doubled quote inside quoted text also ends the
                    // text here, so 'o''clock' gives oclock, not Java's o'clock.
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
                    // Java prints z as a zone name and Z as -0800; all three letters give the .NET
                    // offset form here, such as -08:00.
                    case 'X': sb.Append("zzz"); break;
                    // Punctuation is literal in Java too. But Java throws IllegalArgumentException
                    // on an unquoted letter it does not know, and it formats the letters it does
                    // know that have no case here (D, w, k, K, u, G). This stub prints every such
                    // letter literally.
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
    /// <summary>The framework's own resource ids; its simple list-row layouts are a TextView (with id text1).</summary>
    public static class Resource
    {
        public static class Id
        {
            public const int Background = 16908288;
            public const int Checkbox = 16908289;
            public const int Content = 16908290;
            public const int Empty = 16908292;
            public const int Icon = 16908294;
            public const int List = 16908298;
            public const int Message = 16908299;
            public const int Progress = 16908301;
            public const int Summary = 16908304;
            public const int Tabcontent = 16908305;
            public const int Tabhost = 16908306;
            public const int Tabs = 16908307;
            public const int Text1 = 16908308;
            public const int Text2 = 16908309;
            public const int Title = 16908310;
            public const int Home = 16908332;
            public const int Button1 = 16908313;
            public const int Button2 = 16908314;
            public const int Button3 = 16908315;
        }

        public static class Layout
        {
            public const int ActivityListItem = 17367040;
            public const int SimpleListItem1 = 17367043;
            public const int SimpleListItem2 = 17367044;
            public const int SimpleListItemChecked = 17367045;
            public const int SimpleExpandableListItem1 = 17367046;
            public const int SimpleExpandableListItem2 = 17367047;
            public const int SimpleSpinnerItem = 17367048;
            public const int SimpleSpinnerDropDownItem = 17367049;
            public const int SimpleDropDownItem1Line = 17367050;
            public const int SimpleGalleryItem = 17367051;
            public const int SimpleListItemSingleChoice = 17367055;
            public const int SimpleListItemMultipleChoice = 17367056;
            public const int SelectDialogItem = 17367057;
            public const int SelectDialogSingleChoice = 17367058;
            public const int SelectDialogMultiChoice = 17367059;
            public const int SimpleListItemActivated1 = 17367062;

            /// <summary>A framework row layout as the device builds it; null for the app's own layouts.</summary>
            internal static Android.Views.View Inflate(Android.Content.Context context, int layout)
            {
                switch (layout)
                {
                    case SimpleListItemChecked:
                    case SimpleListItemSingleChoice:
                    case SelectDialogSingleChoice:
                        return new Android.Widget.CheckedTextView(context) { Id = Id.Text1 };
                    case SimpleListItemMultipleChoice:
                    case SelectDialogMultiChoice:
                        return new Android.Widget.CheckedTextView(context) { Id = Id.Text1 };
                    case SimpleListItem2:
                    case SimpleExpandableListItem2:
                    // In Android, simple_list_item_2 is a TwoLineListItem rather than a
                    // LinearLayout, and activity_list_item holds an icon ImageView and text1 with
                    // no text2; this stub builds the same two-text column for all three.
                    case ActivityListItem:
                        var two = new Android.Widget.LinearLayout(context) { Orientation = Android.Widget.Orientation.Vertical };
                        two.AddView(new Android.Widget.TextView(context) { Id = Id.Text1 });
                        two.AddView(new Android.Widget.TextView(context) { Id = Id.Text2 });
                        return two;
                    case SimpleListItem1:
                    case SimpleExpandableListItem1:
                    case SimpleSpinnerItem:
                    case SimpleSpinnerDropDownItem:
                    case SimpleDropDownItem1Line:
                    case SimpleGalleryItem:
                    case SelectDialogItem:
                    case SimpleListItemActivated1:
                        return new Android.Widget.TextView(context) { Id = Id.Text1 };
                    default:
                        return null;
                }
            }
        }

        /// <summary>The framework colours, with the values Android gives them.</summary>
        public static class Color
        {
            public const int DarkerGray = 17170432;
            public const int White = 17170443;
            public const int Black = 17170444;
            public const int Transparent = 17170445;
            public const int BackgroundDark = 17170446;
            public const int BackgroundLight = 17170447;
            public const int HoloBlueLight = 17170450;
            public const int HoloBlueDark = 17170451;
            public const int HoloGreenLight = 17170452;
            public const int HoloGreenDark = 17170453;
            public const int HoloRedLight = 17170454;
            public const int HoloRedDark = 17170455;
            public const int HoloOrangeLight = 17170456;
            public const int HoloOrangeDark = 17170457;
            public const int HoloPurple = 17170458;
            public const int HoloBlueBright = 17170459;

            internal static Android.Graphics.Color? Value(int id)
            {
                switch (id)
                {
                    case DarkerGray: return Android.Graphics.Color.ParseColor("#aaaaaa");
                    case White: return Android.Graphics.Color.ParseColor("#ffffff");
                    case Black: return Android.Graphics.Color.ParseColor("#000000");
                    case Transparent: return Android.Graphics.Color.ParseColor("#00000000");
                    case BackgroundDark: return Android.Graphics.Color.ParseColor("#ff000000");
                    case BackgroundLight: return Android.Graphics.Color.ParseColor("#ffffffff");
                    case HoloBlueLight: return Android.Graphics.Color.ParseColor("#ff33b5e5");
                    case HoloBlueDark: return Android.Graphics.Color.ParseColor("#ff0099cc");
                    case HoloGreenLight: return Android.Graphics.Color.ParseColor("#ff99cc00");
                    case HoloGreenDark: return Android.Graphics.Color.ParseColor("#ff669900");
                    case HoloRedLight: return Android.Graphics.Color.ParseColor("#ffff4444");
                    case HoloRedDark: return Android.Graphics.Color.ParseColor("#ffcc0000");
                    case HoloOrangeLight: return Android.Graphics.Color.ParseColor("#ffffbb33");
                    case HoloOrangeDark: return Android.Graphics.Color.ParseColor("#ffff8800");
                    case HoloPurple: return Android.Graphics.Color.ParseColor("#ffaa66cc");
                    case HoloBlueBright: return Android.Graphics.Color.ParseColor("#ff00ddff");
                    default: return null;
                }
            }
        }

        public static class Drawable
        {
            public const int IcDialogAlert = 17301543;
            public const int IcDialogInfo = 17301659;
            public const int IcMenuCamera = 17301559;
            public const int IcMenuGallery = 17301567;
            public const int ButtonOnoffIndicatorOn = 17301519;
            public const int StatNotifyError = 17301624;
        }

        public static class String
        {
            public const int Cancel = 17039360;
            public const int Copy = 17039361;
            public const int No = 17039369;
            public const int Ok = 17039370;
            public const int Yes = 17039379;
        }

        public static class Style
        {
            public const int ThemeHoloLightDialog = 16973935;
            public const int ThemeDeviceDefaultLightDialog = 16974130;
            public const int ThemeMaterialLightDialog = 16974393;
            public const int ThemeTranslucentNoTitleBar = 16973840;
        }

        public static class Attribute
        {
            public const int SelectableItemBackground = 16843534;
            public const int ActionBarSize = 16843499;
            public const int TextColorPrimary = 16842806;
        }
    }
}

namespace Android.Content.PM
{
    /// <summary>The launcher's app shortcuts; the device keeps the dynamic ones the app adds.</summary>
    public class ShortcutManager : Java.Lang.Object
    {
        public System.Collections.Generic.List<string> DynamicShortcutIds { get; } = new System.Collections.Generic.List<string>();
        public void RemoveAllDynamicShortcuts() => DynamicShortcutIds.Clear();
    }
}
