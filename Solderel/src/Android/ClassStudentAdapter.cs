/*
 * Binds ClassStudent records to list rows and narrows them by search text. AllItems holds the full
 * set and MatchItems the subset on screen. Count, GetItem and GetView all read MatchItems, and
 * each replacement of it is followed by NotifyDataSetChanged on the UI thread. UpdateData replaces
 * both arrays, SuggestionsFilter rebuilds MatchItems from AllItems on each search, and ResetSearch
 * points MatchItems back at AllItems. GetView fills a new or recycled row with the name, a line of
 * parent names, a round photo, and a check mark when the student's id is found in
 * Util._postGroupList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Solderel.Core;
using Java.Lang;
using ArrayAdapter = Android.Widget.ArrayAdapter;
using Comman = Solderel.Core.Comman;
using Exception = System.Exception;

namespace Solderel.Android
{
    public class ClassStudentAdapter : ArrayAdapter, IFilterable
    {
        LayoutInflater inflater;
        private Filter filter;
        /// <summary>
        /// Holds the row most recently produced by GetView; it is overwritten on every call, so it
        /// only means something within a single GetView call.
        /// </summary>
        View view;

        /// <summary>
        /// Full list as last set by UpdateData; each search scans this array, never the previous
        /// MatchItems.
        /// </summary>
        public ClassStudent[] AllItems;
        /// <summary>
        /// Rows currently shown; after ResetSearch this is the very same array instance as
        /// AllItems.
        /// </summary>
        public ClassStudent[] MatchItems;
        private Activity _activity;
        /// <summary>
        /// GetView inflates its rows from Resource.Layout.ClassStudentRow, not from
        /// txtViewResourceId, which is only handed to the base adapter.
        /// </summary>
        public ClassStudentAdapter(Activity context, int txtViewResourceId) : base(context, txtViewResourceId)
        {
            _activity = context;
            inflater = context.LayoutInflater;

            filter = new SuggestionsFilter(this);
            try
            {
                // Both arrays start empty, so Count returns 0 before the first UpdateData instead
                // of reading a null array.
                AllItems = new List<ClassStudent>().ToArray();
                MatchItems = new List<ClassStudent>().ToArray();
            }
            catch (Exception e)
            {
                Comman.MintException("ClassStudentAdapter", "ClassStudentAdapter()", e);
            }
        }
        /// <summary>
        /// The swap is posted with RunOnUiThread, so the new items appear only once the UI thread
        /// runs it; with a null _activity nothing changes. Both arrays are reset to the full list,
        /// so any search text in effect is not applied again until the filter runs.
        /// </summary>
        public void UpdateData(List<ClassStudent> items)
        {
            try
            {
                if (_activity != null)
                {
                    this._activity.RunOnUiThread(() =>
                    {
                        AllItems = items.ToArray();
                        MatchItems = items.ToArray();
                        NotifyDataSetChanged();
                    });
                }
            }
            catch (Exception e)
            {
                Comman.MintException("ClassStudentAdapter", "UpdateData", e);
            }
        }
        /// <summary>
        /// Reflects the filtered subset: with 30 students of which 4 match the search, the list
        /// shows 4 rows.
        /// </summary>
        public override int Count
        {
            get
            {
                return MatchItems.Length;
            }
        }

        /// <summary>
        /// Derives from Java.Lang.Object so it can be stored in View.Tag, which only holds Java
        /// objects.
        /// </summary>
        class SubgroupViewHolder : Java.Lang.Object
        {
            public TextView txtName { get; set; }
            public TextView txtSignature { get; set; }

            public ImageView ivcheck { get; set; }


            public ImageView ivchecked { get; set; }

            public ImageView imgParentIcon { get; set; }
        }
        /// <summary>
        /// Returns the display name as a Java string, not the student record; code needing the
        /// record reads MatchItems[position].
        /// </summary>
        public override Java.Lang.Object GetItem(int position)
        {
            return new Java.Lang.String(MatchItems[position].DisplayName);
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // This read sits outside the try block, so a position outside MatchItems throws to the
            // caller instead of being logged.
            ClassStudent student = MatchItems[position];
            view = convertView;
            try
            {
                SubgroupViewHolder holder = null;
                if (view != null)
                {
                    holder = view.Tag as SubgroupViewHolder;
                }

                // A null holder covers both a missing convertView and a recycled view whose Tag is
                // not a SubgroupViewHolder; either case inflates a fresh row.
                if (holder == null)
                {
                    holder = new SubgroupViewHolder();
                    view = _activity.LayoutInflater.Inflate(Resource.Layout.ClassStudentRow, parent, false);

                    holder.ivcheck = view.FindViewById<ImageView>(Resource.Id.ivnotselected);
                    holder.ivchecked = view.FindViewById<ImageView>(Resource.Id.ivselected);
                    holder.imgParentIcon = view.FindViewById<ImageView>(Resource.Id.imgParentIcon);


                    holder.txtName = view.FindViewById<TextView>(Resource.Id.classstudentName);
                    holder.txtSignature = view.FindViewById<TextView>(Resource.Id.txtsignarure);

                    // Storing the holder in Tag lets later calls with this recycled view skip
                    // inflation, the FindViewById lookups and the font setup.
                    view.Tag = holder;
                    holder.txtName.SetTypeface(FontFactory.GetFontGothamMedium(_activity), TypefaceStyle.Normal);
                    holder.txtSignature.SetTypeface(FontFactory.GetFontGothamRG(_activity), TypefaceStyle.Normal);
                }
                holder.txtName.Text = student.DisplayName;

                if (student.classStudentParents != null && student.classStudentParents.Count > 0)
                {
                    holder.txtSignature.Visibility = ViewStates.Visible;
                    // Worked example with parents A, B, C: A goes through the parentname format
                    // string, B is appended as ", B", and C, the last one, goes through
                    // parentnameforatlast along with the text built so far. With a single parent
                    // the loop does not run.
                    string strsignature = string.Format(_activity.Resources.GetString(Resource.String.parentname), student.classStudentParents[0].DisplayName);
                    for (int i = 1; i < student.classStudentParents.Count; i++)
                    {
                        if (i == student.classStudentParents.Count - 1)
                        {
                            strsignature = string.Format(_activity.Resources.GetString(Resource.String.parentnameforatlast), strsignature, student.classStudentParents[i].DisplayName);
                        }

                        else
                        {
                            strsignature = string.Format("{0}, {1}", strsignature, student.classStudentParents[i].DisplayName);
                        }
                    }
                    holder.txtSignature.Text = strsignature;
                }
                else
                {
                    holder.txtSignature.Visibility = ViewStates.Gone;
                }
                // The image Tag remembers the URL last requested for this view, so a recycled row
                // already showing the same photo is not loaded again; a different or absent URL
                // starts a new load and updates the Tag.
                if (holder.imgParentIcon.Tag == null || !holder.imgParentIcon.Tag.Equals(student.PhotoUrl))
                {
                    holder.imgParentIcon.SetScaleType(ImageView.ScaleType.CenterCrop);
                    Util.SetRoundImageUrl(_activity, student.PhotoUrl, 80, Resource.Drawable.profile_placeholder, holder.imgParentIcon);
                    holder.imgParentIcon.Tag = student.PhotoUrl;
                }

                // Check marks are hidden on GroupMainActivity, and on ClassStudentActivity when
                // IsFromAssignmentHomenewadapter is set.
                if (_activity is GroupMainActivity || (_activity is ClassStudentActivity && (_activity as ClassStudentActivity).IsFromAssignmentHomenewadapter))
                {
                    holder.ivcheck.Visibility = ViewStates.Gone;
                    holder.ivchecked.Visibility = ViewStates.Gone;
                }
                else
                {
                    bool isSelected = false;
                    // Selection here depends on a contextId in Util._postGroupList equal to
                    // ClassStudentId, not on student.IsSelected; the loop keeps scanning after a
                    // match, and the result is the same.
                    for (int i = 0; i < Util._postGroupList.Count; i++)
                    {
                        if (Util._postGroupList[i].contextId == student.ClassStudentId)
                        {
                            isSelected = true;
                        }
                    }

                    if (isSelected)
                    {
                        holder.ivcheck.Visibility = ViewStates.Gone;
                        holder.ivchecked.Visibility = ViewStates.Visible;

                    }
                    else
                    {
                        holder.ivcheck.Visibility = ViewStates.Visible;
                        holder.ivchecked.Visibility = ViewStates.Gone;

                    }
                    // Runs for every row drawn, and each run recounts IsSelected over all of
                    // MatchItems.
                    SettextSelectDeselect(position);
                }
            }
            catch (Exception e)
            {
                Comman.MintException("ClassStudentAdapter", "GetView", e);
            }

            // If an exception was logged above, this returns whatever view holds at that point:
            // convertView, or a row that is only partly filled.
            return view;
        }
        public override Filter Filter
        {
            get { return filter; }
        }

        /// <summary>
        /// Handed out through the Filter property; it never replaces AllItems, only MatchItems.
        /// </summary>
        class SuggestionsFilter : Filter
        {

            readonly ClassStudentAdapter _adapter;
            public SuggestionsFilter(ClassStudentAdapter adapter)
            {

                _adapter = adapter;
            }

            /// <summary>
            /// Android runs this on a worker thread, so MatchItems and the activity's views are
            /// only touched through RunOnUiThread. Matching is a
            /// case-insensitive substring test on DisplayName against AllItems, so each search
            /// starts from the full list rather than from the previous result.
            /// </summary>
            protected override FilterResults PerformFiltering(ICharSequence constraint)
            {
                FilterResults results = new FilterResults();
                try
                {
                    // Empty search text takes the else branch and restores the full list instead
                    // of matching.
                    if (!string.IsNullOrEmpty(constraint.ToString()))
                    {
                        string searchFor = constraint.ToString();
                        List<ClassStudent> matches = new List<ClassStudent>();

                        // Example: "an" matches "Daniel" and "ANNA", because the substring test
                        // ignores case.
                        foreach (ClassStudent item in _adapter.AllItems
                        .Where(i => i.DisplayName.IndexOf(searchFor, StringComparison.InvariantCultureIgnoreCase) >= 0))
                        {
                            matches.Add(item);
                        }
                        // The matches are copied into an array before posting, so the UI thread
                        // receives a fixed snapshot that the worker thread does not touch
                        // afterwards.
                        ClassStudent[] matchArray = matches.ToArray();
                        // MatchItems is replaced here through RunOnUiThread, not in
                        // PublishResults.
                        this._adapter._activity.RunOnUiThread(() =>
                        {
                            _adapter.MatchItems = matchArray;
                            _adapter.NotifyDataSetChanged();
                        });

                        //get array of Strings
                        Java.Lang.Object[] matchObjects = new Java.Lang.Object[matches.Count];
                        for (int i = 0; i < matches.Count; i++)
                        {
                            matchObjects[i] = new Java.Lang.String(matches[i].DisplayName);
                        }
                        results.Values = new Java.Lang.Object[matches.Count];
                        // The match count carried in results decides below which empty-state views
                        // appear.
                        results.Count = matches.Count;
                        // Visibility changes apply only to a ClassStudentActivity that has not
                        // finished.
                        if (_adapter._activity is ClassStudentActivity && Util.IsActivityNotFinished(_adapter._activity))
                        {
                            this._adapter._activity.RunOnUiThread(() =>
                            {
                                // Zero matches shows txtnoitem and hides the header, the
                                // select/deselect view and the search line. Otherwise those come
                                // back only when FromActivity is "StudentRosterActivity" or
                                // RPActivity or IsAddStudentActivity is set; other screens only
                                // hide txtnoitem.
                                if (results.Count == 0)
                                {
                                    (_adapter._activity as ClassStudentActivity).txtnoitem.Visibility = ViewStates.Visible;
                                    (_adapter._activity as ClassStudentActivity).rlselectheader.Visibility = ViewStates.Gone;
                                    (_adapter._activity as ClassStudentActivity).vselectdelect.Visibility = ViewStates.Gone;
                                    (_adapter._activity as ClassStudentActivity).viewLineSearch.Visibility = ViewStates.Gone;

                                }
                                else if ((_adapter._activity as ClassStudentActivity).FromActivity.Equals("StudentRosterActivity") || (_adapter._activity as ClassStudentActivity).RPActivity || (_adapter._activity as ClassStudentActivity).IsAddStudentActivity)
                                {
                                    (_adapter._activity as ClassStudentActivity).txtnoitem.Visibility = ViewStates.Gone;
                                    (_adapter._activity as ClassStudentActivity).rlselectheader.Visibility = ViewStates.Visible;
                                    (_adapter._activity as ClassStudentActivity).vselectdelect.Visibility = ViewStates.Visible;
                                    (_adapter._activity as ClassStudentActivity).viewLineSearch.Visibility = ViewStates.Visible;
                                }
                                else
                                {
                                    (_adapter._activity as ClassStudentActivity).txtnoitem.Visibility = ViewStates.Gone;
                                }
                            });

                        }

                    }
                    else
                    {
                        // ResetSearch posts its own UI-thread update; when AllItems is empty, the
                        // empty-state views below are left as they are.
                        _adapter.ResetSearch();
                        if (_adapter._activity is ClassStudentActivity && Util.IsActivityNotFinished(_adapter._activity) && _adapter.AllItems.Length > 0)
                        {
                            ClassStudentActivity studentActivity = _adapter._activity as ClassStudentActivity;
                            this._adapter._activity.RunOnUiThread(() =>
                            {
                                studentActivity.txtnoitem.Visibility = ViewStates.Gone;
                                // The no-item text is hidden on every such screen, but the header,
                                // select/deselect view and search line return only for these three
                                // cases.
                                if (studentActivity.FromActivity.Equals("StudentRosterActivity") || studentActivity.RPActivity || studentActivity.IsAddStudentActivity)
                                {
                                    studentActivity.rlselectheader.Visibility = ViewStates.Visible;
                                    studentActivity.vselectdelect.Visibility = ViewStates.Visible;
                                    studentActivity.viewLineSearch.Visibility = ViewStates.Visible;
                                }
                            });
                        }
                    }

                }
                catch (Exception e)
                {
                    Comman.MintException("ClassStudentAdapter", "PerformFiltering", e);
                }
                // Results are returned even after a logged exception, with Count left at whatever
                // was set before the failure.
                return results;
            }


            /// <summary>
            /// Only triggers another refresh; the list contents were already swapped by the actions
            /// posted in PerformFiltering.
            /// </summary>
            protected override void PublishResults(ICharSequence constraint, FilterResults results)
            {
                try
                {
                    _adapter.NotifyDataSetChanged();
                }
                catch (Exception e)
                {
                    Comman.MintException("ClassStudentAdapter", "PublishResults", e);
                }

            }


        }
        /// <summary>
        /// The label reads deselect_all only when MatchItems has at least one item and every item
        /// is IsSelected: 3 of 3 gives deselect_all, while 2 of 3, or an empty list, gives
        /// select_all.
        /// </summary>
        public void SettextSelectDeselect(int position)
        {
            try
            {
                if (_activity is ClassStudentActivity)
                {
                    if ((MatchItems.Count(x => x.IsSelected) != 0 && MatchItems.Count(x => x.IsSelected) == MatchItems.ToList().Count()))
                    {
                        (_activity as ClassStudentActivity).txtSelectDeselect.Text = _activity.Resources.GetString(Resource.String.deselect_all);
                    }
                    else
                    {
                        (_activity as ClassStudentActivity).txtSelectDeselect.Text = _activity.Resources.GetString(Resource.String.select_all);
                    }
                }
            }
            catch (Exception e)
            {
                Comman.MintException(Class.SimpleName, "SettextSelectDeselect", e);
            }
        }
        /// <summary>
        /// Nothing happens once the activity is finished.
        /// </summary>
        public void ResetSearch()
        {
            try
            {
                if (Util.IsActivityNotFinished(_activity))
                {
                    _activity.RunOnUiThread(() =>
                    {
                        // This inner try is needed because the lambda runs later on the UI thread,
                        // where the outer try no longer applies.
                        try
                        {
                            // Assigns the same array reference, so MatchItems and AllItems share
                            // one instance until the next UpdateData or search.
                            MatchItems = AllItems;
                            NotifyDataSetChanged();
                        }
                        catch (Exception e)
                        {
                            Comman.MintException(Class.SimpleName, "ResetSearch", e);
                        }
                    });
                }
            }
            catch (Exception e)
            {
                Comman.MintException("ClassStudentAdapter", "ResetSearch", e);
            }
        }
    }
}
