/*
 * Keeps references to the title, message, photo and action texts of a profile picture post. Unlike
 * most holders beside it, the class derives from PostHolder instead of HomeFeedHeaderHolder.
 */
namespace Solderel.Android
{
	using global::Android.App;
	using global::Android.Content;
	using global::Android.OS;
	using global::Android.Provider;
	using global::Android.Runtime;
    using global::Android.Views;
    using global::Android.Widget;
    using RoundCorneredLayout;

    // ***** Profile Picture Update Post Holder *****

    internal class RenderProfilePictureUpdatePostHolder : PostHolder
    {
        public LinearLayout llMainView { get; set; }
        public TextView txtTitle { get; set; }
        public TextView txtMessage { get; set; }
        public ImageView imgProfilePictureUpdatePhoto { get; set; }

        /// <summary>
        /// Two action texts, each null until other code assigns it.
        /// </summary>
        public TextView txtllAddProfilePhoto { get; set; }
        public TextView txtSkip { get; set; }
        public TextView txtShowNewFlag { get; set; }
        public TextView txtShowTodayFlag { get; set; }
        
    }
}
