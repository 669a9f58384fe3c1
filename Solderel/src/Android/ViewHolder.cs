/*
 * Keeps references to the views of one list item: a count label, a bordered image, remove and
 * video icons, and a border layout.
 */
using Android.Graphics;
using Android.Widget;
using Java.Lang;
using System;

namespace Solderel.Android
{
    /// <summary>
    /// Deriving from Java.Lang.Object lets instances be passed wherever Android APIs expect a Java
    /// object.
    /// </summary>
    public class ViewHolder : Java.Lang.Object
    {
        public TextView txtCount { get; set; }
        public BorderedImageView ImgQueue { get; set; }
        public ImageView ImgRemoveImg { get; set; }
        public ImageView ImgVideoIcon { get; set; }
        public RelativeLayout rltBorderLayout { get; set; }
    }
}
