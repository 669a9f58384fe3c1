/*
 * Drives a RecyclerView grid of student tiles, plus special header, footer and class summary rows,
 * from one list of ClassStudent entries. Each entry's ClassStudentId picks its row kind through
 * GetItemViewType, and OnCreateViewHolder inflates the matching layout and holder.
 * OnBindViewHolder fills a student tile's name, photo, attendance overlay, point counters and
 * coloured flag grid, calling ApplyStudentGrade for the point figures. UpdateData swaps the list
 * and refreshes the grid on the UI thread. Tile clicks come back through OnClick and are raised to
 * subscribers as ItemClick with the row position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AndroidX.RecyclerView.Widget;
using Android.Views;
using Android.Widget;
using Android.App;
using Solderel.Core;
using Android.Graphics;

namespace Solderel.Android
{
    public class StudentsGroupGridAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Raised with the adapter position of a clicked tile or header; holders receive OnClick as
        /// their callback, which forwards here.
        /// </summary>
        public event EventHandler<int> ItemClick;

        Activity _context;
        /// <summary>
        /// Replaced wholesale by UpdateData, which stores the caller's list reference rather than a
        /// copy, so later changes to that list show up here.
        /// </summary>
        public List<ClassStudent> _items;
        public bool _loadMorePhotos = false;

        /// <summary>
        /// Scratch values shared across bind calls; OnBindViewHolder clears both before splitting
        /// each DisplayName, so no name leaks from the previous row.
        /// </summary>
        string fname = string.Empty, lname = string.Empty;

      
        /// <summary>
        /// The enum's integer values (FooterView 0, ListItemView 1, HeaderView 2, ClassSummaryView
        /// 3) serve as the RecyclerView view type ids passed from GetItemViewType to
        /// OnCreateViewHolder.
        /// </summary>
        public enum ViewType
        {
            FooterView,
            ListItemView,
            HeaderView,
            ClassSummaryView
        }

        public StudentsGroupGridAdapter(Activity currentContext)
        {
            _context = currentContext;
            // Starts empty so ItemCount returns 0 until UpdateData supplies data.
            _items = new List<ClassStudent>();
        }

        /// <summary>
        /// Special rows are marked by sentinel ClassStudentId values in the same list: "Header",
        /// "Footer" and "SummaryView"; anything else, including the "AllClass" and "AddNew" tiles,
        /// is drawn as a normal grid tile.
        /// </summary>
        public override int GetItemViewType(int postPosition)
        {
            try
            {
                if (_items[postPosition].ClassStudentId == "Header")
                {
                    return (int)ViewType.HeaderView;
                }
                if (_items[postPosition].ClassStudentId == "Footer")
                {
                    return (int)ViewType.FooterView;
                }
                if (_items[postPosition].ClassStudentId == "SummaryView")
                {
                    return (int)ViewType.ClassSummaryView;
                }
                else
                {
                    return (int)ViewType.ListItemView;
                }
            }
            catch (Exception ex)
            {
                // A failure such as an out-of-range position is logged and the row falls back to
                // the ordinary tile type below, so the grid keeps rendering.
                Comman.MintException(this.Class.SimpleName, nameof(GetItemViewType), ex);
            }
            return (int)ViewType.ListItemView;
        }

        /// <summary>
        /// The parameter shadows the field, hence the explicit this._items below.
        /// </summary>
        public void UpdateData(List<ClassStudent> _items)
        {
            try
            {
                // Both the swap and the notify run inside the UI-thread callback so the list is
                // never replaced while the RecyclerView is laying out; if the activity reference
                // is null, nothing is updated.
                _context?.RunOnUiThread(() =>
                {
                    this._items = _items;
                    this.NotifyDataSetChanged();

                });

            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, nameof(UpdateData), ex);
            }

        }


        /// <summary>
        /// viewType here is one of the ViewType ids returned by GetItemViewType; each branch
        /// inflates a different layout into a different holder type, and OnBindViewHolder later
        /// tells them apart by holder type.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            try
            {
                if (viewType == (int)ViewType.ListItemView)
                {
                    View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.StudentClassGridLayout, parent, false);

                    return new StudentsGroupGridViewHolder(itemView, OnClick, _context, null);
                }
                else if (viewType == (int)ViewType.ClassSummaryView)
                {
                    View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.Students_list_summary_view_header, parent, false);

                    return new StudentGroupSummaryViewHolder(null,itemView, _context, null, null);
                }
                else if (viewType == (int)ViewType.FooterView)
                {
                    View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.class_cell_list_footer, parent, false);

                    return new StudentsGroupFooterViewHolder(itemView, OnClick, _context);
                }
                else
                {
                    View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.StudentClassGridvw_Header_Layout, parent, false);

                    return new StudentsGroupHeaderViewHolder(itemView, OnClick, _context);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, nameof(OnCreateViewHolder), ex);
            }
            // Only reached after an exception has been logged.
            return null;
        }

        /// <summary>
        /// Holders are recycled, so every visual property a branch may change is reset first and
        /// then set again for the current row; skipping a reset would carry a previous student's
        /// state into this tile.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            try
            {
                if (holder is StudentsGroupGridViewHolder)
                {
                    var item = _items[position];
                    var localHolder = holder as StudentsGroupGridViewHolder;
                    // All three counters start hidden; they become visible only through
                    // ApplyStudentGrade or the overall-balance check below.
                    localHolder.txtdegit.Visibility = ViewStates.Invisible;
                    localHolder.txtNegativePoint.Visibility = ViewStates.Invisible;
                    localHolder.txtOverallpoint.Visibility = ViewStates.Invisible;
                    // The group settings come from Comman.SetGroupData, except on the edit-class
                    // screen, where that activity's own groupsLst takes precedence when it is set.
                    Groups group = Comman.SetGroupData(_context);
                    if (_context is EditStudentClassActivity editStudentClassActivity)
                    {
                        if (editStudentClassActivity != null && editStudentClassActivity.groupsLst != null)
                        {
                            group = editStudentClassActivity.groupsLst;
                        }
                    }
                    if (group != null)
                    {
                        // When points are not to be shown the counters stay hidden and
                        // ApplyStudentGrade is not called at all.
                        if (group.BehavPropCanDisplayPoints == false)
                        {
                            localHolder.txtdegit.Visibility = ViewStates.Invisible;
                            localHolder.txtNegativePoint.Visibility = ViewStates.Invisible;
                            localHolder.txtOverallpoint.Visibility = ViewStates.Invisible;
                        }
                        else if (item != null)
                        {
                            ApplyStudentGrade(localHolder, group, item);
                        }

                        // The overall balance is shown only when the group enables it and the
                        // balance is positive; for example a TotalPointBalance of 12 shows "12",
                        // while 0 or -4 leaves the counter hidden.
                        if (group.DisplayStudentAllOverBehaviorPointsEnabled && item.TotalPointBalance > 0)
                        {
                            localHolder.txtOverallpoint.Visibility = ViewStates.Visible;
                            localHolder.txtOverallpoint.Text = item.TotalPointBalance.ToString();
                        }
                    }

                    // Default look for a regular student tile; the "AllClass" and "AddNew"
                    // branches below override parts of it.
                    localHolder.imgFolder.SetPadding(0, 0, 0, 0);
                    localHolder.viewBlur.Visibility = ViewStates.Invisible;
                    localHolder.imgoption.Visibility = ViewStates.Visible;
                    localHolder.ViewLine.Visibility = ViewStates.Visible;

                    // "AllClass" and "AddNew" are sentinel tiles for the whole class and for
                    // adding a student; they get fixed icons, no option button or divider line,
                    // and no counters.
                    if (_items[position].ClassStudentId == "AllClass")
                    {
                        localHolder.imgoption.Visibility = ViewStates.Invisible;
                        localHolder.ViewLine.Visibility = ViewStates.Invisible;
                        localHolder.imgFolder.SetImageResource(Resource.Drawable.AllStudent);
                        // Clearing the Tag makes the next regular student bound to this recycled
                        // holder reload its image instead of matching a stale cached URL.
                        localHolder.imgFolder.Tag = null;

                        localHolder.txtdegit.Visibility = ViewStates.Invisible;

                        localHolder.txtNegativePoint.Visibility = ViewStates.Invisible;
                        localHolder.txtOverallpoint.Visibility = ViewStates.Invisible;
                    }
                    else if (_items[position].ClassStudentId == "AddNew")
                    {
                        localHolder.imgoption.Visibility = ViewStates.Invisible;
                        localHolder.ViewLine.Visibility = ViewStates.Invisible;
                        // The add icon is padded by 15 dp so it sits smaller inside the tile frame
                        // than a student photo.
                        int imagepaddValue = Util.DpToPixels(15);
                        localHolder.imgFolder.SetPadding(imagepaddValue, imagepaddValue, imagepaddValue, imagepaddValue);
                        localHolder.imgFolder.SetImageResource(Resource.Drawable.Add_ic);
                        localHolder.imgFolder.Tag = null;
                        localHolder.txtdegit.Visibility = ViewStates.Invisible;

                        localHolder.txtNegativePoint.Visibility = ViewStates.Invisible;
                        localHolder.lnrFlagView.Visibility = ViewStates.Invisible;
                        localHolder.txtOverallpoint.Visibility = ViewStates.Invisible;
                    }
                    else if (_items[position].classStudentBehavior != null)
                    {
                        // The image view's Tag records the DisplayImage URL last loaded into it,
                        // so rebinding the same student skips a reload; a null Tag or a different
                        // URL forces a new load.
                        if (localHolder.imgFolder.Tag == null || !localHolder.imgFolder.Tag.Equals(_items[position].classStudentBehavior.DisplayImage))
                        {
                            if (!string.IsNullOrWhiteSpace(_items[position].classStudentBehavior.DisplayImage))
                            {
                                Util.SetImageUrl(_context, _items[position].classStudentBehavior.DisplayImage, 160, localHolder.imgFolder);
                                localHolder.imgFolder.Tag = _items[position].classStudentBehavior.DisplayImage;
                            }
                            else
                            {
                                // With no DisplayImage the photo URL is loaded and the Tag is left
                                // null, so this path reloads on every bind.
                                Util.SetImageUrl(_context, _items[position].PhotoUrl, 160, localHolder.imgFolder);
                                localHolder.imgFolder.Tag = null;
                            }
                        }
                        localHolder.lnrGridvw.Background = _context.Resources.GetDrawable(Resource.Drawable.student_frame);

                        // A StudentAttendance value of "a" shows the blur overlay over the tile;
                        // other values leave it hidden from the reset above.
                        if (_items[position].StudentAttendance == "a")
                        {
                            localHolder.viewBlur.Visibility = ViewStates.Visible;
                        }
                    }
                    fname = string.Empty;
                    lname = string.Empty;
                    // The name is split at the first space of the trimmed text into a first and a
                    // remaining part; for "Jane Doe" the index is 4, giving "Jane" and " Doe",
                    // which are trimmed when assigned to the two labels. A single word goes wholly
                    // into the first label.
                    if (!string.IsNullOrWhiteSpace(_items[position].DisplayName))
                    {
                        if (_items[position].DisplayName.Trim().Contains(" "))
                        {
                            fname = _items[position].DisplayName.Substring(0, _items[position].DisplayName.Trim().IndexOf(' '));
                            lname = _items[position].DisplayName.Substring(_items[position].DisplayName.Trim().IndexOf(' '));
                        }
                        else
                        {
                            fname = _items[position].DisplayName;
                        }
                    }

                    // Regular students get a fresh three-column flag grid on every bind.
                    if ((_items[position].ClassStudentId != "AllClass" && _items[position].ClassStudentId != "AddNew"))
                    {
                        localHolder.lnrFlagView.Visibility = ViewStates.Visible;
                        var gridViewFlagCategory = new GridLayout(_context);
                        gridViewFlagCategory.AlignmentMode = GridAlign.Bounds;
                        gridViewFlagCategory.ColumnCount = 3;
                        gridViewFlagCategory.SetPadding(0, 10, 0, 10);
                        gridViewFlagCategory.SetBackgroundColor(_context.Resources.GetColor(Resource.Color.loginpage_signup_color));
                        LinearLayout.LayoutParams para = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent);
                        gridViewFlagCategory.LayoutParameters = para;
                        // Walks children from the end so removing one does not shift the indexes
                        // still to be visited; only GridLayout children are removed, leaving the
                        // holder's other views in place.
                        for (int c = localHolder.lnrFlagView.ChildCount - 1; c >= 0; c--)
                        {
                            if (localHolder.lnrFlagView.GetChildAt(c) is GridLayout)
                                localHolder.lnrFlagView.RemoveViewAt(c);
                        }
                        localHolder.lnrFlagView.AddView(gridViewFlagCategory);

                        // With no flags the whole flag strip is collapsed instead of showing an
                        // empty grid.
                        if (_items[position].flags != null && _items[position].flags.Count > 0)
                        {
                            for (int i = 0; i < _items[position].flags.Count; i++)
                            {
                                using (var gridImage = new ImageView(_context))
                                {
                                    using (var imageParams
                                            = new LinearLayout.LayoutParams(Util.DpToPixels(10), Util.DpToPixels(15)))
                                    {
                                        imageParams.SetMargins(2, 4, 2, 4);
                                        imageParams.Gravity = GravityFlags.CenterVertical;
                                        gridImage.LayoutParameters = imageParams;
                                    }
                                    gridImage.SetScaleType(ImageView.ScaleType.CenterCrop);
                                    gridImage.SetPadding(2, 4, 2, 4);
                                    gridImage.SetImageResource(Resource.Drawable.flag);
                                    // Each flag is the same flag drawable tinted with the flag's
                                    // colour string, or white when no colour is given; a colour
                                    // string that Color.ParseColor cannot read throws, and the
                                    // catch below ends the bind for this row.
                                    if (!string.IsNullOrEmpty(_items[position].flags[i].Color))
                                        gridImage.SetColorFilter(Color.ParseColor(_items[position].flags[i].Color));
                                    else
                                        gridImage.SetColorFilter(Color.ParseColor("#ffffff"));

                                    // Tag and insert position both use the flag's index in the
                                    // student's list, keeping the grid in flag order.
                                    gridImage.Tag = i;
                                    gridViewFlagCategory.AddView(gridImage, i);
                                }
                            }
                        }
                        else
                        {
                            localHolder.lnrFlagView.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        localHolder.lnrFlagView.Visibility = ViewStates.Gone;

                        // In community groups the point counters are also hidden on the sentinel
                        // tiles.
                        if (group != null && Validations.GroupIsCommunity(group.Type))
                        {
                            localHolder.txtdegit.Visibility = ViewStates.Invisible;
                            localHolder.txttotalPoint.Visibility = ViewStates.Invisible;
                            localHolder.txtNegativePoint.Visibility = ViewStates.Gone;
                        }

                    }
                    // Position tags are rewritten on every bind because a recycled holder can move
                    // to a different row.
                    localHolder.txtName1.Tag = position;
                    localHolder.txtName2.Tag = position;
                    localHolder.rlGridbottomvw.Tag = position;
                    // Assigning PaintFlags outright replaces any other paint flags on the name
                    // labels with underline alone.
                    localHolder.txtName1.PaintFlags = PaintFlags.UnderlineText;
                    localHolder.txtName2.PaintFlags = PaintFlags.UnderlineText;

                    localHolder.txtName1.Text = fname.Trim();
                    localHolder.txtName2.Text = lname.Trim();

                    localHolder.txtdegit.Tag = position;
                    localHolder.txtNegativePoint.Tag = position;
                    localHolder.txttotalPoint.Tag = position;
                }
                else if (holder is StudentsGroupHeaderViewHolder)
                {
                    var localHolder = holder as StudentsGroupHeaderViewHolder;

                    // The undo control in the header follows Comman.CanUndoAward at bind time, so
                    // the header must be rebound, for example through UpdateData, for a change in
                    // that flag to appear.
                    if (Comman.CanUndoAward)
                    {
                        localHolder.txtUndo.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        localHolder.txtUndo.Visibility = ViewStates.Gone;
                    }
                }
                else if (holder is StudentGroupSummaryViewHolder)
                {
                    // The summary row's content is filled entirely by BehaviorTab.SetSummaryData.
                    BehaviorTab.SetSummaryData(_context,holder);
                }
            }
            catch (Exception ex)
            {
                // An exception leaves the row partly bound but keeps the grid running.
                Comman.MintException(this.Class.SimpleName, nameof(OnBindViewHolder), ex);
            }
        }

        /// <summary>
        /// Counts every row, sentinel header, footer, summary and special tiles included, since
        /// they all live in _items.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                return _items.Count;
            }
        }

        /// <summary>
        /// Passed to the tile, header and footer holders as their click callback; nothing is raised
        /// when there are no subscribers.
        /// </summary>
        private void OnClick(int position)
        {
            if (ItemClick != null)
                ItemClick(this, position);
        }

        //show the student point according to the group
        private void ApplyStudentGrade(StudentsGroupGridViewHolder holder, Solderel.Core.Groups group, ClassStudent classStudent)
        {
            try
            {
                // Without behavior data for the student all counters, including the overall
                // balance, are hidden.
                if (group != null && classStudent != null && classStudent.classStudentBehavior != null)
                {
                    global::Android.Graphics.Color gray_color = _context.Resources.GetColor(Resource.Color.lightgreenbackground);
                    global::Android.Graphics.Color positive_color = _context.Resources.GetColor(Resource.Color.app_gradient_blue_start);
                    global::Android.Graphics.Color negative_color = _context.Resources.GetColor(Resource.Color.logout_color);
                    // Compared with group.ResetGoalPoints to choose between the current scores and
                    // the reset scores below.
                    string reset_goalpoint = _context.Resources.GetString(Resource.String.prop_reset_goal_points);

                    // Community groups show cumulative points in the first counter and the point
                    // balance in the total counter, with the negative counter collapsed; no
                    // colouring is applied on this path.
                    if (Validations.GroupIsCommunity(group.Type))
                    {
                        holder.txtdegit.Visibility = ViewStates.Visible;
                        holder.txttotalPoint.Visibility = ViewStates.Visible;
                        holder.txtNegativePoint.Visibility = ViewStates.Gone;
                        holder.txtdegit.Text = classStudent.classStudentBehavior.TotalCumulativePoints.ToString();
                        holder.txttotalPoint.Text = classStudent.classStudentBehavior.PointsBalance.ToString();
                    }
                    else if (group.BehavPropCanDisplayPoints == false)
                    {
                        holder.txtdegit.Visibility = ViewStates.Invisible;
                        holder.txtNegativePoint.Visibility = ViewStates.Invisible;
                    }
                    else if (group.BehavPropDisplaySeperateTotal)
                    {
                        holder.txtdegit.Visibility = ViewStates.Visible;
                        holder.txtNegativePoint.Visibility = ViewStates.Visible;
                        // When the group's setting matches the resource string the current scores
                        // are shown, otherwise the reset scores.
                        if (group.ResetGoalPoints.Equals(reset_goalpoint))
                        {
                            holder.txtdegit.Text = classStudent.classStudentBehavior.CurrentPositiveScore.ToString();
                            holder.txtNegativePoint.Text = classStudent.classStudentBehavior.CurrentNegativeScore.ToString();
                        }
                        else
                        {
                            holder.txtdegit.Text = classStudent.classStudentBehavior.ResetPositiveScore.ToString();
                            holder.txtNegativePoint.Text = classStudent.classStudentBehavior.ResetNegativeScore.ToString();
                        }
                        // The colour is derived by parsing the text just written back to an int; a
                        // non-numeric value throws and is logged by the catch below.
                        if (!string.IsNullOrEmpty(holder.txtdegit.Text) && Convert.ToInt32(holder.txtdegit.Text) > 0)
                        {
                            holder.txtdegit.SetTextColor(positive_color);
                        }
                        else
                        {
                            holder.txtdegit.SetTextColor(gray_color);
                        }
                        if (!string.IsNullOrEmpty(holder.txtNegativePoint.Text) && Convert.ToInt32(holder.txtNegativePoint.Text) < 0)
                        {
                            holder.txtNegativePoint.SetTextColor(negative_color);
                        }
                        else
                        {
                            holder.txtNegativePoint.SetTextColor(gray_color);
                        }
                    }
                    else if (group.BehavPropDisplayCombinedTotal)
                    {
                        holder.txtNegativePoint.Visibility = ViewStates.Invisible;
                        holder.txtdegit.Visibility = ViewStates.Visible;

                        // The same reset-setting test picks DisplayGoalPoints over
                        // ResetTotalScore.
                        if (group.ResetGoalPoints.Equals(reset_goalpoint))
                        {
                            holder.txtdegit.Text = classStudent.classStudentBehavior.DisplayGoalPoints.ToString();
                        }
                        else
                        {
                            holder.txtdegit.Text = classStudent.classStudentBehavior.ResetTotalScore.ToString();
                        }

                        if (!string.IsNullOrEmpty(holder.txtdegit.Text) && Convert.ToInt32(holder.txtdegit.Text) > 0)
                        {
                            holder.txtdegit.SetTextColor(positive_color);
                        }
                        else if (!string.IsNullOrEmpty(holder.txtdegit.Text) && Convert.ToInt32(holder.txtdegit.Text) < 0)
                        {
                            holder.txtdegit.SetTextColor(negative_color);
                        }
                        else
                        {
                            holder.txtdegit.SetTextColor(gray_color);
                        }
                    }
                }
                else
                {
                    holder.txtdegit.Visibility = ViewStates.Invisible;
                    holder.txtNegativePoint.Visibility = ViewStates.Invisible;
                    holder.txtOverallpoint.Visibility = ViewStates.Invisible;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, nameof(ApplyStudentGrade), ex);
            }
        }
    }
}
