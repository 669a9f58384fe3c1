// Stand-in for Android.Content of Mono.Android: contexts, intents, the preference store, the
// content resolver (files behind content:// uris) and resources, backed by the device stand-in
// (Device.Phone). Preferences persist to a file in the device's data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Device;
using Newtonsoft.Json.Linq;
using JValue = Newtonsoft.Json.Linq.JValue;

namespace Android.Content
{
    /// <summary>
    /// Imitates Android.Content on a simulated device: contexts send files, preferences, services
    /// and activity starts to Phone.Current, content uris resolve to local files, and preferences
    /// are JSON files written when an editor commits.
    /// </summary>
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

        /// <summary>
        /// The mode argument is ignored here.
        /// </summary>
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return Phone.Current.Preferences(name);
        }

        public virtual void StartActivity(Intent intent)
        {
            Phone.Current.StartActivity(intent, this as Activity ?? (this as ContextWrapper)?.BaseContext as Activity, -1);
        }

        public virtual void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        public const string WindowService = "window";
        public const string VibratorService = "vibrator";
        public const string LocationService = "location";
        public const string DownloadService = "download";
        public const string TelephonyService = "phone";
        public const string JobSchedulerService = "jobscheduler";
        public const string ActivityService = "activity";
        public const string PowerService = "power";

        public virtual object GetSystemService(string name)
        {
            if (name == LayoutInflaterService)
            {
                return LayoutInflater.From(this);
            }
            return Phone.Current.SystemService(name);
        }

        public object GetSystemService(Java.Lang.Class serviceClass) => Phone.Current.Services.Values.FirstOrDefault(s => serviceClass.IsInstance(s as Java.Lang.Object));

        public virtual Resources.Theme Theme => Resources.NewTheme();
        /// <summary>
        /// Empty body, so the theme never changes, unlike Android.
        /// </summary>
        public virtual void SetTheme(int resid) { }
        public virtual Java.Lang.ClassLoader ClassLoader => new Java.Lang.ClassLoader();

        /// <summary>A custom view's attributes: each of the styleable's attribute ids is looked up by name in the view's layout element.</summary>
        public TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs) => ObtainStyledAttributes(set, attrs, 0, 0);

        public TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes)
        {
            return new TypedArray(index =>
            {
                if (set == null || index < 0 || index >= attrs.Length)
                {
                    return null;
                }
                var name = Phone.Current.ResourceTable.Name("Attribute", attrs[index]) ?? Phone.Current.ResourceTable.Name("Attr", attrs[index]);
                return name == null ? null : set.GetAttributeValue(null, name);
            });
        }

        /// <summary>
        /// Every attribute comes back unset in this stub, where Android resolves it from the
        /// context's theme.
        /// </summary>
        public TypedArray ObtainStyledAttributes(int[] attrs) => new TypedArray(index => null);

        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => Resources.GetDrawable(id);
        public Android.Graphics.Color GetColor(int id) => Resources.GetColor(id);
        public Android.Content.Res.ColorStateList GetColorStateList(int id) => Android.Content.Res.ColorStateList.ValueOf(Resources.GetColor(id));
        public Java.Lang.ICharSequence GetText(int resId) => new Java.Lang.String(GetString(resId));
        public virtual Android.Content.PM.Permission CheckSelfPermission(string permission) => Phone.Current.CheckPermission(permission);
        public virtual Android.Content.PM.Permission CheckCallingOrSelfPermission(string permission) => Phone.Current.CheckPermission(permission);
        /// <summary>
        /// The intent is only recorded in the device's list and no registered receiver's OnReceive
        /// is called, unlike Android, which delivers it to matching receivers.
        /// </summary>
        public virtual void SendBroadcast(Intent intent) => Phone.Current.Broadcasts.Add(intent);
        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter) { Phone.Current.Receivers.Add((receiver, filter)); return null; }
        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => Phone.Current.Receivers.RemoveAll(r => r.receiver == receiver);
        /// <summary>
        /// Starts nothing and always returns null.
        /// </summary>
        public virtual ComponentName StartService(Intent service) => null;
        /// <summary>
        /// Always reports true here, where Android returns false when no such service was running.
        /// </summary>
        public virtual bool StopService(Intent name) => true;
        public virtual void StartActivity(Intent intent, Bundle options) => StartActivity(intent);
        /// <summary>
        /// Gives the external files folder, not a separate cache folder beside it as Android does.
        /// </summary>
        public Java.IO.File ExternalCacheDir => GetExternalFilesDir(null);
        public Java.IO.File GetDir(string name, FileCreationMode mode) { var d = System.IO.Path.Combine(Phone.Current.DataDir, "app_" + name); Directory.CreateDirectory(d); return new Java.IO.File(d); }
        public Java.IO.File GetDatabasePath(string name) => new Java.IO.File(System.IO.Path.Combine(Phone.Current.DataDir, "databases", name));
        public System.IO.Stream OpenFileOutput(string name, FileCreationMode mode) => new FileStream(System.IO.Path.Combine(Phone.Current.FilesDir, name), mode == FileCreationMode.Append ? FileMode.Append : FileMode.Create);
        public System.IO.Stream OpenFileInput(string name) => File.OpenRead(System.IO.Path.Combine(Phone.Current.FilesDir, name));
        public bool DeleteFile(string name) { var p = System.IO.Path.Combine(Phone.Current.FilesDir, name); if (!File.Exists(p)) return false; File.Delete(p); return true; }
        public string[] FileList() => Directory.GetFiles(Phone.Current.FilesDir).Select(System.IO.Path.GetFileName).ToArray();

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

    /// <summary>Opens the files behind content:// uris that the app's file provider and the device's media store hand out.</summary>
    public class ContentResolver : Java.Lang.Object
    {
        /// <summary>The file a content uri names: a file provider's "root" path, or a file the device's apps keep.</summary>
        internal string FileFor(Android.Net.Uri uri)
        {
            var s = uri?.ToString();
            if (s == null || !s.StartsWith("content://"))
            {
                return s != null && s.StartsWith("file://") ? new System.Uri(s).LocalPath : s;
            }
            var rest = s.Substring("content://".Length);
            int slash = rest.IndexOf('/');
            var path = slash < 0 ? string.Empty : rest.Substring(slash + 1);
            if (path.StartsWith("root/"))
            {
                return "/" + string.Join("/", path.Substring(5).Split('/').Select(System.Uri.UnescapeDataString));
            }
            return Phone.Current.ContentFiles.TryGetValue(s, out var file) ? file : null;
        }

        public System.IO.Stream OpenInputStream(Android.Net.Uri uri)
        {
            var file = FileFor(uri);
            if (file == null || !File.Exists(file))
            {
                throw new Java.IO.FileNotFoundException("No content provider: " + uri);
            }
            return File.OpenRead(file);
        }

        public System.IO.Stream OpenOutputStream(Android.Net.Uri uri)
        {
            var file = FileFor(uri) ?? throw new Java.IO.FileNotFoundException("No content provider: " + uri);
            return File.Create(file);
        }

        public string GetType(Android.Net.Uri uri)
        {
            var file = FileFor(uri) ?? uri?.ToString() ?? string.Empty;
            // The type is guessed from the file extension alone, with null for any other
            // extension, where Android asks the content provider.
            switch (System.IO.Path.GetExtension(file).ToLowerInvariant())
            {
                case ".jpg":
                case ".jpeg": return "image/jpeg";
                case ".png": return "image/png";
                case ".gif": return "image/gif";
                case ".mp4": return "video/mp4";
                case ".3gp": return "video/3gpp";
                case ".mp3": return "audio/mpeg";
                case ".m4a": return "audio/mp4";
                case ".wav": return "audio/x-wav";
                case ".pdf": return "application/pdf";
                case ".doc": return "application/msword";
                case ".docx": return "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
                case ".txt": return "text/plain";
                default: return null;
            }
        }

        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            var file = FileFor(uri);
            // Only the projection is used; selection, selectionArgs and sortOrder are ignored.
            return file == null ? null : new Android.Database.FileCursor(file, projection);
        }

        public void TakePersistableUriPermission(Android.Net.Uri uri, ActivityFlags modeFlags) { }
        /// <summary>
        /// Empty body, so no observer is notified, unlike Android.
        /// </summary>
        public void NotifyChange(Android.Net.Uri uri, Android.Database.ContentObserver observer) { }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class IntentFilter : Java.Lang.Object
    {
        readonly List<string> _actions = new List<string>();
        public IntentFilter() { }
        public IntentFilter(string action) { _actions.Add(action); }
        public void AddAction(string action) => _actions.Add(action);
        public bool HasAction(string action) => _actions.Contains(action);
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper(Context @base) { BaseContext = @base; }
        public ContextWrapper() { }
        public Context BaseContext { get; private set; }
        protected virtual void AttachBaseContext(Context @base) => BaseContext = @base;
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
            Reload();
        }

        /// <summary>Reads the file again, dropping what is only in memory (as a restarted app would).</summary>
        public void Reload()
        {
            lock (_lock)
            {
                _values = File.Exists(_path) ? JObject.Parse(File.ReadAllText(_path)) : new JObject();
            }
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
            /// <summary>
            /// A null string is stored as a JSON null, so Contains stays true and All lists the key
            /// with a null value; Android treats putting null as removing the key.
            /// </summary>
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value == null ? JValue.CreateNull() : new JValue(value));
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutLong(string key, long value) => Put(key, value);
            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor Remove(string key) { lock (_changes) { _changes.Add(v => v.Remove(key)); } return this; }
            /// <summary>
            /// Changes run in call order, so a Put made before Clear is wiped; Android applies
            /// Clear first, whatever the order of calls.
            /// </summary>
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
                // Always true; a failed write throws instead of giving false as Android does.
                return true;
            }

            /// <summary>
            /// Writes to disk at once on the calling thread, where Android's Apply writes in the
            /// background.
            /// </summary>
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
        /// <summary>A list put as a list; a text given on the device's start command ("a,b") is split at commas.</summary>
        public IList<string> GetStringArrayListExtra(string name) => Extras.Get(name) as IList<string> ?? (Extras.Get(name) is string text ? new List<string>(text.Split(',')) : null);
        public Bundle GetBundleExtra(string name) => Extras.GetBundle(name);
    }
}

namespace Android.Content.Res
{
    /// <summary>Strings and colours of the app, read from its resource files by the device.</summary>
    public class Configuration : Java.Lang.Object
    {
        public Android.Content.Res.Orientation Orientation { get; set; } = Android.Content.Res.Orientation.Portrait;
        public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Default;
        public float FontScale { get; set; } = 1;
        public int ScreenWidthDp { get; set; } = 392;
        public int ScreenHeightDp { get; set; } = 829;
        public int DensityDpi { get; set; } = 440;
        public UiMode UiMode { get; set; } = UiMode.TypeNormal | UiMode.NightNo;
    }

    public enum Orientation
    {
        Undefined = 0,
        Portrait = 1,
        Landscape = 2,
    }

    [Flags]
    public enum UiMode
    {
        TypeNormal = 1,
        NightNo = 16,
        NightYes = 32,
        NightMask = 48,
    }

    public class Resources : Java.Lang.Object
    {
        public virtual string GetString(int id) => FrameworkString(id) ?? Phone.Current.ResourceTable.String(id);

        static string FrameworkString(int id)
        {
            switch (id)
            {
                case global::Android.Resource.String.Ok: return "OK";
                case global::Android.Resource.String.Cancel: return "Cancel";
                case global::Android.Resource.String.Yes: return "Yes";
                case global::Android.Resource.String.No: return "No";
                case global::Android.Resource.String.Copy: return "Copy";
                default: return null;
            }
        }

        public virtual string GetString(int id, params Java.Lang.Object[] formatArgs)
        {
            return Phone.Current.ResourceTable.Format(GetString(id), formatArgs.Select(a => (object)a?.ToString()).ToArray());
        }

        public virtual string[] GetStringArray(int id) => Phone.Current.ResourceTable.StringArray(id);
        public virtual Android.Util.DisplayMetrics DisplayMetrics => new Android.Util.DisplayMetrics();
        /// <summary>
        /// A new object with fixed default values on each read, so values set on it are not kept;
        /// Android returns the current configuration.
        /// </summary>
        public virtual Configuration Configuration => new Configuration();
        /// <summary>
        /// Any nonzero id gives an empty BitmapDrawable rather than the resource's image.
        /// </summary>
        public virtual Android.Graphics.Drawables.Drawable GetDrawable(int id) => id == 0 ? throw new NotFoundException("Resource ID #0x0") : new Android.Graphics.Drawables.BitmapDrawable();
        public virtual Android.Graphics.Drawables.Drawable GetDrawable(int id, Theme theme) => GetDrawable(id);
        /// <summary>
        /// A dimension missing from the table gives 0 here, where Android throws
        /// Resources.NotFoundException.
        /// </summary>
        public virtual float GetDimension(int id) => Phone.Current.ResourceTable.Dimension(id) ?? 0;
        /// <summary>
        /// Math.Round rounds halves to even (2.5 gives 2) and turns 0.4 into 0; Android rounds
        /// halves up and makes any nonzero size at least 1 pixel.
        /// </summary>
        public virtual int GetDimensionPixelSize(int id) => (int)global::System.Math.Round(GetDimension(id));
        public virtual int GetDimensionPixelOffset(int id) => (int)GetDimension(id);
        public virtual int GetInteger(int id) => Phone.Current.ResourceTable.Integer(id);
        public virtual bool GetBoolean(int id) => Phone.Current.ResourceTable.Integer(id) != 0;
        public virtual Java.Lang.ICharSequence GetText(int id) => new Java.Lang.String(GetString(id));
        /// <summary>
        /// quantity is ignored, so no plural form is chosen by it, unlike Android.
        /// </summary>
        public virtual string GetQuantityString(int id, int quantity, params Java.Lang.Object[] formatArgs) => GetString(id, formatArgs);
        public virtual ColorStateList GetColorStateList(int id) => ColorStateList.ValueOf(GetColor(id));
        public virtual string GetResourceName(int resid) => Phone.Current.ResourceTable.FullName(resid);
        public virtual string GetResourceEntryName(int resid) => Phone.Current.ResourceTable.FullName(resid)?.Split('/').Last();
        public virtual int GetIdentifier(string name, string defType, string defPackage) => Phone.Current.ResourceTable.IdOf(char.ToUpperInvariant(defType[0]) + defType.Substring(1), name);
        public Theme NewTheme() => new Theme();
        public static Resources System => Phone.Current.Resources;
        public virtual Android.Graphics.Color GetColor(int id) => Phone.Current.ResourceTable.Color(id);
        public virtual Android.Graphics.Color GetColor(int id, Theme theme) => GetColor(id);

        public class Theme : Java.Lang.Object
        {
            /// <summary>
            /// Empty body: the style is not applied.
            /// </summary>
            public void ApplyStyle(int resId, bool force) { }
            public TypedArray ObtainStyledAttributes(int[] attrs) => new TypedArray(index => null);
            public TypedArray ObtainStyledAttributes(Android.Util.IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => Application.Context.ObtainStyledAttributes(set, attrs, defStyleAttr, defStyleRes);
            /// <summary>
            /// Always false, so no attribute resolves and outValue is left unchanged.
            /// </summary>
            public bool ResolveAttribute(int resid, Android.Util.TypedValue outValue, bool resolveRefs) => false;
        }

        public class NotFoundException : System.Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }
}
