using System;
using Android.Text.Style;
using Android.Views;

namespace Solderel.Android
{
    /// <summary>
    /// A clickable span of text that raises Click with the tapped view.
    /// </summary>
    public class MyClickableSpan : ClickableSpan
    {
        public event Action<View> Click;

        public override void OnClick(View widget)
        {
            Click?.Invoke(widget);
        }
    }
}
