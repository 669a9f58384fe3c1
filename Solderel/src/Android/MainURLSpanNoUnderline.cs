using Android.Text;
using Android.Text.Style;

namespace Solderel.Android
{
    /// <summary>
    /// A link to a web address, drawn without an underline.
    /// </summary>
    public class MainURLSpanNoUnderline : URLSpan
    {
        public MainURLSpanNoUnderline(string url) : base(url)
        {
        }

        public override void UpdateDrawState(TextPaint ds)
        {
            base.UpdateDrawState(ds);
            ds.UnderlineText = false;
        }
    }
}
