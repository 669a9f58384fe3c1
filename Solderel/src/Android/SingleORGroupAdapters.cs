/*
 * Backs a recipient list with two arrays: AllItems holds every row passed to UpdateData, and
 * MatchItems holds the rows actually shown. UpdateData sets MatchItems to a copy of all of them.
 * Every row reuses one layout and switches between a header text and a name with a checkbox. A
 * group's checkbox comes from the shared picked list and the hosting fragment's tab, while
 * contacts and other rows use their own isSelected flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Rows of a recipient picker tab: section headers, groups and contacts. A row shows as
    /// checked when it is among the picked recipients (Util._postGroupList): a group on the
    /// Parents or Students tab only with that role picked, a contact by its own flag.
    /// </summary>
    public class SingleORGroupAdapters : BaseAdapter<SingleORGroupItems>
    {
        readonly Activity _activity;
        readonly AndroidX.Fragment.App.Fragment _fragment;
        readonly int _rowLayoutId;

        public SingleORGroupItems[] AllItems;
        /// <summary>
        /// The count, the indexer and GetView all read MatchItems, so changing what is shown means
        /// replacing this array.
        /// </summary>
        public SingleORGroupItems[] MatchItems;

        public SingleORGroupAdapters(Activity activity, bool isDemo, int rowLayoutId, AndroidX.Fragment.App.Fragment fragment)
        {
            _activity = activity;
            _rowLayoutId = rowLayoutId;
            _fragment = fragment;
            AllItems = new SingleORGroupItems[0];
            MatchItems = new SingleORGroupItems[0];
        }

        public void UpdateData(List<SingleORGroupItems> items)
        {
            try
            {
                AllItems = (items ?? new List<SingleORGroupItems>()).ToArray();
                // This is a separate array, so changing MatchItems' length or order leaves
                // AllItems as it was. The item objects themselves are shared.
                MatchItems = AllItems.ToArray();
                NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Comman.MintException("SingleORGroupAdapters", "UpdateData", ex);
            }
        }

        public override SingleORGroupItems this[int position] => MatchItems[position];

        public override int Count => MatchItems.Length;

        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Every row uses the same layout, so any convertView fits, and its parts are reset
            // below for each kind of row.
            var view = convertView ?? _activity.LayoutInflater.Inflate(_rowLayoutId, parent, false);
            try
            {
                var item = MatchItems[position];
                var txtHeader = view.FindViewById<TextView>(Resource.Id.txtSingleORGroupHeader);
                var txtName = view.FindViewById<TextView>(Resource.Id.txtSingleORGroupName);
                var chkSelected = view.FindViewById<CheckBox>(Resource.Id.chkSingleORGroup);
                if (item.IsHeader)
                {
                    txtHeader.Visibility = ViewStates.Visible;
                    txtHeader.Text = item.DisplayName;
                    txtName.Visibility = ViewStates.Gone;
                    chkSelected.Visibility = ViewStates.Gone;
                    // Returning here skips the group and contact logic. The next non-header bind
                    // makes the name and checkbox visible again.
                    return view;
                }
                txtHeader.Visibility = ViewStates.Gone;
                txtName.Visibility = ViewStates.Visible;
                chkSelected.Visibility = ViewStates.Visible;
                // Groups are checked first, so an item that carries both a group and a contact is
                // drawn as the group.
                if (item._groupsItem != null)
                {
                    txtName.Text = item._groupsItem.DisplayName;
                    chkSelected.Checked = IsGroupPicked(item._groupsItem);
                }
                else if (item._contactsItems != null && item._contactsItems.Contacts != null)
                {
                    txtName.Text = item._contactsItems.Contacts.name;
                    chkSelected.Checked = item.isSelected;
                }
                else
                {
                    txtName.Text = item.DisplayName;
                    chkSelected.Checked = item.isSelected;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SingleORGroupAdapters", "GetView", ex);
            }
            return view;
        }

        bool IsGroupPicked(Groups group)
        {
            // Only the first picked entry whose contextId equals the group's GroupId is
            // considered.
            var picked = Util._postGroupList.FirstOrDefault(x => x.contextId == group.GroupId);
            if (picked == null)
            {
                return false;
            }
            // postType is null when the host is not a RecipientPickerActivity, and it is passed on
            // as is.
            var postType = (_activity as RecipientPickerActivity)?.postType;
            if (_fragment is BrowseParentsFragment)
            {
                var role = Util.GetParentRecipientType(group, postType);
                // On the Parents tab, the group shows as checked only when the picked entry's role
                // list holds the parent role for this group and post type. A null role list shows
                // as unchecked.
                return picked.RTypelst != null && picked.RTypelst.Any(x => x.id == role.id);
            }
            if (_fragment is BrowseStudentsFragment)
            {
                var role = Util.GetStudentRecipientType(group, postType);
                return picked.RTypelst != null && picked.RTypelst.Any(x => x.id == role.id);
            }
            // On any other tab, being in the picked list is enough.
            return true;
        }
    }
}
