// Stand-in for AndroidX (Fragment, ViewPager, AppCompat, Core) and Google Material's TabLayout:
// fragments run their lifecycle inside the hosting activity's views; a pager shows its current
// page's fragment; tabs list the pager's page titles; the file provider names files by content uris.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace AndroidX.Fragment.App
{
    public class FragmentActivity : Android.App.Activity
    {
        FragmentManager _fragmentManager;
        public FragmentManager SupportFragmentManager => _fragmentManager ??= new FragmentManager(this);
    }

    public class Fragment : Java.Lang.Object
    {
        FragmentManager _childFragmentManager;

        public Fragment() { }

        public FragmentActivity Activity { get; internal set; }
        public Context Context => Activity;
        public Bundle Arguments { get; set; }
        public View View { get; internal set; }
        public bool IsAdded => Activity != null;
        public bool IsVisible => IsAdded && View != null && View.IsShown;
        public Android.Content.Res.Resources Resources => Activity.Resources;
        public FragmentManager ChildFragmentManager => _childFragmentManager ??= new FragmentManager(Activity);
        public FragmentManager FragmentManager { get; internal set; }
        public string GetString(int resId) => Activity.GetString(resId);
        public void StartActivity(Intent intent) => Activity.StartActivity(intent);
        public void StartActivityForResult(Intent intent, int requestCode) => Activity.StartActivityForResult(intent, requestCode);

        public virtual void OnAttach(Context context) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Android.Content.PM.Permission[] grantResults) { }
        public virtual bool UserVisibleHint { get; set; }

        /// <summary>Runs the fragment up to resumed and puts its view into the container.</summary>
        internal void Show(FragmentActivity activity, FragmentManager manager, ViewGroup container)
        {
            Activity = activity;
            FragmentManager = manager;
            OnAttach(activity);
            OnCreate(null);
            View = OnCreateView(LayoutInflater.From(activity), container, null);
            if (View != null)
            {
                container?.AddView(View);
                OnViewCreated(View, null);
            }
            OnActivityCreated(null);
            OnStart();
            OnResume();
        }

        internal void Hide()
        {
            OnPause();
            OnStop();
            OnDestroyView();
            (View?.Parent as ViewGroup)?.RemoveView(View);
            View = null;
            OnDestroy();
            Activity = null;
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        readonly FragmentActivity _activity;
        readonly List<(Fragment fragment, int containerId)> _added = new List<(Fragment, int)>();

        public FragmentManager(FragmentActivity activity) { _activity = activity; }

        public IList<Fragment> Fragments => _added.Select(a => a.fragment).ToList();
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        public Fragment FindFragmentById(int id) => _added.LastOrDefault(a => a.containerId == id).fragment;

        internal void Add(int containerId, Fragment fragment)
        {
            fragment.Show(_activity, this, _activity.FindViewById<ViewGroup>(containerId));
            _added.Add((fragment, containerId));
        }

        internal void Remove(Fragment fragment)
        {
            if (_added.RemoveAll(a => a.fragment == fragment) > 0)
            {
                fragment.Hide();
            }
        }

        internal void ShowPage(Fragment fragment, ViewGroup pager)
        {
            fragment.Show(_activity, this, pager);
            _added.Add((fragment, pager.Id));
        }

        internal void RemovePage(Fragment fragment) => Remove(fragment);

        internal void Replace(int containerId, Fragment fragment)
        {
            foreach (var old in _added.Where(a => a.containerId == containerId).ToList())
            {
                Remove(old.fragment);
            }
            Add(containerId, fragment);
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager _manager;
        readonly List<Action> _steps = new List<Action>();

        public FragmentTransaction(FragmentManager manager) { _manager = manager; }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) { _steps.Add(() => _manager.Add(containerViewId, fragment)); return this; }
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) { _steps.Add(() => _manager.Replace(containerViewId, fragment)); return this; }
        public FragmentTransaction Remove(Fragment fragment) { _steps.Add(() => _manager.Remove(fragment)); return this; }
        public FragmentTransaction AddToBackStack(string name) => this;
        public int Commit() { _steps.ForEach(s => s()); return 0; }
        public int CommitAllowingStateLoss() => Commit();
    }

    public abstract class FragmentStatePagerAdapter : AndroidX.ViewPager.Widget.PagerAdapter
    {
        protected FragmentStatePagerAdapter(FragmentManager fm) { Manager = fm; }
        protected FragmentStatePagerAdapter(FragmentManager fm, int behavior) : this(fm) { }

        readonly Dictionary<int, Fragment> _fragments = new Dictionary<int, Fragment>();

        internal FragmentManager Manager { get; }
        public abstract Fragment GetItem(int position);

        /// <summary>The page's fragment: the one made for it already, else a new one from GetItem.</summary>
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            if (!_fragments.TryGetValue(position, out var fragment))
            {
                fragment = GetItem(position);
                _fragments[position] = fragment;
            }
            return fragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            _fragments.Remove(position);
            Manager.RemovePage((Fragment)@object);
        }
    }
}

namespace AndroidX.ViewPager.Widget
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }
        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new Java.Lang.UnsupportedOperationException("Required method instantiateItem was not overridden");
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => throw new Java.Lang.UnsupportedOperationException("Required method destroyItem was not overridden");
        public virtual void NotifyDataSetChanged() => Changed?.Invoke();
        internal event Action Changed;
    }

    /// <summary>Shows the current page: for a fragment adapter, that page's fragment view.</summary>
    public class ViewPager : FrameLayout
    {
        PagerAdapter _adapter;
        int _current;
        AndroidX.Fragment.App.Fragment _shown;
        int _shownPosition;

        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<PageSelectedEventArgs> PageSelected;
        public int OffscreenPageLimit { get; set; }

        public PagerAdapter Adapter
        {
            get => _adapter;
            set
            {
                HidePage();
                _adapter = value;
                _current = 0;
                ShowPage();
            }
        }

        public int CurrentItem
        {
            get => _current;
            set
            {
                if (_adapter == null || value < 0 || value >= _adapter.Count || value == _current)
                {
                    return;
                }
                HidePage();
                _current = value;
                ShowPage();
                PageSelected?.Invoke(this, new PageSelectedEventArgs(value));
            }
        }

        public void SetCurrentItem(int item, bool smoothScroll) => CurrentItem = item;

        void HidePage()
        {
            if (_shown != null)
            {
                _adapter.DestroyItem(this, _shownPosition, _shown);
                _shown = null;
            }
            RemoveAllViews();
        }

        void ShowPage()
        {
            if (_adapter is AndroidX.Fragment.App.FragmentStatePagerAdapter fragments && _current < fragments.Count)
            {
                _shown = (AndroidX.Fragment.App.Fragment)fragments.InstantiateItem(this, _current);
                _shownPosition = _current;
                fragments.Manager.ShowPage(_shown, this);
                _shown.UserVisibleHint = true;
            }
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) { Position = position; }
            public int Position { get; }
        }
    }
}

namespace Google.Android.Material.Tabs
{
    /// <summary>The tab strip of a pager: one tab a page, titled by the pager's adapter.</summary>
    public class TabLayout : LinearLayout
    {
        AndroidX.ViewPager.Widget.ViewPager _pager;

        public TabLayout(Context context) : base(context) { }
        public TabLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int TabCount => ChildCount;

        public void SetupWithViewPager(AndroidX.ViewPager.Widget.ViewPager viewPager)
        {
            _pager = viewPager;
            RemoveAllViews();
            if (viewPager?.Adapter == null)
            {
                return;
            }
            for (int i = 0; i < viewPager.Adapter.Count; i++)
            {
                var position = i;
                var tab = new TextView(Context) { Text = viewPager.Adapter.GetPageTitleFormatted(i)?.ToString() ?? string.Empty };
                tab.Click += (sender, e) => _pager.CurrentItem = position;
                AddView(tab);
            }
        }
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Android.Graphics.Color GetColor(Context context, int id) => context.Resources.GetColor(id);
        public static Android.Content.PM.Permission CheckSelfPermission(Context context, string permission) => Device.Phone.Current.CheckPermission(permission);
    }
}

namespace AndroidX.Core.Content
{
    /// <summary>Hands out content:// uris for the app's files, named by the provider's authority and the file's path.</summary>
    public class FileProvider : Java.Lang.Object
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            var path = string.Join("/", file.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.EscapeDataString));
            return Android.Net.Uri.Parse("content://" + authority + "/root/" + path);
        }
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        /// <summary>The device answers at once with its permission state, as the user's choice would.</summary>
        public static void RequestPermissions(Android.App.Activity activity, string[] permissions, int requestCode) => Device.Phone.Current.RequestPermissions(activity, permissions, requestCode);
        public static bool ShouldShowRequestPermissionRationale(Android.App.Activity activity, string permission) => false;
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
    }

    public class AlertDialog : Android.App.AlertDialog
    {
        public AlertDialog(Context context) : base(context) { }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : Android.Widget.FrameLayout
    {
        public Toolbar(Context context) : base(context) { }
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public string Title { get; set; }
    }
}
