/*
 * Feeds a list view with roster names: UpdateData swaps in a new list and asks the view to redraw,
 * Count and the indexer read that list, and GetView fills one reused or newly inflated row per
 * position. The arrow's visibility is set once by the constructor flag and holds for the adapter's
 * life.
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
    /// The class roster a student picks their name from; the arrow shows when the row leads on.
    /// </summary>
    public class AddStudentAdapter : BaseAdapter<ClassStudent>
    {
        Activity _activity;
        bool _isShowRightArrow;
        /// <summary>
        /// Starts empty, so Count is 0 before the first UpdateData. The list passed in later is
        /// held as given, not copied.
        /// </summary>
        List<ClassStudent> _students = new List<ClassStudent>();

        public AddStudentAdapter(Activity activity, bool isShowRightArrow)
        {
            _activity = activity;
            _isShowRightArrow = isShowRightArrow;
        }

        public void UpdateData(List<ClassStudent> students)
        {
            _students = students;
            NotifyDataSetChanged();
        }

        public override int Count
        {
            get { return _students.Count; }
        }

        public override ClassStudent this[int position]
        {
            get { return _students[position]; }
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            try
            {
                // A recycled row already has the layout, so only a fresh row is inflated.
                if (view == null)
                {
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.student_name_row, parent, false);
                }
                view.FindViewById<TextView>(Resource.Id.txtStudentName).Text = _students[position].DisplayName;
                // Gone rather than Invisible, so the row gives the arrow's space back to the name.
                view.FindViewById<ImageView>(Resource.Id.imgRightArrow).Visibility = _isShowRightArrow ? ViewStates.Visible : ViewStates.Gone;
            }
            catch (Exception ex)
            {
                // A failure is logged and the row is still returned, either partly filled or null
                // if inflation itself threw.
                Comman.MintException(Class.SimpleName, "GetView", ex);
            }
            return view;
        }
    }
}
