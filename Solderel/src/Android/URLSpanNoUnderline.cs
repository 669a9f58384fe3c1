using System;
using Android.Text;
using Android.Text.Style;
using Android.Views;

namespace Solderel.Android
{
    /// <summary>
    /// A link span drawn without an underline; a tap raises Click.
    /// </summary>
    public class URLSpanNoUnderline : ClickableSpan
    {
        public event Action<View> Click;

        public override void OnClick(View widget)
        {
            Click?.Invoke(widget);
        }

        public override void UpdateDrawState(TextPaint ds)
        {
            base.UpdateDrawState(ds);
            ds.UnderlineText = false;
        }
    }
}
