using System;
using Android.Content;
using Android.Util;
using Android.Webkit;

namespace Solderel.Android
{
    /// <summary>
    /// The web view of a webhook post's page. It reports the height its content took, so a
    /// recycled row can be given that height back before the page has loaded again.
    /// </summary>
    public class CustomWebView : WebView
    {
        public Action<int> ContentHeightChanged;

        public CustomWebView(Context context) : base(context)
        {
        }

        public CustomWebView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public void ShowHtml(string html, int knownHeight)
        {
            if (knownHeight > 0)
            {
                SetMinimumHeight(knownHeight);
            }
            LoadDataWithBaseURL(null, html ?? string.Empty, "text/html", "utf-8", null);
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);
            ContentHeightChanged?.Invoke(h);
        }
    }
}
