/*
 * Declares plain holders for the views of member rows, member-list headers and
 * verification-request headers, plus one data item type for a member list. The holder classes only
 * keep view references and have no behaviour. Each derives from Java.Lang.Object so an instance
 * can be passed to Android APIs that expect a Java object.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;
using Solderel.Core;
using Google.Android.Material.Snackbar;

namespace Solderel.Android
{
    /// <summary>
    /// Keeps the views of a single member row, covering contact, status, image, child and student
    /// sections.
    /// </summary>
    internal class MemberGroupInfoViewHolder : Java.Lang.Object
    {
        public TextView txtPhoneNumber { get; set; }
        public TextView txtEmail { get; set; }
        public TextView txtMyContact { get; set; }
        public TextView txtMuted { get; set; }
        public TextView txtMemberName { get; set; }
        public TextView txtMemberType { get; set; }
        public View viewLineg { get; set; }
        public ImageView MemberImage { get; set; }
        public ImageView imgOption { get; set; }
        public LinearLayout linearMemberCustomView { get; set; }
        public LinearLayout linearMemberSubView { get; set; }
        /// <summary>
        /// Unlike its neighbours this is a public field, not an auto-property.
        /// </summary>
        public LinearLayout linearChildLayout;
        public TextView txtChild { get; set; }
        public ImageView ivcheck { get; set; }
        public TextView txtRoomParent { get; set; }
        public LinearLayout llMain { get; set; }
        public TextView txtInvited { get; set; }
        public TextView txtSuspended { get; set; }

        public LinearLayout llStudentMainview { get; set; }

        public LinearLayout llstudentLabelView { get; set; }

        /// <summary>
        /// Starts at 0 until a caller assigns a row position.
        /// </summary>
        public int position = 0;
    }
    /// <summary>
    /// Keeps the views of a header row, including its display name and an add-parent label.
    /// </summary>
    internal class HeaderViewHolder : Java.Lang.Object
    {
        public TextView txtDisplayName { get; set; }
        public TextView txtAddParent { get; set; }
        public LinearLayout llMainHeader { get; set; }
        public RelativeLayout RlMainHeader { get; set; }
        public TextView txtselectedlink { get; set; }
    }

    /// <summary>
    /// Keeps the count label and container of a verification-request header.
    /// </summary>
    internal class HeaderVerificationRequestHolder : Java.Lang.Object
    {
        public TextView txtVerificationCount { get; set; }
        public LinearLayout lnrMainVerification { get; set; }
    }
    /// <summary>
    /// Plain C# data type, not a Java object, so it holds no view references. One entry can carry a
    /// student, a parent and a subgroup reference, along with selection and linking flags.
    /// </summary>
    public class GroupMembersItem
    {    
        public ClassStudent classStudent { get; set; }
        public ClassStudentParents classStudentParents { get; set; }
        public SubGroups SubGroupsItem { get; set; }
        public bool IsParent { get; set; }
        public bool IsSelected { get; set; }
        public string GroupedId { get; set; }
        public bool IsNotLinked { get; set; }
        /// <summary>
        /// Defaults to 0 when no count is assigned.
        /// </summary>
        public int ParentCount { get; set; } 
    }
}
