/*
 * Holds view references for one award entry, plus a second set suffixed 1 for another detail
 * block.
 */
using System;
using Android.Widget;

namespace Solderel.Android
{
    /// <summary>
    /// Inheriting Java.Lang.Object allows storage as an Android view tag.
    /// </summary>
    class StudentFlagViewHolder : Java.Lang.Object
    {
        public TextView txtName { get; set; }
        public TextView txtStudentAwardMessage { get; set; }
        public TextView txtMsg { get; set; }
        public TextView txtTime { get; set; }
        public TextView txtAwardCount { get; set; }
        public ImageView imgIcon { get; set; }
        public ImageView imgDownArrow { get; set; }
        public LinearLayout lnrMain { get; set; }

        public TextView txtStudentAwardTime { get; set; }
        public LinearLayout llawardDetail { get; set; }

        /// <summary>
        /// Fields ending in 1 mirror the unsuffixed name, message, msg and time views inside a
        /// separate layout.
        /// </summary>
        public LinearLayout llawardDetail1 { get; set; }
        public TextView txtName1 { get; set; }
        public TextView txtStudentAwardMessage1 { get; set; }
        public TextView txtMsg1 { get; set; }
        public TextView txtStudentAwardTime1 { get; set; }

        public TextView txtStudentAwardLocation { get; set; }
    }



}
