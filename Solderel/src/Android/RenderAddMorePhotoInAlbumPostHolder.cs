/*
 * Holds references to the Android views of one album row, including an upload progress bar and its
 * text, on top of what HomeFeedHeaderHolder provides. Every member is an auto-property without
 * logic that stays null until it is assigned.
 */
using Android.Views;
using Android.Widget;

namespace Solderel.Android
{
    internal class RenderAddMorePhotoInAlbumPostHolder : HomeFeedHeaderHolder
    {
        public LinearLayout llMainView { get; set; }
        public TextView txtAlbumPhotoComment { get; set; }
        public TextView txtAlbumPhotoPostBy { get; set; }
        public ImageView imgAlbumPhotoCover { get; set; }
        public TextView txtAlbumPhotoCount { get; set; }
        public TextView txtRecentCommentHeader { get; set; }

        public TextView txtAddPhotos { get; set; }
        public ImageView imgAddPhotos { get; set; }
        /// <summary>
        /// progressBarUploadPhoto and txtAprogressUploadPhoto are separate properties, and setting
        /// a value on the bar does not change the text view.
        /// </summary>
        public ProgressBar progressBarUploadPhoto { get; set; }
        public TextView txtAprogressUploadPhoto { get; set; }
        public RelativeLayout rlAlbumPhotobottom { get; set; }

        public LinearLayout llbottom { get; set; }
        public LinearLayout lllike { get; set; }

        public TextView txtLike { get; set; }
        public LinearLayout llComments { get; set; }
        public TextView txtCommentCount { get; set; }
        public ImageView imgComment { get; set; }
        public TextView txtShare { get; set; }
        public View vLikeLine { get; set; }
        public View vCommentLine { get; set; }
        public View vShareLine { get; set; }
        public ImageView ivLike { get; set; }
        public TextView txtViewed { get; set; }
        public ImageView imgViewed { get; set; }
        public View vViewedLine { get; set; }
        public TextView txtShowNewFlag { get; set; }
        public TextView txtShowTodayFlag { get; set; }
        /// <summary>
        /// txtOption is a TextView rather than a button, so any click listener must be attached by
        /// the code that fills this holder.
        /// </summary>
        public TextView txtOption { get; set; }

        public ImageView ivProfileComment { get; set; }
        public TextView txtName { get; set; }
        public TextView txtdiscription { get; set; }
        public TextView txtCommentTime { get; set; }
        /// <summary>
        /// ViewRecentCommentView is typed as a plain View, so code that needs layout-specific
        /// members must cast it.
        /// </summary>
        public View ViewRecentCommentView { get; set; }
        public RelativeLayout rlDownIcon { get; set; }
        public TextView txtShowNewFlagComment { get; set; }
    }
}
