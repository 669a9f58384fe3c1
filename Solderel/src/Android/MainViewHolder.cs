/*
 * Holds view references for separate student and parent instruction sections, each with text,
 * container and audio layouts.
 */
using System;
using Android.Widget;

namespace Solderel.Android
{
    /// <summary>
    /// The Java.Lang.Object base lets an instance be attached as an Android view's tag.
    /// </summary>
    class MainViewHolder:Java.Lang.Object
    {
        public TextView txtStudentInstruction { get; set; }
        public LinearLayout llStudentInstructionview { get; set; }
        public TextView txtParentInstruction { get; set; }
        public LinearLayout llParentInstructionview { get; set; }
        public LinearLayout llAudioStudent { get; set; }
        public LinearLayout llAudioParent { get; set; }
    }
}
