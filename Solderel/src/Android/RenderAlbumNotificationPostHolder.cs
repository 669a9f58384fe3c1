/*
 * Declares a holder that only stores references to Android widgets for one kind of feed entry. It
 * has no behaviour of its own, so every property stays null until other code assigns it, and code
 * that reads a property must assign it first or check it for null.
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
    using AndroidX.RecyclerView.Widget;
    using RoundCorneredLayout;

    /// <summary>
    /// Public and derived from HomeFeedHeaderHolder, so anything that class declares is available
    /// next to these members. Each member is an auto-property with public get and set, so any
    /// caller can replace a widget reference at any time.
    /// </summary>
    public class RenderAlbumNotificationPostHolder : HomeFeedHeaderHolder
    {
        public LinearLayout llMainView { get; set; }
        public TextView txtCommonBoxScheduledTime { get; set; }
        public RelativeLayout rlMainHeader { get; set; }
        public ImageView ivEventType { get; set; }
        public TextView txtEventType { get; set; }
        public TextView txtTime { get; set; }
        public LinearLayout llCustomColorEvent { get; set; }
        public View viewHeaderLineColor { get; set; }
        public RelativeLayout rlAlbumPhotoSharebottom { get; set; }
        public ImageView imgAddPhotos { get; set; }
        public ProgressBar progressBarUploadPhoto { get; set; }
        public TextView txtAprogressUploadPhoto { get; set; }
        public View ViewAlbum { get; set; }
        public ImageView imgAlbumPhotoCover { get; set; }
        public TextView txtAlbumPhotoCount { get; set; }
        public TextView txtShowNewFlag { get; set; }
        public TextView txtShowTodayFlag { get; set; }
        public ImageView ivLike { get; set; }
        public LinearLayout llComments { get; set; }
        public TextView txtLike { get; set; }
        public TextView txtComments { get; set; }
        public View vCommentLine { get; set; }
        public LinearLayout viewBottomBanner { get; set; }
        public LinearLayout llmainviewmultiple { get; set; }
        public ImageView imgCoverPhoto { get; set; }
        public View ViewAlbumMultipleimageView { get; set; }
        public TextView txtNumPictures { get; set; }
    }



}
