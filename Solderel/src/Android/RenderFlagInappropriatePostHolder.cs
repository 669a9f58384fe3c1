/*
 * Stores the widget references for a flagged post as public, settable, initially null properties
 * of an internal class derived from HomeFeedHeaderHolder. The class has no behaviour of its own.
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

    // **** Flagged Inappropriately Holder *****
    internal class RenderFlagInappropriatePostHolder : HomeFeedHeaderHolder
    {
        public LinearLayout llMainView { get; set; }
        public TextView txtTitleName { get; set; }
        public TextView txtEventType { get; set; }
        public TextView txtPostTime { get; set; }
        /// <summary>
        /// Two action texts kept as separate properties, so a caller can attach a different handler
        /// to each. Both are null until assigned.
        /// </summary>
        public TextView txtIgnore { get; set; }
        public TextView txtRemovePost { get; set; }
        public LinearLayout lltime { get; set; }
        public LinearLayout llCustomColorEvent { get; set; }
        public LinearLayout llbottom { get; set; }
        public View viewHeaderLineColor { get; set; }
        /// <summary>
        /// A second time text, separate from txtPostTime. The class does not relate the two values.
        /// </summary>
        public TextView txtFlagInappropriateScheduledTime { get; set; }
        public LinearLayout llRadomeView { get; set; }
        public LinearLayout llAllPost { get; set; }
        public LinearLayout llSetPadding { get; set; }
        public TextView txtShowNewFlag { get; set; }
        public ImageView ivEventType { get; set; }
        public TextView txtShowTodayFlag { get; set; }
        public TextView txtReadMore { get; set; }
        
    }
}
