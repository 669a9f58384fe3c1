// Stand-in for Android.Text (with .Style, .Method, .Util and .Format) of Mono.Android: a
// spannable string keeps its text and its spans; Html turns markup into text with spans, Linkify
// finds links; the device shows the text.
using System;
using System.Collections.Generic;
using System.Linq;
using Java.Lang;

namespace Android.Text
{
    [Flags]
    public enum SpanTypes
    {
        ExclusiveExclusive = 33,
        ExclusiveInclusive = 34,
        InclusiveExclusive = 17,
        InclusiveInclusive = 18,
    }

    public interface ISpanned : ICharSequence
    {
    }

    public class SpannableString : Java.Lang.Object, ISpannable
    {
        readonly string _text;
        public SpannableString(string text) { _text = text ?? string.Empty; }
        public SpannableString(ICharSequence text) : this(text?.ToString())
        {
            var spans = (text as SpannableString)?.Spans ?? (text as SpannableStringBuilder)?.Spans;
            if (spans != null)
            {
                Spans.AddRange(spans);
            }
        }

        public List<(Java.Lang.Object what, int start, int end)> Spans { get; } = new List<(Java.Lang.Object, int, int)>();

        /// <summary>
        /// Flags are not kept here, and setting a span that is already attached adds a second
        /// entry. Android moves the existing span instead, and throws IndexOutOfBoundsException on
        /// a bad range.
        /// </summary>
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start < 0 || end > _text.Length || start > end)
            {
                throw new IndexOutOfRangeException("setSpan (" + start + " ... " + end + ") ends beyond length " + _text.Length);
            }
            Spans.Add((what, start, end));
        }

        public void RemoveSpan(Java.Lang.Object what) => Spans.RemoveAll(s => s.what == what);
        public Java.Lang.Object[] GetSpans(int start, int end, Java.Lang.Class type) => SpanSet.Get(Spans, start, end, type?.Type);
        public int GetSpanStart(Java.Lang.Object tag) => Spans.Where(s => s.what == tag).Select(s => s.start).DefaultIfEmpty(-1).First();
        public int GetSpanEnd(Java.Lang.Object tag) => Spans.Where(s => s.what == tag).Select(s => s.end).DefaultIfEmpty(-1).First();
        public static SpannableString ValueOf(ICharSequence source) => source as SpannableString ?? new SpannableString(source);

        public int Length() => _text.Length;
        public char CharAt(int index) => _text[index];
        public override string ToString() => _text;
    }
}

namespace Android.Text.Style
{
    public class StyleSpan : CharacterStyle
    {
        public StyleSpan(Android.Graphics.TypefaceStyle style) { Style = style; }
        public Android.Graphics.TypefaceStyle Style { get; }
    }

    public class ForegroundColorSpan : CharacterStyle
    {
        public ForegroundColorSpan(Android.Graphics.Color color) { ForegroundColor = color; }
        public Android.Graphics.Color ForegroundColor { get; }
    }
}

namespace Android.Text
{
    public interface ISpannable : ISpanned
    {
        void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
        void RemoveSpan(Java.Lang.Object what);
    }

    /// <summary>Spans kept by a span-holding text: what each is and where it lies.</summary>
    internal static class SpanSet
    {
        internal static Java.Lang.Object[] Get(List<(Java.Lang.Object what, int start, int end)> spans, int start, int end, Type type)
        {
            // A span that only touches the query range counts here. Android leaves it out when
            // both the span and the range are non-empty, so with spans 0–3 and 3–5 a query of 3–5
            // returns both here but only the second on Android.
            return spans.Where(s => s.end >= start && s.start <= end && (type == null || type.IsInstanceOfType(s.what))).Select(s => s.what).ToArray();
        }
    }

    /// <summary>Text whose characters and spans can both change.</summary>
    public class SpannableStringBuilder : Java.Lang.Object, ISpannable, IEditable
    {
        readonly System.Text.StringBuilder _text;

        public SpannableStringBuilder() { _text = new System.Text.StringBuilder(); }
        public SpannableStringBuilder(string text) { _text = new System.Text.StringBuilder(text ?? string.Empty); }
        public SpannableStringBuilder(ICharSequence text) : this(text?.ToString())
        {
            if (text is SpannableString s)
            {
                Spans.AddRange(s.Spans);
            }
            else if (text is SpannableStringBuilder b)
            {
                Spans.AddRange(b.Spans);
            }
        }

        public List<(Java.Lang.Object what, int start, int end)> Spans { get; } = new List<(Java.Lang.Object, int, int)>();

        public SpannableStringBuilder Append(string text) { _text.Append(text); return this; }

        public SpannableStringBuilder Append(ICharSequence text)
        {
            int offset = _text.Length;
            _text.Append(text?.ToString());
            var other = text is SpannableString s ? s.Spans : (text as SpannableStringBuilder)?.Spans;
            if (other != null)
            {
                Spans.AddRange(other.Select(sp => (sp.what, sp.start + offset, sp.end + offset)));
            }
            return this;
        }

        public SpannableStringBuilder Append(ICharSequence text, Java.Lang.Object what, SpanTypes flags)
        {
            int start = _text.Length;
            Append(text);
            SetSpan(what, start, _text.Length, flags);
            return this;
        }

        /// <summary>
        /// Insert, Replace and Delete leave span offsets unchanged here, whereas Android shifts,
        /// shrinks or removes spans as the text around them changes.
        /// </summary>
        public SpannableStringBuilder Insert(int where, string text) { _text.Insert(where, text); return this; }
        public SpannableStringBuilder Replace(int start, int end, string text) { _text.Remove(start, end - start).Insert(start, text); return this; }
        public SpannableStringBuilder Delete(int start, int end) { _text.Remove(start, end - start); return this; }
        public void Clear() { _text.Clear(); Spans.Clear(); }

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start < 0 || end > _text.Length || start > end)
            {
                throw new IndexOutOfRangeException("setSpan (" + start + " ... " + end + ") ends beyond length " + _text.Length);
            }
            Spans.Add((what, start, end));
        }

        public void RemoveSpan(Java.Lang.Object what) => Spans.RemoveAll(s => s.what == what);
        public Java.Lang.Object[] GetSpans(int start, int end, Java.Lang.Class type) => SpanSet.Get(Spans, start, end, type?.Type);
        public int GetSpanStart(Java.Lang.Object tag) => Spans.Where(s => s.what == tag).Select(s => s.start).DefaultIfEmpty(-1).First();
        public int GetSpanEnd(Java.Lang.Object tag) => Spans.Where(s => s.what == tag).Select(s => s.end).DefaultIfEmpty(-1).First();
        public int Length() => _text.Length;
        public char CharAt(int index) => _text[index];
        public override string ToString() => _text.ToString();
    }

    public class TextPaint : Android.Graphics.Paint
    {
        public TextPaint() { }
        public TextPaint(Android.Graphics.PaintFlags flags) : base(flags) { }
        public int LinkColor { get; set; }
        public int BgColor { get; set; }
    }

    public static class TextUtils
    {
        public static bool IsEmpty(string str) => string.IsNullOrEmpty(str);
        public static bool IsEmpty(ICharSequence str) => str == null || str.Length() == 0;
        public static string Join(string delimiter, System.Collections.IEnumerable tokens) => string.Join(delimiter, tokens.Cast<object>());
        public static bool IsDigitsOnly(string str) => str.All(char.IsDigit);

        public enum TruncateAt
        {
            None = -1,
            Start = 0,
            Middle = 1,
            End = 2,
            Marquee = 3,
        }
    }

    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        ClassNumber = 2,
        ClassPhone = 3,
        ClassDatetime = 4,
        TextVariationEmailAddress = 32,
        TextVariationPassword = 128,
        TextVariationVisiblePassword = 144,
        TextVariationPersonName = 96,
        TextFlagCapSentences = 16384,
        TextFlagCapWords = 8192,
        TextFlagMultiLine = 131072,
        TextFlagNoSuggestions = 524288,
        NumberFlagDecimal = 8192,
        NumberVariationPassword = 16,
    }

    [Flags]
    public enum FromHtmlOptions
    {
        ModeLegacy = 0,
        SeparatorLineBreakParagraph = 1,
        SeparatorLineBreakHeading = 2,
        SeparatorLineBreakListItem = 4,
        SeparatorLineBreakList = 8,
        SeparatorLineBreakDiv = 16,
        SeparatorLineBreakBlockquote = 32,
        ModeCompact = 63,
        OptionUseCssColors = 256,
    }

    /// <summary>
    /// Turns simple HTML into styled text as Android's Html does: tags become spans (links,
    /// bold, italic, underline, colour), block tags and br become line breaks, entities are decoded.
    /// </summary>
    public static class Html
    {
        public static ISpanned FromHtml(string source) => FromHtml(source, FromHtmlOptions.ModeLegacy);

        public static ISpanned FromHtml(string source, FromHtmlOptions flags)
        {
            var text = new System.Text.StringBuilder();
            var result = new SpannableStringBuilder();
            var open = new Stack<(string tag, int start, Java.Lang.Object span)>();
            var spans = new List<(Java.Lang.Object what, int start, int end)>();
            // Any flags other than ModeLegacy give one line break after every block here. Android
            // picks one or two for each kind of block from its SeparatorLineBreak flag.
            string sep = flags == FromHtmlOptions.ModeLegacy ? "\n\n" : "\n";
            int i = 0;
            source ??= string.Empty;
            while (i < source.Length)
            {
                if (source[i] == '<')
                {
                    int close = source.IndexOf('>', i);
                    if (close < 0)
                    {
                        text.Append(source.Substring(i));
                        break;
                    }
                    var tag = source.Substring(i + 1, close - i - 1).Trim();
                    i = close + 1;
                    if (tag.StartsWith("!--"))
                    {
                        int end = source.IndexOf("-->", i - 1, StringComparison.Ordinal);
                        i = end < 0 ? source.Length : end + 3;
                        continue;
                    }
                    bool closing = tag.StartsWith("/");
                    var name = new string(tag.TrimStart('/').TakeWhile(char.IsLetterOrDigit).ToArray()).ToLowerInvariant();
                    if (name == "br")
                    {
                        text.Append('\n');
                        continue;
                    }
                    if (name == "p" || name == "div" || name == "li" || name == "ul" || name == "ol" || name == "blockquote" || (name.Length == 2 && name[0] == 'h' && char.IsDigit(name[1])))
                    {
                        if (text.Length > 0 && !EndsWith(text, closing ? sep : "\n"))
                        {
                            text.Append(closing || name == "li" ? (name == "li" ? "\n" : sep) : "\n");
                        }
                        if (name == "li" && !closing)
                        {
                            // Android marks list items with a BulletSpan instead of putting a
                            // bullet character into the text.
                            text.Append("• ");
                        }
                        if (name[0] == 'h' && name != "li")
                        {
                            // Android also gives headings a RelativeSizeSpan by level; here they
                            // are only bold.
                            Track(open, spans, closing, name, text.Length, () => new Android.Text.Style.StyleSpan(Android.Graphics.TypefaceStyle.Bold));
                        }
                        continue;
                    }
                    // Tags such as big, small, tt, sub, sup, strike, del, blockquote and img get
                    // no span or image here, unlike Android.
                    switch (name)
                    {
                        case "a":
                            Track(open, spans, closing, name, text.Length, () => new Android.Text.Style.URLSpan(Attribute(tag, "href")));
                            break;
                        case "b":
                        case "strong":
                            Track(open, spans, closing, name, text.Length, () => new Android.Text.Style.StyleSpan(Android.Graphics.TypefaceStyle.Bold));
                            break;
                        case "i":
                        case "em":
                        case "cite":
                        case "dfn":
                            Track(open, spans, closing, name, text.Length, () => new Android.Text.Style.StyleSpan(Android.Graphics.TypefaceStyle.Italic));
                            break;
                        case "u":
                        case "ins":
                            Track(open, spans, closing, name, text.Length, () => new Android.Text.Style.UnderlineSpan());
                            break;
                        // Only the color attribute is read here; Android also turns face into a
                        // TypefaceSpan.
                        case "font":
                            Track(open, spans, closing, name, text.Length, () =>
                            {
                                var color = Attribute(tag, "color");
                                try
                                {
                                    return color != null ? new Android.Text.Style.ForegroundColorSpan(Android.Graphics.Color.ParseColor(color)) : null;
                                }
                                catch (FormatException)
                                {
                                    return null;
                                }
                            });
                            break;
                        case "style":
                        case "script":
                            if (!closing)
                            {
                                int end = source.IndexOf("</" + name, i, StringComparison.OrdinalIgnoreCase);
                                i = end < 0 ? source.Length : end;
                            }
                            break;
                    }
                    continue;
                }
                int next = source.IndexOf('<', i);
                var chunk = next < 0 ? source.Substring(i) : source.Substring(i, next - i);
                i = next < 0 ? source.Length : next;
                chunk = System.Text.RegularExpressions.Regex.Replace(chunk, @"\s+", " ");
                text.Append(System.Net.WebUtility.HtmlDecode(chunk));
            }
            // Trailing line breaks are cut here, whereas Android keeps them, so "<p>x</p>" gives
            // "x" rather than "x\n\n".
            while (text.Length > 0 && text[text.Length - 1] == '\n')
            {
                text.Length--;
            }
            result.Append(text.ToString());
            foreach (var (what, start, end) in spans)
            {
                if (what != null)
                {
                    result.SetSpan(what, System.Math.Min(start, result.Length()), System.Math.Min(end, result.Length()), SpanTypes.ExclusiveExclusive);
                }
            }
            return result;
        }

        /// <summary>
        /// Spans are dropped here; Android writes them back as tags such as b, i, u and a href.
        /// </summary>
        public static string ToHtml(ISpanned text) => "<p dir=\"ltr\">" + System.Net.WebUtility.HtmlEncode(text?.ToString() ?? string.Empty).Replace("\n", "<br>\n") + "</p>\n";
        public static string EscapeHtml(ICharSequence text) => System.Net.WebUtility.HtmlEncode(text?.ToString() ?? string.Empty);

        static bool EndsWith(System.Text.StringBuilder sb, string s) => sb.Length >= s.Length && sb.ToString(sb.Length - s.Length, s.Length) == s;

        static void Track(Stack<(string tag, int start, Java.Lang.Object span)> open, List<(Java.Lang.Object, int, int)> spans, bool closing, string name, int at, Func<Java.Lang.Object> make)
        {
            if (!closing)
            {
                open.Push((name, at, make()));
                return;
            }
            var items = open.ToList();
            int index = items.FindIndex(o => o.tag == name);
            if (index < 0)
            {
                return;
            }
            var (_, start, span) = items[index];
            items.RemoveAt(index);
            open.Clear();
            for (int k = items.Count - 1; k >= 0; k--)
            {
                open.Push(items[k]);
            }
            spans.Add((span, start, at));
        }

        static string Attribute(string tag, string attribute)
        {
            var m = System.Text.RegularExpressions.Regex.Match(tag, attribute + @"\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+))", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            return !m.Success ? null : System.Net.WebUtility.HtmlDecode(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value);
        }
    }
}

namespace Android.Text.Style
{
    /// <summary>
    /// Only UnderlineSpan and ClickableSpan change the paint here, whereas Android's style, colour,
    /// size, typeface and strikethrough spans also update it.
    /// </summary>
    public abstract class CharacterStyle : Java.Lang.Object
    {
        public virtual void UpdateDrawState(TextPaint tp) { }
    }

    public class UnderlineSpan : CharacterStyle
    {
        public override void UpdateDrawState(TextPaint ds) => ds.UnderlineText = true;
    }

    public class StrikethroughSpan : CharacterStyle
    {
    }

    public class RelativeSizeSpan : CharacterStyle
    {
        public RelativeSizeSpan(float proportion) { SizeChange = proportion; }
        public float SizeChange { get; }
    }

    public class AbsoluteSizeSpan : CharacterStyle
    {
        public AbsoluteSizeSpan(int size) { Size = size; }
        public AbsoluteSizeSpan(int size, bool dip) { Size = size; Dip = dip; }
        public int Size { get; }
        public bool Dip { get; }
    }

    public class BackgroundColorSpan : CharacterStyle
    {
        public BackgroundColorSpan(Android.Graphics.Color color) { BackgroundColor = color; }
        public Android.Graphics.Color BackgroundColor { get; }
    }

    public class ImageSpan : Java.Lang.Object
    {
        public ImageSpan(Android.Graphics.Drawables.Drawable drawable) { Drawable = drawable; }
        /// <summary>
        /// The context and resource id are ignored here, so Drawable stays null, whereas Android
        /// loads the drawable from the resource.
        /// </summary>
        public ImageSpan(Android.Content.Context context, int resourceId) { }
        public Android.Graphics.Drawables.Drawable Drawable { get; }
    }

    public class TypefaceSpan : CharacterStyle
    {
        public TypefaceSpan(string family) { Family = family; }
        public string Family { get; }
    }

    /// <summary>A span the user can tap; a phone runs OnClick with the text view tapped.</summary>
    public abstract class ClickableSpan : CharacterStyle
    {
        protected ClickableSpan() { }
        protected ClickableSpan(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }
        public abstract void OnClick(Android.Views.View widget);

        public override void UpdateDrawState(TextPaint ds)
        {
            ds.Color = new Android.Graphics.Color(ds.LinkColor);
            ds.UnderlineText = true;
        }
    }

    /// <summary>A link: a tap opens its URL in the app that views it.</summary>
    public class URLSpan : ClickableSpan
    {
        public URLSpan(string url) { URL = url; }
        protected URLSpan(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public string URL { get; }

        public override void OnClick(Android.Views.View widget)
        {
            var intent = new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(URL));
            // Android also catches ActivityNotFoundException and logs a warning; here a failure of
            // StartActivity reaches the caller.
            widget.Context.StartActivity(intent);
        }
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod : Android.Runtime.IJavaObject
    {
    }

    public interface ITransformationMethod : Android.Runtime.IJavaObject
    {
        ICharSequence GetTransformationFormatted(ICharSequence source, Android.Views.View view);
    }

    public interface IKeyListener : Android.Runtime.IJavaObject
    {
    }

    public class BaseMovementMethod : Java.Lang.Object, IMovementMethod
    {
    }

    public class ScrollingMovementMethod : BaseMovementMethod
    {
        static ScrollingMovementMethod _instance;
        public static IMovementMethod Instance => _instance ??= new ScrollingMovementMethod();
    }

    /// <summary>Makes the links of a text view tappable (the device's "link" command).</summary>
    public class LinkMovementMethod : ScrollingMovementMethod
    {
        static LinkMovementMethod _instance;
        public static new IMovementMethod Instance => _instance ??= new LinkMovementMethod();
    }

    public class ReplacementTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        /// <summary>
        /// Android's ReplacementTransformationMethod swaps characters from GetOriginal for those
        /// from GetReplacement, whereas this one returns the source unchanged.
        /// </summary>
        public virtual ICharSequence GetTransformationFormatted(ICharSequence source, Android.Views.View view) => source;
    }

    /// <summary>Shows each character as a dot, as a password field does.</summary>
    public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        static PasswordTransformationMethod _instance;
        public static PasswordTransformationMethod Instance => _instance ??= new PasswordTransformationMethod();
        /// <summary>
        /// Android returns text that follows later edits of the source and briefly shows the last
        /// typed character. This gives a fixed string of dots for the length at the time of the
        /// call.
        /// </summary>
        public ICharSequence GetTransformationFormatted(ICharSequence source, Android.Views.View view) => new Java.Lang.String(new string('•', source?.Length() ?? 0));
    }

    public class HideReturnsTransformationMethod : ReplacementTransformationMethod
    {
        static HideReturnsTransformationMethod _instance;
        public static HideReturnsTransformationMethod Instance => _instance ??= new HideReturnsTransformationMethod();
        public override ICharSequence GetTransformationFormatted(ICharSequence source, Android.Views.View view) => new Java.Lang.String(source?.ToString().Replace('\r', '\uFEFF'));
    }

    public class DigitsKeyListener : Java.Lang.Object, IKeyListener
    {
        /// <summary>
        /// The accepted characters are ignored here, whereas Android's listener lets only those
        /// characters be entered.
        /// </summary>
        public static DigitsKeyListener GetInstance(string accepted) => new DigitsKeyListener();
    }
}

namespace Android.Text.Util
{
    [Flags]
    public enum MatchOptions
    {
        None = 0,
        WebUrls = 1,
        EmailAddresses = 2,
        PhoneNumbers = 4,
        MapAddresses = 8,
        All = 15,
    }

    /// <summary>Finds web addresses, e-mail addresses and phone numbers in a text and makes them links.</summary>
    public static class Linkify
    {
        /// <summary>
        /// Bare host names match here only with the listed endings; Android's web pattern knows a
        /// far longer list of top-level domains.
        /// </summary>
        static readonly System.Text.RegularExpressions.Regex Web = new System.Text.RegularExpressions.Regex(@"\b(?:(?:https?|rtsp)://|www\.)[^\s<>""]+|\b[a-zA-Z0-9][a-zA-Z0-9-]*(?:\.[a-zA-Z0-9-]+)*\.(?:com|net|org|edu|gov|io|co|us|uk|info|app)\b(?:/[^\s<>""]*)?", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        static readonly System.Text.RegularExpressions.Regex Email = new System.Text.RegularExpressions.Regex(@"[a-zA-Z0-9+._%\-]{1,256}@[a-zA-Z0-9][a-zA-Z0-9\-]{0,64}(?:\.[a-zA-Z0-9][a-zA-Z0-9\-]{0,25})+");
        static readonly System.Text.RegularExpressions.Regex Phone = new System.Text.RegularExpressions.Regex(@"(?<!\w)\+?\d[\d\-\s().]{5,}\d(?!\w)");

        public static bool AddLinks(Android.Widget.TextView text, MatchOptions mask)
        {
            if (mask == MatchOptions.None)
            {
                return false;
            }
            var spannable = new SpannableStringBuilder(text.TextFormatted);
            if (!AddLinks(spannable, mask))
            {
                return false;
            }
            var autoLink = text.AutoLinkMask;
            text.AutoLinkMask = MatchOptions.None;
            text.TextFormatted = spannable;
            text.AutoLinkMask = autoLink;
            // Android sets LinkMovementMethod whenever the current method is not one and
            // LinksClickable is true; here it is set only when no method is set.
            if (text.MovementMethod == null)
            {
                text.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
            }
            return true;
        }

        public static bool AddLinks(ISpannable text, MatchOptions mask)
        {
            // Android first removes every URLSpan already in the text, whereas old links stay
            // here. MapAddresses finds nothing here.
            var s = text.ToString();
            var found = new List<(int start, int end, string url)>();
            if ((mask & MatchOptions.EmailAddresses) != 0)
            {
                found.AddRange(Email.Matches(s).Select(m => (m.Index, m.Index + m.Length, "mailto:" + m.Value)));
            }
            if ((mask & MatchOptions.WebUrls) != 0)
            {
                found.AddRange(Web.Matches(s).Where(m => !found.Any(f => m.Index < f.end && f.start < m.Index + m.Length))
                    .Select(m => (m.Index, m.Index + m.Length, m.Value.Contains("://") ? m.Value : "http://" + m.Value)));
            }
            if ((mask & MatchOptions.PhoneNumbers) != 0)
            {
                found.AddRange(Phone.Matches(s).Where(m => !found.Any(f => m.Index < f.end && f.start < m.Index + m.Length))
                    .Select(m => (m.Index, m.Index + m.Length, "tel:" + new string(m.Value.Where(c => char.IsDigit(c) || c == '+').ToArray()))));
            }
            foreach (var (start, end, url) in found)
            {
                text.SetSpan(new Android.Text.Style.URLSpan(url), start, end, SpanTypes.ExclusiveExclusive);
            }
            return found.Count > 0;
        }
    }
}

namespace Android.Text.Format
{
    public static class DateUtils
    {
        public const long SecondInMillis = 1000;
        public const long MinuteInMillis = 60000;
        public const long HourInMillis = 3600000;
        public const long DayInMillis = 86400000;
        public const long WeekInMillis = 604800000;

        public static bool IsToday(long when) => DateTimeOffset.FromUnixTimeMilliseconds(when).LocalDateTime.Date == DateTime.Today;
    }

    public class DateFormat : Java.Lang.Object
    {
        /// <summary>
        /// This always returns false, whereas Android reads the user's 24-hour setting or, if that
        /// is unset, the locale.
        /// </summary>
        public static bool Is24HourFormat(Android.Content.Context context) => false;
    }
}
