// Stand-in for Android.Widget of Mono.Android: text views keep their text, hint, error and
// checked state; radio groups keep one button checked; sliders, pickers and popups keep their
// values; a toast is shown through the device. (The list widgets are in Lists.cs.)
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
        string _text;
        Toast(string text) { _text = text; }
        public Toast(Context context) { }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text) { Duration = duration };
        public static Toast MakeText(Context context, ICharSequence text, ToastLength duration) => new Toast(text?.ToString()) { Duration = duration };
        public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context.GetString(resId)) { Duration = duration };

        public View View { get; set; }
        public ToastLength Duration { get; set; }
        /// <summary>
        /// Position and offsets are ignored in this stub; on Android the gravity and the x and y
        /// offsets place the toast on the screen.
        /// </summary>
        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset) { }
        public void SetText(string s) => _text = s;
        public void SetText(int resId) => _text = Phone.Current.Resources.GetString(resId);
        public void Show() => Phone.Current.ShowToast(_text ?? Device.Screen.TextOf(View));
        /// <summary>
        /// Does nothing in this stub; on Android, Cancel hides a toast that is showing, or keeps a
        /// queued one from showing.
        /// </summary>
        public void Cancel() { }
    }

    public class TextView : View
    {
        string _text = string.Empty;
        readonly System.Collections.Generic.List<ITextWatcher> _watchers = new System.Collections.Generic.List<ITextWatcher>();

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected TextView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        public virtual string Text
        {
            get => _text;
            set
            {
                var old = _text;
                var text = value ?? string.Empty;
                // Watchers and events fire only when the new text differs from the old one.
                // Android's TextView notifies its watchers on every SetText call, even when the
                // text is the same.
                if (old != text)
                {
                    var before = new TextChangedEventArgs(new Java.Lang.String(old), 0, old.Length, text.Length);
                    BeforeTextChanged?.Invoke(this, before);
                    _watchers.ForEach(w => w.BeforeTextChanged(before.Text, 0, old.Length, text.Length));
                }
                _text = text;
                TextFormattedValue = null;
                if (old != _text)
                {
                    var changed = new Java.Lang.String(_text);
                    _watchers.ForEach(w => w.OnTextChanged(changed, 0, old.Length, _text.Length));
                    TextChanged?.Invoke(this, new TextChangedEventArgs(changed, 0, old.Length, _text.Length));
                    var editable = new SpannableStringBuilder(_text);
                    _watchers.ForEach(w => w.AfterTextChanged(editable));
                    AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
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
                if (AutoLinkMask != 0)
                {
                    Android.Text.Util.Linkify.AddLinks(this, AutoLinkMask);
                }
            }
        }

        /// <summary>
        /// Gives a fresh copy of the text on each call, so changes made to it never reach the view.
        /// On an Android EditText this is the live buffer, and editing it changes the field.
        /// </summary>
        public IEditable EditableText => new SpannableStringBuilder(_text);
        public int Length() => _text.Length;

        public string Hint { get; set; }
        public ICharSequence HintFormatted { get => Hint == null ? null : new Java.Lang.String(Hint); set => Hint = value?.ToString(); }
        public float TextSize { get; set; } = 14;
        public GravityFlags Gravity { get; set; }
        public Android.Graphics.Color CurrentTextColor { get; private set; } = Android.Graphics.Color.Black;
        public Android.Text.Method.IMovementMethod MovementMethod { get; set; }
        public Android.Text.Method.ITransformationMethod TransformationMethod { get; set; }
        public Android.Graphics.PaintFlags PaintFlags { get; set; } = Android.Graphics.PaintFlags.AntiAlias;
        public Android.Text.Util.MatchOptions AutoLinkMask { get; set; }
        public bool LinksClickable { get; set; } = true;
        public int MaxLines { get; private set; } = int.MaxValue;
        public int MinLines { get; private set; }
        /// <summary>
        /// Uses a fixed ratio of the text size here; Android takes the line height from the font
        /// metrics and the line spacing.
        /// </summary>
        public int LineHeight => (int)System.Math.Round(TextSize * 1.17f);
        /// <summary>
        /// Counts only the newline-separated parts, capped by MaxLines, so "a\nb\nc" with MaxLines
        /// 2 gives 2. Android counts the lines of its laid-out text. There, long lines that wrap
        /// add to the count, and the count is 0 before layout.
        /// </summary>
        public int LineCount => _text.Length == 0 ? 0 : System.Math.Min(MaxLines, _text.Split('\n').Length);
        public Android.Text.TextUtils.TruncateAt Ellipsize { get; set; }
        public Android.Text.InputTypes InputType { get; set; } = Android.Text.InputTypes.ClassText;
        public Android.Views.InputMethods.ImeAction ImeOptions { get; set; }
        public int CompoundDrawablePadding { get; set; }
        public bool TextIsSelectable { get; private set; }
        public TextAlignment TextAlignment { get; set; }
        public Android.Text.TextPaint Paint { get; } = new Android.Text.TextPaint();
        /// <summary>
        /// Always the end of the text here. Android tracks the cursor and the selection, and
        /// SetSelection moves them.
        /// </summary>
        public int SelectionStart => _text.Length;
        public int SelectionEnd => _text.Length;

        /// <summary>The error a phone shows on the field; null when there is none.</summary>
        public string Error { get; set; }
        public ICharSequence ErrorFormatted { get => Error == null ? null : new Java.Lang.String(Error); set => Error = value?.ToString(); }
        public void SetError(string error, Android.Graphics.Drawables.Drawable icon) => Error = error;

        public void SetText(string text, BufferType type) => Text = text;
        public void SetText(ICharSequence text, BufferType type) => TextFormatted = text;
        public void SetText(int resid) => Text = Context.GetString(resid);
        public void SetText(char[] text, int start, int len) => Text = new string(text, start, len);
        public void SetHint(int resid) => Hint = Context.GetString(resid);
        public void Append(string text) => Text = _text + text;
        public void Append(ICharSequence text) => Text = _text + text;
        public void SetTextColor(Android.Graphics.Color color) => CurrentTextColor = color;
        /// <summary>
        /// Keeps only the list's default color. Android keeps the whole list and picks a color for
        /// each view state, such as pressed or disabled.
        /// </summary>
        public void SetTextColor(Android.Content.Res.ColorStateList colors) => CurrentTextColor = new Android.Graphics.Color(colors.DefaultColor);
        public void SetHintTextColor(Android.Graphics.Color color) { }
        public void SetLinkTextColor(Android.Graphics.Color color) { }
        public void SetHighlightColor(Android.Graphics.Color color) { }
        /// <summary>
        /// The unit is ignored and the size is kept as given. Android converts the size to pixels
        /// by its unit (sp and dip scale with the screen), and TextSize then reads back in pixels.
        /// </summary>
        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;
        public void SetMaxLines(int maxLines) => MaxLines = maxLines;
        public void SetMinLines(int minLines) => MinLines = minLines;
        public void SetLines(int lines) { MaxLines = lines; MinLines = lines; }
        public void SetSingleLine() => SetSingleLine(true);
        public void SetSingleLine(bool singleLine) => MaxLines = singleLine ? 1 : int.MaxValue;
        public void SetMaxWidth(int maxPixels) { }
        public void SetMaxEms(int maxEms) { }
        public void SetLineSpacing(float add, float mult) { }
        public void SetAllCaps(bool allCaps) { }
        public void SetHorizontallyScrolling(bool whether) { }
        public void SetTextIsSelectable(bool selectable) => TextIsSelectable = selectable;
        public void SetShadowLayer(float radius, float dx, float dy, Android.Graphics.Color color) { }
        public void SetCompoundDrawablesWithIntrinsicBounds(int left, int top, int right, int bottom) { }
        public void SetCompoundDrawablesWithIntrinsicBounds(Android.Graphics.Drawables.Drawable left, Android.Graphics.Drawables.Drawable top, Android.Graphics.Drawables.Drawable right, Android.Graphics.Drawables.Drawable bottom) { }
        public void SetCompoundDrawables(Android.Graphics.Drawables.Drawable left, Android.Graphics.Drawables.Drawable top, Android.Graphics.Drawables.Drawable right, Android.Graphics.Drawables.Drawable bottom) { }
        /// <summary>
        /// The filters are only stored, and setting Text never runs them. Android passes text given
        /// to SetText through each filter in turn, and a filter may change it.
        /// </summary>
        public void SetFilters(IInputFilter[] filters) => Filters = filters;
        public IInputFilter[] GetFilters() => Filters ?? new IInputFilter[0];
        internal IInputFilter[] Filters;
        public void AddTextChangedListener(ITextWatcher watcher) => _watchers.Add(watcher);
        public void RemoveTextChangedListener(ITextWatcher watcher) => _watchers.Remove(watcher);

        IOnEditorActionListener _editorListener;
        public void SetOnEditorActionListener(IOnEditorActionListener l) => _editorListener = l;

        public void OnEditorAction(Android.Views.InputMethods.ImeAction actionCode)
        {
            if (_editorListener != null && _editorListener.OnEditorAction(this, actionCode, null))
            {
                return;
            }
            if (EditorAction != null)
            {
                EditorAction(this, new EditorActionEventArgs(true, actionCode, null));
            }
        }

        /// <summary>
        /// The keyboard's action key (the device's "enter" on a field): the field's IME action, else
        /// Done; if no editor-action handler takes it, the Enter key goes to the key listeners.
        /// </summary>
        internal void PressActionKey()
        {
            var action = ImeOptions & Android.Views.InputMethods.ImeAction.ImeMaskAction;
            action = action == Android.Views.InputMethods.ImeAction.Unspecified ? Android.Views.InputMethods.ImeAction.Done : action;
            if (_editorListener != null && _editorListener.OnEditorAction(this, action, null))
            {
                return;
            }
            if (EditorAction != null)
            {
                var args = new EditorActionEventArgs(true, action, null);
                EditorAction(this, args);
                if (args.Handled)
                {
                    return;
                }
            }
            DispatchKeyEvent(new KeyEvent(KeyEventActions.Down, Keycode.Enter));
            DispatchKeyEvent(new KeyEvent(KeyEventActions.Up, Keycode.Enter));
        }

        public interface IOnEditorActionListener : Android.Runtime.IJavaObject
        {
            bool OnEditorAction(TextView v, [Android.Runtime.GeneratedEnum] Android.Views.InputMethods.ImeAction actionId, KeyEvent e);
        }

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

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, Android.Views.InputMethods.ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
            public bool Handled { get; set; }
            public Android.Views.InputMethods.ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }
    }

    public enum TextAlignment
    {
        Inherit = 0,
        Gravity = 1,
        TextStart = 2,
        TextEnd = 3,
        Center = 4,
        ViewStart = 5,
        ViewEnd = 6,
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public EditText(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected EditText(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>
        /// The selection calls do nothing here. On Android they move the cursor or select text, and
        /// an index outside the text throws.
        /// </summary>
        public void SetSelection(int index) { }
        public void SetSelection(int start, int stop) { }
        public void SelectAll() { }
    }

    public class AutoCompleteTextView : EditText
    {
        IListAdapter _adapter;

        public AutoCompleteTextView(Context context) : base(context) { }
        public AutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int Threshold { get; set; } = 2;
        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;
        public IListAdapter Adapter => _adapter;
        public void SetAdapter(IListAdapter adapter) => _adapter = adapter;
        /// <summary>
        /// The drop-down is never shown here, and typing does not filter anything. On Android the
        /// drop-down lists the adapter's matches once Threshold characters are typed.
        /// </summary>
        public void ShowDropDown() { }
        public void DismissDropDown() { }
        internal void ChooseItem(int position) => ItemClick?.Invoke(this, new AdapterView.ItemClickEventArgs(null, null, position, position));
    }

    public class MultiAutoCompleteTextView : AutoCompleteTextView
    {
        public MultiAutoCompleteTextView(Context context) : base(context) { }
        public MultiAutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected Button(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public class CompoundButton : Button, ICheckable
    {
        bool _checked;
        IOnCheckedChangeListener _listener;

        public CompoundButton(Context context) : base(context) { }
        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CompoundButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public virtual bool Checked
        {
            get => _checked;
            set
            {
                if (_checked != value)
                {
                    _checked = value;
                    CheckedChanged(value);
                    _listener?.OnCheckedChanged(this, value);
                    CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                }
            }
        }

        internal virtual void CheckedChanged(bool isChecked) { }

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener) => _listener = listener;
        public virtual void Toggle() => Checked = !Checked;
        public void SetButtonDrawable(int resId) { }
        public void SetButtonDrawable(Android.Graphics.Drawables.Drawable drawable) { }
        public Android.Content.Res.ColorStateList ButtonTintList { get; set; }

        public override bool PerformClick()
        {
            if (Enabled)
            {
                Toggle();
            }
            return base.PerformClick();
        }

        public interface IOnCheckedChangeListener : Android.Runtime.IJavaObject
        {
            void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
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
        public CheckBox(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    /// <summary>A text row with a check mark (the framework's single- and multiple-choice rows).</summary>
    public class CheckedTextView : TextView, ICheckable
    {
        public CheckedTextView(Context context) : base(context) { }
        public CheckedTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public bool Checked { get; set; }
        public void Toggle() => Checked = !Checked;
        public void SetCheckMarkDrawable(int resId) { }
    }

    /// <summary>A tap checks it; only its group unchecks it again.</summary>
    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
        public RadioButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RadioButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public override void Toggle()
        {
            if (!Checked)
            {
                base.Toggle();
            }
        }
    }

    /// <summary>Keeps at most one of its radio buttons checked and reports which.</summary>
    public class RadioGroup : LinearLayout
    {
        int _checkedId = -1;
        bool _updating;
        IOnCheckedChangeListener _listener;

        public RadioGroup(Context context) : base(context) { }
        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public int CheckedRadioButtonId => _checkedId;
        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener) => _listener = listener;

        /// <summary>
        /// Children keep whatever id they have here. Android's RadioGroup gives a generated id to
        /// an added child whose id is View.NoId.
        /// </summary>
        public override void AddView(View child, int index)
        {
            base.AddView(child, index);
            if (child is RadioButton button)
            {
                button.CheckedChange += (sender, e) =>
                {
                    if (_updating)
                    {
                        return;
                    }
                    if (e.IsChecked)
                    {
                        SetChecked(button.Id);
                    }
                    else if (_checkedId == button.Id)
                    {
                        SetChecked(-1);
                    }
                };
                if (button.Checked)
                {
                    SetChecked(button.Id);
                }
            }
        }

        public void Check(int id)
        {
            if (id != -1 && id == _checkedId)
            {
                return;
            }
            if (id == -1)
            {
                ClearCheck();
                return;
            }
            SetChecked(id);
        }

        public void ClearCheck()
        {
            if (_checkedId != -1)
            {
                SetChecked(-1);
            }
        }

        void SetChecked(int id)
        {
            _updating = true;
            try
            {
                for (int i = 0; i < ChildCount; i++)
                {
                    if (GetChildAt(i) is RadioButton b && b.Id != id && b.Checked)
                    {
                        b.Checked = false;
                    }
                }
                if (id != -1 && FindViewById(id) is RadioButton chosen && !chosen.Checked)
                {
                    chosen.Checked = true;
                }
            }
            finally
            {
                _updating = false;
            }
            if (_checkedId == id)
            {
                return;
            }
            _checkedId = id;
            _listener?.OnCheckedChanged(this, id);
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id));
        }

        public interface IOnCheckedChangeListener : Android.Runtime.IJavaObject
        {
            void OnCheckedChanged(RadioGroup group, int checkedId);
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId) { CheckedId = checkedId; }
            public int CheckedId { get; }
        }
    }

    /// <summary>Shows its on or off text as its state changes.</summary>
    public class ToggleButton : CompoundButton
    {
        string _on = "ON";
        string _off = "OFF";

        public ToggleButton(Context context) : base(context) { Text = _off; }
        public ToggleButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            _on = attrs?.GetAttributeValue("http://schemas.android.com/apk/res/android", "textOn") ?? _on;
            _off = attrs?.GetAttributeValue("http://schemas.android.com/apk/res/android", "textOff") ?? _off;
            Text = _off;
        }

        public string TextOn { get => _on; set { _on = value; CheckedChanged(Checked); } }
        public string TextOff { get => _off; set { _off = value; CheckedChanged(Checked); } }
        public ICharSequence TextOnFormatted { get => new Java.Lang.String(_on); set => TextOn = value?.ToString(); }
        public ICharSequence TextOffFormatted { get => new Java.Lang.String(_off); set => TextOff = value?.ToString(); }
        internal override void CheckedChanged(bool isChecked) => Text = isChecked ? _on : _off;
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        public Switch(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public string TextOn { get; set; }
        public string TextOff { get; set; }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes) : base(context, attrs, defStyleAttr, defStyleRes) { }
        protected ImageView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        /// <summary>What the view shows: a resource id, a uri or a bitmap, kept as the phone would keep it.</summary>
        public int ImageResource { get; private set; }
        public Android.Net.Uri ImageUri { get; private set; }
        public Android.Graphics.Drawables.Drawable Drawable { get; private set; }
        public ScaleType GetScaleType() => _scaleType;
        ScaleType _scaleType = ScaleType.FitCenter;
        public bool AdjustViewBounds { get; set; }
        public Android.Graphics.ColorFilter ColorFilter { get; private set; }
        public Android.Graphics.Matrix ImageMatrix { get; set; } = new Android.Graphics.Matrix();

        /// <summary>
        /// The resource is not loaded: any nonzero id gives an empty BitmapDrawable. Android
        /// inflates the drawable that the resource names.
        /// </summary>
        public virtual void SetImageResource(int resId) { ImageResource = resId; ImageUri = null; Drawable = resId == 0 ? null : new Android.Graphics.Drawables.BitmapDrawable(); }
        public virtual void SetImageURI(Android.Net.Uri uri) { ImageUri = uri; ImageResource = 0; Drawable = uri == null ? null : new Android.Graphics.Drawables.BitmapDrawable(); }
        public virtual void SetImageDrawable(Android.Graphics.Drawables.Drawable drawable) { Drawable = drawable; ImageResource = 0; ImageUri = null; }
        public virtual void SetImageBitmap(Android.Graphics.Bitmap bm) { Drawable = bm == null ? null : new Android.Graphics.Drawables.BitmapDrawable(Resources, bm); ImageResource = 0; ImageUri = null; }
        public void SetScaleType(ScaleType scaleType) => _scaleType = scaleType;
        public void SetAdjustViewBounds(bool adjustViewBounds) => AdjustViewBounds = adjustViewBounds;
        public void SetColorFilter(Android.Graphics.Color color) => ColorFilter = new Android.Graphics.PorterDuffColorFilter(color, Android.Graphics.PorterDuff.Mode.SrcAtop);
        public void SetColorFilter(Android.Graphics.Color color, Android.Graphics.PorterDuff.Mode mode) => ColorFilter = new Android.Graphics.PorterDuffColorFilter(color, mode);
        public void SetColorFilter(Android.Graphics.ColorFilter cf) => ColorFilter = cf;
        public void ClearColorFilter() => ColorFilter = null;
        /// <summary>
        /// Ignored in this stub; Android applies the alpha, from 0 to 255, to the drawn image.
        /// </summary>
        public void SetImageAlpha(int alpha) { }

        /// <summary>Java's ImageView.ScaleType enum, bound by Xamarin as a class with one instance per value.</summary>
        public sealed class ScaleType : Java.Lang.Object
        {
            readonly string _name;
            ScaleType(string name) { _name = name; }
            public static ScaleType Center { get; } = new ScaleType("CENTER");
            public static ScaleType CenterCrop { get; } = new ScaleType("CENTER_CROP");
            public static ScaleType CenterInside { get; } = new ScaleType("CENTER_INSIDE");
            public static ScaleType FitCenter { get; } = new ScaleType("FIT_CENTER");
            public static ScaleType FitEnd { get; } = new ScaleType("FIT_END");
            public static ScaleType FitStart { get; } = new ScaleType("FIT_START");
            public static ScaleType FitXy { get; } = new ScaleType("FIT_XY");
            public static ScaleType Matrix { get; } = new ScaleType("MATRIX");
            public string Name() => _name;
            public override string ToString() => _name;
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected LinearLayout(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Orientation Orientation { get; set; }
        public float WeightSum { get; set; }
        public GravityFlags Gravity { get; set; }
        public void SetGravity(GravityFlags gravity) => Gravity = gravity;
        /// <summary>
        /// Both gravity setters do nothing here; on Android they replace the horizontal or vertical
        /// bits of Gravity.
        /// </summary>
        public void SetHorizontalGravity(GravityFlags horizontalGravity) { }
        public void SetVerticalGravity(GravityFlags verticalGravity) { }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public LayoutParams(ViewGroup.LayoutParams p) : base(p) { }
            public LayoutParams(MarginLayoutParams source) : base(source) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs)
            {
                Weight = float.TryParse(attrs.GetAttributeValue("http://schemas.android.com/apk/res/android", "layout_weight"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var weight) ? weight : 0;
            }
            public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
            public float Weight { get; set; }
        }

        /// <summary>As on Android, an inflated child gets its parent's kind of layout params.</summary>
        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
    }

    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public enum LayoutRules
    {
        True = -1,
        LeftOf = 0,
        RightOf = 1,
        Above = 2,
        Below = 3,
        AlignBaseline = 4,
        AlignLeft = 5,
        AlignTop = 6,
        AlignRight = 7,
        AlignBottom = 8,
        AlignParentLeft = 9,
        AlignParentTop = 10,
        AlignParentRight = 11,
        AlignParentBottom = 12,
        CenterInParent = 13,
        CenterHorizontal = 14,
        CenterVertical = 15,
        StartOf = 16,
        EndOf = 17,
        AlignStart = 18,
        AlignEnd = 19,
        AlignParentStart = 20,
        AlignParentEnd = 21,
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected RelativeLayout(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public GravityFlags Gravity { get; set; }
        public void SetGravity(GravityFlags gravity) => Gravity = gravity;

        public new class LayoutParams : MarginLayoutParams
        {
            readonly int[] _rules = new int[22];

            public LayoutParams(int w, int h) : base(w, h) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(MarginLayoutParams source) : base(source) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }

            public void AddRule(LayoutRules verb) => _rules[(int)verb] = -1;
            public void AddRule(LayoutRules verb, int subject) => _rules[(int)verb] = subject;
            public void RemoveRule(LayoutRules verb) => _rules[(int)verb] = 0;
            public int GetRule(LayoutRules verb) => _rules[(int)verb];
            public int[] GetRules() => (int[])_rules.Clone();
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        protected FrameLayout(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Android.Graphics.Drawables.Drawable Foreground { get; set; }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public LayoutParams(MarginLayoutParams source) : base(source) { }
            public LayoutParams(Context c, IAttributeSet attrs) : base(c, attrs) { }
            public GravityFlags Gravity { get; set; } = (GravityFlags)(-1);
        }

        public override ViewGroup.LayoutParams GenerateLayoutParams(IAttributeSet attrs) => new LayoutParams(Context, attrs);
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public bool FillViewport { get; set; }
        public bool SmoothScrollingEnabled { get; set; } = true;
        /// <summary>
        /// Jumps to the position at once, with no animation, unlike Android's smooth scroll.
        /// </summary>
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
        public void SmoothScrollBy(int dx, int dy) => ScrollBy(dx, dy);
        /// <summary>
        /// These return true without scrolling, while Android scrolls to the edge or by one page.
        /// </summary>
        public bool FullScroll(FocusSearchDirection direction) => true;
        public bool PageScroll(FocusSearchDirection direction) => true;
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context) { }
        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public HorizontalScrollView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public bool FillViewport { get; set; }
        public void SmoothScrollTo(int x, int y) => ScrollTo(x, y);
        public bool FullScroll(FocusSearchDirection direction) => true;
    }

    public class ProgressBar : View
    {
        int _progress;

        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public virtual int Progress
        {
            get => _progress;
            set
            {
                // Only the clamp to 0..Max is kept. Android also ignores a new progress while
                // Indeterminate is true.
                var p = System.Math.Max(0, System.Math.Min(Max, value));
                if (p != _progress)
                {
                    _progress = p;
                    ProgressRefresh(false);
                }
            }
        }

        internal virtual void ProgressRefresh(bool fromUser) { }

        /// <summary>
        /// Lowering Max here leaves a larger Progress unchanged. Android clamps Progress down to
        /// the new Max and refuses a negative Max.
        /// </summary>
        public int Max { get; set; } = 100;
        public int SecondaryProgress { get; set; }
        public bool Indeterminate { get; set; }
        public Android.Graphics.Drawables.Drawable ProgressDrawable { get; set; }
        public Android.Graphics.Drawables.Drawable IndeterminateDrawable { get; set; }
        public Android.Content.Res.ColorStateList ProgressTintList { get; set; }
        public Android.Content.Res.ColorStateList IndeterminateTintList { get; set; }
        public void SetProgress(int progress, bool animate) => Progress = progress;
        public void IncrementProgressBy(int diff) => Progress += diff;
    }

    public abstract class AbsSeekBar : ProgressBar
    {
        protected AbsSeekBar(Context context) : base(context) { }
        protected AbsSeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Android.Graphics.Drawables.Drawable Thumb { get; set; }
        public int ThumbOffset { get; set; }
    }

    /// <summary>A slider: the user moving it reports the new progress as from the user.</summary>
    public class SeekBar : AbsSeekBar
    {
        IOnSeekBarChangeListener _listener;

        public SeekBar(Context context) : base(context) { }
        public SeekBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public SeekBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }

        public event EventHandler<ProgressChangedEventArgs> ProgressChanged;
        public event EventHandler<StartTrackingTouchEventArgs> StartTrackingTouch;
        public event EventHandler<StopTrackingTouchEventArgs> StopTrackingTouch;

        public void SetOnSeekBarChangeListener(IOnSeekBarChangeListener l) => _listener = l;

        bool _fromUser;

        internal override void ProgressRefresh(bool fromUser)
        {
            _listener?.OnProgressChanged(this, Progress, _fromUser);
            ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(this, Progress, _fromUser));
        }

        /// <summary>The user drags the thumb to this progress.</summary>
        internal void Slide(int progress)
        {
            _listener?.OnStartTrackingTouch(this);
            StartTrackingTouch?.Invoke(this, new StartTrackingTouchEventArgs(this));
            _fromUser = true;
            try
            {
                Progress = progress;
            }
            finally
            {
                _fromUser = false;
            }
            _listener?.OnStopTrackingTouch(this);
            StopTrackingTouch?.Invoke(this, new StopTrackingTouchEventArgs(this));
        }

        public interface IOnSeekBarChangeListener : Android.Runtime.IJavaObject
        {
            void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser);
            void OnStartTrackingTouch(SeekBar seekBar);
            void OnStopTrackingTouch(SeekBar seekBar);
        }

        public class ProgressChangedEventArgs : EventArgs
        {
            public ProgressChangedEventArgs(SeekBar seekBar, int progress, bool fromUser) { SeekBar = seekBar; Progress = progress; FromUser = fromUser; }
            public SeekBar SeekBar { get; }
            public int Progress { get; }
            public bool FromUser { get; }
        }

        public class StartTrackingTouchEventArgs : EventArgs
        {
            public StartTrackingTouchEventArgs(SeekBar seekBar) { SeekBar = seekBar; }
            public SeekBar SeekBar { get; }
        }

        public class StopTrackingTouchEventArgs : EventArgs
        {
            public StopTrackingTouchEventArgs(SeekBar seekBar) { SeekBar = seekBar; }
            public SeekBar SeekBar { get; }
        }
    }

    public class RatingBar : AbsSeekBar
    {
        public RatingBar(Context context) : base(context) { }
        public RatingBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public float Rating { get; set; }
        public int NumStars { get; set; } = 5;
        public float StepSize { get; set; } = 0.5f;
    }

    public enum GridAlign
    {
        Bounds = 0,
        Margins = 1,
    }

    /// <summary>A grid of cells; its children keep their order, the grid only keeps the counts it is given.</summary>
    public class GridLayout : ViewGroup
    {
        public const int Undefined = int.MinValue;

        public GridLayout(Context context) : base(context) { }
        public GridLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public GridLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public int ColumnCount { get; set; } = Undefined;
        public int RowCount { get; set; } = Undefined;
        public GridOrientation Orientation { get; set; }
        public GridAlign AlignmentMode { get; set; } = GridAlign.Margins;
        public bool UseDefaultMargins { get; set; }
        public bool ColumnOrderPreserved { get; set; } = true;
        public bool RowOrderPreserved { get; set; } = true;

        public static Spec InvokeSpec(int start) => new Spec(start, 1, null, 0);
        public static Spec InvokeSpec(int start, int size) => new Spec(start, size, null, 0);
        public static Spec InvokeSpec(int start, float weight) => new Spec(start, 1, null, weight);
        public static Spec InvokeSpec(int start, Alignment alignment) => new Spec(start, 1, alignment, 0);
        public static Spec InvokeSpec(int start, int size, Alignment alignment) => new Spec(start, size, alignment, 0);
        public static Spec InvokeSpec(int start, int size, float weight) => new Spec(start, size, null, weight);
        public static Spec InvokeSpec(int start, Alignment alignment, float weight) => new Spec(start, 1, alignment, weight);

        public static Alignment Top { get; } = new Alignment();
        public static Alignment Bottom { get; } = new Alignment();
        public static Alignment Left { get; } = new Alignment();
        public static Alignment Right { get; } = new Alignment();
        public static Alignment Start { get; } = new Alignment();
        public static Alignment End { get; } = new Alignment();
        public static Alignment Center { get; } = new Alignment();
        public static Alignment Fill { get; } = new Alignment();
        public static Alignment BaselineAlignment { get; } = new Alignment();

        public class Alignment : Java.Lang.Object
        {
        }

        public class Spec : Java.Lang.Object
        {
            internal Spec(int start, int size, Alignment alignment, float weight) { StartIndex = start; Size = size; Align = alignment; Weight = weight; }
            internal int StartIndex { get; }
            internal int Size { get; }
            internal Alignment Align { get; }
            internal float Weight { get; }
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams() : base(WrapContent, WrapContent) { }
            public LayoutParams(Spec rowSpec, Spec columnSpec) : base(WrapContent, WrapContent) { RowSpec = rowSpec; ColumnSpec = columnSpec; }
            public LayoutParams(ViewGroup.LayoutParams @params) : base(@params) { }
            public LayoutParams(MarginLayoutParams @params) : base(@params) { }
            public Spec RowSpec { get; set; }
            public Spec ColumnSpec { get; set; }
            public void SetGravity(GravityFlags gravity) => Gravity = gravity;
            public GravityFlags Gravity { get; set; }
        }
    }

    public enum GridOrientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public class TableLayout : LinearLayout
    {
        public TableLayout(Context context) : base(context) { }
        public TableLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public void SetColumnStretchable(int columnIndex, bool isStretchable) { }
        public void SetStretchAllColumns(bool stretchAllColumns) { }
    }

    public class TableRow : LinearLayout
    {
        public TableRow(Context context) : base(context) { }
        public TableRow(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class Space : View
    {
        public Space(Context context) : base(context) { }
        public Space(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ViewAnimator : FrameLayout
    {
        int _displayed;

        public ViewAnimator(Context context) : base(context) { }
        public ViewAnimator(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int DisplayedChild
        {
            get => _displayed;
            set
            {
                // Wraps by modulo, so with 3 children both 5 and -1 give 2. Android maps any index
                // past the end to 0 and any negative one to the last child, so 5 gives 0 there.
                _displayed = ChildCount == 0 ? 0 : ((value % ChildCount) + ChildCount) % ChildCount;
                for (int i = 0; i < ChildCount; i++)
                {
                    GetChildAt(i).Visibility = i == _displayed ? ViewStates.Visible : ViewStates.Gone;
                }
            }
        }

        public View CurrentView => GetChildAt(_displayed);
        public Android.Views.Animations.Animation InAnimation { get; set; }
        public Android.Views.Animations.Animation OutAnimation { get; set; }
        public void SetInAnimation(Context context, int resourceID) { }
        public void SetOutAnimation(Context context, int resourceID) { }
        public void ShowNext() => DisplayedChild = _displayed + 1;
        public void ShowPrevious() => DisplayedChild = _displayed - 1;

        public override void AddView(View child, int index)
        {
            base.AddView(child, index);
            // Re-applies the same index, so a child inserted at or before the shown one takes its
            // place on screen. Android raises the index by one, so the same view stays shown.
            DisplayedChild = _displayed;
        }
    }

    public class ViewFlipper : ViewAnimator
    {
        public ViewFlipper(Context context) : base(context) { }
        public ViewFlipper(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public bool IsFlipping { get; private set; }
        public int FlipInterval { get; set; } = 3000;
        public bool AutoStart { get; set; }
        /// <summary>
        /// Only sets the flag; nothing advances the shown child on a timer. Android advances it
        /// every FlipInterval milliseconds.
        /// </summary>
        public void StartFlipping() => IsFlipping = true;
        public void StopFlipping() => IsFlipping = false;
        public void SetFlipInterval(int milliseconds) => FlipInterval = milliseconds;
    }

    public class MediaController : FrameLayout
    {
        public MediaController(Context context) : base(context) { }
        public MediaController(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public View AnchorView { get; private set; }
        public void SetAnchorView(View view) => AnchorView = view;
        public void SetMediaPlayer(IMediaPlayerControl player) { }
        /// <summary>
        /// The controller never appears, and IsShowing stays false. On Android, Show displays the
        /// playback controls over the anchor view for a timeout.
        /// </summary>
        public void Show() { }
        public void Show(int timeout) { }
        public void Hide() { }
        public bool IsShowing => false;

        public interface IMediaPlayerControl : Android.Runtime.IJavaObject
        {
        }
    }

    /// <summary>
    /// A video player: it keeps the video it is given and plays it in time (nothing is decoded;
    /// a video's length is unknown to the device, so it runs until it is stopped).
    /// </summary>
    public class VideoView : SurfaceView
    {
        readonly Android.Media.MediaPlayer _player = new Android.Media.MediaPlayer();

        public VideoView(Context context) : base(context) { }
        public VideoView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public VideoView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }

        public event EventHandler Prepared;
        public event EventHandler Completion;
        public event EventHandler<Android.Media.MediaPlayer.ErrorEventArgs> Error;
        public event EventHandler<Android.Media.MediaPlayer.InfoEventArgs> Info;

        public Android.Net.Uri VideoUri { get; private set; }
        public virtual bool IsPlaying => _player.IsPlaying;
        public virtual int Duration => VideoUri == null ? -1 : _player.Duration;
        public virtual int CurrentPosition => _player.CurrentPosition;
        public virtual int BufferPercentage => VideoUri == null ? 0 : 100;
        public MediaController MediaController { get; private set; }

        public void SetMediaController(MediaController controller) => MediaController = controller;
        public void SetVideoPath(string path) => SetVideoURI(Android.Net.Uri.Parse(path));
        public void SetVideoURI(Android.Net.Uri uri) => SetVideoURI(uri, null);

        /// <summary>
        /// The headers are dropped here; Android sends them with the request for the video.
        /// </summary>
        public void SetVideoURI(Android.Net.Uri uri, System.Collections.Generic.IDictionary<string, string> headers)
        {
            VideoUri = uri;
            _player.Reset();
            _player.SetDataSource(Context, uri);
            _player.Prepared += (sender, e) => Prepared?.Invoke(this, EventArgs.Empty);
            _player.Completion += (sender, e) => Completion?.Invoke(this, EventArgs.Empty);
            _player.Error += (sender, e) => Error?.Invoke(this, e);
            _player.Info += (sender, e) => Info?.Invoke(this, e);
            _player.PrepareAsync();
        }

        public void SetOnPreparedListener(Android.Media.MediaPlayer.IOnPreparedListener l) => _player.SetOnPreparedListener(l);
        public void SetOnCompletionListener(Android.Media.MediaPlayer.IOnCompletionListener l) => _player.SetOnCompletionListener(l);
        public void SetOnErrorListener(Android.Media.MediaPlayer.IOnErrorListener l) => _player.SetOnErrorListener(l);

        public virtual void Start() => _player.Start();
        public virtual void Pause() => _player.Pause();
        public virtual void Resume() => _player.Start();
        public virtual void SeekTo(int msec) => _player.SeekTo(msec);
        public void StopPlayback() { _player.Stop(); _player.Release(); }
        public bool CanPause() => true;
        public bool CanSeekBackward() => true;
        public bool CanSeekForward() => true;
    }

    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context) { }
        public DatePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int Year { get; private set; } = DateTime.Today.Year;
        public int Month { get; private set; } = DateTime.Today.Month - 1;
        public int DayOfMonth { get; private set; } = DateTime.Today.Day;
        public long MinDate { get; set; }
        public long MaxDate { get; set; }
        public void UpdateDate(int year, int month, int dayOfMonth) { Year = year; Month = month; DayOfMonth = dayOfMonth; }
    }

    public class TimePicker : FrameLayout
    {
        public TimePicker(Context context) : base(context) { }
        public TimePicker(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int Hour { get; set; } = DateTime.Now.Hour;
        public int Minute { get; set; } = DateTime.Now.Minute;
        public Java.Lang.Integer CurrentHour { get => new Java.Lang.Integer(Hour); set => Hour = value.IntValue(); }
        public Java.Lang.Integer CurrentMinute { get => new Java.Lang.Integer(Minute); set => Minute = value.IntValue(); }
        public void SetIs24HourView(Java.Lang.Boolean is24HourView) { }
    }

    public class NumberPicker : LinearLayout
    {
        public NumberPicker(Context context) : base(context) { }
        public NumberPicker(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int MinValue { get; set; }
        public int MaxValue { get; set; }
        /// <summary>
        /// Value is kept as set, even outside MinValue..MaxValue. Android clamps it into that
        /// range, or wraps it when WrapSelectorWheel is on.
        /// </summary>
        public int Value { get; set; }
        public bool WrapSelectorWheel { get; set; }
        public string[] GetDisplayedValues() => _displayed;
        public void SetDisplayedValues(string[] displayedValues) => _displayed = displayedValues;
        string[] _displayed;
    }

    public class CalendarView : FrameLayout
    {
        public CalendarView(Context context) : base(context) { }
        public CalendarView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public long Date { get; set; }
        public long MinDate { get; set; }
        public long MaxDate { get; set; }
    }

    public interface ITextWatcher : Android.Runtime.IJavaObject
    {
        void AfterTextChanged(IEditable s);
        void BeforeTextChanged(ICharSequence s, int start, int count, int after);
        void OnTextChanged(ICharSequence s, int start, int before, int count);
    }

    public interface IInputFilter : Android.Runtime.IJavaObject
    {
        ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }

    /// <summary>A floating window with a content view: the device shows it on top of the screen while it is open (like a dialog).</summary>
    public class PopupWindow : Java.Lang.Object
    {
        IOnDismissListener _dismissListener;

        public PopupWindow() { }
        public PopupWindow(Context context) { }
        public PopupWindow(View contentView) { ContentView = contentView; }
        public PopupWindow(int width, int height) { Width = width; Height = height; }
        public PopupWindow(View contentView, int width, int height) : this(contentView, width, height, false) { }
        public PopupWindow(View contentView, int width, int height, bool focusable) { ContentView = contentView; Width = width; Height = height; Focusable = focusable; }

        public View ContentView { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool Focusable { get; set; }
        public bool OutsideTouchable { get; set; }
        public bool Touchable { get; set; } = true;
        public bool IsShowing { get; private set; }
        public View Anchor { get; private set; }
        public Android.Graphics.Drawables.Drawable Background { get; private set; }
        public int AnimationStyle { get; set; }
        public float Elevation { get; set; }
        public SoftInput SoftInputMode { get; set; }
        public event EventHandler DismissEvent;

        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable background) => Background = background;
        public void SetOnDismissListener(IOnDismissListener listener) => _dismissListener = listener;
        public void ShowAsDropDown(View anchor) => ShowAt(anchor);
        public void ShowAsDropDown(View anchor, int xoff, int yoff) => ShowAt(anchor);
        public void ShowAsDropDown(View anchor, int xoff, int yoff, GravityFlags gravity) => ShowAt(anchor);
        public void ShowAtLocation(View parent, GravityFlags gravity, int x, int y) => ShowAt(parent);
        public void Update() { }
        public void Update(int width, int height) { Width = width; Height = height; }

        /// <summary>
        /// Shows the popup again even when it is already showing, and the callers' offsets and
        /// gravity are dropped. Android's show methods return at once when the popup is already
        /// showing or has no content view.
        /// </summary>
        void ShowAt(View anchor)
        {
            Anchor = anchor;
            IsShowing = true;
            Phone.Current.ShowPopup(this);
        }

        public void Dismiss()
        {
            if (!IsShowing)
            {
                return;
            }
            IsShowing = false;
            Phone.Current.HidePopup(this);
            _dismissListener?.OnDismiss();
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }

        public interface IOnDismissListener : Android.Runtime.IJavaObject
        {
            void OnDismiss();
        }
    }

    /// <summary>A popup menu on an anchor view: the device shows it while it is open, and the "menu" command chooses from it.</summary>
    public class PopupMenu : Java.Lang.Object
    {
        readonly Context _context;
        IOnMenuItemClickListener _listener;
        IOnDismissListener _dismissListener;

        public PopupMenu(Context context, View anchor) : this(context, anchor, GravityFlags.NoGravity) { }

        public PopupMenu(Context context, View anchor, GravityFlags gravity)
        {
            _context = context;
            Anchor = anchor;
            Gravity = gravity;
            Menu = new Device.DeviceMenu(context);
        }

        public View Anchor { get; }
        public GravityFlags Gravity { get; set; }
        public IMenu Menu { get; }
        public MenuInflater MenuInflater => new MenuInflater(_context);

        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;
        public event EventHandler<DismissEventArgs> DismissEvent;

        public void Inflate(int menuRes) => MenuInflater.Inflate(menuRes, Menu);
        public void SetOnMenuItemClickListener(IOnMenuItemClickListener listener) => _listener = listener;
        public void SetOnDismissListener(IOnDismissListener listener) => _dismissListener = listener;
        public void Show() => Phone.Current.OpenMenu(new Device.OpenMenu(Menu, Choose, Dismiss));

        public void Dismiss()
        {
            if (Phone.Current.CloseMenu(Menu))
            {
                _dismissListener?.OnDismiss(this);
                DismissEvent?.Invoke(this, new DismissEventArgs(this));
            }
        }

        bool Choose(IMenuItem item)
        {
            bool handled = _listener?.OnMenuItemClick(item) ?? false;
            if (MenuItemClick != null)
            {
                var args = new MenuItemClickEventArgs(true, item);
                MenuItemClick(this, args);
                handled |= args.Handled;
            }
            Dismiss();
            return handled;
        }

        public interface IOnMenuItemClickListener : Android.Runtime.IJavaObject
        {
            bool OnMenuItemClick(IMenuItem item);
        }

        public interface IOnDismissListener : Android.Runtime.IJavaObject
        {
            void OnDismiss(PopupMenu menu);
        }

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item) { Handled = handled; Item = item; }
            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }

        public class DismissEventArgs : EventArgs
        {
            public DismissEventArgs(PopupMenu menu) { Menu = menu; }
            public PopupMenu Menu { get; }
        }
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
        Pt = 3,
        In = 4,
        Mm = 5,
    }
}
