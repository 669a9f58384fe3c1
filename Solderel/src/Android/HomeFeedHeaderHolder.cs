/*
 * Declares a subclass of PostHolder that only carries public, settable references to Android
 * views: image views, text views, linear layouts, a CustomWebView and a progress bar. It has no
 * constructor or logic of its own, so every property is null until a caller assigns it, and code
 * that reads these properties must handle or prevent that null state.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidOS = Android.OS;
using System.Security.Cryptography;
using Android.Gms.Common;
using Android.Media;
using Android.Util;
using Java.Lang;
using Android.Database;
using Android.Runtime;

namespace Solderel.Android
{
    /// <summary>
    /// Class for customize HomeFeedHeaderHolder.
    /// </summary>
    public class HomeFeedHeaderHolder : PostHolder
    {

        #region initialize views

        public ImageView imgProfile { get; set; }

        public ImageView imgDownArrow { get; set; }

        public TextView txtProfileName { get; set; }

        public TextView txtProfileDisc { get; set; }

        public View viewRoundNew { get; set; }

        public ImageView ivImageDoc { get; set; }

        public TextView txtPostTitle { get; set; }

        public TextView txtPostBody { get; set; }

        public TextView txtPrivateReadMore { get; set; }

        public TextView txtlnkReadMore { get; set; }

        public LinearLayout llreadmore { get; set; }

        public LinearLayout llprivatereply { get; set; }

        public LinearLayout lllnkTranslate { get; set; }

        /// <summary>
        /// Typed as CustomWebView rather than a platform WebView, so only views of that type can be
        /// stored here.
        /// </summary>
        public CustomWebView webViewPostBody { get; set; }

        public TextView txtlnkPrivateReply { get; set; }

        public TextView txtlnkTranslate { get; set; }

        public TextView txtlnkViewDetail { get; set; }

        /// <summary>
        /// This is the first of four separate cover-photo image slots, and nothing here links them,
        /// so each must be assigned and filled on its own.
        /// </summary>
        public ImageView imgCoverPhoto1 { get; set; }

        public ImageView imgCoverPhoto2 { get; set; }

        public ImageView imgCoverPhoto3 { get; set; }

        public ImageView imgCoverPhoto4 { get; set; }

        public LinearLayout rlMailViewforthree { get; set; }

        public LinearLayout llmainview { get; set; }

        public TextView txtShowTodayFlag { get; set; }

        public ImageView imgMuteNotification { get; set; }

        /// <summary>
        /// Like the other properties, this progress bar has no default and starts as null.
        /// </summary>
        public ProgressBar progressBarDetail { get; set; }

        #endregion

    }
}
