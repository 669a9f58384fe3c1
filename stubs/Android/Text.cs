// Stand-in for Android.Text and Android.Text.Style of Mono.Android: a spannable string keeps its
// text and its spans; the device shows the text.
using System;
using System.Collections.Generic;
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

    public class SpannableString : Java.Lang.Object, ISpanned
    {
        readonly string _text;
        public SpannableString(string text) { _text = text ?? string.Empty; }
        public SpannableString(ICharSequence text) : this(text?.ToString()) { }

        public List<(Java.Lang.Object what, int start, int end)> Spans { get; } = new List<(Java.Lang.Object, int, int)>();

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start < 0 || end > _text.Length || start > end)
            {
                throw new IndexOutOfRangeException("setSpan (" + start + " ... " + end + ") ends beyond length " + _text.Length);
            }
            Spans.Add((what, start, end));
        }

        public int Length() => _text.Length;
        public char CharAt(int index) => _text[index];
        public override string ToString() => _text;
    }
}

namespace Android.Text.Style
{
    public class StyleSpan : Java.Lang.Object
    {
        public StyleSpan(Android.Graphics.TypefaceStyle style) { Style = style; }
        public Android.Graphics.TypefaceStyle Style { get; }
    }

    public class ForegroundColorSpan : Java.Lang.Object
    {
        public ForegroundColorSpan(Android.Graphics.Color color) { ForegroundColor = color; }
        public Android.Graphics.Color ForegroundColor { get; }
    }
}
