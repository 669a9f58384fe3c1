// Stand-in for AndroidX (Fragment, ViewPager, AppCompat, Core) and Google Material's TabLayout:
// fragments run their lifecycle inside the hosting activity's views and add to its options menu;
// a pager shows its current page; tabs list the pager's page titles; the file provider names files
// by content uris; AppCompat's toolbar, action bar, alert dialog and menu popups (MenuBuilder,
// MenuPopupHelper) are shown through the device.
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
        public virtual void OnAttachFragment(Fragment fragment) { }

        /// <summary>Back first undoes the last fragment transaction put on the back stack.</summary>
        public override void OnBackPressed()
        {
            if (_fragmentManager == null || !_fragmentManager.PopBackStackImmediate())
            {
                base.OnBackPressed();
            }
        }
        public void SupportInvalidateOptionsMenu() => InvalidateOptionsMenu();

        internal override void DestroyFragments() => _fragmentManager?.RemoveAll();

        /// <summary>The shown fragments that have an options menu add their items after the activity's.</summary>
        internal override bool CreateFragmentMenus(IMenu menu)
        {
            bool any = false;
            foreach (var f in Shown())
            {
                f.OnCreateOptionsMenu(menu, MenuInflater);
                f.OnPrepareOptionsMenu(menu);
                any = true;
            }
            return any;
        }

        internal override bool FragmentsItemSelected(IMenuItem item) => Shown().Any(f => f.OnOptionsItemSelected(item));

        IEnumerable<Fragment> Shown() => _fragmentManager == null ? Enumerable.Empty<Fragment>() : _fragmentManager.AllShown().Where(f => f.HasOptionsMenu && f.IsAdded && !f.IsHidden).ToList();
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
        public FragmentManager ChildFragmentManager => _childFragmentManager ??= new FragmentManager(Activity) { Host = this };
        internal IEnumerable<Fragment> ChildShown() => _childFragmentManager?.AllShown() ?? Enumerable.Empty<Fragment>();
        public FragmentManager FragmentManager { get; internal set; }
        public FragmentManager ParentFragmentManager => FragmentManager;
        public string GetString(int resId) => Activity.GetString(resId);
        public string GetString(int resId, params Java.Lang.Object[] formatArgs) => Activity.GetString(resId, formatArgs);
        public Java.Lang.ICharSequence GetText(int resId) => Activity.GetText(resId);
        public void StartActivity(Intent intent) => Activity.StartActivity(intent);
        public void StartActivityForResult(Intent intent, int requestCode) => Activity.StartActivityForResult(intent, requestCode);
        public void RequestPermissions(string[] permissions, int requestCode) => Device.Phone.Current.RequestPermissions(Activity, permissions, requestCode);
        /// <summary>
        /// Always false in this stub, unlike AndroidX, which returns true when the user has denied
        /// the permission before without asking not to be asked again.
        /// </summary>
        public bool ShouldShowRequestPermissionRationale(string permission) => false;
        public FragmentActivity RequireActivity() => Activity ?? throw new Java.Lang.IllegalStateException("Fragment " + this + " not attached to an activity.");
        public Context RequireContext() => RequireActivity();
        public Bundle RequireArguments() => Arguments ?? throw new Java.Lang.IllegalStateException("Fragment " + this + " does not have any arguments.");
        public View RequireView() => View ?? throw new Java.Lang.IllegalStateException("Fragment " + this + " did not return a View from onCreateView() or this was called before onCreateView().");
        public LayoutInflater LayoutInflater => LayoutInflater.From(Activity);
        public string Tag { get; internal set; }
        public int Id { get; internal set; }
        public Fragment ParentFragment { get; internal set; }
        public Fragment TargetFragment { get; private set; }
        public int TargetRequestCode { get; private set; }
        public void SetTargetFragment(Fragment fragment, int requestCode) { TargetFragment = fragment; TargetRequestCode = requestCode; }
        public bool IsResumed { get; private set; }
        public bool IsHidden { get; internal set; }
        /// <summary>
        /// Always false in this stub, unlike AndroidX, which reports true once the fragment is
        /// detached; Detach here only hides the fragment.
        /// </summary>
        public bool IsDetached => false;
        public bool IsRemoving { get; private set; }
        public bool RetainInstance { get; set; }
        public bool HasOptionsMenu { get; private set; }
        public void SetHasOptionsMenu(bool hasMenu)
        {
            HasOptionsMenu = hasMenu;
            Activity?.InvalidateOptionsMenu();
        }

        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
        public virtual void OnPrepareOptionsMenu(IMenu menu) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual void OnHiddenChanged(bool hidden) { }
        public virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnViewStateRestored(Bundle savedInstanceState) { }
        public virtual void OnDetach() { }
        public virtual void OnLowMemory() { }
        public virtual void OnConfigurationChanged(Android.Content.Res.Configuration newConfig) { }
        public virtual void OnAttach(Android.App.Activity activity) { }
        public override string ToString() => GetType().Name + "{" + Handle.ToString("x") + (Tag != null ? " tag=" + Tag : "") + "}";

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
        public virtual void OnActivityResult(int requestCode, [Android.Runtime.GeneratedEnum] Android.App.Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [Android.Runtime.GeneratedEnum] Android.Content.PM.Permission[] grantResults) { }
        public virtual bool UserVisibleHint { get; set; } = true;

        /// <summary>Runs the fragment up to resumed and puts its view into the container.</summary>
        internal void Show(FragmentActivity activity, FragmentManager manager, ViewGroup container)
        {
            Activity = activity;
            FragmentManager = manager;
            IsRemoving = false;
            OnAttach((Android.App.Activity)activity);
            OnAttach((Context)activity);
            activity.OnAttachFragment(this);
            OnCreate(null);
            View = OnCreateView(LayoutInflater.From(activity), container, null);
            if (View != null)
            {
                container?.AddView(View);
                OnViewCreated(View, null);
            }
            OnActivityCreated(null);
            OnViewStateRestored(null);
            OnStart();
            OnResume();
            IsResumed = true;
            if (HasOptionsMenu)
            {
                activity.InvalidateOptionsMenu();
            }
        }

        internal void Hide()
        {
            _childFragmentManager?.RemoveAll();
            IsRemoving = true;
            IsResumed = false;
            OnPause();
            OnStop();
            OnDestroyView();
            (View?.Parent as ViewGroup)?.RemoveView(View);
            View = null;
            OnDestroy();
            OnDetach();
            if (HasOptionsMenu)
            {
                Activity?.InvalidateOptionsMenu();
            }
            Activity = null;
        }
    }

    public class FragmentManager : Java.Lang.Object
    {
        readonly FragmentActivity _activity;
        readonly List<(Fragment fragment, int containerId)> _added = new List<(Fragment, int)>();

        public FragmentManager(FragmentActivity activity) { _activity = activity; }

        readonly List<List<Action>> _backStack = new List<List<Action>>();

        public IList<Fragment> Fragments => _added.Select(a => a.fragment).ToList();
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);
        public Fragment FindFragmentById(int id) => _added.LastOrDefault(a => a.containerId == id).fragment;
        public Fragment FindFragmentByTag(string tag) => _added.LastOrDefault(a => a.fragment.Tag == tag).fragment;
        public int BackStackEntryCount => _backStack.Count;
        public bool IsDestroyed => _activity.IsDestroyed;
        /// <summary>
        /// Always false in this stub, unlike AndroidX, which reports true once the host has saved
        /// its state.
        /// </summary>
        public bool IsStateSaved => false;
        /// <summary>
        /// Does nothing and returns false in this stub, unlike AndroidX, which runs pending
        /// transactions and returns true if any ran; Commit here already runs its steps at once.
        /// </summary>
        public bool ExecutePendingTransactions() => false;
        internal IEnumerable<Fragment> AllShown() => _added.Select(a => a.fragment).Concat(_added.SelectMany(a => a.fragment.ChildShown())).ToList();

        /// <summary>Undoes the last transaction that was added to the back stack.</summary>
        public bool PopBackStackImmediate()
        {
            if (_backStack.Count == 0)
            {
                return false;
            }
            var undo = _backStack[_backStack.Count - 1];
            _backStack.RemoveAt(_backStack.Count - 1);
            undo.ForEach(u => u());
            return true;
        }

        public void PopBackStack() => Device.Phone.Current.Loop.Post(() => PopBackStackImmediate());
        /// <summary>
        /// The name and flags are ignored in this stub and only the last entry is popped, unlike
        /// AndroidX, which pops back to the named entry, or through it with the inclusive flag.
        /// </summary>
        public void PopBackStack(string name, int flags) => PopBackStack();
        internal void PushBackStack(List<Action> undo) => _backStack.Add(undo);

        internal void Hide(Fragment fragment, bool hidden)
        {
            if (fragment.IsHidden == hidden)
            {
                return;
            }
            fragment.IsHidden = hidden;
            if (fragment.View != null)
            {
                fragment.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
            }
            fragment.OnHiddenChanged(hidden);
        }

        internal int ContainerOf(Fragment fragment) => _added.FirstOrDefault(a => a.fragment == fragment).containerId;

        internal void Add(int containerId, Fragment fragment)
        {
            fragment.Id = containerId;
            fragment.Show(_activity, this, containerId == 0 ? null : (Host?.View?.FindViewById<ViewGroup>(containerId) ?? _activity.FindViewById<ViewGroup>(containerId)));
            _added.Add((fragment, containerId));
        }

        /// <summary>The fragment whose child fragments this manager holds (null for the activity's own).</summary>
        internal Fragment Host { get; set; }

        internal void Remove(Fragment fragment)
        {
            if (_added.RemoveAll(a => a.fragment == fragment) > 0)
            {
                fragment.Hide();
            }
        }

        internal void RemoveAll() => _added.Select(a => a.fragment).ToList().ForEach(Remove);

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

        readonly List<Action> _undo = new List<Action>();
        bool _backStack;

        public FragmentTransaction Add(int containerViewId, Fragment fragment) { _steps.Add(() => _manager.Add(containerViewId, fragment)); _undo.Add(() => _manager.Remove(fragment)); return this; }
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) { fragment.Tag = tag; return Add(containerViewId, fragment); }
        public FragmentTransaction Add(Fragment fragment, string tag) { fragment.Tag = tag; return Add(0, fragment); }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            _steps.Add(() =>
            {
                var old = _manager.Fragments.Where(f => _manager.ContainerOf(f) == containerViewId).ToList();
                _manager.Replace(containerViewId, fragment);
                _undo.Add(() =>
                {
                    _manager.Remove(fragment);
                    old.ForEach(f => _manager.Add(containerViewId, f));
                });
            });
            return this;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) { fragment.Tag = tag; return Replace(containerViewId, fragment); }
        /// <summary>
        /// No undo step is recorded, so popping the back stack in this stub does not re-add the
        /// removed fragment, unlike AndroidX, which reverses the removal.
        /// </summary>
        public FragmentTransaction Remove(Fragment fragment) { _steps.Add(() => _manager.Remove(fragment)); return this; }
        public FragmentTransaction Hide(Fragment fragment) { _steps.Add(() => _manager.Hide(fragment, true)); _undo.Add(() => _manager.Hide(fragment, false)); return this; }
        public FragmentTransaction Show(Fragment fragment) { _steps.Add(() => _manager.Hide(fragment, false)); _undo.Add(() => _manager.Hide(fragment, true)); return this; }
        /// <summary>
        /// Only hides the fragment's view in this stub, unlike AndroidX, whose detach destroys the
        /// view while keeping the fragment in the manager.
        /// </summary>
        public FragmentTransaction Detach(Fragment fragment) => Hide(fragment);
        public FragmentTransaction Attach(Fragment fragment) => Show(fragment);
        public FragmentTransaction AddToBackStack(string name) { _backStack = true; return this; }
        /// <summary>
        /// Animations, transitions and reordering are ignored in this stub.
        /// </summary>
        public FragmentTransaction SetCustomAnimations(int enter, int exit) => this;
        public FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) => this;
        public FragmentTransaction SetTransition(int transit) => this;
        public FragmentTransaction SetReorderingAllowed(bool reorderingAllowed) => this;
        public bool IsEmpty => _steps.Count == 0;

        /// <summary>
        /// Runs the steps at once and returns 0 in this stub, unlike AndroidX, which schedules them
        /// and returns the back stack entry id, or a negative number when not added to the back
        /// stack.
        /// </summary>
        public int Commit()
        {
            _steps.ForEach(s => s());
            if (_backStack)
            {
                _undo.Reverse();
                _manager.PushBackStack(new List<Action>(_undo));
            }
            return 0;
        }

        public int CommitAllowingStateLoss() => Commit();
        /// <summary>
        /// Also pushes a back stack entry in this stub, unlike AndroidX, whose commitNow throws
        /// IllegalStateException for a transaction added to the back stack.
        /// </summary>
        public void CommitNow() => Commit();
        public void CommitNowAllowingStateLoss() => Commit();
    }

    /// <summary>Keeps each page's fragment once made (FragmentStatePagerAdapter lets go of pages that leave).</summary>
    public abstract class FragmentPagerAdapter : AndroidX.ViewPager.Widget.PagerAdapter
    {
        public const int BehaviorResumeOnlyCurrentFragment = 1;
        readonly Dictionary<int, Fragment> _fragments = new Dictionary<int, Fragment>();

        protected FragmentPagerAdapter(FragmentManager fm) { Manager = fm; }
        protected FragmentPagerAdapter(FragmentManager fm, int behavior) : this(fm) { }

        internal FragmentManager Manager { get; }
        public abstract Fragment GetItem(int position);
        public virtual long GetItemId(int position) => position;

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            if (!_fragments.TryGetValue(position, out var fragment))
            {
                fragment = GetItem(position);
                _fragments[position] = fragment;
            }
            return fragment;
        }

        /// <summary>
        /// In this stub the page's fragment is destroyed and detached, and on return the kept
        /// instance runs its whole lifecycle again, unlike AndroidX, which only detaches it.
        /// </summary>
        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => Manager.RemovePage((Fragment)@object);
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

        public const int BehaviorResumeOnlyCurrentFragment = 1;
    }
}

namespace AndroidX.ViewPager.Widget
{
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1;
        public const int PositionNone = -2;

        public abstract int Count { get; }
        public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;
        public virtual bool IsViewFromObject(View view, Java.Lang.Object @object) => @object is View v ? v == view : (@object as AndroidX.Fragment.App.Fragment)?.View == view;
        public virtual float GetPageWidth(int position) => 1f;
        public virtual void StartUpdate(ViewGroup container) { }
        public virtual void FinishUpdate(ViewGroup container) { }
        public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object) { }
        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => throw new Java.Lang.UnsupportedOperationException("Required method instantiateItem was not overridden");
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => throw new Java.Lang.UnsupportedOperationException("Required method destroyItem was not overridden");
        public virtual void NotifyDataSetChanged() => Changed?.Invoke();
        internal event Action Changed;
    }

    /// <summary>
    /// Shows the current page: for a fragment adapter, that page's fragment view; for another
    /// adapter, the view its InstantiateItem puts into the pager. A change the adapter reports
    /// shows the page again when its GetItemPosition says PositionNone.
    /// </summary>
    public class ViewPager : FrameLayout
    {
        PagerAdapter _adapter;
        int _current;
        Java.Lang.Object _shown;
        int _shownPosition;
        readonly List<IOnPageChangeListener> _listeners = new List<IOnPageChangeListener>();

        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<PageSelectedEventArgs> PageSelected;
        public event EventHandler<PageScrolledEventArgs> PageScrolled;
        public event EventHandler<PageScrollStateChangedEventArgs> PageScrollStateChanged;
        /// <summary>
        /// Stored but unused in this stub; only the current page is ever instantiated, unlike
        /// AndroidX, which keeps this many pages on each side of it (1 by default).
        /// </summary>
        public int OffscreenPageLimit { get; set; }
        public int PageMargin { get; set; }
        /// <summary>
        /// The transformer is ignored in this stub.
        /// </summary>
        public void SetPageTransformer(bool reverseDrawingOrder, IPageTransformer transformer) { }
        public void AddOnPageChangeListener(IOnPageChangeListener listener) => _listeners.Add(listener);
        public void RemoveOnPageChangeListener(IOnPageChangeListener listener) => _listeners.Remove(listener);
        public void ClearOnPageChangeListeners() => _listeners.Clear();

        public PagerAdapter Adapter
        {
            get => _adapter;
            set
            {
                HidePage();
                if (_adapter != null)
                {
                    _adapter.Changed -= AdapterChanged;
                }
                _adapter = value;
                _current = 0;
                if (_adapter != null)
                {
                    _adapter.Changed += AdapterChanged;
                }
                ShowPage();
            }
        }

        public int CurrentItem
        {
            get => _current;
            set => SetCurrentItem(value, true);
        }

        /// <summary>The user swipes (or the app pages) to that page.</summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (_adapter == null || _adapter.Count == 0)
            {
                return;
            }
            item = System.Math.Max(0, System.Math.Min(item, _adapter.Count - 1));
            if (item == _current && _shown != null)
            {
                return;
            }
            HidePage();
            _current = item;
            ShowPage();
            _listeners.ToList().ForEach(l => l.OnPageScrolled(item, 0, 0));
            PageScrolled?.Invoke(this, new PageScrolledEventArgs(item, 0, 0));
            _listeners.ToList().ForEach(l => l.OnPageSelected(item));
            PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
            _listeners.ToList().ForEach(l => l.OnPageScrollStateChanged(0));
            PageScrollStateChanged?.Invoke(this, new PageScrollStateChangedEventArgs(0));
        }

        protected virtual bool CanScroll(View v, bool checkV, int dx, int x, int y) => false;
        /// <summary>
        /// Touch is ignored in this stub, so pages cannot be swiped, unlike AndroidX, which pages
        /// by dragging.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent ev) => false;
        public override bool OnTouchEvent(MotionEvent e) => false;
        /// <summary>
        /// In this stub any direction but left pages forward, backward included, and the result is
        /// always true, unlike AndroidX, which also pages back for backward.
        /// </summary>
        public bool ArrowScroll(int direction) { SetCurrentItem(_current + (direction == (int)FocusSearchDirection.Left ? -1 : 1), true); return true; }

        void AdapterChanged()
        {
            if (_adapter.Count == 0)
            {
                HidePage();
                _current = 0;
                return;
            }
            if (_shown == null || _current >= _adapter.Count || _adapter.GetItemPosition(_shown) == PagerAdapter.PositionNone)
            {
                HidePage();
                _current = System.Math.Min(_current, _adapter.Count - 1);
                ShowPage();
            }
        }

        void HidePage()
        {
            if (_shown != null)
            {
                _adapter.StartUpdate(this);
                _adapter.DestroyItem(this, _shownPosition, _shown);
                _adapter.FinishUpdate(this);
                _shown = null;
            }
            RemoveAllViews();
        }

        void ShowPage()
        {
            if (_adapter == null || _current >= _adapter.Count)
            {
                return;
            }
            _adapter.StartUpdate(this);
            _shown = _adapter.InstantiateItem(this, _current);
            _shownPosition = _current;
            if (_adapter is AndroidX.Fragment.App.FragmentStatePagerAdapter fragments)
            {
                var fragment = (AndroidX.Fragment.App.Fragment)_shown;
                fragment.UserVisibleHint = true;
                fragments.Manager.ShowPage(fragment, this);
            }
            else if (_adapter is AndroidX.Fragment.App.FragmentPagerAdapter kept)
            {
                var fragment = (AndroidX.Fragment.App.Fragment)_shown;
                fragment.UserVisibleHint = true;
                kept.Manager.ShowPage(fragment, this);
            }
            _adapter.SetPrimaryItem(this, _current, _shown);
            _adapter.FinishUpdate(this);
        }

        public interface IOnPageChangeListener : Android.Runtime.IJavaObject
        {
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageScrollStateChanged(int state);
            void OnPageSelected(int position);
        }

        public interface IPageTransformer : Android.Runtime.IJavaObject
        {
            void TransformPage(View page, float position);
        }

        public class SimpleOnPageChangeListener : Java.Lang.Object, IOnPageChangeListener
        {
            public virtual void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels) { }
            public virtual void OnPageScrollStateChanged(int state) { }
            public virtual void OnPageSelected(int position) { }
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) { Position = position; }
            public int Position { get; }
        }

        public class PageScrolledEventArgs : EventArgs
        {
            public PageScrolledEventArgs(int position, float positionOffset, int positionOffsetPixels) { Position = position; PositionOffset = positionOffset; PositionOffsetPixels = positionOffsetPixels; }
            public int Position { get; }
            public float PositionOffset { get; }
            public int PositionOffsetPixels { get; }
        }

        public class PageScrollStateChangedEventArgs : EventArgs
        {
            public PageScrollStateChangedEventArgs(int state) { State = state; }
            public int State { get; }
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

        /// <summary>
        /// In this stub the tabs are built once, unlike Material's TabLayout, whose tabs follow
        /// later adapter changes and mark the selected page.
        /// </summary>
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
        public static Android.Graphics.Drawables.Drawable GetDrawable(Context context, int id) => context.Resources.GetDrawable(id);
        public static Android.Content.Res.ColorStateList GetColorStateList(Context context, int id) => Android.Content.Res.ColorStateList.ValueOf(context.Resources.GetColor(id));
        public static void StartActivity(Context context, Intent intent, Bundle options) => context.StartActivity(intent);
        /// <summary>
        /// Starts an ordinary service in this stub, unlike AndroidX, which calls
        /// startForegroundService where the platform has it.
        /// </summary>
        public static void StartForegroundService(Context context, Intent intent) => context.StartService(intent);
        /// <summary>
        /// Returns only the primary external directory in this stub, unlike AndroidX, which returns
        /// one entry per shared storage volume.
        /// </summary>
        public static Java.IO.File[] GetExternalFilesDirs(Context context, string type) => new[] { context.GetExternalFilesDir(type) };
    }
}

namespace AndroidX.Core.Content
{
    /// <summary>Hands out content:// uris for the app's files, named by the provider's authority and the file's path.</summary>
    public class FileProvider : Java.Lang.Object
    {
        /// <summary>
        /// Any file is accepted and named under a fixed root segment in this stub, unlike AndroidX,
        /// which maps the path through the provider's configured paths and throws
        /// IllegalArgumentException for a file outside them.
        /// </summary>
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
        /// <summary>
        /// Always false in this stub, unlike AndroidX, which returns true after an earlier denial
        /// without asking not to be asked again.
        /// </summary>
        public static bool ShouldShowRequestPermissionRationale(Android.App.Activity activity, string permission) => false;
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        ActionBar _supportActionBar;

        /// <summary>The app bar: the toolbar given to SetSupportActionBar, else the screen's own.</summary>
        public ActionBar SupportActionBar => _supportActionBar ??= new ActionBar(null);

        public void SetSupportActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) => _supportActionBar = new ActionBar(toolbar);
        public bool SupportRequestWindowFeature(int featureId) => true;
        public virtual bool OnSupportNavigateUp() { OnBackPressed(); return true; }
        public MenuInflater SupportMenuInflater => MenuInflater;
        /// <summary>
        /// A new delegate on each call in this stub, unlike AppCompat, which keeps one delegate per
        /// activity.
        /// </summary>
        public AppCompatDelegate Delegate => new AppCompatDelegate();
    }

    public class AppCompatDelegate : Java.Lang.Object
    {
        public const int ModeNightNo = 1;
        public const int ModeNightYes = 2;
        public const int ModeNightFollowSystem = -1;
        public static int DefaultNightMode { get; set; } = ModeNightFollowSystem;
        public static void SetCompatVectorFromResourcesEnabled(bool enabled) { }
    }

    /// <summary>The app bar: its title and up arrow, shown on the toolbar when there is one.</summary>
    public class ActionBar : Java.Lang.Object
    {
        readonly AndroidX.AppCompat.Widget.Toolbar _toolbar;
        string _title;

        internal ActionBar(AndroidX.AppCompat.Widget.Toolbar toolbar) { _toolbar = toolbar; }

        public string Title
        {
            get => _toolbar != null ? _toolbar.Title : _title;
            set
            {
                _title = value;
                if (_toolbar != null)
                {
                    _toolbar.Title = value;
                }
            }
        }

        public Java.Lang.ICharSequence TitleFormatted { get => Title == null ? null : new Java.Lang.String(Title); set => Title = value?.ToString(); }
        public string Subtitle { get; set; }
        public bool IsShowing { get; private set; } = true;
        public bool HomeAsUp { get; private set; }
        public global::Android.Views.View CustomView { get; private set; }
        public float Elevation { get; set; }
        public void SetTitle(int resId) => Title = Android.App.Application.Context.GetString(resId);
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => HomeAsUp = showHomeAsUp;
        public void SetHomeButtonEnabled(bool enabled) { }
        public void SetDisplayShowHomeEnabled(bool showHome) { }
        public void SetDisplayShowTitleEnabled(bool showTitle) { }
        public void SetDisplayShowCustomEnabled(bool showCustom) { }
        public void SetCustomView(global::Android.Views.View view) => CustomView = view;
        public void SetCustomView(int resId) => CustomView = LayoutInflater.From(Android.App.Application.Context).Inflate(resId, null);
        public void SetHomeAsUpIndicator(int resId) { }
        public void SetHomeAsUpIndicator(Android.Graphics.Drawables.Drawable indicator) { }
        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable d) { }
        public void SetIcon(int resId) { }
        public void Show() => IsShowing = true;
        public void Hide() => IsShowing = false;
    }

    public class AlertDialog : Android.App.AlertDialog
    {
        public AlertDialog(Context context) : base(context) { }
        protected AlertDialog(Context context, int themeResId) : base(context, themeResId) { }

        public new class Builder : Java.Lang.Object
        {
            readonly global::Android.App.AlertDialog.Builder _builder;
            readonly AlertDialog _dialog;

            public Builder(Context context) : this(context, 0) { }

            /// <summary>
            /// The theme is ignored in this stub.
            /// </summary>
            public Builder(Context context, int themeResId)
            {
                _dialog = new AlertDialog(context);
                _builder = new global::Android.App.AlertDialog.Builder(_dialog);
                Context = context;
            }

            public Context Context { get; }
            public Builder SetTitle(string title) { _builder.SetTitle(title); return this; }
            public Builder SetTitle(int titleId) { _builder.SetTitle(titleId); return this; }
            public Builder SetMessage(string message) { _builder.SetMessage(message); return this; }
            public Builder SetMessage(int messageId) { _builder.SetMessage(messageId); return this; }
            public Builder SetCancelable(bool cancelable) { _builder.SetCancelable(cancelable); return this; }
            public Builder SetView(global::Android.Views.View view) { _builder.SetView(view); return this; }
            public Builder SetView(int layoutResId) { _builder.SetView(layoutResId); return this; }
            /// <summary>
            /// The icon is ignored in this stub.
            /// </summary>
            public Builder SetIcon(int iconId) => this;
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { _builder.SetPositiveButton(text, handler); return this; }
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { _builder.SetNegativeButton(text, handler); return this; }
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { _builder.SetNeutralButton(text, handler); return this; }
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) { _builder.SetPositiveButton(textId, handler); return this; }
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) { _builder.SetNegativeButton(textId, handler); return this; }
            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { _builder.SetItems(items, handler); return this; }
            public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler) { _builder.SetSingleChoiceItems(items, checkedItem, handler); return this; }
            public Builder SetOnDismissListener(IDialogInterfaceOnDismissListener listener) { _builder.SetOnDismissListener(listener); return this; }
            public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener listener) { _builder.SetOnCancelListener(listener); return this; }
            /// <summary>
            /// Returns the same dialog on every call in this stub, unlike the platform builder,
            /// whose create makes a new dialog each time.
            /// </summary>
            public AlertDialog Create() => _dialog;
            public AlertDialog Show() { _dialog.Show(); return _dialog; }
        }
    }
}

namespace AndroidX.AppCompat.Widget
{
    /// <summary>A toolbar: its title shows as its first child; it can hold a menu and a navigation (up) button.</summary>
    public class Toolbar : ViewGroup
    {
        readonly TextView _title;
        Device.DeviceMenu _menu;

        public Toolbar(Context context) : this(context, null) { }

        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _title = new TextView(context);
            var t = attrs?.GetAttributeValue(null, "title");
            if (t != null)
            {
                _title.Text = t;
            }
            AddView(_title);
        }

        public event EventHandler<NavigationClickEventArgs> NavigationClick;
        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;
        IOnMenuItemClickListener _listener;
        global::Android.Views.View.IOnClickListener _navigation;

        public string Title { get => _title.Text; set => _title.Text = value; }
        public Java.Lang.ICharSequence TitleFormatted { get => _title.TextFormatted; set => _title.TextFormatted = value; }
        public string Subtitle { get; set; }
        public IMenu Menu => _menu ??= new Device.DeviceMenu(Context);
        public void SetTitle(int resId) => Title = Context.GetString(resId);
        public void SetTitleTextColor(Android.Graphics.Color color) => _title.SetTextColor(color);
        public void SetSubtitleTextColor(Android.Graphics.Color color) { }
        public void SetNavigationIcon(int resId) { }
        public void SetNavigationIcon(Android.Graphics.Drawables.Drawable icon) { }
        public void SetNavigationOnClickListener(global::Android.Views.View.IOnClickListener listener) => _navigation = listener;
        public void SetOnMenuItemClickListener(IOnMenuItemClickListener listener) => _listener = listener;
        public void SetContentInsetsAbsolute(int contentInsetLeft, int contentInsetRight) { }
        public void InflateMenu(int resId) => new MenuInflater(Context).Inflate(resId, Menu);

        /// <summary>A tap on the navigation (up) button.</summary>
        public void PerformNavigationClick()
        {
            _navigation?.OnClick(this);
            NavigationClick?.Invoke(this, new NavigationClickEventArgs(this));
        }

        internal bool ChooseItem(IMenuItem item)
        {
            bool handled = _listener?.OnMenuItemClick(item) ?? false;
            if (MenuItemClick != null)
            {
                var args = new MenuItemClickEventArgs(true, item);
                MenuItemClick(this, args);
                handled |= args.Handled;
            }
            return handled;
        }

        public interface IOnMenuItemClickListener : Android.Runtime.IJavaObject
        {
            bool OnMenuItemClick(IMenuItem item);
        }

        public class NavigationClickEventArgs : EventArgs
        {
            public NavigationClickEventArgs(global::Android.Views.View view) { View = view; }
            public global::Android.Views.View View { get; }
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item) { Handled = handled; Item = item; }
            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }
    }

    public class AppCompatTextView : TextView
    {
        public AppCompatTextView(Context context) : base(context) { }
        public AppCompatTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatTextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    public class AppCompatEditText : EditText
    {
        public AppCompatEditText(Context context) : base(context) { }
        public AppCompatEditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    public class AppCompatButton : Button
    {
        public AppCompatButton(Context context) : base(context) { }
        public AppCompatButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class AppCompatImageView : ImageView
    {
        public AppCompatImageView(Context context) : base(context) { }
        public AppCompatImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AppCompatImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    public class AppCompatCheckBox : CheckBox
    {
        public AppCompatCheckBox(Context context) : base(context) { }
        public AppCompatCheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class SwitchCompat : CompoundButton
    {
        public SwitchCompat(Context context) : base(context) { }
        public SwitchCompat(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public string TextOn { get; set; }
        public string TextOff { get; set; }
    }

    /// <summary>AppCompat's popup menu: as Android.Widget.PopupMenu.</summary>
    public class PopupMenu : Android.Widget.PopupMenu
    {
        public PopupMenu(Context context, global::Android.Views.View anchor) : base(context, anchor) { }
        public PopupMenu(Context context, global::Android.Views.View anchor, GravityFlags gravity) : base(context, anchor, gravity) { }
    }
}

namespace AndroidX.AppCompat.View.Menu
{
    /// <summary>A menu built in code (AppCompat's MenuBuilder): its callback hears the chosen item.</summary>
    public class MenuBuilder : Device.DeviceMenu
    {
        ICallback _callback;

        public MenuBuilder(Context context) : base(context) { }

        public void SetCallback(ICallback cb) => _callback = cb;
        public bool OptionalIconsVisible { get; private set; }
        public void SetOptionalIconsVisible(bool visible) => OptionalIconsVisible = visible;
        public new IMenuItem FindItem(int id) => base.FindItem(id);

        internal bool Dispatch(IMenuItem item) => _callback?.OnMenuItemSelected(this, item) ?? false;
        internal void ModeChange() => _callback?.OnMenuModeChange(this);

        public interface ICallback : Android.Runtime.IJavaObject
        {
            bool OnMenuItemSelected(MenuBuilder menu, IMenuItem item);
            void OnMenuModeChange(MenuBuilder menu);
        }
    }

    /// <summary>Shows a MenuBuilder as a popup on its anchor; the device's "menu" command chooses from it.</summary>
    public class MenuPopupHelper : Java.Lang.Object
    {
        readonly MenuBuilder _menu;

        public MenuPopupHelper(Context context, MenuBuilder menu) : this(context, menu, null) { }
        public MenuPopupHelper(Context context, MenuBuilder menu, global::Android.Views.View anchorView) { _menu = menu; AnchorView = anchorView; }
        /// <summary>
        /// The overflow-only flag and popup style are ignored in this stub.
        /// </summary>
        public MenuPopupHelper(Context context, MenuBuilder menu, global::Android.Views.View anchorView, bool overflowOnly, int popupStyleAttr) : this(context, menu, anchorView) { }

        public global::Android.Views.View AnchorView { get; set; }
        public int Gravity { get; set; }
        public bool IsShowing => Device.Phone.Current.OpenMenus.Any(m => m.Menu == _menu);
        public event EventHandler DismissEvent;
        public void SetForceShowIcon(bool forceShowIcon) { }
        public void SetAnchorView(global::Android.Views.View anchor) => AnchorView = anchor;
        public void SetGravity(int gravity) => Gravity = gravity;
        public void SetOnDismissListener(global::Android.Widget.PopupWindow.IOnDismissListener listener) => _dismissListener = listener;
        global::Android.Widget.PopupWindow.IOnDismissListener _dismissListener;

        public void Show() => Device.Phone.Current.OpenMenu(new Device.OpenMenu(_menu, item => _menu.Dispatch(item), Dismissed));
        /// <summary>
        /// Always true in this stub, even with no anchor view, unlike AppCompat, whose tryShow
        /// returns false without an anchor.
        /// </summary>
        public bool TryShow() { Show(); return true; }

        public void Dismiss()
        {
            if (Device.Phone.Current.CloseMenu(_menu))
            {
                Dismissed();
            }
        }

        void Dismissed()
        {
            _dismissListener?.OnDismiss();
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
