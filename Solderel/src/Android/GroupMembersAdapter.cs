/*
 * Holds the view references for one sub-group row, and the data behind one entry in a group
 * members list, with flags for display name, verification request and main header.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Solderel.Core;
using System;

namespace Solderel.Android
{
    public class SubGroupDataViewHolder : Java.Lang.Object
    {
        public LinearLayout linearMembersLayout { get; set; }
        public View viewLine { get; set; }
        public TextView txtEveryOne { get; set; }
        public LinearLayout llPlus { get; set; }
        public LinearLayout llMain { get; set; }
    }
    public class GroupMembersItems
    {
        public GroupMembers Item { get; set; }
        public SubGroups SubGroupsItem { get; set; }
        public string DisplayName { get; set; }
        /// <summary>
        /// All three flags default to false, so a plain member entry needs none of them set.
        /// </summary>
        public bool IsSetDisplayName { get; set; } = false;
        public bool IsVerificationRequest { get; set; } = false;
        public bool IsHeaderMain { get; set; } = false;

    }
}
