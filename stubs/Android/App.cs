// Stand-in for Android.App of Mono.Android: the application, activities with their lifecycle
// and dialogs, driven by the device stand-in (Device.Phone).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Device;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool AllowBackup { get; set; }
        public bool LargeHeap { get; set; }
        public bool Debuggable { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public string Name { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public bool Exported { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    public class Application : ContextWrapper
    {
        internal readonly List<IActivityLifecycleCallbacks> Callbacks = new List<IActivityLifecycleCallbacks>();

        public Application() { }
        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public static Context Context => Phone.Current.Application;

        public virtual void OnCreate() { }
        public virtual void OnTerminate() { }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => Callbacks.Add(callback);
        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => Callbacks.Remove(callback);

        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }
    }

    public class Activity : ContextThemeWrapper
    {
        internal View ContentView => DecorView.ChildCount > 0 ? DecorView.GetChildAt(0) : null;
        FrameLayout _decorView;
        internal FrameLayout DecorView => _decorView ??= new FrameLayout(this) { Id = global::Android.Resource.Id.Content };
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;
        internal int RequestCode = -1;
        internal Activity Caller;
        Window _window;

        public Intent Intent { get; set; }
        public bool IsFinishing { get; internal set; }
        public bool IsDestroyed { get; internal set; }
        public virtual Window Window => _window ??= new Window(this, DecorView);
        public Application Application => Phone.Current.Application;
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);
        public string Title { get; set; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnBackPressed() => Finish();
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults) { }

        internal void PerformCreate(Bundle state) => OnCreate(state);
        internal void PerformStart() => OnStart();
        internal void PerformRestart() => OnRestart();
        internal void PerformResume() => OnResume();
        internal void PerformPause() => OnPause();
        internal void PerformStop() => OnStop();
        internal void PerformDestroy() => OnDestroy();
        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);
        internal void PerformRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] results) => OnRequestPermissionsResult(requestCode, permissions, results);

        public virtual void SetContentView(int layoutResID) => SetContentView(LayoutInflater.Inflate(layoutResID, null));

        public virtual void SetContentView(View view)
        {
            DecorView.RemoveAllViews();
            DecorView.AddView(view);
        }

        public View FindViewById(int id) => DecorView.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => DecorView.FindViewById<T>(id);
        public bool RequestWindowFeature(WindowFeatures featureId) => true;
        public void OverridePendingTransition(int enterAnim, int exitAnim) { }
        public void SendBroadcast(Intent intent) => Phone.Current.Broadcasts.Add(intent);

        public void StartActivityForResult(Intent intent, int requestCode) => Phone.Current.StartActivity(intent, this, requestCode);
        public void StartActivityForResult(Type type, int requestCode) => StartActivityForResult(new Intent(this, type), requestCode);

        public void SetResult(Result resultCode) => ResultCode = resultCode;
        public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }

        public virtual void Finish() => Phone.Current.Finish(this);
        public void FinishAffinity() => Phone.Current.FinishAll();

        public void RunOnUiThread(Action action) => Phone.Current.Loop.Post(action);
    }

    /// <summary>A dialog shows its content view on top of the current screen.</summary>
    public class Dialog : Java.Lang.Object
    {
        internal View ContentView { get; set; }
        Window _window;

        public Dialog(Context context) { Context = context; }
        public Dialog(Context context, int themeResId) : this(context) { }

        public Context Context { get; }
        public bool IsShowing { get; private set; }
        public Window Window => _window ??= new Window(Context);
        public string Title { get; private set; }
        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        public void SetTitle(string title) => Title = title;
        public bool RequestWindowFeature(int featureId) => true;
        public void SetCancelable(bool flag) => Cancelable = flag;
        public void SetCanceledOnTouchOutside(bool cancel) { }
        public bool Cancelable { get; private set; } = true;

        public virtual void SetContentView(int layoutResID) => ContentView = LayoutInflater.From(Context).Inflate(layoutResID, null);
        public virtual void SetContentView(View view) => ContentView = view;
        public bool RequestWindowFeature(WindowFeatures featureId) => true;
        public View FindViewById(int id) => ContentView?.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => ContentView?.FindViewById<T>(id);

        bool _created;

        public virtual void Show()
        {
            if (!_created)
            {
                _created = true;
                OnCreate(null);
            }
            IsShowing = true;
            Phone.Current.ShowDialog(this);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing)
            {
                return;
            }
            IsShowing = false;
            Phone.Current.HideDialog(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        public void Hide() => Dismiss();
        public virtual void OnBackPressed() { if (Cancelable) Cancel(); }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        Sensor = 4,
        Nosensor = 5,
        FullSensor = 10,
        Locked = 14,
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        KeyboardHidden = 32,
        ScreenSize = 1024,
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3,
    }
}

namespace Android.App
{
    public abstract class Service : ContextWrapper
    {
    }

    public enum NotificationImportance
    {
        Default = 3,
        High = 4,
        Max = 5,
    }

    public enum NotificationVisibility
    {
        Private = 0,
        Public = 1,
        Secret = -1,
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
        public NotificationVisibility LockscreenVisibility { get; set; }
        public void SetShowBadge(bool showBadge) { }
    }

    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; internal set; }
        public string Title { get; internal set; }
        public string Text { get; internal set; }

        public class Builder : Java.Lang.Object
        {
            readonly Notification _notification = new Notification();
            public Builder(Context context, string channelId) { _notification.ChannelId = channelId; }
            public Builder SetContentTitle(string title) { _notification.Title = title; return this; }
            public Builder SetContentText(string text) { _notification.Text = text; return this; }
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetAutoCancel(bool autoCancel) => this;
            public Notification Build() => _notification;
        }
    }

    /// <summary>Posts notifications to the device stand-in, which prints them.</summary>
    public class NotificationManager : Java.Lang.Object
    {
        public void CreateNotificationChannel(NotificationChannel channel) => Phone.Current.NotificationChannels[channel.Id] = channel;
        public void Notify(int id, Notification notification) => Phone.Current.ShowNotification(id, notification);
        public void Cancel(int id) => Phone.Current.Notifications.Remove(id);
    }
}

namespace Android.App
{
    /// <summary>A dialog with a title, a message and up to three buttons, built by its Builder.</summary>
    public class AlertDialog : Dialog
    {
        internal string Message;
        internal TextView MessageView;
        internal readonly List<(string text, EventHandler<DialogClickEventArgs> handler, DialogButtonType which)> Buttons = new List<(string, EventHandler<DialogClickEventArgs>, DialogButtonType)>();

        public AlertDialog(Context context) : base(context) { }
        protected AlertDialog(Context context, int themeResId) : base(context) { }

        public void SetMessage(string message)
        {
            Message = message;
            if (MessageView != null)
            {
                MessageView.Text = message;
            }
        }

        public void SetMessage(Java.Lang.ICharSequence message) => SetMessage(message?.ToString());

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (ContentView != null)
            {
                return;
            }
            var layout = new LinearLayout(Context);
            if (Message != null)
            {
                MessageView = new TextView(Context) { Text = Message };
                layout.AddView(MessageView);
            }
            foreach (var (text, handler, which) in Buttons)
            {
                var button = new Button(Context) { Text = text, Id = (int)which };
                button.Click += (sender, e) =>
                {
                    handler?.Invoke(this, new DialogClickEventArgs(which));
                    Dismiss();
                };
                layout.AddView(button);
            }
            ContentView = layout;
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog _dialog;

            public Builder(Context context) { _dialog = new AlertDialog(context); }
            public Builder(Context context, int themeResId) : this(context) { }

            public Builder SetTitle(string title) { _dialog.SetTitle(title); return this; }
            public Builder SetMessage(string message) { _dialog.Message = message; return this; }
            public Builder SetCancelable(bool cancelable) { _dialog.SetCancelable(cancelable); return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { _dialog.Buttons.Add((text, handler, DialogButtonType.Positive)); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { _dialog.Buttons.Add((text, handler, DialogButtonType.Negative)); return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { _dialog.Buttons.Add((text, handler, DialogButtonType.Neutral)); return this; }
            public AlertDialog Create() => _dialog;
            public AlertDialog Show() { _dialog.Show(); return _dialog; }
        }
    }
}

namespace Android.App
{
    public enum ProgressDialogStyle
    {
        Spinner = 0,
        Horizontal = 1,
    }

    /// <summary>A dialog with a spinning (or filling) progress bar and its message.</summary>
    public class ProgressDialog : AlertDialog
    {
        ProgressBar _progressBar;
        int _progress;
        int _max = 100;

        public ProgressDialog(Context context) : base(context) { }
        public ProgressDialog(Context context, int theme) : base(context, theme) { }

        public bool Indeterminate { get; set; }
        internal ProgressDialogStyle Style { get; private set; }

        public int Progress
        {
            get => _progress;
            set
            {
                _progress = value;
                if (_progressBar != null)
                {
                    _progressBar.Progress = value;
                }
            }
        }

        public int Max
        {
            get => _max;
            set
            {
                _max = value;
                if (_progressBar != null)
                {
                    _progressBar.Max = value;
                }
            }
        }

        public void SetProgressStyle(ProgressDialogStyle style) => Style = style;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            var layout = new LinearLayout(Context);
            _progressBar = new ProgressBar(Context) { Progress = _progress, Max = _max };
            layout.AddView(_progressBar);
            MessageView = new TextView(Context) { Text = Message };
            layout.AddView(MessageView);
            ContentView = layout;
        }

        public static ProgressDialog Show(Context context, string title, string message) => Show(context, title, message, false, false);
        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate) => Show(context, title, message, indeterminate, false);

        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate, bool cancelable)
        {
            var dialog = new ProgressDialog(context);
            if (!string.IsNullOrEmpty(title))
            {
                dialog.SetTitle(title);
            }
            dialog.SetMessage(message);
            dialog.Indeterminate = indeterminate;
            dialog.SetCancelable(cancelable);
            dialog.Show();
            return dialog;
        }

        public static ProgressDialog Show(Context context, Java.Lang.ICharSequence title, Java.Lang.ICharSequence message) => Show(context, title?.ToString(), message?.ToString());
    }
}

namespace Android.Content
{
    public enum DialogButtonType
    {
        Positive = -1,
        Negative = -2,
        Neutral = -3,
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(DialogButtonType which) { Which = which; }
        public DialogButtonType Which { get; }
    }
}
