// The device stand-in: plays the phone for the app. It creates the app's [Application] class,
// starts the launcher activity, keeps the activity stack, the open dialogs, popups and menus,
// shows toasts and snackbars, keeps the app's data folder, and takes the commands a tester types
// (tap, type, check, row, scroll, refresh, menu, slide, link, longtap, enter, js, back, start...).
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
            Services[Context.InputMethodService] = new Android.Views.InputMethods.InputMethodManager();
            Services[Context.ClipboardService] = new ClipboardManager();
            Services[Context.AudioService] = new Android.Media.AudioManager();
            Services[Context.WindowService] = WindowManager;
            Services[Context.JobSchedulerService] = new Android.App.Job.JobScheduler();
            Services[Context.TelephonyService] = new Android.Telephony.TelephonyManager();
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
        public IWindowManager WindowManager { get; } = new Screen.WindowManagerImpl();
        public List<(BroadcastReceiver receiver, IntentFilter filter)> Receivers { get; } = new List<(BroadcastReceiver, IntentFilter)>();

        /// <summary>Files that other apps (camera, gallery) handed the app as content:// uris, by uri.</summary>
        public Dictionary<string, string> ContentFiles { get; } = new Dictionary<string, string>();

        /// <summary>The popup menus open on the screen, the last on top.</summary>
        public List<OpenMenu> OpenMenus { get; } = new List<OpenMenu>();

        public void OpenMenu(OpenMenu menu)
        {
            OpenMenus.RemoveAll(m => m.Menu == menu.Menu);
            OpenMenus.Add(menu);
        }

        /// <summary>Closes an open menu; false if it was not open.</summary>
        public bool CloseMenu(IMenu menu) => menu != null && OpenMenus.RemoveAll(m => m.Menu == menu) > 0;

        /// <summary>Shows the screen's options menu as the overflow button would.</summary>
        public void OpenOptionsMenu(Activity activity)
        {
            var menu = activity.OptionsMenu ?? activity.PerformCreateOptionsMenu();
            if (menu != null)
            {
                OpenMenu(new OpenMenu(menu, item => activity.PerformOptionsItemSelected(item), () => activity.OnOptionsMenuClosed(menu)));
            }
        }

        /// <summary>An item chosen: its own listener first, then the menu's owner; a submenu opens instead.</summary>
        public bool ChooseMenuItem(IMenu menu, DeviceMenuItem item)
        {
            if (!item.IsEnabled)
            {
                return false;
            }
            var open = OpenMenus.LastOrDefault(m => m.Menu == menu);
            if (item.HasSubMenu)
            {
                var top = Top;
                var owner = open?.Choose ?? (top != null && menu == top.OptionsMenu ? sub => top.PerformOptionsItemSelected(sub) : (Func<IMenuItem, bool>)null);
                OpenMenu(new OpenMenu(item.SubMenu, sub => { Dismiss(open); return owner?.Invoke(sub) ?? false; }, null));
                return true;
            }
            bool handled = item.InvokeOwnListener()
                || (open != null ? open.Choose(item) : Top != null && menu == Top.OptionsMenu && Top.PerformOptionsItemSelected(item));
            Dismiss(open);
            return handled;
        }

        /// <summary>Closes an open menu after a choice, telling its owner (unless it closed itself).</summary>
        void Dismiss(OpenMenu open)
        {
            if (open == null || !OpenMenus.Contains(open))
            {
                return;
            }
            open.Dismiss?.Invoke();
            OpenMenus.Remove(open);
        }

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
                Popups.Clear();
                OpenMenus.Clear();
                Snackbar = null;
                lock (_preferences)
                {
                    foreach (var preferences in _preferences.Values)
                    {
                        preferences.Reload();
                    }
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
                    // Each preferences name is kept as a JSON file under shared_prefs in this
                    // stub, unlike Android, which writes each preferences file there as XML.
                    p = new SharedPreferences(Path.Combine(DataDir, "shared_prefs", name + ".json"));
                    _preferences[name] = p;
                }
                return p;
            }
        }

        public object SystemService(string name) => Services.TryGetValue(name, out var s) ? s : null;

        /// <summary>Prints a line of what the phone shows outside the screen's views (a snackbar, a billing sheet).</summary>
        public void Log(string line) => _print(line);

        /// <summary>The snackbar at the bottom of the screen and its action, if it has one.</summary>
        public (string Text, string ActionText, Action Action)? Snackbar { get; private set; }

        public void ShowSnackbar(string text, string actionText, Action action)
        {
            Snackbar = (text, actionText, action);
            _print("SNACKBAR " + text + (actionText != null ? " [" + actionText + "]" : ""));
        }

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

        /// <summary>
        /// Only permissions added to GrantedPermissions count as granted in this stub, so a
        /// permission the app never requested reads as denied. Android, by contrast, reports normal
        /// (install-time) permissions declared in the manifest as granted without any request.
        /// </summary>
        public Android.Content.PM.Permission CheckPermission(string permission) =>
            GrantedPermissions.Contains(permission) ? Android.Content.PM.Permission.Granted : Android.Content.PM.Permission.Denied;

        /// <summary>The user answers the permission prompt: allowed unless the permission is set to be refused.</summary>
        public void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            // No prompt is shown in this stub: every requested permission that is not in
            // DeniedPermissions is granted at once, and the result is posted to the activity. On
            // Android the user decides in a system dialog.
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

        /// <summary>The popup windows open on the screen, the last on top.</summary>
        public List<PopupWindow> Popups { get; } = new List<PopupWindow>();

        public void ShowPopup(PopupWindow popup)
        {
            if (!Popups.Contains(popup))
            {
                Popups.Add(popup);
            }
        }

        public void HidePopup(PopupWindow popup) => Popups.Remove(popup);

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
                // In this stub an intent with no component always counts as meant for another app
                // and is only recorded. Android would instead match the app's own activities by
                // their intent filters, and would throw ActivityNotFoundException when nothing can
                // take the intent.
                if (intent.Component == null)
                {
                    ExternalIntents.Add(intent);
                    if (caller != null && requestCode >= 0)
                    {
                        PendingResult = (intent, caller, requestCode);
                    }
                    var target = intent.Extras.Get(Intent.ExtraIntent) as Intent;
                    _print("INTENT " + intent.Action + " " + intent.Data + (target != null ? " (" + target.Action + " " + target.Type + ")" : ""));
                    return;
                }
                // Only ClearTask and ClearTop are read here. ClearTask acts even without NewTask,
                // which Android requires alongside it. SingleTop, NewTask and the activities'
                // launch modes are ignored, so ClearTop always finishes the existing activity and
                // creates a new one. Android does that only for a standard activity started
                // without SingleTop.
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
                    Loop.Post(() =>
                    {
                        if (!activity.IsFinishing && activity.OptionsMenu == null)
                        {
                            activity.PerformCreateOptionsMenu();
                        }
                    });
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
                Popups.RemoveAll(p => p.ContentView?.Context == activity);
                OpenMenus.RemoveAll(m => (m.Menu as DeviceMenu)?.Context == activity);
                if (wasTop)
                {
                    activity.PerformPause();
                    Callbacks(c => c.OnActivityPaused(activity));
                    var below = Top;
                    if (below != null)
                    {
                        // The result reaches the screen below before its restart and start here.
                        // Android delivers onActivityResult after onRestart and onStart, just
                        // before onResume.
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
                var menu = OpenMenus.LastOrDefault();
                var dialog = TopDialog;
                var popup = Popups.LastOrDefault();
                if (menu != null)
                {
                    Dismiss(menu);
                }
                else if (popup != null && popup.Focusable)
                {
                    popup.Dismiss();
                }
                else if (dialog != null)
                {
                    dialog.OnBackPressed();
                }
                else
                {
                    Top?.OnBackPressed();
                }
            });
        }

        /// <summary>An intent another app (the gallery, the camera) was asked to answer.</summary>
        public (Intent intent, Activity caller, int requestCode)? PendingResult { get; private set; }

        /// <summary>The device's gallery: a picture it holds (a PNG it makes once, or the given file).</summary>
        public string GalleryPicture(string name = null)
        {
            var dir = Path.Combine(ExternalDir, "DCIM");
            Directory.CreateDirectory(dir);
            var path = Path.Combine(dir, name ?? "IMG_0001.png");
            if (!File.Exists(path))
            {
                var bitmap = Android.Graphics.Bitmap.CreateBitmap(64, 48, Android.Graphics.Bitmap.Config.Argb8888);
                bitmap.EraseColor(Android.Graphics.Color.ParseColor("#2A9FD8"));
                using (var file = File.Create(path))
                {
                    bitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Png, 100, file);
                }
            }
            return path;
        }

        /// <summary>
        /// The other app answers: the gallery with the picked picture, the camera by writing its
        /// photo where the app asked; ok=false is the user backing out.
        /// </summary>
        public void AnswerPending(bool ok, string picture = null)
        {
            var pending = PendingResult ?? throw new InvalidOperationException("no other app is open");
            PendingResult = null;
            var target = pending.intent.Extras.Get(Intent.ExtraIntent) as Intent ?? pending.intent;
            Intent data = null;
            if (ok && target.Action == Android.Provider.MediaStore.ActionImageCapture)
            {
                var output = target.Extras.Get(Android.Provider.MediaStore.ExtraOutput)?.ToString();
                var path = output?.Contains("/root/") == true ? output.Substring(output.IndexOf("/root/") + 5) : output?.Replace("file://", "");
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.Copy(GalleryPicture(picture), path, true);
            }
            else if (ok)
            {
                data = new Intent().SetData(Android.Net.Uri.FromFile(new Java.IO.File(GalleryPicture(picture))));
            }
            Loop.Post(() => pending.caller.PerformActivityResult(pending.requestCode, ok ? Result.Ok : Result.Canceled, data));
        }

        /// <summary>The dialog on top of the current screen, if any.</summary>
        public Dialog TopDialog => Dialogs.LastOrDefault(d => d.IsShowing && (d.Context == Top || !(d.Context is Activity)));

        /// <summary>The views a tester can reach: the top dialog's, else the current screen's.</summary>
        public IEnumerable<View> Roots()
        {
            var popup = Popups.LastOrDefault();
            if (popup?.ContentView != null)
            {
                yield return popup.ContentView;
            }
            var dialog = TopDialog;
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
            if (!idName.StartsWith("android:") && !ResourceTable.HasName("Id", idName))
            {
                return Find("android:" + idName);
            }
            throw new InvalidOperationException("no view " + idName + " on this screen");
        }

        /// <summary>The shown view whose text is exactly this, such as a tab or a menu row.</summary>
        public View FindText(string text)
        {
            foreach (var root in Roots())
            {
                var view = Screen.Walk(root).OfType<TextView>().FirstOrDefault(v => v.IsShown && v.Text == text);
                if (view != null)
                {
                    return view;
                }
            }
            throw new InvalidOperationException("no view showing \"" + text + "\" on this screen");
        }

        public Type ActivityType(string name)
        {
            return AppAssembly.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && (t.Name == name || t.FullName == name))
                ?? throw new InvalidOperationException("no activity " + name);
        }

        static int Number(string[] parts, int index)
        {
            var words = string.Join(" ", parts.Skip(index)).Split(' ', StringSplitOptions.RemoveEmptyEntries);
            return words.Length > 0 && int.TryParse(words[0], out var n) ? n : throw new InvalidOperationException("a number is needed");
        }

        IRowsView Rows(string idName) => Find(idName) as IRowsView ?? throw new InvalidOperationException(idName + " is not a list");

        /// <summary>Chooses the item with that id name from the top open menu, else from the screen's options menu ("home" is the up arrow).</summary>
        void ChooseMenu(string idName)
        {
            int id = idName == "home" || idName == "android:home" ? global::Android.Resource.Id.Home : ResourceTable.IdOf("Id", idName);
            var open = OpenMenus.LastOrDefault();
            IMenu menu = open?.Menu ?? Top?.OptionsMenu ?? Top?.PerformCreateOptionsMenu();
            // The up arrow is taken even with no action bar in this stub. When the screen does not
            // handle it, this code presses back. Android's default handling of up only navigates
            // to a declared parent activity and otherwise does nothing.
            if (id == global::Android.Resource.Id.Home && open == null && Top != null)
            {
                var home = new DeviceMenu(Top).Add(0, id, 0, new Java.Lang.String("Navigate up"));
                if (!Top.PerformOptionsItemSelected(home))
                {
                    Top.OnBackPressed();
                }
                return;
            }
            var item = (id == 0 ? null : menu?.FindItem(id)) as DeviceMenuItem
                ?? throw new InvalidOperationException("no menu item " + idName + " in " + (open != null ? "the open menu" : "this screen's options menu"));
            if (!item.IsVisible)
            {
                throw new InvalidOperationException("menu item " + idName + " is hidden");
            }
            ChooseMenuItem(menu, item);
        }

        /// <summary>A tap on the Nth link (clickable span) of a text view; without LinkMovementMethod the tap goes to the text view itself, as on a phone.</summary>
        static void TapLink(TextView text, int index)
        {
            if (!(text.MovementMethod is Android.Text.Method.LinkMovementMethod))
            {
                text.PerformClick();
                return;
            }
            var spans = (text.TextFormatted as Android.Text.SpannableString)?.Spans ?? (text.TextFormatted as Android.Text.SpannableStringBuilder)?.Spans;
            var links = spans?.Select(s => s.what).OfType<Android.Text.Style.ClickableSpan>().ToList() ?? new List<Android.Text.Style.ClickableSpan>();
            if (index < 0 || index >= links.Count)
            {
                throw new InvalidOperationException("no link " + index + " in that text (it has " + links.Count + ")");
            }
            links[index].OnClick(text);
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
                case "tap" when parts.Length > 1 && parts[1] == "snackbar":
                    Loop.Invoke(() => (Snackbar?.Action ?? throw new InvalidOperationException("no snackbar action on the screen"))());
                    break;
                case "tap" when parts[1].StartsWith("\""):
                    Loop.Invoke(() => FindText(line.Trim().Substring(3).Trim().Trim('"')).PerformClick());
                    break;
                case "tap":
                    Loop.Invoke(() => Find(parts[1]).PerformClick());
                    break;
                case "type":
                    Loop.Invoke(() => ((TextView)Find(parts[1])).Text = parts.Length > 2 ? parts[2] : string.Empty);
                    break;
                case "check":
                    Loop.Invoke(() => ((CompoundButton)Find(parts[1])).PerformClick());
                    break;
                case "row":
                    Loop.Invoke(() => Rows(parts[1]).TapRow(Number(parts, 2)));
                    break;
                case "scroll":
                    if (parts.Length > 2)
                    {
                        Loop.Invoke(() => Rows(parts[1]).ScrollTo(Number(parts, 2)));
                    }
                    else
                    {
                        Loop.Invoke(() =>
                        {
                            var view = Find(parts[1]);
                            if (view is IRowsView rows)
                            {
                                rows.ScrollToEnd();
                            }
                            else
                            {
                                view.ScrollTo(view.ScrollX, 100000);
                            }
                        });
                    }
                    break;
                case "refresh":
                    Loop.Invoke(() => (Find(parts[1]) as IRefreshable ?? throw new InvalidOperationException(parts[1] + " can't be pulled to refresh")).PullToRefresh());
                    break;
                case "menu":
                    Loop.Invoke(() => ChooseMenu(parts[1]));
                    break;
                case "slide":
                    Loop.Invoke(() => ((SeekBar)Find(parts[1])).Slide(Number(parts, 2)));
                    break;
                case "link":
                    Loop.Invoke(() => TapLink((TextView)Find(parts[1]), parts.Length > 2 ? Number(parts, 2) : 0));
                    break;
                case "longtap":
                    Loop.Invoke(() => Find(parts[1]).PerformLongClick());
                    break;
                case "enter":
                    Loop.Invoke(() => ((TextView)Find(parts[1])).PressActionKey());
                    break;
                case "js":
                    var call = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    var target = call[2].Split('.', 2);
                    var web = Loop.Invoke(() => Find(call[1]) as Android.Webkit.WebView ?? throw new InvalidOperationException(call[1] + " is not a web view"));
                    web.CallJavascriptInterface(target[0], target[1], call.Skip(3).ToArray());
                    break;
                case "back" when PendingResult?.caller == Top:
                    AnswerPending(false);
                    break;
                case "back":
                    Back();
                    break;
                case "pick":
                case "photo":
                    AnswerPending(true, parts.Length > 1 ? parts[1] : null);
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
