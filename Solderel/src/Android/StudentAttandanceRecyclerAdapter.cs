/*
 * Binds a list of ClassStudent entries to a RecyclerView. The entry whose ClassStudentId is
 * "footerView" gets the footer layout; every other entry gets the list or the grid layout,
 * depending on _isGrid. Student rows show the display name and a localized attendance word. Their
 * taps go to the item click interface with the row's layout position. UpdateData replaces both the
 * list and the layout flag and redraws every row.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The attendance list or grid: one row (or tile) a student with the student's mark, the
    /// "AddNew" tile of the grid, and the "footerView" row, which is view type 1 and takes the
    /// whole width. A tap on a student or on "AddNew" goes to the screen's onItemClick.
    /// </summary>
    public class StudentAttandanceRecyclerAdapter : RecyclerView.Adapter
    {
        readonly Activity _activity;
        readonly IGetItemClickInterface _itemClick;
        /// <summary>
        /// The footer and AddNew entries are ordinary items of this list, so ItemCount includes
        /// them.
        /// </summary>
        List<ClassStudent> _items;
        bool _isGrid;

        public StudentAttandanceRecyclerAdapter(Activity activity, List<ClassStudent> items, IGetItemClickInterface itemClick, bool isGrid)
        {
            _activity = activity;
            _items = items;
            _itemClick = itemClick;
            _isGrid = isGrid;
        }

        public void UpdateData(List<ClassStudent> items, bool isGrid)
        {
            _items = items;
            _isGrid = isGrid;
            NotifyDataSetChanged();
        }

        public override int ItemCount => _items.Count;

        /// <summary>
        /// View type 1 is the footer and 0 is every other entry, including AddNew;
        /// OnCreateViewHolder switches on exactly these two values.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return _items[position].ClassStudentId == "footerView" ? 1 : 0;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == 1)
            {
                return new AttendanceFooterViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.AttandanceFooterRow, parent, false));
            }
            // _isGrid is read only here, when a holder is created, and not when a holder is bound.
            var layout = _isGrid ? Resource.Layout.AttandanceStudentGridRow : Resource.Layout.AttandanceStudentRow;
            return new AttendanceStudentViewHolder(LayoutInflater.From(parent.Context).Inflate(layout, parent, false), _itemClick);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                // Footer holders are skipped, so the footer row keeps its layout's own content.
                if (holder is AttendanceStudentViewHolder studentHolder)
                {
                    var student = _items[position];
                    studentHolder.txtStudentName.Text = student.DisplayName;
                    studentHolder.txtAttendanceStatus.Text = StatusText(student);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("StudentAttandanceRecyclerAdapter", "OnBindViewHolder", ex);
            }
        }

        string StatusText(ClassStudent student)
        {
            // The AddNew tile uses the student layout but carries no attendance mark.
            if (student.ClassStudentId == "AddNew")
            {
                return string.Empty;
            }
            // Marks are single lower-case letters. Any other value, including null for an unmarked
            // student, shows nothing.
            switch (student.StudentAttendance)
            {
                case "p":
                    return _activity.Resources.GetString(Resource.String.attendance_present);
                case "a":
                    return _activity.Resources.GetString(Resource.String.attendance_absent);
                case "t":
                    return _activity.Resources.GetString(Resource.String.attendance_tardy);
                default:
                    return string.Empty;
            }
        }

        class AttendanceStudentViewHolder : RecyclerView.ViewHolder
        {
            public TextView txtStudentName { get; }
            public TextView txtAttendanceStatus { get; }

            public AttendanceStudentViewHolder(View view, IGetItemClickInterface itemClick) : base(view)
            {
                txtStudentName = view.FindViewById<TextView>(Resource.Id.txtAttendanceStudentName);
                txtAttendanceStatus = view.FindViewById<TextView>(Resource.Id.txtAttendanceStatus);
                view.Click += (sender, e) =>
                {
                    try
                    {
                        // LayoutPosition is the position as currently drawn. The second and third
                        // arguments are always 0 and true for taps from these rows.
                        itemClick?.onItemClick(LayoutPosition, 0, true);
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException("StudentAttandanceRecyclerAdapter", "view.Click", ex);
                    }
                };
            }
        }

        class AttendanceFooterViewHolder : RecyclerView.ViewHolder
        {
            public AttendanceFooterViewHolder(View view) : base(view)
            {
            }
        }
    }
}
