/*
 * Shows an editable list of child-name rows in a RecyclerView and grows it as names are typed or
 * pasted. The adapter owns the shared list of Addparentsitem rows. Its view holder writes each
 * edit back into the row chosen by the EditText's Tag, spreads multi-name input across the rows
 * that follow, and appends ten blank rows once no row has an empty name. UpdateData attaches
 * incoming parent records to blank rows and records where the next blank row is, and binding uses
 * that position to place focus.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using AndroidX.RecyclerView.Widget;
using Android.Text;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Solderel.Core;
using Java.Lang;

using Exception = System.Exception;
using String = System.String;

namespace Solderel.Android
{
    public class AddWithoutChildParentAdapter : RecyclerView.Adapter
    {
        #region implementation
        Activity _context;
        #endregion

        #region constructors

        public List<Addparentsitem> _lstParent;
        /// <summary>
        /// Index just past the last row that UpdateData gave a parent; binding puts focus on the
        /// row at this index. It is 0 until UpdateData runs, so row 0 takes focus first.
        /// </summary>
        int lastEmptyPosition;
        public String fname = String.Empty, lname = String.Empty;
        public AddWithoutChildParentAdapter(Activity context, List<Addparentsitem> lstParent)
        {

            this._lstParent = lstParent;
            this._context = context;
        }
        #endregion

        /// <summary>
        /// Each record becomes a ParentItem on a row whose ChildName equals the empty string, in
        /// list order. With blank rows at 1 and 3 and two records, the first goes to row 1 and
        /// lastEmptyPosition becomes 2. The second search then finds row 3, and lastEmptyPosition
        /// ends at 4. Nothing happens when no Activity was given.
        /// </summary>
        public void UpdateData(List<Solderel.Core.PostGroupList> lstParent)
        {
            if (_context != null)
            {
                _context.RunOnUiThread(() =>
                {
                    for (int i = 0; i < lstParent.Count; i++)
                    {
                        // The search runs again on every pass, starting after the row just given
                        // a parent, so each parent goes to the next blank row.
                        lastEmptyPosition = _lstParent.FindIndex(i == 0 ? 0 : lastEmptyPosition, x => x.ChildName == string.Empty);
                        _lstParent[lastEmptyPosition].parentItem.Add(new ParentItem
                        {
                            ParentName = lstParent[i].name,
                            ParentId = lstParent[i].contextId,
                            ParentEmail = lstParent[i].Email,
                            ParentPhoneNo = lstParent[i].PhoneNo
                        });
                        lastEmptyPosition = lastEmptyPosition + 1;
                    }
                    // One refresh after all records are placed rebinds the rows, so the parent
                    // names show and focus moves to lastEmptyPosition.
                    NotifyDataSetChanged();
                });
            }
        }

        #region implemented abstract members of RecyclerView.Adapter
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder1, int position)
        {
            try
            {
                if (holder1 is ParentWithouChildViewHolder)
                {
                    ParentWithouChildViewHolder holder = (holder1 as ParentWithouChildViewHolder);
                    int index = position + 1;
                    holder.txtcount.Text = index.ToString();

                    // The Tag must be set before Text below. Assigning Text fires TextChanged,
                    // whose handler reads the Tag to pick the row it writes to, so a Tag left over
                    // from a recycled view would update the wrong row.
                    holder.edtStudentName.Tag = position;
                    // A row whose first parent has a name shows that name instead of the child
                    // name. The TextChanged handler then stores the shown text as the row's
                    // ChildName.
                    if (_lstParent[position].parentItem != null && _lstParent[position].parentItem.Count > 0 && !string.IsNullOrEmpty(_lstParent[position].parentItem[0].ParentName))
                    {
                        holder.edtStudentName.Text = _lstParent[position].parentItem[0].ParentName;
                    }
                    else
                    {
                        holder.edtStudentName.Text = _lstParent[position].ChildName;
                    }

                    if (position == lastEmptyPosition)
                    {
                        holder.edtStudentName.RequestFocus();
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "OnBindViewHolder", ex);
            }

        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            ParentWithouChildViewHolder holder = null;
            try
            {
                holder = new ParentWithouChildViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.addparentwithoutchild_row, parent, false), this, _context);
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "OnCreateViewHolder", ex);
            }
            // If inflation fails, the error is logged and null is returned.
            return holder;
        }

        public override int ItemCount
        {
            get
            {
                return _lstParent.Count;
            }
        }
        #endregion
    }
    #region ParentWithouChildViewHolder
    class ParentWithouChildViewHolder : RecyclerView.ViewHolder
    {
        #region Property
        public AddWithoutChildParentAdapter adapter;
        public TextView txtcount { get; set; }
        public EditText edtStudentName { get; set; }
        public RelativeLayout rlstudentView { get; set; }
        public RelativeLayout rlParentView { get; set; }
        public EditText edtparentname { get; set; }
        public TextView txtFirstName { get; set; }
        Activity _context;
        public TextView txtLastName { get; set; }
        public TextView txtAddanoherParent { get; set; }
        public LinearLayout llAddParentInfo { get; set; }
        #endregion


        public ParentWithouChildViewHolder(View view, AddWithoutChildParentAdapter adapter, Activity context) : base(view)
        {
            this.adapter = adapter;
            _context = context;

            txtcount = view.FindViewById<TextView>(Resource.Id.addwithout_countstudent);
            edtStudentName = view.FindViewById<EditText>(Resource.Id.addwithout_edtstudentname);
            edtStudentName.Hint = _context.Resources.GetString(Resource.String.txt_childname);
            rlstudentView = view.FindViewById<RelativeLayout>(Resource.Id.rlstudentview);
            rlParentView = view.FindViewById<RelativeLayout>(Resource.Id.rlparentview);
            // The row layout's parent panel is hidden, so only the counter and the child-name
            // field show.
            rlParentView.Visibility = ViewStates.Gone;

            edtStudentName.TextChanged += EdtStudentName_TextChanged;
        }

        /// <summary>
        /// Runs on every text change, including changes made by binding. The tagged row's ChildName
        /// is updated first. When the text holds more than one piece, the pieces fill that row and
        /// the rows after it.
        /// </summary>
        private void EdtStudentName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                EditText mEditText = (EditText)sender;
                adapter._lstParent[(int)mEditText.Tag].ChildName = mEditText.Text;
                int lstposition = (int)mEditText.Tag;
                // A paste of "Ann,Ben;Cal" splits into three names. Newlines, commas and
                // semicolons all count as separators, and an empty piece, such as the one after a
                // trailing separator, leaves its row as it is.
                var _nameList = mEditText.Text.Trim().Split('\n', ',', ';');
                _context.RunOnUiThread(() =>
                {
                    if (_nameList != null && _nameList.Length > 1)
                    {
                        for (int i = 0; i < _nameList.Length; i++)
                        {
                            if (string.IsNullOrWhiteSpace(_nameList[i]))
                                continue;
                            // The position is raised before use, so the first name lands in the
                            // tagged row itself. With tag 2, three rows and "Ann,Ben,Cal", Ann
                            // fills row 2. For Ben the position 4 exceeds the count of 3, so a row
                            // is appended at index 3, and Cal appends index 4 the same way.
                            lstposition++;
                            if (lstposition > adapter._lstParent.Count)
                            {
                                adapter._lstParent.Add(new Addparentsitem());
                            }
                            adapter._lstParent[lstposition - 1].ChildName = _nameList[i];
                        }
                        adapter.NotifyDataSetChanged();
                    }

                    // When every row has a name, ten blank rows are added so an empty row stays
                    // available; null and empty names both count as blank here.
                    if (!adapter._lstParent.Any(x => string.IsNullOrEmpty(x.ChildName)))
                    {
                        for (int i = 0; i < 10; i++)
                        {
                            adapter._lstParent.Add(new Addparentsitem());
                        }
                        adapter.NotifyDataSetChanged();
                    }
                });
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "EdtStudentName_TextChanged", ex);
            }
        }
    }
    #endregion
}
