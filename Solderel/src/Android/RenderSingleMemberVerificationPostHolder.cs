/*
 * Holds widget references for a single verification post in an internal class derived from
 * HomeFeedHeaderHolder. Every property is a public auto-property that stays null until assigned.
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


    internal class RenderSingleMemberVerificationPostHolder : HomeFeedHeaderHolder
    {
        public LinearLayout llMainView { get; set; }
        public LinearLayout llMemberVerificationSinglePost { get; set; }
        public ImageView ivPostPhoto { get; set; }
        public TextView txtToUserTitle1 { get; set; }
        public TextView txtToUserTitle2 { get; set; }
        /// <summary>
        /// Three separate action texts, so each can carry its own listener. None of them is linked
        /// to the others here.
        /// </summary>
        public TextView txtVerify { get; set; }
        public TextView txtDeclinem { get; set; }
        public TextView txtIgnore { get; set; }
        public TextView txtShowNewFlag { get; set; }
        public TextView txtShowTodayFlag { get; set; }
    }
}
