// Stand-in for Android.Content of Mono.Android: contexts, intents and the preference store,
// backed by the device stand-in (Device.Phone). Preferences persist to a file in the device's
// data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Device;
using Newtonsoft.Json.Linq;
using JValue = Newtonsoft.Json.Linq.JValue;

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0,
        WorldReadable = 1,
        WorldWriteable = 2,
        Append = 32768,
    }

    [Flags]
    public enum ActivityFlags
    {
        NoHistory = 1073741824,
        SingleTop = 536870912,
        NewTask = 268435456,
        ClearTop = 67108864,
        ClearTask = 32768,
        ReorderToFront = 131072,
        NoAnimation = 65536,
        BroughtToFront = 4194304,
    }

    public abstract class Context : Java.Lang.Object
    {
        protected Context() { }
        protected Context(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public const string ConnectivityService = "connectivity";
        public const string InputMethodService = "input_method";
        public const string NotificationService = "notification";
        public const string ClipboardService = "clipboard";
        public const string AudioService = "audio";
        public const string LayoutInflaterService = "layout_inflater";

        public virtual string PackageName => Phone.Current.PackageName;
        public virtual Resources Resources => Phone.Current.Resources;
        public virtual Context ApplicationContext => Phone.Current.Application;

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return Phone.Current.Preferences(name);
        }

        public virtual void StartActivity(Intent intent)
        {
            Phone.Current.StartActivity(intent, this as Activity, -1);
        }

        public virtual void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        public virtual object GetSystemService(string name)
        {
            return Phone.Current.SystemService(name);
        }

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }

        public string GetString(int resId, params Java.Lang.Object[] formatArgs)
        {
            return Resources.GetString(resId, formatArgs);
        }

        public virtual Android.Content.PM.PackageManager PackageManager => new Android.Content.PM.PackageManager();
        public virtual ContentResolver ContentResolver => new ContentResolver();
        public Java.IO.File FilesDir => new Java.IO.File(Phone.Current.FilesDir);
        public Java.IO.File CacheDir => new Java.IO.File(Phone.Current.CacheDir);
        public virtual AssetManager Assets => new AssetManager();

        /// <summary>The app's own folder on the shared storage (Android/data/PACKAGE/files), made if missing.</summary>
        public virtual Java.IO.File GetExternalFilesDir(string type)
        {
            var dir = Path.Combine(Phone.Current.ExternalDir, "Android", "data", PackageName, "files", type ?? string.Empty);
            Directory.CreateDirectory(dir);
            return new Java.IO.File(dir);
        }
    }

    public class ContentResolver : Java.Lang.Object
    {
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        public ContextWrapper(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        int GetInt(string key, int defValue);
        long GetLong(string key, long defValue);
        float GetFloat(string key, float defValue);
        bool GetBoolean(string key, bool defValue);
        bool Contains(string key);
        IDictionary<string, object> All { get; }
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutLong(string key, long value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor Remove(string key);
        ISharedPreferencesEditor Clear();
        bool Commit();
        void Apply();
    }

    /// <summary>A preference file: a JSON object in the device's data folder.</summary>
    public class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        readonly string _path;
        readonly object _lock = new object();
        JObject _values;

        public SharedPreferences(string path)
        {
            _path = path;
            _values = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
        }

        T Get<T>(string key, T defValue)
        {
            lock (_lock)
            {
                var token = _values[key];
                return token == null || token.Type == JTokenType.Null ? defValue : token.ToObject<T>();
            }
        }

        public string GetString(string key, string defValue) => Get(key, defValue);
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public long GetLong(string key, long defValue) => Get(key, defValue);
        public float GetFloat(string key, float defValue) => Get(key, defValue);
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        public bool Contains(string key) { lock (_lock) { return _values[key] != null; } }
        public IDictionary<string, object> All { get { lock (_lock) { return _values.Properties().ToDictionary(p => p.Name, p => ((JValue)p.Value).Value); } } }
        public ISharedPreferencesEditor Edit() => new Editor(this);

        class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences _owner;
            readonly List<Action<JObject>> _changes = new List<Action<JObject>>();

            public Editor(SharedPreferences owner) { _owner = owner; }

            ISharedPreferencesEditor Put(string key, JToken value) { lock (_changes) { _changes.Add(v => v[key] = value); } return this; }
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value == null ? JValue.CreateNull() : new JValue(value));
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor Remove(string key) { lock (_changes) { _changes.Add(v => v.Remove(key)); } return this; }
            public ISharedPreferencesEditor Clear() { lock (_changes) { _changes.Add(v => v.RemoveAll()); } return this; }

            public bool Commit()
            {
                lock (_owner._lock)
                {
                    lock (_changes)
                    {
                        _changes.ForEach(c => c(_owner._values));
                        _changes.Clear();
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(_owner._path));
                    File.WriteAllText(_owner._path, _owner._values.ToString());
                }
                return true;
            }

            public void Apply() => Commit();
        }
    }

    public class Intent : Java.Lang.Object, IParcelable
    {
        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { Component = type; }
        public Intent(Intent other)
        {
            Component = other.Component;
            Action = other.Action;
            Data = other.Data;
            Flags = other.Flags;
            Type = other.Type;
            Package = other.Package;
            Categories = other.Categories == null ? null : new HashSet<string>(other.Categories);
            Extras.PutAll(other.Extras);
        }

        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionPick = "android.intent.action.PICK";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionOpenDocument = "android.intent.action.OPEN_DOCUMENT";
        public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ActionMediaMounted = "android.intent.action.MEDIA_MOUNTED";
        public const string CategoryHome = "android.intent.category.HOME";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraInitialIntents = "android.intent.extra.INITIAL_INTENTS";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        /// <summary>The system's app chooser, holding the intent to hand to the app the user picks.</summary>
        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.Extras.Put(ExtraIntent, target);
            chooser.Extras.Put(ExtraTitle, title);
            return chooser;
        }

        public static Intent CreateChooser(Intent target, Java.Lang.ICharSequence title) => CreateChooser(target, title?.ToString());

        public Type Component { get; set; }
        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public ActivityFlags Flags { get; set; }
        public string Type { get; set; }
        public Bundle Extras { get; } = new Bundle();
        public string Package { get; private set; }
        public ICollection<string> Categories { get; private set; }

        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetClass(Context packageContext, Type type) { Component = type; return this; }
        public Intent SetPackage(string packageName) { Package = packageName; return this; }
        public Intent AddCategory(string category) { (Categories ??= new HashSet<string>()).Add(category); return this; }

        public Intent PutExtra(string name, string value) { Extras.Put(name, value); return this; }
        public Intent PutExtra(string name, bool value) { Extras.Put(name, value); return this; }
        public Intent PutExtra(string name, int value) { Extras.Put(name, value); return this; }
        public Intent PutExtra(string name, long value) { Extras.Put(name, value); return this; }
        public Intent PutExtra(string name, double value) { Extras.Put(name, value); return this; }
        public Intent PutExtra(string name, float value) { Extras.Put(name, value); return this; }
        public Intent PutExtra(string name, string[] value) { Extras.Put(name, value); return this; }
        public Intent PutExtra(string name, Bundle value) { Extras.Put(name, value); return this; }
        public Intent PutExtra(string name, IParcelable value) { Extras.Put(name, value); return this; }
        public Intent PutExtra(string name, IParcelable[] value) { Extras.Put(name, value); return this; }
        public Intent PutStringArrayListExtra(string name, IList<string> value) { Extras.Put(name, value == null ? null : new List<string>(value)); return this; }
        public Intent PutParcelableArrayListExtra(string name, IList<IParcelable> value) { Extras.Put(name, value == null ? null : new List<IParcelable>(value)); return this; }
        public Intent PutExtras(Bundle extras) { Extras.PutAll(extras); return this; }

        public bool HasExtra(string name) => Extras.ContainsKey(name);
        public string GetStringExtra(string name) => Extras.GetString(name);
        public bool GetBooleanExtra(string name, bool defaultValue) => Extras.GetBoolean(name, defaultValue);
        public int GetIntExtra(string name, int defaultValue) => Extras.GetInt(name, defaultValue);
        public long GetLongExtra(string name, long defaultValue) => Extras.GetLong(name, defaultValue);
        public double GetDoubleExtra(string name, double defaultValue) => Extras.GetDouble(name, defaultValue);
        public string[] GetStringArrayExtra(string name) => Extras.GetStringArray(name);
        public IList<string> GetStringArrayListExtra(string name) => Extras.Get(name) as IList<string>;
        public Bundle GetBundleExtra(string name) => Extras.GetBundle(name);
    }
}

namespace Android.Content.Res
{
    /// <summary>Strings and colours of the app, read from its resource files by the device.</summary>
    public class Resources : Java.Lang.Object
    {
        public virtual string GetString(int id) => Phone.Current.ResourceTable.String(id);

        public virtual string GetString(int id, params Java.Lang.Object[] formatArgs)
        {
            return Phone.Current.ResourceTable.Format(GetString(id), formatArgs.Select(a => (object)a?.ToString()).ToArray());
        }

        public virtual string[] GetStringArray(int id) => Phone.Current.ResourceTable.StringArray(id);
        public virtual Android.Graphics.Color GetColor(int id) => Phone.Current.ResourceTable.Color(id);
        public virtual Android.Graphics.Color GetColor(int id, Theme theme) => GetColor(id);

        public class Theme : Java.Lang.Object
        {
        }

        public class NotFoundException : System.Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }
}
