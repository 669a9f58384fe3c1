// The device stand-in: plays the phone for the app. It creates the app's [Application] class,
// starts the launcher activity, keeps the activity stack and the open dialogs, shows toasts,
// keeps the app's data folder, and takes the commands a tester types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Device
{
    public sealed class Phone
    {
        readonly Dictionary<string, SharedPreferences> _preferences = new Dictionary<string, SharedPreferences>();
        readonly Action<string> _print;

        public static Phone Current { get; private set; }

        public Phone(Assembly app, string dataDir, Action<string> print = null)
        {
            Current = this;
            AppAssembly = app;
            DataDir = dataDir;
            _print = print ?? (_ => { });
            Directory.CreateDirectory(FilesDir);
            Directory.CreateDirectory(CacheDir);
            var baseDir = Path.GetDirectoryName(app.Location);
            var manifest = Path.Combine(baseDir, "AndroidManifest.xml");
            if (File.Exists(manifest))
            {
                Manifest = XDocument.Load(manifest).Root;
                PackageName = (string)Manifest.Attribute("package");
            }
            PackageName ??= app.GetName().Name.ToLowerInvariant();
            ResourceTable = new ResourceTable(ResourceClass(app), Path.Combine(baseDir, "Resources"));
            Loop = new UiLoop(Crash);
            Services[Context.ConnectivityService] = Connectivity;
            Services[Context.NotificationService] = new NotificationManager();
            var idFile = Path.Combine(dataDir, "device_id");
            if (!File.Exists(idFile))
            {
                Directory.CreateDirectory(dataDir);
                File.WriteAllText(idFile, Guid.NewGuid().ToString("N").Substring(0, 16));
            }
            DeviceId = File.ReadAllText(idFile).Trim();
        }

        public string DeviceId { get; }
        public Android.Net.ConnectivityManager Connectivity { get; } = new Android.Net.ConnectivityManager();

        public Assembly AppAssembly { get; }
        public string DataDir { get; }
        public string FilesDir => Path.Combine(DataDir, "files");
        public string CacheDir => Path.Combine(DataDir, "cache");
        public string ExternalDir => Path.Combine(DataDir, "sdcard");
        public XElement Manifest { get; }
        public string PackageName { get; }
        public ResourceTable ResourceTable { get; }
        public Resources Resources { get; } = new Resources();
        public UiLoop Loop { get; }
        public Application Application { get; private set; }
        public List<Activity> Activities { get; } = new List<Activity>();
        public List<Dialog> Dialogs { get; } = new List<Dialog>();
        public List<string> Toasts { get; } = new List<string>();
        public List<Exception> Crashes { get; } = new List<Exception>();
        public List<Intent> ExternalIntents { get; } = new List<Intent>();

        /// <summary>The other apps on the phone, by the intent action each takes: a camera app and a gallery app.</summary>
        public List<(string Action, string Package, string Activity)> OtherApps { get; } = new List<(string, string, string)>
        {
            (Android.Provider.MediaStore.ActionImageCapture, "com.android.camera2", "com.android.camera.CaptureActivity"),
            (Intent.ActionPick, "com.android.gallery3d", "com.android.gallery3d.app.GalleryActivity"),
            (Intent.ActionGetContent, "com.android.gallery3d", "com.android.gallery3d.app.GalleryActivity"),
        };
        public Activity Top => Activities.LastOrDefault(a => !a.IsFinishing);
        public Dictionary<string, object> Services { get; } = new Dictionary<string, object>();

        static Type ResourceClass(Assembly app)
        {
            var attr = app.GetCustomAttribute<ResourceDesignerAttribute>();
            return attr != null ? app.GetType(attr.FullName) : app.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.DeclaringType == null && t.GetNestedType("Id") != null)
                ?? app.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.DeclaringType == null);
        }

        void Crash(Exception ex)
        {
            Crashes.Add(ex);
            _print("CRASH " + ex);
        }

        /// <summary>Creates the application, runs its OnCreate, then starts the launcher activity.</summary>
        public void Boot()
        {
            Loop.Invoke(() =>
            {
                var appType = AppAssembly.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ApplicationAttribute>() != null) ?? typeof(Application);
                var ctor = appType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null);
                Application = ctor != null ? (Application)ctor.Invoke(new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }) : (Application)Activator.CreateInstance(appType, true);
                Application.OnCreate();
                var launcher = AppAssembly.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
                if (launcher != null)
                {
                    StartActivity(new Intent(Application, launcher), null, -1);
                }
            });
            Loop.WaitIdle();
        }

        /// <summary>
        /// The app's process dies and starts again: screens and in-memory preference copies are
        /// gone, the files stay.
        /// </summary>
        public void Restart()
        {
            Loop.Invoke(() =>
            {
                Activities.Clear();
                Dialogs.Clear();
                lock (_preferences)
                {
                    _preferences.Clear();
                }
            });
            Boot();
        }

        public ISharedPreferences Preferences(string name)
        {
            lock (_preferences)
            {
                if (!_preferences.TryGetValue(name, out var p))
                {
                    p = new SharedPreferences(Path.Combine(DataDir, "shared_prefs", name + ".json"));
                    _preferences[name] = p;
                }
                return p;
            }
        }

        public object SystemService(string name) => Services.TryGetValue(name, out var s) ? s : null;

        public void ShowToast(string text)
        {
            Toasts.Add(text);
            _print("TOAST " + text);
        }

        public List<Intent> Broadcasts { get; } = new List<Intent>();

        /// <summary>The camera that is open now; the device shows pictures to it.</summary>
        public ICamera Camera { get; set; }

        /// <summary>Holds a printed QR code of the text in front of the open camera.</summary>
        public void ShowCode(string text)
        {
            var pixels = new ZXing.BarcodeWriterPixelData { Format = ZXing.BarcodeFormat.QR_CODE, Options = new ZXing.Common.EncodingOptions { Width = 240, Height = 240, Margin = 2 } }.Write(text);
            var gray = new byte[pixels.Width * pixels.Height];
            for (int i = 0; i < gray.Length; i++)
            {
                gray[i] = pixels.Pixels[i * 4];
            }
            (Camera ?? throw new InvalidOperationException("no camera is open")).ShowPicture(gray, pixels.Width, pixels.Height);
        }

        /// <summary>Permissions the user has allowed; the ones in DeniedPermissions are refused when asked.</summary>
        public HashSet<string> GrantedPermissions { get; } = new HashSet<string>();
        public HashSet<string> DeniedPermissions { get; } = new HashSet<string>();

        public Android.Content.PM.Permission CheckPermission(string permission) =>
            GrantedPermissions.Contains(permission) ? Android.Content.PM.Permission.Granted : Android.Content.PM.Permission.Denied;

        /// <summary>The user answers the permission prompt: allowed unless the permission is set to be refused.</summary>
        public void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            foreach (var p in permissions.Where(p => !DeniedPermissions.Contains(p)))
            {
                GrantedPermissions.Add(p);
            }
            var results = permissions.Select(CheckPermission).ToArray();
            Loop.Post(() => activity.PerformRequestPermissionsResult(requestCode, permissions, results));
        }

        public Dictionary<string, NotificationChannel> NotificationChannels { get; } = new Dictionary<string, NotificationChannel>();
        public Dictionary<int, Notification> Notifications { get; } = new Dictionary<int, Notification>();

        public void ShowNotification(int id, Notification notification)
        {
            Notifications[id] = notification;
            _print("NOTIFICATION " + notification.Title + ": " + notification.Text);
        }

        public void ShowDialog(Dialog dialog)
        {
            if (!Dialogs.Contains(dialog))
            {
                Dialogs.Add(dialog);
            }
        }

        public void HideDialog(Dialog dialog) => Dialogs.Remove(dialog);

        void Callbacks(Action<Application.IActivityLifecycleCallbacks> call)
        {
            foreach (var c in Application?.Callbacks.ToList() ?? new List<Application.IActivityLifecycleCallbacks>())
            {
                call(c);
            }
        }

        /// <summary>Starts the activity an intent names; one with no activity of ours goes to another app.</summary>
        public void StartActivity(Intent intent, Activity caller, int requestCode)
        {
            Loop.Post(() =>
            {
                if (intent.Component == null)
                {
                    ExternalIntents.Add(intent);
                    var target = intent.Extras.Get(Intent.ExtraIntent) as Intent;
                    _print("INTENT " + intent.Action + " " + intent.Data + (target != null ? " (" + target.Action + " " + target.Type + ")" : ""));
                    return;
                }
                if ((intent.Flags & ActivityFlags.ClearTask) != 0)
                {
                    FinishAll();
                }
                else if ((intent.Flags & ActivityFlags.ClearTop) != 0)
                {
                    var existing = Activities.FindLastIndex(a => a.GetType() == intent.Component);
                    if (existing >= 0)
                    {
                        Activities.Skip(existing).ToList().ForEach(Finish);
                    }
                }
                var previous = Top;
                var activity = (Activity)Activator.CreateInstance(intent.Component, true);
                activity.Intent = intent;
                activity.Caller = caller;
                activity.RequestCode = requestCode;
                if (previous != null)
                {
                    previous.PerformPause();
                    Callbacks(c => c.OnActivityPaused(previous));
                }
                Activities.Add(activity);
                activity.PerformCreate(null);
                Callbacks(c => c.OnActivityCreated(activity, null));
                if (!activity.IsFinishing)
                {
                    activity.PerformStart();
                    Callbacks(c => c.OnActivityStarted(activity));
                    activity.PerformResume();
                    Callbacks(c => c.OnActivityResumed(activity));
                }
                if (previous != null && !previous.IsFinishing)
                {
                    previous.PerformStop();
                    Callbacks(c => c.OnActivityStopped(previous));
                }
            });
        }

        /// <summary>Closes an activity; the one below it comes back and gets the result it asked for.</summary>
        public void Finish(Activity activity)
        {
            if (activity.IsFinishing)
            {
                return;
            }
            activity.IsFinishing = true;
            Loop.Post(() =>
            {
                bool wasTop = Activities.LastOrDefault() == activity;
                Activities.Remove(activity);
                Dialogs.RemoveAll(d => d.Context == activity);
                if (wasTop)
                {
                    activity.PerformPause();
                    Callbacks(c => c.OnActivityPaused(activity));
                    var below = Top;
                    if (below != null)
                    {
                        if (activity.RequestCode >= 0 && activity.Caller == below)
                        {
                            below.PerformActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
                        }
                        below.PerformRestart();
                        below.PerformStart();
                        Callbacks(c => c.OnActivityStarted(below));
                        below.PerformResume();
                        Callbacks(c => c.OnActivityResumed(below));
                    }
                }
                activity.PerformStop();
                Callbacks(c => c.OnActivityStopped(activity));
                activity.PerformDestroy();
                activity.IsDestroyed = true;
                Callbacks(c => c.OnActivityDestroyed(activity));
            });
        }

        public void FinishAll() => Activities.ToList().ForEach(Finish);

        public void Back()
        {
            Loop.Invoke(() =>
            {
                var dialog = Dialogs.LastOrDefault();
                if (dialog != null)
                {
                    dialog.OnBackPressed();
                }
                else
                {
                    Top?.OnBackPressed();
                }
            });
        }

        /// <summary>The views a tester can reach: the top dialog's, else the current screen's.</summary>
        public IEnumerable<View> Roots()
        {
            var dialog = Dialogs.LastOrDefault();
            if (dialog?.ContentView != null)
            {
                yield return dialog.ContentView;
            }
            if (Top?.ContentView != null)
            {
                yield return Top.ContentView;
            }
        }

        public View Find(string idName)
        {
            foreach (var root in Roots())
            {
                var found = Screen.Walk(root).Where(v => ResourceTable.Name("Id", v.Id) == idName).ToList();
                var view = found.FirstOrDefault(v => v.IsShown) ?? found.FirstOrDefault();
                if (view != null)
                {
                    return view;
                }
            }
            throw new InvalidOperationException("no view " + idName + " on this screen");
        }

        public Type ActivityType(string name)
        {
            return AppAssembly.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && (t.Name == name || t.FullName == name))
                ?? throw new InvalidOperationException("no activity " + name);
        }

        /// <summary>Runs one command line and waits until the app is quiet.</summary>
        public string Command(string line)
        {
            var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
            {
                return null;
            }
            switch (parts[0])
            {
                case "tap":
                    Loop.Invoke(() => Find(parts[1]).PerformClick());
                    break;
                case "type":
                    Loop.Invoke(() => ((TextView)Find(parts[1])).Text = parts.Length > 2 ? parts[2] : string.Empty);
                    break;
                case "check":
                    Loop.Invoke(() => ((CompoundButton)Find(parts[1])).Toggle());
                    break;
                case "back":
                    Back();
                    break;
                case "start":
                    var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    var intent = new Intent(Application, ActivityType(words[1]));
                    foreach (var kv in words.Skip(2).Select(w => w.Split('=', 2)))
                    {
                        intent.PutExtra(kv[0], kv.Length > 1 ? kv[1] : string.Empty);
                    }
                    StartActivity(intent, null, -1);
                    break;
                case "camera":
                    ShowCode(line.Trim().Substring("camera".Length).Trim());
                    break;
                case "network":
                    Connectivity.Connected = parts.Length > 1 && parts[1] == "on";
                    break;
                case "screen":
                    break;
                default:
                    throw new InvalidOperationException("unknown command " + parts[0]);
            }
            Loop.WaitIdle();
            return Loop.Invoke(() => Screen.Render(this));
        }
    }
}
