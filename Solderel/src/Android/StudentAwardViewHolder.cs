/*
 * Holds references to Android text, image and layout views so each can be reached through a
 * property instead of being looked up again.
 */
using Android.Widget;
using Java.Lang;

namespace Solderel.Android
{
    /// <summary>
    /// Deriving from Java.Lang.Object lets an instance be passed to Android APIs that take a Java
    /// object.
    /// </summary>
    class StudentAwardViewHolder : Object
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

        /// <summary>
        /// The fields ending in 1 repeat the first group's name, message and time text views.
        /// </summary>
        public LinearLayout llawardDetail { get; set; }
        public LinearLayout llawardDetail1 { get; set; }
        public TextView txtName1 { get; set; }
        public TextView txtStudentAwardMessage1 { get; set; }
        public TextView txtMsg1 { get; set; }

        public TextView txtStudentAwardTime1 { get; set; }
        public TextView txtStudentAwardLocation { get; set; }


    }
}
