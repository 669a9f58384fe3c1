// Stand-in for Android.Webkit of Mono.Android: a web view keeps the URL or data it was asked to
// load and tells its WebViewClient the page started and finished; the objects handed to
// AddJavascriptInterface are registered under their names, and the device's "js" command calls
// their [JavascriptInterface] methods as the page would. There is no JavaScript engine: a script
// evaluates to null.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Device;

namespace Android.Webkit
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class JavascriptInterfaceAttribute : Attribute
    {
    }

    public interface IValueCallback : IJavaObject
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    public class WebSettings : Java.Lang.Object
    {
        public bool JavaScriptEnabled { get; set; }
        public bool DomStorageEnabled { get; set; }
        public bool DatabaseEnabled { get; set; }
        public bool AllowFileAccess { get; set; } = true;
        public bool AllowContentAccess { get; set; } = true;
        public bool AllowFileAccessFromFileURLs { get; set; }
        public bool AllowUniversalAccessFromFileURLs { get; set; }
        public bool JavaScriptCanOpenWindowsAutomatically { get; set; }
        public bool LoadWithOverviewMode { get; set; }
        public bool UseWideViewPort { get; set; }
        public bool BuiltInZoomControls { get; set; }
        public bool DisplayZoomControls { get; set; } = true;
        public bool MediaPlaybackRequiresUserGesture { get; set; } = true;
        public bool LoadsImagesAutomatically { get; set; } = true;
        /// <summary>
        /// SupportZoom always returns true and SetSupportZoom ignores its argument in this stub,
        /// unlike Android, where SupportZoom returns the value last set.
        /// </summary>
        public bool SupportZoom() => true;
        public void SetSupportZoom(bool support) { }
        public void SetSupportMultipleWindows(bool support) { }
        public void SetAppCacheEnabled(bool flag) { }
        public void SetRenderPriority(RenderPriority priority) { }
        public int TextZoom { get; set; } = 100;
        public int DefaultFontSize { get; set; } = 16;
        public string UserAgentString { get; set; } = "Mozilla/5.0 (Linux; Android 13; Stand-in) AppleWebKit/537.36 (KHTML, like Gecko) Version/4.0 Chrome/120.0 Mobile Safari/537.36";
        public CacheModes CacheMode { get; set; } = CacheModes.Default;
        public MixedContentHandling MixedContentMode { get; set; }
        public LayoutAlgorithm LayoutAlgorithm { get; set; }
        public string DefaultTextEncodingName { get; set; } = "UTF-8";
    }

    public enum CacheModes
    {
        Default = -1,
        Normal = 0,
        CacheElseNetwork = 1,
        NoCache = 2,
        CacheOnly = 3,
    }

    public enum MixedContentHandling
    {
        AlwaysAllow = 0,
        NeverAllow = 1,
        CompatibilityMode = 2,
    }

    public enum RenderPriority
    {
        Normal = 0,
        High = 1,
        Low = 2,
    }

    public enum LayoutAlgorithm
    {
        Normal = 0,
        SingleColumn = 1,
        NarrowColumns = 2,
        TextAutosizing = 3,
    }

    public interface IWebResourceRequest : IJavaObject
    {
        Android.Net.Uri Url { get; }
        string Method { get; }
        bool IsForMainFrame { get; }
        IDictionary<string, string> RequestHeaders { get; }
    }

    public class WebResourceError : Java.Lang.Object
    {
        public ClientError ErrorCode { get; internal set; }
        public Java.Lang.ICharSequence Description { get; internal set; }
    }

    public enum ClientError
    {
        Unknown = -1,
        HostLookup = -2,
        Connect = -6,
        Timeout = -8,
        FileNotFound = -14,
    }

    public class WebResourceResponse : Java.Lang.Object
    {
        public WebResourceResponse(string mimeType, string encoding, System.IO.Stream data) { MimeType = mimeType; Encoding = encoding; Data = data; }
        public string MimeType { get; }
        public string Encoding { get; }
        public System.IO.Stream Data { get; }
    }

    public class WebViewClient : Java.Lang.Object
    {
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => ShouldOverrideUrlLoading(view, request.Url?.ToString());
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
        public virtual void OnLoadResource(WebView view, string url) { }
        public virtual void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error) { }
        public virtual void OnReceivedError(WebView view, [GeneratedEnum] ClientError errorCode, string description, string failingUrl) { }
        public virtual WebResourceResponse ShouldInterceptRequest(WebView view, IWebResourceRequest request) => null;
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public virtual void OnProgressChanged(WebView view, int newProgress) { }
        public virtual void OnReceivedTitle(WebView view, string title) { }
        public virtual bool OnConsoleMessage(ConsoleMessage consoleMessage) => false;
        public virtual bool OnShowFileChooser(WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams) => false;
        public virtual bool OnJsAlert(WebView view, string url, string message, JsResult result) => false;

        public abstract class FileChooserParams : Java.Lang.Object
        {
            public abstract string[] GetAcceptTypes();
            public abstract Intent CreateIntent();
        }
    }

    public class ConsoleMessage : Java.Lang.Object
    {
        /// <summary>
        /// Message always returns an empty string in this stub, unlike Android, where it returns
        /// the text the page logged.
        /// </summary>
        public string Message() => string.Empty;
    }

    public class JsResult : Java.Lang.Object
    {
        public void Confirm() { }
        public void Cancel() { }
    }

    public class CookieManager : Java.Lang.Object
    {
        static readonly CookieManager _instance = new CookieManager();
        readonly Dictionary<string, List<string>> _cookies = new Dictionary<string, List<string>>();
        public static CookieManager Instance => _instance;
        public void SetAcceptCookie(bool accept) { }
        public void SetAcceptThirdPartyCookies(WebView webview, bool accept) { }
        /// <summary>
        /// In this stub, cookies are keyed by the exact URL string, and each value is appended as
        /// given. Setting a cookie with the same name twice therefore keeps both. Android instead
        /// replaces a cookie that has the same name and matches cookies by domain and path.
        /// </summary>
        public void SetCookie(string url, string value) { lock (_cookies) { (_cookies.TryGetValue(url, out var l) ? l : _cookies[url] = new List<string>()).Add(value); } }
        /// <summary>
        /// Only the exact URL string passed to SetCookie finds cookies in this stub. Android also
        /// returns cookies set for the same domain and path under other URLs.
        /// </summary>
        public string GetCookie(string url) { lock (_cookies) { return _cookies.TryGetValue(url, out var l) ? string.Join("; ", l) : null; } }
        public void RemoveAllCookies(IValueCallback callback) { lock (_cookies) { _cookies.Clear(); } callback?.OnReceiveValue(Java.Lang.Boolean.True); }
        public void RemoveAllCookie() { lock (_cookies) { _cookies.Clear(); } }
        public void Flush() { }
    }

    /// <summary>A browser view: it keeps what it loads and its history; pages are not fetched or rendered.</summary>
    public class WebView : ViewGroup
    {
        readonly Dictionary<string, Java.Lang.Object> _interfaces = new Dictionary<string, Java.Lang.Object>();
        readonly List<string> _history = new List<string>();
        int _current = -1;
        WebViewClient _client;
        WebChromeClient _chrome;

        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public WebView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected WebView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public WebSettings Settings { get; } = new WebSettings();
        public string Url => _current >= 0 ? _history[_current] : null;
        public string OriginalUrl => Url;
        public string Title { get; private set; }
        public int Progress { get; private set; }
        /// <summary>
        /// ContentHeight is fixed at 0 in this stub, unlike Android, which reports the height of
        /// the rendered content.
        /// </summary>
        public int ContentHeight => 0;

        /// <summary>The HTML last given to LoadData or LoadDataWithBaseURL, with its type and base URL.</summary>
        public string LoadedData { get; private set; }
        public string LoadedMimeType { get; private set; }
        public string LoadedBaseUrl { get; private set; }
        public IReadOnlyDictionary<string, string> LoadedHeaders { get; private set; }
        public IReadOnlyDictionary<string, Java.Lang.Object> JavascriptInterfaces => _interfaces;
        public IList<string> EvaluatedScripts { get; } = new List<string>();

        public WebViewClient WebViewClient => _client;
        public WebChromeClient WebChromeClient => _chrome;
        public void SetWebViewClient(WebViewClient client) => _client = client;
        public void SetWebChromeClient(WebChromeClient client) => _chrome = client;

        public void AddJavascriptInterface(Java.Lang.Object @object, string name) => _interfaces[name] = @object;
        public void RemoveJavascriptInterface(string name) => _interfaces.Remove(name);

        public virtual void LoadUrl(string url) => LoadUrl(url, null);

        public virtual void LoadUrl(string url, IDictionary<string, string> additionalHttpHeaders)
        {
            if (url != null && url.StartsWith("javascript:", StringComparison.OrdinalIgnoreCase))
            {
                EvaluatedScripts.Add(url.Substring("javascript:".Length));
                return;
            }
            LoadedHeaders = additionalHttpHeaders == null ? null : new Dictionary<string, string>(additionalHttpHeaders);
            LoadedData = null;
            LoadedMimeType = null;
            LoadedBaseUrl = null;
            Navigate(url);
        }

        public void LoadData(string data, string mimeType, string encoding)
        {
            LoadedData = data;
            LoadedMimeType = mimeType;
            LoadedBaseUrl = null;
            Navigate("data:" + (mimeType ?? "text/html") + "," + data);
        }

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            LoadedData = data;
            LoadedMimeType = mimeType;
            LoadedBaseUrl = baseUrl;
            Navigate(historyUrl ?? baseUrl ?? "about:blank");
        }

        /// <summary>
        /// The post body is ignored and a plain LoadUrl is made in this stub, unlike Android, which
        /// sends the bytes as a POST request.
        /// </summary>
        public void PostUrl(string url, byte[] postData) => LoadUrl(url);

        void Navigate(string url)
        {
            if (_current < _history.Count - 1)
            {
                _history.RemoveRange(_current + 1, _history.Count - _current - 1);
            }
            _history.Add(url);
            _current = _history.Count - 1;
            Report(url);
        }

        void Report(string url)
        {
            Progress = 0;
            var title = LoadedData == null ? null : System.Text.RegularExpressions.Regex.Match(LoadedData, "<title>(.*?)</title>", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline).Groups[1].Value;
            Phone.Current.Loop.Post(() =>
            {
                if (Url != url)
                {
                    return;
                }
                _client?.OnPageStarted(this, url, null);
                Progress = 100;
                Title = string.IsNullOrEmpty(title) ? url : title;
                _chrome?.OnProgressChanged(this, 100);
                _chrome?.OnReceivedTitle(this, Title);
                _client?.OnPageFinished(this, url);
            });
        }

        /// <summary>No JavaScript engine: the callback gets "null", as for a script with no value.</summary>
        public void EvaluateJavascript(string script, IValueCallback resultCallback)
        {
            EvaluatedScripts.Add(script);
            if (resultCallback != null)
            {
                Phone.Current.Loop.Post(() => resultCallback.OnReceiveValue(new Java.Lang.String("null")));
            }
        }

        public bool CanGoBack() => _current > 0;
        public bool CanGoForward() => _current < _history.Count - 1;
        public void GoBack() { if (CanGoBack()) { _current--; Report(Url); } }
        public void GoForward() { if (CanGoForward()) { _current++; Report(Url); } }
        public void Reload() { if (Url != null) Report(Url); }
        public void StopLoading() { }
        public void ClearCache(bool includeDiskFiles) { }
        public void ClearHistory() { if (_current >= 0) { var u = Url; _history.Clear(); _history.Add(u); _current = 0; } }
        public void ClearFormData() { }
        public void OnPause() { }
        public void OnResume() { }
        public void PauseTimers() { }
        public void ResumeTimers() { }
        public void Destroy() { _interfaces.Clear(); }
        public void SetInitialScale(int scaleInPercent) { }
        public void SetDownloadListener(IDownloadListener listener) { }

        public static void SetWebContentsDebuggingEnabled(bool enabled) { }

        /// <summary>
        /// What the page does when it calls a registered object ("Android.save('x')"): the method
        /// must carry [JavascriptInterface], as Android requires; it runs on a worker thread, as on a phone.
        /// </summary>
        public object CallJavascriptInterface(string name, string method, params string[] args)
        {
            if (!_interfaces.TryGetValue(name, out var target))
            {
                throw new InvalidOperationException("no JavaScript interface " + name);
            }
            // Method names are matched here ignoring case, and by argument count alone. A method
            // with either attribute is accepted. Page JavaScript on Android sees names only with
            // their exact case.
            var m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(x => x.Name.Equals(method, StringComparison.OrdinalIgnoreCase) && x.GetParameters().Length == args.Length
                    && (x.GetCustomAttribute<JavascriptInterfaceAttribute>() != null || x.GetCustomAttribute<Java.Interop.ExportAttribute>() != null))
                ?? throw new InvalidOperationException("no [JavascriptInterface] method " + method + " with " + args.Length + " arguments on " + name);
            var values = m.GetParameters().Select((p, i) => ConvertArg(args[i], p.ParameterType)).ToArray();
            var loop = Phone.Current.Loop;
            loop.OperationStarted();
            try
            {
                return System.Threading.Tasks.Task.Run(() => m.Invoke(target, values)).GetAwaiter().GetResult();
            }
            finally
            {
                loop.OperationCompleted();
            }
        }

        static object ConvertArg(string value, Type type)
        {
            if (type == typeof(string))
            {
                return value;
            }
            if (type == typeof(Java.Lang.String) || type == typeof(Java.Lang.Object))
            {
                return new Java.Lang.String(value);
            }
            return Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }

        public interface IDownloadListener : IJavaObject
        {
            void OnDownloadStart(string url, string userAgent, string contentDisposition, string mimetype, long contentLength);
        }
    }
}
