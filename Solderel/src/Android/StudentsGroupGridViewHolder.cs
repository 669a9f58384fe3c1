/*
 * Holds the view references and tap wiring for the rows of the behaviour grid: student tiles, the
 * header with undo, the footer and the class summary row. Each holder looks its views up once, in
 * its constructor, so binding code can set them directly. Taps are passed on as a position through
 * the Action<int> the holder is given.
 */
using System;
using Android.App;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// A student tile of the behaviour grid (also the "AllClass" and "AddNew" tiles): photo, name
    /// in two lines, points, flags and the absent blur. A tap reports the tile's position.
    /// </summary>
    public class StudentsGroupGridViewHolder : RecyclerView.ViewHolder
    {
        /// <summary>
        /// These properties are public and settable so binding code can fill them. FindViewById
        /// gives null for an id that the inflated layout lacks.
        /// </summary>
        public LinearLayout lnrGridvw { get; set; }
        public ImageView imgFolder { get; set; }
        public ImageView imgoption { get; set; }
        public View viewBlur { get; set; }
        public View ViewLine { get; set; }
        public LinearLayout lnrFlagView { get; set; }
        public RelativeLayout rlGridbottomvw { get; set; }
        public TextView txtName1 { get; set; }
        public TextView txtName2 { get; set; }
        public TextView txtdegit { get; set; }
        public TextView txtNegativePoint { get; set; }
        public TextView txttotalPoint { get; set; }
        public TextView txtOverallpoint { get; set; }

        public StudentsGroupGridViewHolder(View itemView, Action<int> listener, Activity activity, AndroidX.Fragment.App.Fragment fragment) : base(itemView)
        {
            lnrGridvw = itemView.FindViewById<LinearLayout>(Resource.Id.lnrGridvw);
            imgFolder = itemView.FindViewById<ImageView>(Resource.Id.imgFolder);
            imgoption = itemView.FindViewById<ImageView>(Resource.Id.imgoption);
            viewBlur = itemView.FindViewById<View>(Resource.Id.viewBlur);
            ViewLine = itemView.FindViewById<View>(Resource.Id.ViewLine);
            lnrFlagView = itemView.FindViewById<LinearLayout>(Resource.Id.lnrFlagView);
            rlGridbottomvw = itemView.FindViewById<RelativeLayout>(Resource.Id.rlGridbottomvw);
            txtName1 = itemView.FindViewById<TextView>(Resource.Id.txtName1);
            txtName2 = itemView.FindViewById<TextView>(Resource.Id.txtName2);
            txtdegit = itemView.FindViewById<TextView>(Resource.Id.txtdegit);
            txtNegativePoint = itemView.FindViewById<TextView>(Resource.Id.txtNegativePoint);
            txttotalPoint = itemView.FindViewById<TextView>(Resource.Id.txttotalPoint);
            txtOverallpoint = itemView.FindViewById<TextView>(Resource.Id.txtOverallpoint);
            // The handler is attached once, when the holder is created, and reads AdapterPosition
            // only at tap time. A recycled tile therefore reports its current position. While the
            // adapter is updating, that position can be -1 (NO_POSITION).
            itemView.Click += (sender, e) =>
            {
                try
                {
                    // With a null listener, taps are ignored. Exceptions thrown by the listener
                    // are reported here instead of propagating.
                    listener?.Invoke(AdapterPosition);
                }
                catch (Exception ex)
                {
                    Comman.MintException("StudentsGroupGridViewHolder", "itemView.Click", ex);
                }
            };
        }
    }

    /// <summary>
    /// The header row of the behaviour grid, with the link that undoes the last award.
    /// </summary>
    public class StudentsGroupHeaderViewHolder : RecyclerView.ViewHolder
    {
        public TextView txtUndo { get; set; }

        public StudentsGroupHeaderViewHolder(View itemView, Action<int> listener, Activity activity) : base(itemView)
        {
            txtUndo = itemView.FindViewById<TextView>(Resource.Id.txtUndo);
            // Only the undo text takes taps, not the whole header row, and exceptions from the
            // listener are not caught here.
            txtUndo.Click += (sender, e) => listener?.Invoke(AdapterPosition);
        }
    }

    /// <summary>
    /// The footer row of the behaviour grid.
    /// </summary>
    public class StudentsGroupFooterViewHolder : RecyclerView.ViewHolder
    {
        public StudentsGroupFooterViewHolder(View itemView, Action<int> listener, Activity activity) : base(itemView)
        {
            // The whole footer row is the tap target.
            itemView.Click += (sender, e) => listener?.Invoke(AdapterPosition);
        }
    }

    /// <summary>
    /// The class summary row of the behaviour grid; BehaviorTab.SetSummaryData fills it.
    /// </summary>
    public class StudentGroupSummaryViewHolder : RecyclerView.ViewHolder
    {
        public TextView txtSummaryPositive { get; set; }
        public TextView txtSummaryNegative { get; set; }
        public TextView txtSummaryTotal { get; set; }

        /// <summary>
        /// Only the three summary text views are found here; the holder sets no text and wires no
        /// tap.
        /// </summary>
        public StudentGroupSummaryViewHolder(AndroidX.Fragment.App.Fragment fragment, View itemView, Activity activity, Groups group, ClassStudent student) : base(itemView)
        {
            txtSummaryPositive = itemView.FindViewById<TextView>(Resource.Id.txtSummaryPositive);
            txtSummaryNegative = itemView.FindViewById<TextView>(Resource.Id.txtSummaryNegative);
            txtSummaryTotal = itemView.FindViewById<TextView>(Resource.Id.txtSummaryTotal);
        }
    }
}
