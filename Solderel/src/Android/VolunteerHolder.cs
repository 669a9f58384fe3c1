/*
 * Holds references to a set of views and an integer position in settable members, with no logic of
 * its own; callers fill and read every member.
 */
using System;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Preferences;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using solderel.shared.Core.ViewModels;
using Java.Lang;
using Object = Java.Lang.Object;

namespace Solderel.Android
{
    /// <summary>
    /// Deriving from Java.Lang.Object lets an instance be passed to Android APIs that take a Java
    /// object, such as a view's Tag property.
    /// </summary>
    public class VolunteerHolder : Object
    {
        public View View { get; set; }
        public TextView lblAttendeesName { get; set; }
        public TextView lblAttendeesPosition { get; set; }
        public TextView lblItemCount { get; set; }
        public ImageView imgAttendessPeople { get; set; }
        public View UpperLineView { get; set; }
        public View LowerLineView { get; set; }
        public TextView txtDate { get; set; }
        public TextView DueBy { get; set; }
        public TextView lblNotes { get; set; }
        public TextView lblcomments { get; set; }
        public LinearLayout llMain { get; set; }
        public LinearLayout lnrAttendeesView { get; set; }
        public TextView lblItemName { get; set; }
        public TextView lblItemStatus { get; set; }
        public TextView lblItemDescription { get; set; }

        /// <summary>
        /// Unlike the other members, this is a plain field, and it reads zero until a caller
        /// assigns it.
        /// </summary>
        public int Position;
    }
}
