/*
 * A checklist dialog over a caller-owned list of TableItem rows. A tap toggles ischecked directly
 * on those items, keeps the row with TaskId "all" in step with the other open rows, and refreshes
 * OccuranceAdapter, which reads the same list. Done dismisses the dialog and passes that same list
 * to the handler, so the caller reads the picks from the ischecked flags. Rows marked isFilled
 * never change on a tap.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Lets a volunteer pick which occurrences of a repeating task to sign up for. The first row
    /// ("all") checks every opening; filled occurrences can't be picked. Done hands the rows back
    /// to the DialogSignUpDateEventHandler.
    /// </summary>
    public class OccuranceDialog : Dialog
    {
        /// <summary>
        /// Told which occurrences were picked when the dialog closes with Done.
        /// </summary>
        public interface DialogSignUpDateEventHandler
        {
            void OnSignUpDateSelected(List<TableItem> items);
        }

        Activity _activity;
        DialogSignUpDateEventHandler _handler;
        /// <summary>
        /// This list is shared with the adapter and handed back on Done; the dialog changes its
        /// items in place.
        /// </summary>
        List<TableItem> _items;
        bool _isSignUp;
        OccuranceAdapter adapter;

        public OccuranceDialog(Activity activity, DialogSignUpDateEventHandler handler, List<TableItem> items, bool isSignUp) : base(activity)
        {
            _activity = activity;
            _handler = handler;
            _items = items;
            _isSignUp = isSignUp;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                // The title is removed before the content view is set, because window features
                // must be requested before content is added.
                Window.RequestFeature(WindowFeatures.NoTitle);
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.occurance_dialog);
                FindViewById<TextView>(Resource.Id.txtOccuranceTitle).Text = _isSignUp
                    ? _activity.Resources.GetString(Resource.String.occurance_dialog_signup_title)
                    : _activity.Resources.GetString(Resource.String.occurance_dialog_title);
                var list = FindViewById<ListView>(Resource.Id.lstOccurances);
                adapter = new OccuranceAdapter(_activity, _items);
                list.Adapter = adapter;
                list.ItemClick += List_ItemClick;
                FindViewById<Button>(Resource.Id.btnOccuranceDone).Click += BtnDone_Click;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        void List_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                var item = _items[e.Position];
                // Filled rows ignore taps, on top of their checkbox being disabled in GetView.
                if (item.isFilled)
                {
                    return;
                }
                item.ischecked = !item.ischecked;
                // Tapping "all" copies its new state to every open row. For example, with three
                // open dates, checking "all" checks all three and unchecking it clears them.
                // Filled rows keep whatever state they had.
                if (item.TaskId == "all")
                {
                    _items.Where(x => !x.isFilled).ToList().ForEach(x => x.ischecked = item.ischecked);
                }
                else
                {
                    var all = _items.FirstOrDefault(x => x.TaskId == "all");
                    if (all != null)
                    {
                        // Any other tap recomputes "all", which is checked only when every open
                        // row other than "all" is checked; unchecking one date clears it. With no
                        // open dates, All returns true and "all" becomes checked.
                        all.ischecked = _items.Where(x => x.TaskId != "all" && !x.isFilled).All(x => x.ischecked);
                    }
                }
                adapter.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "List_ItemClick", ex);
            }
        }

        void BtnDone_Click(object sender, EventArgs e)
        {
            try
            {
                Dismiss();
                // The handler gets the list after the dialog is dismissed; with a null handler,
                // Done only closes.
                _handler?.OnSignUpDateSelected(_items);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "BtnDone_Click", ex);
            }
        }

        /// <summary>
        /// The occurrence rows: the date, checked when picked, "Filled" when no opening is left.
        /// </summary>
        class OccuranceAdapter : BaseAdapter<TableItem>
        {
            Activity _context;
            List<TableItem> _rows;

            public OccuranceAdapter(Activity context, List<TableItem> rows)
            {
                _context = context;
                _rows = rows;
            }

            public override TableItem this[int position] => _rows[position];

            public override int Count => _rows.Count;

            public override long GetItemId(int position) => position;

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                // A recycled row view is reused, and every field is set each time, so nothing from
                // an earlier position carries over.
                var view = convertView ?? _context.LayoutInflater.Inflate(Resource.Layout.row_occurance, parent, false);
                try
                {
                    var item = _rows[position];
                    var check = view.FindViewById<CheckBox>(Resource.Id.chkOccurance);
                    // A filled row shows " (Filled)" after its date and has a disabled checkbox.
                    check.Text = item.isFilled ? item.Date + " (Filled)" : item.Date;
                    check.Checked = item.ischecked;
                    check.Enabled = !item.isFilled;
                }
                catch (Exception ex)
                {
                    Comman.MintException("OccuranceDialog", "GetView", ex);
                }
                return view;
            }
        }
    }
}
