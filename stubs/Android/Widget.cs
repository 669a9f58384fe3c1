// Stand-in for Android.Widget of Mono.Android: text views keep their text, hint and checked
// state; a toast is shown through the device.
using System;
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Views;
using Device;
using Java.Lang;

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast : Java.Lang.Object
    {
        readonly string _text;
        Toast(string text) { _text = text; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
        public static Toast MakeText(Context context, ICharSequence text, ToastLength duration) => new Toast(text?.ToString());
        public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context.GetString(resId));

        public View View { get; set; }
        public ToastLength Duration { get; set; }
        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset) { }
        public void Show() => Phone.Current.ShowToast(_text ?? Device.Screen.TextOf(View));
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        Center = 17,
        CenterHorizontal = 1,
        CenterVertical = 16,
        Left = 3,
        Right = 5,
        Top = 48,
        Bottom = 80,
        Start = 8388611,
        End = 8388613,
    }

    public class TextView : View
    {
        string _text = string.Empty;

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;

        public virtual string Text
        {
            get => _text;
            set
            {
                var old = _text;
                _text = value ?? string.Empty;
                TextFormattedValue = null;
                if (old != _text)
                {
                    TextChanged?.Invoke(this, new TextChangedEventArgs(new Java.Lang.String(_text), 0, old.Length, _text.Length));
                    AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(null));
                }
            }
        }

        internal ICharSequence TextFormattedValue;

        public ICharSequence TextFormatted
        {
            get => TextFormattedValue ?? new Java.Lang.String(_text);
            set
            {
                Text = value?.ToString();
                TextFormattedValue = value;
            }
        }

        public string Hint { get; set; }
        public float TextSize { get; set; }
        public GravityFlags Gravity { get; set; }

        public void SetText(string text, BufferType type) => Text = text;
        public void SetText(ICharSequence text, BufferType type) => TextFormatted = text;
        public void SetText(int resid) => Text = Context.GetString(resid);
        public void SetTextColor(Android.Graphics.Color color) { }
        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;

        public Android.Graphics.Typeface Typeface { get; set; }
        public void SetTypeface(Android.Graphics.Typeface tf) => Typeface = tf;

        public void SetTypeface(Android.Graphics.Typeface tf, Android.Graphics.TypefaceStyle style)
        {
            Typeface = style == Android.Graphics.TypefaceStyle.Normal ? tf : Android.Graphics.Typeface.Create(tf ?? Android.Graphics.Typeface.Default, style);
        }

        public enum BufferType
        {
            Normal = 0,
            Spannable = 1,
            Editable = 2,
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public void SetSelection(int index) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    public class CompoundButton : Button
    {
        bool _checked;

        public CompoundButton(Context context) : base(context) { }
        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public virtual bool Checked
        {
            get => _checked;
            set
            {
                if (_checked != value)
                {
                    _checked = value;
                    CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                }
            }
        }

        public void Toggle() => Checked = !Checked;

        public override bool PerformClick()
        {
            if (Enabled)
            {
                Toggle();
            }
            return base.PerformClick();
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public virtual void SetImageResource(int resId) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Orientation Orientation { get; set; }
    }

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int Progress { get; set; }
        public int Max { get; set; } = 100;
    }

    public class ArrayAdapter : Java.Lang.Object
    {
        protected ArrayAdapter(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(ICharSequence text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }
        public ICharSequence Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
        public IEditable Editable { get; }
    }

    public interface IEditable : ICharSequence
    {
    }
}

namespace Android.Util
{
    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
    }
}
