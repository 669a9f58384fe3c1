/*
 * Backs an expandable side menu from a list of section headers and a map from each header to its
 * rows. UpdateData swaps both in together. Group and child positions are resolved through the
 * header list: the header at a group position is the key into the row map, and a header with no
 * map entry behaves as an empty section. Recycled views are filled with titles, the new-item dot
 * and an optional icon.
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
    /// The side menu's sections and their rows for an ExpandableListView: one header per
    /// TrayHedeaderItem and, under it, its TrayItems. imgCheckVerified is the verified badge of the
    /// drawer's profile header, which the menu refreshes with the profile.
    /// </summary>
    public class SectionedListAdapter : BaseExpandableListAdapter
    {
        readonly Activity _activity;
        List<TrayHedeaderItem> _headers = new List<TrayHedeaderItem>();
        /// <summary>
        /// The keys are the header objects themselves, so lookups work only when the same instances
        /// are in both _headers and _rows.
        /// </summary>
        Dictionary<TrayHedeaderItem, List<TrayItem>> _rows = new Dictionary<TrayHedeaderItem, List<TrayItem>>();
        public ImageView imgCheckVerified;

        public SectionedListAdapter(Activity activity, ImageView imgCheckVerified)
        {
            _activity = activity;
            this.imgCheckVerified = imgCheckVerified;
        }

        public void UpdateData(List<TrayHedeaderItem> headers, Dictionary<TrayHedeaderItem, List<TrayItem>> rows)
        {
            // Null arguments become empty collections, so the counts below report zero instead of
            // throwing.
            _headers = headers ?? new List<TrayHedeaderItem>();
            _rows = rows ?? new Dictionary<TrayHedeaderItem, List<TrayItem>>();
            NotifyDataSetChanged();
        }

        public TrayHedeaderItem GetHeader(int groupPosition) => _headers[groupPosition];

        public TrayItem GetRow(int groupPosition, int childPosition) => Rows(groupPosition)[childPosition];

        /// <summary>
        /// A missing key gives a fresh empty list, so GetChildrenCount returns 0 for that group.
        /// GetRow on such a group throws out of range.
        /// </summary>
        List<TrayItem> Rows(int groupPosition) => _rows.TryGetValue(_headers[groupPosition], out var rows) ? rows : new List<TrayItem>();

        public override int GroupCount => _headers.Count;

        public override bool HasStableIds => false;

        /// <summary>
        /// Items are read through GetHeader and GetRow rather than through these overrides.
        /// </summary>
        public override Java.Lang.Object GetGroup(int groupPosition) => null;

        public override long GetGroupId(int groupPosition) => groupPosition;

        public override int GetChildrenCount(int groupPosition) => Rows(groupPosition).Count;

        public override Java.Lang.Object GetChild(int groupPosition, int childPosition) => null;

        public override long GetChildId(int groupPosition, int childPosition) => childPosition;

        public override bool IsChildSelectable(int groupPosition, int childPosition) => true;

        public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
        {
            // A recycled view that is not a TextView fails the cast, and a fresh header row is
            // inflated instead.
            var view = convertView as TextView ?? (TextView)_activity.LayoutInflater.Inflate(Resource.Layout.SideMenuHeaderRow, parent, false);
            try
            {
                view.Text = _headers[groupPosition].Title;
            }
            catch (Exception ex)
            {
                Comman.MintException("SectionedListAdapter", "GetGroupView", ex);
            }
            return view;
        }

        /// <summary>
        /// A group with something new shows the new dot.
        /// </summary>
        public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
        {
            var view = convertView as LinearLayout ?? _activity.LayoutInflater.Inflate(Resource.Layout.SideMenuRow, parent, false);
            try
            {
                var item = GetRow(groupPosition, childPosition);
                view.FindViewById<TextView>(Resource.Id.txtMenuTitle).Text = item.Title;
                // The visibility is set on every bind, so a recycled row does not keep the dot
                // from an earlier item.
                view.FindViewById<View>(Resource.Id.vwMenuNew).Visibility = item.IsGroupModify ? ViewStates.Visible : ViewStates.Gone;
                if (!string.IsNullOrEmpty(item.Image))
                {
                    Util.SetRoundImageUrl(_activity, item.Image, 96, item.IconId, view.FindViewById<ImageView>(Resource.Id.imgMenuIcon));
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("SectionedListAdapter", "GetChildView", ex);
            }
            return view;
        }
    }
}
