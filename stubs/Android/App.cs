// Stand-in for Android.App of Mono.Android: the application, activities with their lifecycle,
// options menu and managed dialogs, and the dialogs (alert, progress, time and date pickers),
// driven by the device stand-in (Device.Phone).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Device;
using Java.Lang;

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
        internal void PerformDestroy()
        {
            OnDestroy();
            DestroyFragments();
        }

        /// <summary>An activity that holds fragments takes them down with it, as Android does.</summary>
        internal virtual void DestroyFragments() { }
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
        /// <summary>
        /// Always returns true and ignores the feature in this stub, whereas Android returns
        /// whether the feature is supported and throws if it is requested after content has been
        /// set.
        /// </summary>
        public bool RequestWindowFeature(WindowFeatures featureId) => true;
        /// <summary>
        /// Transition animations are ignored in this stub; Android plays the given enter and exit
        /// animations on the next activity change.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim) { }
        public void SendBroadcast(Intent intent) => Phone.Current.Broadcasts.Add(intent);

        public void StartActivityForResult(Intent intent, int requestCode) => Phone.Current.StartActivity(intent, this, requestCode);
        public void StartActivityForResult(Type type, int requestCode) => StartActivityForResult(new Intent(this, type), requestCode);

        public void SetResult(Result resultCode) => ResultCode = resultCode;
        public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }

        public virtual void Finish() => Phone.Current.Finish(this);
        public void FinishAffinity() => Phone.Current.FinishAll();

        public void RunOnUiThread(Action action) => Phone.Current.Loop.Post(action);
        public void RunOnUiThread(Java.Lang.IRunnable action) => Phone.Current.Loop.Post(action.Run);

        public View CurrentFocus => View.FocusedView != null && View.FocusedView.RootView == DecorView ? View.FocusedView : null;
        public IWindowManager WindowManager => Phone.Current.WindowManager;
        public MenuInflater MenuInflater => new MenuInflater(this);
        public ComponentName ComponentName => new ComponentName(this, GetType());
        public ComponentName CallingActivity => Caller == null ? null : new ComponentName(Caller, Caller.GetType());
        public ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;
        /// <summary>
        /// Always false in this stub, because it never recreates an activity for a configuration
        /// change; on Android this is true while the activity is being destroyed to be recreated.
        /// </summary>
        public bool IsChangingConfigurations => false;
        public bool IsTaskRoot => Phone.Current.Activities.FirstOrDefault(a => !a.IsFinishing) == this;
        public virtual ActionBar ActionBar => _actionBar ??= new ActionBar();
        ActionBar _actionBar;
        public ICharSequence TitleFormatted { get => Title == null ? null : new Java.Lang.String(Title); set => Title = value?.ToString(); }
        public void SetTitle(int titleId) => Title = GetString(titleId);
        /// <summary>
        /// Ignored in this stub; on Android a touch outside the window then finishes the activity.
        /// </summary>
        public void SetFinishOnTouchOutside(bool finish) { }
        public void SetVolumeControlStream(Android.Media.Stream streamType) { }
        /// <summary>
        /// Moves nothing in this stub but still returns true; on Android the task moves behind
        /// other tasks, and false is returned when that does not happen.
        /// </summary>
        public bool MoveTaskToBack(bool nonRoot) => true;
        /// <summary>
        /// The options bundle is dropped in this stub; Android applies it to the launch, for
        /// example its transition animation.
        /// </summary>
        public void StartActivityForResult(Intent intent, int requestCode, Bundle options) => StartActivityForResult(intent, requestCode);
        public void RequestPermissions(string[] permissions, int requestCode) => Phone.Current.RequestPermissions(this, permissions, requestCode);
        /// <summary>
        /// Always false in this stub; Android returns true when the user has denied the permission
        /// before without asking not to be asked again.
        /// </summary>
        public bool ShouldShowRequestPermissionRationale(string permission) => false;
        public virtual void OnWindowFocusChanged(bool hasFocus) { }
        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }
        public virtual void OnLowMemory() { }
        public virtual void OnUserLeaveHint() { }
        /// <summary>
        /// This stub calls OnBackPressed on key down; Android's default starts tracking Back on key
        /// down and calls OnBackPressed on the matching key up.
        /// </summary>
        public virtual bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e) { if (keyCode == Keycode.Back) { OnBackPressed(); return true; } return false; }
        public virtual bool OnTouchEvent(MotionEvent e) => false;
        public virtual bool DispatchTouchEvent(MotionEvent ev) => DecorView.DispatchTouchEvent(ev) || OnTouchEvent(ev);
        protected virtual void OnPostCreate(Bundle savedInstanceState) { }
        protected virtual void OnPostResume() { }
        protected virtual void OnRestoreInstanceState(Bundle savedInstanceState) { }
        public virtual void OnAttachedToWindow() { }
        public virtual void OnContentChanged() { }

        /// <summary>The options menu a phone shows in the app bar: made when the screen first shows, remade when invalidated.</summary>
        internal DeviceMenu OptionsMenu { get; private set; }
        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnOptionsMenuClosed(IMenu menu) { }
        public virtual bool OnMenuItemSelected(int featureId, IMenuItem item) => OnOptionsItemSelected(item);
        public virtual void InvalidateOptionsMenu() => Phone.Current.Loop.Post(() => PerformCreateOptionsMenu());
        public virtual void OpenOptionsMenu() => Phone.Current.OpenOptionsMenu(this);
        public virtual void CloseOptionsMenu() => Phone.Current.CloseMenu(OptionsMenu);

        internal DeviceMenu PerformCreateOptionsMenu()
        {
            var menu = new DeviceMenu(this);
            bool show = OnCreateOptionsMenu(menu) && OnPrepareOptionsMenu(menu);
            show |= CreateFragmentMenus(menu);
            OptionsMenu = show ? menu : null;
            return OptionsMenu;
        }

        internal virtual bool CreateFragmentMenus(IMenu menu) => false;
        internal virtual bool FragmentsItemSelected(IMenuItem item) => false;
        internal bool PerformOptionsItemSelected(IMenuItem item) => OnMenuItemSelected(0, item) || FragmentsItemSelected(item);

        /// <summary>Dialogs the activity manages by id (Activity.ShowDialog), made by OnCreateDialog.</summary>
        readonly Dictionary<int, Dialog> _managedDialogs = new Dictionary<int, Dialog>();
        protected virtual Dialog OnCreateDialog(int id) => null;
        protected virtual Dialog OnCreateDialog(int id, Bundle args) => OnCreateDialog(id);
        protected virtual void OnPrepareDialog(int id, Dialog dialog) { }

        public void ShowDialog(int id)
        {
            if (!_managedDialogs.TryGetValue(id, out var dialog))
            {
                dialog = OnCreateDialog(id, null);
                if (dialog == null)
                {
                    return;
                }
                _managedDialogs[id] = dialog;
            }
            OnPrepareDialog(id, dialog);
            dialog.Show();
        }

        public void DismissDialog(int id)
        {
            if (!_managedDialogs.TryGetValue(id, out var dialog))
            {
                throw new Java.Lang.IllegalArgumentException("no dialog with id " + id + " was ever shown via Activity#showDialog");
            }
            dialog.Dismiss();
        }

        public void RemoveDialog(int id)
        {
            if (_managedDialogs.Remove(id, out var dialog))
            {
                dialog.Dismiss();
            }
        }
    }

    /// <summary>The app bar of a screen: its title and whether it shows the up arrow.</summary>
    public class ActionBar : Java.Lang.Object
    {
        public string Title { get; set; }
        public string Subtitle { get; set; }
        public bool IsShowing { get; private set; } = true;
        public bool HomeAsUp { get; private set; }
        public View CustomView { get; private set; }
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => HomeAsUp = showHomeAsUp;
        /// <summary>
        /// This setter and the other empty ones below are ignored in this stub, so the icon, logo,
        /// background and elevation are not drawn; only the title, the up arrow, the custom view
        /// and showing or hiding are kept.
        /// </summary>
        public void SetHomeButtonEnabled(bool enabled) { }
        public void SetDisplayShowHomeEnabled(bool showHome) { }
        public void SetDisplayShowTitleEnabled(bool showTitle) { }
        public void SetDisplayShowCustomEnabled(bool showCustom) { }
        public void SetDisplayUseLogoEnabled(bool useLogo) { }
        public void SetCustomView(View view) => CustomView = view;
        public void SetCustomView(int resId) => CustomView = LayoutInflater.From(Application.Context).Inflate(resId, null);
        public void SetIcon(int resId) { }
        public void SetHomeAsUpIndicator(int resId) { }
        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable d) { }
        public void SetElevation(float elevation) { }
        public float Elevation { get; set; }
        public void Show() => IsShowing = true;
        public void Hide() => IsShowing = false;
    }

    /// <summary>A dialog shows its content view on top of the current screen.</summary>
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        internal View ContentView { get; set; }
        Window _window;
        IDialogInterfaceOnDismissListener _dismissListener;
        IDialogInterfaceOnCancelListener _cancelListener;
        IDialogInterfaceOnShowListener _showListener;

        public Dialog(Context context) { Context = context; }
        /// <summary>
        /// The theme is ignored in this stub; Android styles the dialog with it.
        /// </summary>
        public Dialog(Context context, int themeResId) : this(context) { }
        protected Dialog(Context context, bool cancelable, EventHandler cancelHandler) : this(context) { Cancelable = cancelable; CancelEvent += cancelHandler; }
        protected Dialog(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public Context Context { get; }
        public bool IsShowing { get; private set; }
        public Window Window => _window ??= new Window(Context);
        public string Title { get; private set; }
        public Activity OwnerActivity { get; set; }
        public LayoutInflater LayoutInflater => LayoutInflater.From(Context);
        /// <summary>
        /// Returns the focused view from anywhere in this stub; Android returns the focused view of
        /// the dialog's own window only.
        /// </summary>
        public View CurrentFocus => View.FocusedView;
        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;
        public event EventHandler ShowEvent;
        public event EventHandler<DialogKeyEventArgs> KeyPress;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnStop() { }
        public virtual void SetTitle(string title) => Title = title;
        public void SetTitle(int titleId) => SetTitle(Context.GetString(titleId));
        public void SetTitle(ICharSequence title) => SetTitle(title?.ToString());
        public bool RequestWindowFeature(int featureId) => true;
        public void SetCancelable(bool flag) => Cancelable = flag;
        /// <summary>
        /// Ignored in this stub; on Android a touch outside the dialog then cancels it.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel) { }
        public bool Cancelable { get; private set; } = true;
        public void SetOnDismissListener(IDialogInterfaceOnDismissListener listener) => _dismissListener = listener;
        public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => _cancelListener = listener;
        public void SetOnShowListener(IDialogInterfaceOnShowListener listener) => _showListener = listener;
        /// <summary>
        /// Ignored in this stub, so a key listener is never called, and KeyPress is never raised
        /// either; Android passes key events to the listener first.
        /// </summary>
        public void SetOnKeyListener(IDialogInterfaceOnKeyListener listener) { }
        public void SetOwnerActivity(Activity activity) => OwnerActivity = activity;

        public virtual void SetContentView(int layoutResID) => ContentView = LayoutInflater.From(Context).Inflate(layoutResID, null);
        public virtual void SetContentView(View view) => ContentView = view;
        public virtual void SetContentView(View view, ViewGroup.LayoutParams @params) { view.LayoutParameters = @params; ContentView = view; }
        public void AddContentView(View view, ViewGroup.LayoutParams @params) { if (ContentView is ViewGroup g) g.AddView(view, @params); else ContentView = view; }
        public bool RequestWindowFeature(WindowFeatures featureId) => true;
        public View FindViewById(int id) => ContentView?.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => ContentView?.FindViewById<T>(id);

        bool _created;

        internal void EnsureCreated()
        {
            if (!_created)
            {
                _created = true;
                OnCreate(null);
            }
        }

        public virtual void Show()
        {
            if (IsShowing)
            {
                return;
            }
            EnsureCreated();
            OnStart();
            IsShowing = true;
            Phone.Current.ShowDialog(this);
            if (_showListener != null || ShowEvent != null)
            {
                Phone.Current.Loop.Post(() =>
                {
                    _showListener?.OnShow(this);
                    ShowEvent?.Invoke(this, EventArgs.Empty);
                });
            }
        }

        public virtual void Dismiss()
        {
            if (!IsShowing)
            {
                return;
            }
            IsShowing = false;
            Phone.Current.HideDialog(this);
            OnStop();
            // This stub calls the dismiss listener and DismissEvent synchronously inside Dismiss;
            // Android posts them as a message to the dialog's handler, so they run after Dismiss
            // returns.
            _dismissListener?.OnDismiss(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Cancel()
        {
            // This stub calls the cancel listener and CancelEvent synchronously on every call;
            // Android posts the cancel message, and it sends that message only once per dialog.
            _cancelListener?.OnCancel(this);
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        /// <summary>
        /// Same as Dismiss in this stub, so the dismiss listener runs and IsShowing becomes false;
        /// Android's hide only makes the window invisible, without dismissing the dialog.
        /// </summary>
        public void Hide() => Dismiss();
        public virtual void OnBackPressed() { if (Cancelable) Cancel(); }
        public virtual void OnWindowFocusChanged(bool hasFocus) { }
        public virtual void OnAttachedToWindow() { }
        public virtual void OnDetachedFromWindow() { }
    }
}

namespace Android.Content
{
    public interface IDialogInterface : IJavaObject
    {
        void Cancel();
        void Dismiss();
    }

    public interface IDialogInterfaceOnClickListener : IJavaObject
    {
        void OnClick(IDialogInterface dialog, int which);
    }

    public interface IDialogInterfaceOnMultiChoiceClickListener : IJavaObject
    {
        void OnClick(IDialogInterface dialog, int which, bool isChecked);
    }

    public interface IDialogInterfaceOnDismissListener : IJavaObject
    {
        void OnDismiss(IDialogInterface dialog);
    }

    public interface IDialogInterfaceOnCancelListener : IJavaObject
    {
        void OnCancel(IDialogInterface dialog);
    }

    public interface IDialogInterfaceOnShowListener : IJavaObject
    {
        void OnShow(IDialogInterface dialog);
    }

    public interface IDialogInterfaceOnKeyListener : IJavaObject
    {
        bool OnKey(IDialogInterface dialog, [GeneratedEnum] Keycode keyCode, KeyEvent e);
    }

    public class DialogKeyEventArgs : EventArgs
    {
        public DialogKeyEventArgs(bool handled, Keycode keyCode, KeyEvent e) { Handled = handled; KeyCode = keyCode; Event = e; }
        public bool Handled { get; set; }
        public Keycode KeyCode { get; }
        public KeyEvent Event { get; }
    }

    public class DialogMultiChoiceClickEventArgs : EventArgs
    {
        public DialogMultiChoiceClickEventArgs(int which, bool isChecked) { Which = which; IsChecked = isChecked; }
        public int Which { get; }
        public bool IsChecked { get; }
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
        /// <summary>
        /// Ignored in this stub; on Android the setting controls whether the channel's
        /// notifications show a launcher badge.
        /// </summary>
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
            /// <summary>
            /// The icon and auto-cancel flag are ignored in this stub; Android requires a valid
            /// small icon for a notification to be posted, and with auto-cancel set it removes the
            /// notification when it is tapped.
            /// </summary>
            public Builder SetSmallIcon(int icon) => this;
            public Builder SetAutoCancel(bool autoCancel) => this;
            /// <summary>
            /// Returns the same Notification on each call in this stub, so a later setter call also
            /// changes any notification already built; Android builds a new Notification each time.
            /// </summary>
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
    /// <summary>
    /// A dialog with a title, a message or a custom view, a list of items and up to three buttons,
    /// built by its Builder. Its items are rows of a list (the device's "row" command picks one).
    /// </summary>
    public class AlertDialog : Dialog
    {
        internal string Message;
        internal TextView MessageView;
        internal View CustomView;
        internal View CustomTitle;
        internal string[] Items;
        internal IListAdapter ItemAdapter;
        internal EventHandler<DialogClickEventArgs> ItemHandler;
        internal int CheckedItem = -2;
        internal bool[] CheckedItems;
        internal EventHandler<DialogMultiChoiceClickEventArgs> MultiChoiceHandler;
        internal readonly List<(string text, EventHandler<DialogClickEventArgs> handler, DialogButtonType which)> Buttons = new List<(string, EventHandler<DialogClickEventArgs>, DialogButtonType)>();
        readonly Dictionary<DialogButtonType, Button> _buttons = new Dictionary<DialogButtonType, Button>();

        public AlertDialog(Context context) : base(context) { }
        /// <summary>
        /// The theme is ignored in this stub; Android styles the dialog with it.
        /// </summary>
        protected AlertDialog(Context context, int themeResId) : base(context) { }
        protected AlertDialog(Context context, bool cancelable, EventHandler cancelHandler) : base(context, cancelable, cancelHandler) { }

        public void SetMessage(string message)
        {
            Message = message;
            if (MessageView != null)
            {
                MessageView.Text = message;
            }
        }

        public void SetMessage(Java.Lang.ICharSequence message) => SetMessage(message?.ToString());
        public void SetView(View view) => CustomView = view;
        /// <summary>
        /// The spacing around the view is ignored in this stub; Android pads the custom view with
        /// it.
        /// </summary>
        public void SetView(View view, int left, int top, int right, int bottom) => CustomView = view;
        public void SetCustomTitle(View customTitleView) => CustomTitle = customTitleView;
        /// <summary>
        /// Icons are ignored in this stub; Android shows them beside the title.
        /// </summary>
        public void SetIcon(int resId) { }
        public void SetIcon(Android.Graphics.Drawables.Drawable icon) { }
        public ListView ListView { get; private set; }

        public void SetButton(DialogButtonType whichButton, string text, EventHandler<DialogClickEventArgs> handler) => AddButton(text, handler, whichButton);
        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => AddButton(text, handler, (DialogButtonType)whichButton);
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => AddButton(text, handler, DialogButtonType.Positive);
        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) => AddButton(text, handler, DialogButtonType.Negative);
        public void SetButton3(string text, EventHandler<DialogClickEventArgs> handler) => AddButton(text, handler, DialogButtonType.Neutral);

        internal void AddButton(string text, EventHandler<DialogClickEventArgs> handler, DialogButtonType which)
        {
            Buttons.RemoveAll(b => b.which == which);
            Buttons.Add((text, handler, which));
        }

        /// <summary>The dialog's button of that kind (DialogButtonType, as an int); null before the dialog is shown.</summary>
        public Button GetButton(int whichButton) => _buttons.TryGetValue((DialogButtonType)whichButton, out var b) ? b : null;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (ContentView != null)
            {
                return;
            }
            var layout = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            if (CustomTitle != null)
            {
                layout.AddView(CustomTitle);
            }
            if (Message != null)
            {
                MessageView = new TextView(Context) { Text = Message, Id = global::Android.Resource.Id.Message };
                layout.AddView(MessageView);
            }
            if (Items != null || ItemAdapter != null)
            {
                layout.AddView(BuildList());
            }
            if (CustomView != null)
            {
                (CustomView.Parent as ViewGroup)?.RemoveView(CustomView);
                layout.AddView(CustomView);
            }
            foreach (var which in new[] { DialogButtonType.Neutral, DialogButtonType.Negative, DialogButtonType.Positive })
            {
                foreach (var (text, handler, w) in Buttons.Where(b => b.which == which))
                {
                    var button = new Button(Context) { Text = text, Id = ButtonId(w) };
                    button.Click += (sender, e) =>
                    {
                        handler?.Invoke(this, new DialogClickEventArgs((int)w));
                        Dismiss();
                    };
                    _buttons[w] = button;
                    layout.AddView(button);
                }
            }
            ContentView = layout;
        }

        static int ButtonId(DialogButtonType which) => which == DialogButtonType.Positive ? global::Android.Resource.Id.Button1 : which == DialogButtonType.Negative ? global::Android.Resource.Id.Button2 : global::Android.Resource.Id.Button3;

        ListView BuildList()
        {
            var list = new ListView(Context) { Id = global::Android.Resource.Id.List };
            ListView = list;
            if (ItemAdapter != null)
            {
                list.Adapter = ItemAdapter;
            }
            else
            {
                int layout = CheckedItems != null ? global::Android.Resource.Layout.SelectDialogMultiChoice : CheckedItem != -2 ? global::Android.Resource.Layout.SelectDialogSingleChoice : global::Android.Resource.Layout.SelectDialogItem;
                list.Adapter = new ArrayAdapter(Context, layout, Items.Select(i => (object)new Java.Lang.String(i)).ToList());
            }
            if (CheckedItems != null)
            {
                list.ChoiceMode = ChoiceMode.Multiple;
                for (int i = 0; i < CheckedItems.Length; i++)
                {
                    list.SetItemChecked(i, CheckedItems[i]);
                }
                list.ItemClick += (sender, e) =>
                {
                    CheckedItems[e.Position] = list.IsItemChecked(e.Position);
                    MultiChoiceHandler?.Invoke(this, new DialogMultiChoiceClickEventArgs(e.Position, CheckedItems[e.Position]));
                };
            }
            else if (CheckedItem != -2)
            {
                list.ChoiceMode = ChoiceMode.Single;
                if (CheckedItem >= 0)
                {
                    list.SetItemChecked(CheckedItem, true);
                }
                list.ItemClick += (sender, e) => ItemHandler?.Invoke(this, new DialogClickEventArgs(e.Position));
            }
            else
            {
                list.ItemClick += (sender, e) =>
                {
                    ItemHandler?.Invoke(this, new DialogClickEventArgs(e.Position));
                    Dismiss();
                };
            }
            return list;
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog _dialog;
            readonly Context _context;

            public Builder(Context context) { _context = context; _dialog = new AlertDialog(context); }
            internal Builder(AlertDialog dialog) { _context = dialog.Context; _dialog = dialog; }
            /// <summary>
            /// The theme is ignored in this stub; Android applies it to the dialog it builds.
            /// </summary>
            public Builder(Context context, int themeResId) : this(context) { }

            public Context Context => _context;
            public Builder SetTitle(string title) { _dialog.SetTitle(title); return this; }
            public Builder SetTitle(int titleId) { _dialog.SetTitle(_context.GetString(titleId)); return this; }
            public Builder SetTitle(Java.Lang.ICharSequence title) { _dialog.SetTitle(title?.ToString()); return this; }
            public Builder SetMessage(string message) { _dialog.Message = message; return this; }
            public Builder SetMessage(int messageId) { _dialog.Message = _context.GetString(messageId); return this; }
            public Builder SetMessage(Java.Lang.ICharSequence message) { _dialog.Message = message?.ToString(); return this; }
            public Builder SetCancelable(bool cancelable) { _dialog.SetCancelable(cancelable); return this; }
            /// <summary>
            /// The builder's icon setters, and its key listener below, are ignored in this stub.
            /// </summary>
            public Builder SetIcon(int iconId) => this;
            public Builder SetIcon(Android.Graphics.Drawables.Drawable icon) => this;
            public Builder SetView(View view) { _dialog.CustomView = view; return this; }
            public Builder SetView(int layoutResId) { _dialog.CustomView = LayoutInflater.From(_context).Inflate(layoutResId, null); return this; }
            public Builder SetCustomTitle(View customTitleView) { _dialog.CustomTitle = customTitleView; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { _dialog.AddButton(text, handler, DialogButtonType.Positive); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { _dialog.AddButton(text, handler, DialogButtonType.Negative); return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { _dialog.AddButton(text, handler, DialogButtonType.Neutral); return this; }
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetPositiveButton(_context.GetString(textId), handler);
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNegativeButton(_context.GetString(textId), handler);
            public Builder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => SetNeutralButton(_context.GetString(textId), handler);
            public Builder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) => SetPositiveButton(text, (s, e) => listener?.OnClick(_dialog, e.Which));
            public Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) => SetNegativeButton(text, (s, e) => listener?.OnClick(_dialog, e.Which));
            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { _dialog.Items = items; _dialog.ItemHandler = handler; return this; }
            public Builder SetItems(int itemsId, EventHandler<DialogClickEventArgs> handler) => SetItems(_context.Resources.GetStringArray(itemsId), handler);
            public Builder SetItems(Java.Lang.ICharSequence[] items, EventHandler<DialogClickEventArgs> handler) => SetItems(items.Select(i => i?.ToString()).ToArray(), handler);
            public Builder SetAdapter(IListAdapter adapter, EventHandler<DialogClickEventArgs> handler) { _dialog.ItemAdapter = adapter; _dialog.ItemHandler = handler; return this; }
            public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler) { _dialog.Items = items; _dialog.CheckedItem = checkedItem; _dialog.ItemHandler = handler; return this; }
            public Builder SetSingleChoiceItems(int itemsId, int checkedItem, EventHandler<DialogClickEventArgs> handler) => SetSingleChoiceItems(_context.Resources.GetStringArray(itemsId), checkedItem, handler);
            public Builder SetMultiChoiceItems(string[] items, bool[] checkedItems, EventHandler<DialogMultiChoiceClickEventArgs> handler) { _dialog.Items = items; _dialog.CheckedItems = checkedItems ?? new bool[items.Length]; _dialog.MultiChoiceHandler = handler; return this; }
            public Builder SetOnDismissListener(IDialogInterfaceOnDismissListener listener) { _dialog.SetOnDismissListener(listener); return this; }
            public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener listener) { _dialog.SetOnCancelListener(listener); return this; }
            public Builder SetOnKeyListener(IDialogInterfaceOnKeyListener listener) => this;
            /// <summary>
            /// Hands out the same AlertDialog on every call in this stub, so the dialogs from two
            /// Create calls are one object; Android's builder makes a new dialog each time.
            /// </summary>
            public AlertDialog Create() => _dialog;
            public AlertDialog Show() { _dialog.Show(); return _dialog; }
        }
    }
}

namespace Android.App
{
    /// <summary>
    /// Picks a time: the dialog shows its picker with the time as text and OK/Cancel buttons
    /// (android:button1, android:button2); OK reports the picker's time. UpdateTime sets it, as the
    /// user turning the dial would.
    /// </summary>
    public class TimePickerDialog : AlertDialog
    {
        readonly EventHandler<TimeSetEventArgs> _callback;
        readonly IOnTimeSetListener _listener;
        readonly TextView _shown;

        public TimePickerDialog(Context context, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView) : this(context, 0, callBack, hourOfDay, minute, is24HourView) { }
        public TimePickerDialog(Context context, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView) : this(context, 0, (EventHandler<TimeSetEventArgs>)null, hourOfDay, minute, is24HourView) { _listener = listener; }
        public TimePickerDialog(Context context, int themeResId, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView) : this(context, themeResId, (EventHandler<TimeSetEventArgs>)null, hourOfDay, minute, is24HourView) { _listener = listener; }

        /// <summary>
        /// The theme is ignored in this stub; Android styles the dialog with it.
        /// </summary>
        public TimePickerDialog(Context context, int themeResId, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView) : base(context)
        {
            _callback = callBack;
            Is24HourView = is24HourView;
            Picker = new TimePicker(context) { Hour = hourOfDay, Minute = minute };
            _shown = new TextView(context);
            Picker.AddView(_shown);
            Show24();
            CustomView = Picker;
            AddButton(context.GetString(global::Android.Resource.String.Ok), (s, e) => Report(), DialogButtonType.Positive);
            AddButton(context.GetString(global::Android.Resource.String.Cancel), null, DialogButtonType.Negative);
        }

        internal TimePicker Picker { get; }
        internal bool Is24HourView { get; }

        public void UpdateTime(int hourOfDay, int minuteOfHour)
        {
            Picker.Hour = hourOfDay;
            Picker.Minute = minuteOfHour;
            Show24();
        }

        void Show24()
        {
            var time = new DateTime(2000, 1, 1, Picker.Hour, Picker.Minute, 0);
            _shown.Text = time.ToString(Is24HourView ? "HH:mm" : "h:mm tt", System.Globalization.CultureInfo.InvariantCulture);
        }

        void Report()
        {
            _listener?.OnTimeSet(Picker, Picker.Hour, Picker.Minute);
            _callback?.Invoke(this, new TimeSetEventArgs(Picker, Picker.Hour, Picker.Minute));
        }

        public interface IOnTimeSetListener : IJavaObject
        {
            void OnTimeSet(TimePicker view, int hourOfDay, int minute);
        }

        public class TimeSetEventArgs : EventArgs
        {
            public TimeSetEventArgs(TimePicker view, int hourOfDay, int minute) { TimePicker = view; HourOfDay = hourOfDay; Minute = minute; }
            public TimePicker TimePicker { get; }
            public int HourOfDay { get; }
            public int Minute { get; }
        }
    }

    /// <summary>Picks a date as TimePickerDialog picks a time (months count from 0, as Java's do).</summary>
    public class DatePickerDialog : AlertDialog
    {
        readonly EventHandler<DateSetEventArgs> _callback;
        readonly TextView _shown;

        public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : this(context, 0, callBack, year, monthOfYear, dayOfMonth) { }

        /// <summary>
        /// The theme is ignored in this stub; Android styles the dialog with it.
        /// </summary>
        public DatePickerDialog(Context context, int themeResId, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
        {
            _callback = callBack;
            DatePicker = new DatePicker(context);
            _shown = new TextView(context);
            DatePicker.AddView(_shown);
            UpdateDate(year, monthOfYear, dayOfMonth);
            CustomView = DatePicker;
            AddButton(context.GetString(global::Android.Resource.String.Ok), (s, e) => _callback?.Invoke(this, new DateSetEventArgs(DatePicker, DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth)), DialogButtonType.Positive);
            AddButton(context.GetString(global::Android.Resource.String.Cancel), null, DialogButtonType.Negative);
        }

        public DatePicker DatePicker { get; }

        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            DatePicker.UpdateDate(year, month, dayOfMonth);
            _shown.Text = new DateTime(year, month + 1, dayOfMonth).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
        }

        public class DateSetEventArgs : EventArgs
        {
            public DateSetEventArgs(DatePicker view, int year, int monthOfYear, int dayOfMonth) { View = view; Year = year; MonthOfYear = monthOfYear; DayOfMonth = dayOfMonth; }
            public DatePicker View { get; }
            public int Year { get; }
            public int MonthOfYear { get; }
            public int DayOfMonth { get; }
            public DateTime Date => new DateTime(Year, MonthOfYear + 1, DayOfMonth);
        }
    }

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

        /// <summary>
        /// This stub does not call base.OnCreate, so the title, the buttons added with SetButton
        /// and any custom view are not drawn; the style and Indeterminate are also ignored, unlike
        /// Android, which draws the horizontal bar with its numbers and shows the dialog's buttons.
        /// </summary>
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
        public DialogClickEventArgs(int which) { Which = which; }
        public int Which { get; }
    }
}
