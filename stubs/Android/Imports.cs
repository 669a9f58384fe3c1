// Stand-in for parts of Mono.Android that the app's files import: each namespace holds the
// types of it that the app names (members are added as the app calls them): the geocoder (which
// finds nothing, as there is no network service), the clipboard, media store, settings and more.
namespace Android.Locations
{
    /// <summary>Turns places into addresses through a network service; the device has none, so it finds nothing.</summary>
    public class Geocoder : Java.Lang.Object
    {
        public Geocoder(Android.Content.Context context) { }
        public Geocoder(Android.Content.Context context, Java.Util.Locale locale) { }

        /// <summary>
        /// Always false in this stub, where Android reports whether the device has a geocoder
        /// backend.
        /// </summary>
        public static bool IsPresent => false;

        public System.Collections.Generic.IList<Address> GetFromLocation(double latitude, double longitude, int maxResults) => new System.Collections.Generic.List<Address>();
        public System.Threading.Tasks.Task<System.Collections.Generic.IList<Address>> GetFromLocationAsync(double latitude, double longitude, int maxResults) => System.Threading.Tasks.Task.FromResult(GetFromLocation(latitude, longitude, maxResults));
        public System.Collections.Generic.IList<Address> GetFromLocationName(string locationName, int maxResults) => new System.Collections.Generic.List<Address>();
        public System.Threading.Tasks.Task<System.Collections.Generic.IList<Address>> GetFromLocationNameAsync(string locationName, int maxResults) => System.Threading.Tasks.Task.FromResult(GetFromLocationName(locationName, maxResults));
    }

    public class Address : Java.Lang.Object
    {
        public Address(Java.Util.Locale locale) { }
        public string CountryCode { get; set; }
        public string CountryName { get; set; }
        public string AdminArea { get; set; }
        public string Locality { get; set; }
        public string PostalCode { get; set; }
        public string FeatureName { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        /// <summary>
        /// No address lines are kept here: the index is always -1 and every line is null, where
        /// Android returns the lines set on the address and throws for a negative index.
        /// </summary>
        public int MaxAddressLineIndex => -1;
        public string GetAddressLine(int index) => null;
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
                // Any other name gives null and the resolver is ignored, where Android reads the
                // named secure setting.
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
    /// <summary>What is on the clipboard: a label and its items.</summary>
    public class ClipData : Java.Lang.Object
    {
        readonly System.Collections.Generic.List<Item> _items = new System.Collections.Generic.List<Item>();

        public ClipData(string label, string[] mimeTypes, Item item) { Label = label; MimeTypes = mimeTypes; _items.Add(item); }

        public string Label { get; }
        internal string[] MimeTypes { get; }
        public int ItemCount => _items.Count;
        public Item GetItemAt(int index) => _items[index];
        public void AddItem(Item item) => _items.Add(item);
        public ClipDescription Description => new ClipDescription(Label, MimeTypes);

        public static ClipData NewPlainText(string label, string text) => new ClipData(label, new[] { ClipDescription.MimetypeTextPlain }, new Item(text));
        public static ClipData NewPlainText(Java.Lang.ICharSequence label, Java.Lang.ICharSequence text) => NewPlainText(label?.ToString(), text?.ToString());
        public static ClipData NewHtmlText(string label, string text, string htmlText) => new ClipData(label, new[] { ClipDescription.MimetypeTextHtml }, new Item(text, htmlText));
        public static ClipData NewUri(ContentResolver resolver, string label, Android.Net.Uri uri) => new ClipData(label, new[] { "text/uri-list" }, new Item(uri));
        public static ClipData NewRawUri(string label, Android.Net.Uri uri) => new ClipData(label, new[] { "text/uri-list" }, new Item(uri));

        public class Item : Java.Lang.Object
        {
            public Item(string text) { Text = text; }
            public Item(Java.Lang.ICharSequence text) { Text = text?.ToString(); }
            public Item(string text, string htmlText) { Text = text; HtmlText = htmlText; }
            public Item(Android.Net.Uri uri) { Uri = uri; }
            public Item(Intent intent) { Intent = intent; }

            public string Text { get; }
            public Java.Lang.ICharSequence TextFormatted => Text == null ? null : new Java.Lang.String(Text);
            public string HtmlText { get; }
            public Android.Net.Uri Uri { get; }
            public Intent Intent { get; }
            /// <summary>
            /// An item holding only an intent gives an empty string here, where Android returns the
            /// intent's uri form; a uri is given as its text, without Android's attempt to read
            /// text from the content behind it.
            /// </summary>
            public string CoerceToText(Context context) => Text ?? Uri?.ToString() ?? string.Empty;
        }
    }

    public class ClipDescription : Java.Lang.Object
    {
        public const string MimetypeTextPlain = "text/plain";
        public const string MimetypeTextHtml = "text/html";

        internal ClipDescription(string label, string[] mimeTypes) { Label = label; _mimeTypes = mimeTypes ?? new string[0]; }

        readonly string[] _mimeTypes;
        public string Label { get; }
        public int MimeTypeCount => _mimeTypes.Length;
        public string GetMimeType(int index) => _mimeTypes[index];
        public bool HasMimeType(string mimeType) => System.Array.Exists(_mimeTypes, m => m == mimeType || (mimeType.EndsWith("/*") && m.StartsWith(mimeType.TrimEnd('*'))));
    }

    /// <summary>The phone's clipboard: one clip, shared by the whole device.</summary>
    public class ClipboardManager : Java.Lang.Object
    {
        public event System.EventHandler PrimaryClipChanged;

        public ClipData PrimaryClip
        {
            get => _clip;
            set
            {
                // A null clip is accepted here, as ClearPrimaryClip relies on, where Android's
                // setter rejects null.
                _clip = value;
                PrimaryClipChanged?.Invoke(this, System.EventArgs.Empty);
            }
        }

        ClipData _clip;
        public bool HasPrimaryClip => _clip != null;
        public ClipDescription PrimaryClipDescription => _clip?.Description;
        public void ClearPrimaryClip() => PrimaryClip = null;

        /// <summary>The old text clipboard API (android.text.ClipboardManager).</summary>
        public string Text
        {
            get => _clip != null && _clip.ItemCount > 0 ? _clip.GetItemAt(0).CoerceToText(null) : null;
            set => PrimaryClip = ClipData.NewPlainText("text", value);
        }

        public bool HasText => !string.IsNullOrEmpty(Text);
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
            // Each value is stored as its text, so Put("n", 5) writes "n":"5", where org.json
            // keeps numbers, booleans and nested objects as such.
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

namespace Android.App.Job
{
    public class JobScheduler : Java.Lang.Object
    {
        public const int ResultSuccess = 1;
        public const int ResultFailure = 0;
        readonly System.Collections.Generic.List<JobInfo> _pending = new System.Collections.Generic.List<JobInfo>();
        public System.Collections.Generic.IList<JobInfo> AllPendingJobs => _pending;
        /// <summary>
        /// Schedule only records the job, replacing any with the same id, and always reports
        /// success.
        /// </summary>
        public int Schedule(JobInfo job) { _pending.RemoveAll(j => j.Id == job.Id); _pending.Add(job); return ResultSuccess; }
        public void Cancel(int jobId) => _pending.RemoveAll(j => j.Id == jobId);
        public void CancelAll() => _pending.Clear();
    }

    public class JobInfo : Java.Lang.Object
    {
        internal JobInfo(int id) { Id = id; }
        public int Id { get; }

        public class Builder : Java.Lang.Object
        {
            readonly int _id;
            public Builder(int jobId, Android.Content.ComponentName jobService) { _id = jobId; }
            /// <summary>
            /// The builder keeps only the job id: periodic, persisted, latency and network settings
            /// are dropped, and Build never rejects a combination the way Android's builder can.
            /// </summary>
            public Builder SetPeriodic(long intervalMillis) => this;
            public Builder SetPersisted(bool isPersisted) => this;
            public Builder SetMinimumLatency(long minLatencyMillis) => this;
            public Builder SetRequiredNetworkType(NetworkType networkType) => this;
            public JobInfo Build() => new JobInfo(_id);
        }
    }

    public enum NetworkType
    {
        None = 0,
        Any = 1,
        Unmetered = 2,
    }

    public abstract class JobService : Android.App.Service
    {
        public abstract bool OnStartJob(JobParameters @params);
        public abstract bool OnStopJob(JobParameters @params);
        /// <summary>
        /// Does nothing here, where Android uses this call to release the job and reschedule it if
        /// asked.
        /// </summary>
        public void JobFinished(JobParameters @params, bool wantsReschedule) { }
    }

    public class JobParameters : Java.Lang.Object
    {
        public int JobId { get; internal set; }
    }
}

namespace Android.Content
{
    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls) { PackageName = pkg; ClassName = cls; }
        public ComponentName(Context pkg, System.Type cls) { PackageName = pkg.PackageName; ClassName = cls.FullName; }
        public ComponentName(Context pkg, Java.Lang.Class cls) { PackageName = pkg.PackageName; ClassName = cls.Name; }
        public string PackageName { get; }
        public string ClassName { get; }
        public string FlattenToString() => PackageName + "/" + ClassName;
    }
}

namespace Android.Speech
{
    public class RecognizerIntent : Java.Lang.Object
    {
        public const string ActionRecognizeSpeech = "android.speech.action.RECOGNIZE_SPEECH";
        public const string ExtraLanguageModel = "android.speech.extra.LANGUAGE_MODEL";
        public const string ExtraLanguage = "android.speech.extra.LANGUAGE";
        public const string ExtraPrompt = "android.speech.extra.PROMPT";
        public const string ExtraMaxResults = "android.speech.extra.MAX_RESULTS";
        public const string ExtraResults = "android.speech.extra.RESULTS";
        public const string LanguageModelFreeForm = "free_form";
    }

    public class SpeechRecognizer : Java.Lang.Object
    {
        /// <summary>
        /// Always false here, so speech recognition is never reported available.
        /// </summary>
        public static bool IsRecognitionAvailable(Android.Content.Context context) => false;
    }
}

namespace Android.Gestures
{
    public class GestureOverlayView : Android.Widget.FrameLayout
    {
        public GestureOverlayView(Android.Content.Context context) : base(context) { }
        public GestureOverlayView(Android.Content.Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException() { }
        public IOException(string message) : base(message) { }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException() { }
        public FileNotFoundException(string message) : base(message) { }
    }
}

namespace Java.Nio
{
    public abstract class Buffer : Java.Lang.Object
    {
        public abstract int Capacity();
    }

    public sealed class ByteBuffer : Buffer
    {
        readonly byte[] _data;
        ByteBuffer(byte[] data) { _data = data; }
        public static ByteBuffer Allocate(int capacity) => new ByteBuffer(new byte[capacity]);
        public static ByteBuffer Wrap(byte[] array) => new ByteBuffer(array);
        public byte[] ToArray() => _data;
        public override int Capacity() => _data.Length;
    }
}

namespace Java.Nio.FileNio
{
    public static class Files
    {
        public static byte[] ReadAllBytes(IPath path) => System.IO.File.ReadAllBytes(path.ToString());
    }

    public interface IPath : Android.Runtime.IJavaObject
    {
    }

    public static class Paths
    {
        public static IPath Get(string first, params string[] more) => new PathImpl(System.IO.Path.Combine(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(new[] { first }, more))));

        sealed class PathImpl : Java.Lang.Object, IPath
        {
            readonly string _path;
            public PathImpl(string path) { _path = path; }
            public override string ToString() => _path;
        }
    }
}

namespace Java.Util.Concurrent
{
    public enum TimeUnit
    {
        Nanoseconds,
        Microseconds,
        Milliseconds,
        Seconds,
        Minutes,
        Hours,
        Days,
    }

    public interface IExecutor : Android.Runtime.IJavaObject
    {
        void Execute(Java.Lang.IRunnable command);
    }

    public static class Executors
    {
        public static IExecutorService NewSingleThreadExecutor() => new PoolExecutor();
        /// <summary>
        /// The thread count is ignored and no executor here keeps one thread: each command goes to
        /// its own Task.Run, so commands of a single-thread executor can run at once and out of
        /// order.
        /// </summary>
        public static IExecutorService NewFixedThreadPool(int nThreads) => new PoolExecutor();
        public static IExecutorService NewCachedThreadPool() => new PoolExecutor();

        sealed class PoolExecutor : Java.Lang.Object, IExecutorService
        {
            public bool IsShutdown { get; private set; }
            public void Execute(Java.Lang.IRunnable command) => System.Threading.Tasks.Task.Run(command.Run);
            /// <summary>
            /// Shutdown only sets the flag; Execute still runs commands afterwards, where Java
            /// rejects them.
            /// </summary>
            public void Shutdown() => IsShutdown = true;
        }
    }

    public interface IExecutorService : IExecutor
    {
        bool IsShutdown { get; }
        void Shutdown();
    }

    public class CountDownLatch : Java.Lang.Object
    {
        readonly System.Threading.CountdownEvent _event;
        public CountDownLatch(int count) { _event = new System.Threading.CountdownEvent(count); }
        public void CountDown() { if (_event.CurrentCount > 0) _event.Signal(); }
        public long Count => _event.CurrentCount;
        public void Await() => _event.Wait();
        /// <summary>
        /// Only Seconds is converted; every other unit is read as milliseconds, so Await(2,
        /// Minutes) waits 2 ms, unlike Java.
        /// </summary>
        public bool Await(long timeout, TimeUnit unit) => _event.Wait(System.TimeSpan.FromMilliseconds(unit == TimeUnit.Seconds ? timeout * 1000 : timeout));
    }
}

namespace Android.Database
{
    public interface ICursor : Android.Runtime.IJavaObject, System.IDisposable
    {
        int Count { get; }
        int ColumnCount { get; }
        bool MoveToFirst();
        bool MoveToNext();
        int GetColumnIndex(string columnName);
        int GetColumnIndexOrThrow(string columnName);
        string GetString(int columnIndex);
        long GetLong(int columnIndex);
        int GetInt(int columnIndex);
        void Close();
    }

    /// <summary>The one row the device knows of a file behind a uri: its name, size and path.</summary>
    internal sealed class FileCursor : Java.Lang.Object, ICursor
    {
        readonly string _file;
        readonly string[] _columns;
        int _position = -1;

        public FileCursor(string file, string[] projection) { _file = file; _columns = projection ?? new[] { "_display_name", "_size", "_data" }; }

        public int Count => 1;
        public int ColumnCount => _columns.Length;
        public bool MoveToFirst() { _position = 0; return true; }
        public bool MoveToNext() => ++_position == 0;
        public int GetColumnIndex(string columnName) => System.Array.IndexOf(_columns, columnName);
        public int GetColumnIndexOrThrow(string columnName) { int i = GetColumnIndex(columnName); if (i < 0) throw new Java.Lang.IllegalArgumentException("column '" + columnName + "' does not exist"); return i; }

        public string GetString(int columnIndex)
        {
            switch (_columns[columnIndex])
            {
                case "_display_name": return System.IO.Path.GetFileName(_file);
                case "_size": return System.IO.File.Exists(_file) ? new System.IO.FileInfo(_file).Length.ToString() : "0";
                case "_data": return _file;
                case "mime_type": return null;
                default: return null;
            }
        }

        public long GetLong(int columnIndex) => long.TryParse(GetString(columnIndex), out var v) ? v : 0;
        public int GetInt(int columnIndex) => (int)GetLong(columnIndex);
        public void Close() { }
    }

    public abstract class ContentObserver : Java.Lang.Object
    {
        protected ContentObserver(Android.OS.Handler handler) { }
        public virtual void OnChange(bool selfChange) { }
    }
}

namespace Java.Lang
{
    public class ClassLoader : Object
    {
    }
}
