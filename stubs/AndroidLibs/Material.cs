// Stand-in for Google Material components (Xamarin.Google.Android.Material) that the app names:
// the app bar layout (which reports its offset to listeners when it is expanded or collapsed),
// the snackbar (shown through the device, which prints it) and the Material alert dialog builder.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Device;

namespace Google.Android.Material.AppBar
{
    /// <summary>The collapsing app bar: expanded at offset 0, collapsed at minus its scroll range.</summary>
    public class AppBarLayout : LinearLayout
    {
        readonly List<IOnOffsetChangedListener> _listeners = new List<IOnOffsetChangedListener>();
        EventHandler<OffsetChangedEventArgs> _offsetChanged;

        public AppBarLayout(Context context) : base(context) { Orientation = Orientation.Vertical; }
        public AppBarLayout(Context context, IAttributeSet attrs) : base(context, attrs) { Orientation = Orientation.Vertical; }

        /// <summary>
        /// Fixed at 300 whatever the children, where the real layout sums the heights of its
        /// scrolling children.
        /// </summary>
        public int TotalScrollRange => 300;
        public int VerticalOffset { get; private set; }
        public bool Expanded => VerticalOffset == 0;

        /// <summary>Like Android, a new listener hears the current offset on the next layout.</summary>
        public event EventHandler<OffsetChangedEventArgs> OffsetChanged
        {
            add
            {
                _offsetChanged += value;
                Phone.Current.Loop.Post(() => value(this, new OffsetChangedEventArgs(this, VerticalOffset)));
            }
            remove { _offsetChanged -= value; }
        }

        public void AddOnOffsetChangedListener(IOnOffsetChangedListener listener)
        {
            _listeners.Add(listener);
            Phone.Current.Loop.Post(() => listener.OnOffsetChanged(this, VerticalOffset));
        }

        public void RemoveOnOffsetChangedListener(IOnOffsetChangedListener listener) => _listeners.Remove(listener);
        public void SetExpanded(bool expanded) => SetExpanded(expanded, true);

        /// <summary>
        /// The animate flag is ignored: the offset jumps to its end and listeners hear one value,
        /// where the real bar animates and reports each step.
        /// </summary>
        public void SetExpanded(bool expanded, bool animate)
        {
            int offset = expanded ? 0 : -TotalScrollRange;
            if (offset == VerticalOffset)
            {
                return;
            }
            VerticalOffset = offset;
            _listeners.ToList().ForEach(l => l.OnOffsetChanged(this, offset));
            _offsetChanged?.Invoke(this, new OffsetChangedEventArgs(this, offset));
        }

        public interface IOnOffsetChangedListener : IJavaObject
        {
            void OnOffsetChanged(AppBarLayout appBarLayout, int verticalOffset);
        }

        public class OffsetChangedEventArgs : EventArgs
        {
            public OffsetChangedEventArgs(AppBarLayout appBarLayout, int verticalOffset) { AppBarLayout = appBarLayout; VerticalOffset = verticalOffset; }
            public AppBarLayout AppBarLayout { get; }
            public int VerticalOffset { get; }
        }

        public new class LayoutParams : LinearLayout.LayoutParams
        {
            public const int ScrollFlagScroll = 1;
            public const int ScrollFlagExitUntilCollapsed = 2;
            public const int ScrollFlagEnterAlways = 4;
            public const int ScrollFlagSnap = 16;

            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams p) : base(p) { }
            public int ScrollFlags { get; set; }
        }
    }

    public class CollapsingToolbarLayout : FrameLayout
    {
        public CollapsingToolbarLayout(Context context) : base(context) { }
        public CollapsingToolbarLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public string Title { get; set; }
        public bool TitleEnabled { get; set; } = true;
    }
}

namespace Google.Android.Material.Snackbar
{
    /// <summary>A message bar at the bottom of the screen: the device prints it as it is shown; its action runs when tapped ("tap snackbar").</summary>
    public class Snackbar : Java.Lang.Object
    {
        public const int LengthIndefinite = -2;
        public const int LengthShort = -1;
        public const int LengthLong = 0;

        string _text;
        string _actionText;
        Action<View> _action;
        readonly View _anchor;

        Snackbar(View view, string text, int duration) { _anchor = view; _text = text; Duration = duration; }

        public static Snackbar Make(View view, string text, int duration) => new Snackbar(view, text, duration);
        public static Snackbar Make(View view, Java.Lang.ICharSequence text, int duration) => new Snackbar(view, text?.ToString(), duration);
        public static Snackbar Make(View view, int resId, int duration) => new Snackbar(view, view.Context.GetString(resId), duration);

        public int Duration { get; set; }
        public bool IsShown { get; private set; }
        public View View => _anchor;
        public Snackbar SetText(string text) { _text = text; return this; }
        public Snackbar SetAction(string text, Action<View> clickHandler) { _actionText = text; _action = clickHandler; return this; }
        public Snackbar SetAction(int resId, Action<View> clickHandler) => SetAction(_anchor.Context.GetString(resId), clickHandler);
        public Snackbar SetActionTextColor(global::Android.Graphics.Color color) => this;
        public Snackbar SetDuration(int duration) { Duration = duration; return this; }

        /// <summary>
        /// Duration is never used, so IsShown stays true until Dismiss, where a real short or long
        /// snackbar hides itself.
        /// </summary>
        public void Show()
        {
            IsShown = true;
            Phone.Current.ShowSnackbar(_text, _actionText, _action == null ? null : () => _action(_anchor));
        }

        public void Dismiss() => IsShown = false;
    }
}

namespace Google.Android.Material.Dialog
{
    /// <summary>The Material look of AppCompat's alert dialog builder.</summary>
    public class MaterialAlertDialogBuilder : AndroidX.AppCompat.App.AlertDialog.Builder
    {
        public MaterialAlertDialogBuilder(Context context) : base(context) { }
        public MaterialAlertDialogBuilder(Context context, int overrideThemeResId) : base(context, overrideThemeResId) { }
    }
}

namespace Google.Android.Material.FloatingActionButton
{
    public class FloatingActionButton : ImageButton
    {
        public FloatingActionButton(Context context) : base(context) { }
        public FloatingActionButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public void Show() => Visibility = ViewStates.Visible;
        public void Hide() => Visibility = ViewStates.Gone;
    }
}

namespace Google.Android.Material.BottomSheet
{
    /// <summary>
    /// Built on AlertDialog here, while Material's BottomSheetDialog derives from AppCompatDialog.
    /// </summary>
    public class BottomSheetDialog : AndroidX.AppCompat.App.AlertDialog
    {
        public BottomSheetDialog(Context context) : base(context) { }
        public BottomSheetDialog(Context context, int theme) : base(context, theme) { }
    }
}

namespace Google.Android.Material.TextField
{
    public class TextInputLayout : LinearLayout
    {
        public TextInputLayout(Context context) : base(context) { }
        public TextInputLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        /// <summary>
        /// Setting Error leaves ErrorEnabled as it was, while Material's TextInputLayout turns
        /// error display on when a non-null error is set.
        /// </summary>
        public string Error { get; set; }
        public bool ErrorEnabled { get; set; }
        public string Hint { get; set; }
    }

    public class TextInputEditText : EditText
    {
        public TextInputEditText(Context context) : base(context) { }
        public TextInputEditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
