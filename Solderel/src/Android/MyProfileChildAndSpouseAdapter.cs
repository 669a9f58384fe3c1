/*
 * Fills one row layout for each child or spouse entry. Child rows show the full name with the
 * label "Child". The spouse row calls the spouse-status function on every bind. When the status is
 * "Invited", the row shows the spouse's e-mail from Comman.Profile and "Invitation sent". For any
 * other status it shows "Add spouse".
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The children and the spouse on a profile screen. The spouse row reads the screen's
    /// spouseStatus: "Invited" shows the pending invitation, anything else offers to add a spouse.
    /// </summary>
    public class MyProfileChildAndSpouseAdapter : BaseAdapter<MyProfileChildAndSpouse>
    {
        readonly Activity _activity;
        /// <summary>
        /// This is called each time a row is bound, so the spouse row shows the status current at
        /// that moment, not the status when the adapter was built.
        /// </summary>
        readonly Func<string> _spouseStatus;
        readonly List<MyProfileChildAndSpouse> _items;

        public MyProfileChildAndSpouseAdapter(Activity activity, List<MyProfileChildAndSpouse> items, Func<string> spouseStatus)
        {
            _activity = activity;
            _items = items;
            _spouseStatus = spouseStatus;
        }

        public override MyProfileChildAndSpouse this[int position] => _items[position];

        public override int Count => _items.Count;

        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A recycled view is reused, and both text views are overwritten on every path, so no
            // old text remains.
            var view = convertView ?? _activity.LayoutInflater.Inflate(Resource.Layout.ChildAndSpouseRow, parent, false);
            try
            {
                var item = _items[position];
                var txtTitle = view.FindViewById<TextView>(Resource.Id.txtChildOrSpouse);
                var txtStatus = view.FindViewById<TextView>(Resource.Id.txtChildOrSpouseStatus);
                if (item.isSpouse)
                {
                    // The comparison is exact and case-sensitive: "invited" or null counts as not
                    // invited.
                    bool invited = _spouseStatus() == "Invited";
                    // The e-mail comes from the global profile, not from the item. A missing
                    // Spouse gives null, which leaves the title empty.
                    txtTitle.Text = invited ? Comman.Profile.Relationship.Spouse?.Email : "Add spouse";
                    txtStatus.Text = invited ? "Invitation sent" : string.Empty;
                }
                else
                {
                    // A null FirstName or LastName joins as an empty string, so the result is, for
                    // example, " Smith".
                    txtTitle.Text = item._child.FirstName + " " + item._child.LastName;
                    txtStatus.Text = "Child";
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("MyProfileChildAndSpouseAdapter", "GetView", ex);
            }
            return view;
        }
    }
}
