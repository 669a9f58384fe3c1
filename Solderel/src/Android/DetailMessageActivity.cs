/*
 * Declares four view-holder classes, each pairing a mutable position field with settable
 * references to Android widgets, with no behaviour of their own. Deriving from Java.Lang.Object
 * lets an instance be passed where the Android binding expects a Java object, such as a view tag.
 */
using Android.Widget;

namespace Solderel.Android
{
    class MessageViewHolder : Java.Lang.Object

    {
        public int position;
        public TextView txtmessage { get; set; }
        public TextView txtuname { get; set; }
        public TextView timeStamp { get; set; }
        public TextView txtSignature { get; set; }
        public TextView txtChildinfo { get; set; }
        public ImageView imgProfileIcon { get; set; }
        /// <summary>
        /// Typed as the base View rather than a specific widget, so any view type can be assigned
        /// here.
        /// </summary>
        public global::Android.Views.View imgCheck { get; set; }
        public RelativeLayout rlMessage { get; set; }
        public ImageView imgFlag { get; set; }
        public ImageView imgmute { get; set; }
    }

    class MessageHeaderViewHolder : Java.Lang.Object
    {
        public int position;
        public TextView txtHeader { get; set; }
        public TextView txtHeaderCollapse { get; set; }
        public TextView txtCollapse { get; set; }
        public TextView txtAdminOnly { get; set; }
        /// <summary>
        /// Also typed as the base View, so any view type fits.
        /// </summary>
        public global::Android.Views.View vwBlueDot { get; set; }
        public LinearLayout llHeader { get; set; }
    }

    class NoMessageThreadViewHolder : Java.Lang.Object

    {
        public int position;
        public TextView txtNoMessage { get; set; }
    }

    class AiSuggestionsMessageViewHolder : Java.Lang.Object

    {
        public int position;
        public LinearLayout llAddSuggestions { get; set; }
        public TextView txtreadmore { get; set; }
    }

}
