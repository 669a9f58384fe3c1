// Stand-in for Android.OS, Android.Net, Android.Graphics, Android.Content.PM and Java.IO of
// Mono.Android: bundles, the main looper (the device's UI loop), build facts, URIs, colours, files,
// and the package manager (the app's own package and the other apps on the device).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Device;

namespace Android.OS
{
    /// <summary>An object that Android can flatten into a parcel to hand to another component or app.</summary>
    public interface IParcelable : Android.Runtime.IJavaObject, IDisposable
    {
    }

    public class Bundle : Java.Lang.Object, IParcelable
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public ICollection<string> KeySet() => _values.Keys;
        public bool ContainsKey(string key) => _values.ContainsKey(key);
        public object Get(string key) => _values.TryGetValue(key, out var v) ? v : null;
        public void Put(string key, object value) => _values[key] = value;
        public void PutAll(Bundle other) { foreach (var kv in other._values) _values[kv.Key] = kv.Value; }
        public void Remove(string key) => _values.Remove(key);
        public bool IsEmpty => _values.Count == 0;

        T Read<T>(string key, T defaultValue)
        {
            if (!_values.TryGetValue(key, out var v) || v == null)
            {
                return defaultValue;
            }
            if (v is T t)
            {
                return t;
            }
            // Android's Bundle returns the default when the stored value has another type, but
            // this stub converts the value's text instead, so a stored "5" reads as 5 and a stored
            // "abc" throws FormatException.
            return (T)Convert.ChangeType(v.ToString(), typeof(T), CultureInfo.InvariantCulture);
        }

        public void PutString(string key, string value) => Put(key, value);
        public void PutInt(string key, int value) => Put(key, value);
        public void PutLong(string key, long value) => Put(key, value);
        public void PutBoolean(string key, bool value) => Put(key, value);
        public void PutDouble(string key, double value) => Put(key, value);
        public void PutStringArray(string key, string[] value) => Put(key, value);
        public void PutBundle(string key, Bundle value) => Put(key, value);
        /// <summary>
        /// Any stored value comes back as its ToString text, whereas Android gives null for a value
        /// that is not a string.
        /// </summary>
        public string GetString(string key) => Get(key)?.ToString();
        public string GetString(string key, string defaultValue) => Get(key)?.ToString() ?? defaultValue;
        public int GetInt(string key) => Read(key, 0);
        public int GetInt(string key, int defaultValue) => Read(key, defaultValue);
        public long GetLong(string key, long defaultValue = 0) => Read(key, defaultValue);
        public bool GetBoolean(string key) => Read(key, false);
        public bool GetBoolean(string key, bool defaultValue) => Read(key, defaultValue);
        public double GetDouble(string key, double defaultValue = 0) => Read(key, defaultValue);
        public string[] GetStringArray(string key) => Get(key) as string[];
        public Bundle GetBundle(string key) => Get(key) as Bundle;
    }

    public class Looper : Java.Lang.Object
    {
        public static Looper MainLooper { get; } = new Looper();
        public static Looper MyLooper() => Phone.Current != null && Phone.Current.Loop.IsUiThread ? MainLooper : null;
    }

    /// <summary>Posts work to the device's UI loop.</summary>
    public class Handler : Java.Lang.Object
    {
        public Handler() { }
        /// <summary>
        /// The looper is ignored: posts always go to the device's UI loop.
        /// </summary>
        public Handler(Looper looper) { }

        public bool Post(Action action)
        {
            Phone.Current.Loop.Post(action);
            return true;
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Phone.Current.Loop.PostDelayed(action, delayMillis);
            return true;
        }

        /// <summary>
        /// Empty: pending posts still run, whereas Android removes them.
        /// </summary>
        public void RemoveCallbacksAndMessages(Java.Lang.Object token)
        {
        }

        /// <summary>Posted work is not taken back: it runs, as the device's loop has no way to remove one post.</summary>
        public void RemoveCallbacks(Action action)
        {
        }
    }

    public enum BuildVersionCodes
    {
        Lollipop = 21,
        M = 23,
        N = 24,
        O = 26,
        P = 28,
        Q = 29,
        R = 30,
        S = 31,
        Tiramisu = 33,
    }

    public static class Build
    {
        /// <summary>
        /// These and the version values below are fixed, not the running device's own values as
        /// Android reports them.
        /// </summary>
        public static string Manufacturer => "Device";
        public static string Brand => "Device";
        public static string Model => "Stand-in";
        public static string User => "android-build";

        public static class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
            public static string Release => "13";
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        readonly string _value;
        Uri(string value) { _value = value; }
        public static Uri Parse(string value) => new Uri(value);
        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);
        public string Path => System.Uri.TryCreate(_value, UriKind.Absolute, out var u) ? u.AbsolutePath : _value;
        public string Scheme => System.Uri.TryCreate(_value, UriKind.Absolute, out var u) ? u.Scheme : null;
        public override string ToString() => _value;
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        readonly int _argb;
        public Color(int argb) { _argb = argb; }
        public Color(int r, int g, int b) : this(255, r, g, b) { }
        public Color(int a, int r, int g, int b) { _argb = (a << 24) | (r << 16) | (g << 8) | b; }
        public byte A => (byte)(_argb >> 24);
        public byte R => (byte)(_argb >> 16);
        public byte G => (byte)(_argb >> 8);
        public byte B => (byte)_argb;
        public int ToArgb() => _argb;
        public static Color Transparent => new Color(0);
        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Red => new Color(unchecked((int)0xFFFF0000));
        public static Color Gray => new Color(unchecked((int)0xFF888888));
        public static Color Argb(int alpha, int red, int green, int blue) => new Color(alpha, red, green, blue);
        public static Color Rgb(int red, int green, int blue) => new Color(red, green, blue);
        public static int GetAlphaComponent(int color) => (color >> 24) & 0xFF;
        public static int GetRedComponent(int color) => (color >> 16) & 0xFF;
        public static int GetGreenComponent(int color) => (color >> 8) & 0xFF;
        public static int GetBlueComponent(int color) => color & 0xFF;
        public static Color DarkGray => new Color(unchecked((int)0xFF444444));
        public static Color LightGray => new Color(unchecked((int)0xFFCCCCCC));
        public static Color Green => new Color(unchecked((int)0xFF00FF00));
        public static Color Blue => new Color(unchecked((int)0xFF0000FF));
        public static Color Yellow => new Color(unchecked((int)0xFFFFFF00));
        public static Color ParseColor(string color)
        {
            // Android needs a leading # and also accepts colour names such as red. This stub takes
            // hex with or without # and with any digit count, and treats exactly six digits as
            // opaque. A name throws FormatException rather than IllegalArgumentException.
            var hex = color.TrimStart('#');
            var value = Convert.ToUInt32(hex, 16);
            return new Color(unchecked((int)(hex.Length == 6 ? 0xFF000000 | value : value)));
        }
        public static implicit operator int(Color c) => c._argb;
        public override string ToString() => "#" + ((uint)_argb).ToString("X8");
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path) { AbsolutePath = path; }
        public File(File dir, string name) : this(System.IO.Path.Combine(dir.AbsolutePath, name)) { }
        public File(string dir, string name) : this(System.IO.Path.Combine(dir, name)) { }
        public string AbsolutePath { get; }
        public string Path => AbsolutePath;
        public string Name => System.IO.Path.GetFileName(AbsolutePath);
        public bool Exists() => System.IO.File.Exists(AbsolutePath) || System.IO.Directory.Exists(AbsolutePath);
        /// <summary>
        /// Always true, even when the folder was already there, whereas Java then returns false.
        /// </summary>
        public bool Mkdirs() { System.IO.Directory.CreateDirectory(AbsolutePath); return true; }

        /// <summary>Makes this one folder: false if it is there already or its parent is missing.</summary>
        public bool Mkdir()
        {
            if (Exists() || !System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(AbsolutePath)))
            {
                return false;
            }
            System.IO.Directory.CreateDirectory(AbsolutePath);
            return true;
        }

        /// <summary>Permissions are not kept: the file only has to be there.</summary>
        public bool SetReadable(bool readable, bool ownerOnly) => Exists();
        public bool SetReadable(bool readable) => Exists();
        /// <summary>
        /// Only files are deleted; Java also deletes an empty directory, which gives false here.
        /// </summary>
        public bool Delete() { if (System.IO.File.Exists(AbsolutePath)) { System.IO.File.Delete(AbsolutePath); return true; } return false; }
        public long Length() => System.IO.File.Exists(AbsolutePath) ? new System.IO.FileInfo(AbsolutePath).Length : 0;
        public override string ToString() => AbsolutePath;
    }
}

namespace Android.Net
{
    /// <summary>Reports the device's network state, which the device stand-in can switch off.</summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        public bool Connected { get; set; } = true;
        public NetworkInfo ActiveNetworkInfo => Connected ? new NetworkInfo() : null;
    }

    public class NetworkInfo : Java.Lang.Object
    {
        /// <summary>
        /// Always true, unlike Android, which reports the network's real connection.
        /// </summary>
        public bool IsConnected => true;
    }
}

namespace Android.Content.PM
{
    public enum PackageInfoFlags
    {
        Activities = 1,
        MetaData = 128,
        MatchDefaultOnly = 65536,
    }

    public class PackageItemInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string Name { get; set; }
    }

    public class ApplicationInfo : PackageItemInfo
    {
        public bool Enabled { get; set; }
    }

    public class ComponentInfo : PackageItemInfo
    {
        public ApplicationInfo ApplicationInfo { get; set; }
        public bool Enabled { get; set; }
        public bool Exported { get; set; }
    }

    public class ActivityInfo : ComponentInfo
    {
    }

    public class ResolveInfo : Java.Lang.Object
    {
        public ActivityInfo ActivityInfo { get; set; }
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public int VersionCode { get; set; }
        public string VersionName { get; set; }
    }

    /// <summary>Answers for the app's own package from its manifest.</summary>
    public class PackageManager : Java.Lang.Object
    {
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            var phone = Phone.Current;
            if (packageName != phone.PackageName)
            {
                throw new NameNotFoundException(packageName);
            }
            XNamespace android = "http://schemas.android.com/apk/res/android";
            return new PackageInfo
            {
                PackageName = packageName,
                VersionCode = (int?)phone.Manifest?.Attribute(android + "versionCode") ?? 1,
                VersionName = (string)phone.Manifest?.Attribute(android + "versionName") ?? "1.0",
            };
        }

        public ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != Phone.Current.PackageName)
            {
                throw new NameNotFoundException(packageName);
            }
            return new ApplicationInfo { PackageName = packageName, Name = Phone.Current.Application?.GetType().FullName, Enabled = true };
        }

        /// <summary>The other apps on the device that take the intent's action (only the given package's, if it names one).</summary>
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
        {
            return Phone.Current.OtherApps
                .Where(app => app.Action == intent.Action && (intent.Package == null || intent.Package == app.Package))
                .Select(app => new ResolveInfo
                {
                    ActivityInfo = new ActivityInfo
                    {
                        PackageName = app.Package,
                        Name = app.Activity,
                        Enabled = true,
                        Exported = true,
                        ApplicationInfo = new ApplicationInfo { PackageName = app.Package, Enabled = true },
                    },
                })
                .ToList();
        }

        public class NameNotFoundException : System.Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }
}
