/*
 * Shows the students tab of the recipient picker: a list filled from the host
 * RecipientPickerActivity's student items, where tapping a group or contact row adds or removes a
 * recipient in the shared static Util._postGroupList and updates the row's isSelected flag. The
 * list is built lazily, since FetchData runs once per created view, either from OnCreateView when
 * the page is already visible or from the UserVisibleHint setter the first time it becomes
 * visible. CallOnResume attaches the click handler and re-marks contact rows from
 * Util._postGroupList, and CallOnPause detaches the handler; OnResume, OnPause and the visibility
 * setter drive both. FetchData must run before CallOnResume, because FetchData is where
 * StudentsLst is looked up.
 */
using Android.OS;
using Android.Views;
using System;
using AndroidX.Fragment.App;
using Android.Widget;
using static Android.Widget.AdapterView;
using static Android.Widget.AbsListView;
using Solderel.Core;
using static Android.Content.Context;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Solderel.Android.Util;

namespace Solderel.Android
{
    public class BrowseStudentsFragment : BaseFragment
    {
        /// <summary>
        /// Set in FetchData, so it stays null until the view has first been filled.
        /// </summary>
        public ListView StudentsLst;
        /// <summary>
        /// Row source whose MatchItems hold the header, group and contact rows together with their
        /// isSelected flags.
        /// </summary>
        public SingleORGroupAdapters _singleORGroupAdapters;
        /// <summary>
        /// True while the current view has not been filled yet; OnCreateView sets it and FetchData
        /// clears it.
        /// </summary>
        public bool isFirst = false;
        public bool isViewShown = false;
        /// <summary>
        /// Makes the first OnResume after a view is created skip CallOnResume, because OnCreateView
        /// or the visibility setter already handles that first showing.
        /// </summary>
        public bool isFirstResumeTime = false;
        public ProgressBar PrgressLoader;
        /// <summary>
        /// Footer row with the no-students message, visible only when the adapter has no rows.
        /// </summary>
        public View noItemFooterView;
        /// <summary>
        /// Created with loading set to false in OnCreateView and attached to the list in SetData.
        /// </summary>
        EndlessScrollListener scroller;
        /// <summary>
        /// Stores the page position in the arguments bundle under Util.ARG_POSITION.
        /// </summary>
        public static Fragment newInstance(int position)
        {
            BrowseStudentsFragment fragment = new BrowseStudentsFragment();
            Bundle args = new Bundle();
            args.PutInt(Util.ARG_POSITION, position);
            fragment.Arguments = args;
            return fragment;
        }

        /// <summary>
        /// Resets the lazy-load flags for the new view and fills the list at once only if the page
        /// is already visible; otherwise the UserVisibleHint setter fills it later. Exceptions are
        /// logged, and MainView is returned even if a later step failed.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                this.isFirst = true;
                this.isViewShown = false;
                this.isFirstResumeTime = true;
                this.MainView = inflater.Inflate(Resource.Layout.fragment_browsestudents, null);
                this.MainView.FindViewById<View>(Resource.Id.viewheader2).Visibility = ViewStates.Gone;
                scroller = new EndlessScrollListener();
                scroller.loading = false;
                // isViewShown was set to false just above, so this test depends only on the
                // visibility hint.
                if (!isViewShown && UserVisibleHint)
                {
                    FetchData();
                    CallOnResume();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreateView", ex);
            }
            return MainView;
        }
        /// <summary>
        /// Clears isFirst before any other step, so a later visibility change cannot build a second
        /// adapter even if this method fails part way. It shows the loader while the adapter and
        /// footer are set up, then SetData swaps the loader for the list.
        /// </summary>
        void FetchData()
        {
            isFirst = false;
            try
            {
                StudentsLst = FindViewById<ListView>(Resource.Id.StudentsLst);
                PrgressLoader = MainView.FindViewById<ProgressBar>(Resource.Id.PrgressLoader);
                PrgressLoader.Visibility = ViewStates.Visible;
                StudentsLst.Visibility = ViewStates.Gone;

                _singleORGroupAdapters = new SingleORGroupAdapters(Activity, IsDemo, Resource.Layout.rowsinglegroup, this);
                StudentsLst.Adapter = _singleORGroupAdapters;

                // Inflated without a parent so it can be added to the list as a footer further
                // down.
                noItemFooterView = LayoutInflater.From(Activity).Inflate(Resource.Layout.no_list_footer, null, false);
                var noItemFooterViewTextView = noItemFooterView.FindViewById<TextView>(Resource.Id.noListTextView);
                noItemFooterViewTextView.Text = Resources.GetString(Resource.String.no_students);
                noItemFooterViewTextView.SetBackgroundColor(Resources.GetColor(Resource.Color.color_footer_textview));
                noItemFooterViewTextView.Gravity = GravityFlags.Center;
                noItemFooterView.Visibility = ViewStates.Gone;
                // The adapter is filled before the footer is added, so the count check below
                // shows the footer when there are no students.
                _singleORGroupAdapters.UpdateData((Activity as RecipientPickerActivity)._singleORGroupItemsstudent);
                StudentsLst.AddFooterView(noItemFooterView);
                if (_singleORGroupAdapters.Count != 0)
                {
                    noItemFooterView.Visibility = ViewStates.Gone;
                }
                else
                {
                    noItemFooterView.Visibility = ViewStates.Visible;
                }
                SetData();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "FetchData", ex);
            }
        }
        /// <summary>
        /// Tells the host which tab is current and refreshes its shared data, then hides the
        /// loader, shows the list and attaches the scroll listener. Nothing changes if the activity
        /// is finishing or the adapter is missing.
        /// </summary>
        void SetData()
        {
            try
            {
                if (IsActivityNotFinished(Activity) && _singleORGroupAdapters != null)
                {
                    (Activity as RecipientPickerActivity).strTabType = Activity.Resources.GetString(Resource.String.tabname_browse_students);
                    (Activity as RecipientPickerActivity).SetAllFragmentData();
                    PrgressLoader.Visibility = ViewStates.Gone;

                    StudentsLst.Visibility = ViewStates.Visible;
                    StudentsLst.SetOnScrollListener(scroller);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "SetData", ex);
            }
        }
        /// <summary>
        /// Toggles the tapped row as a recipient and ignores header rows. A row takes the group
        /// branch only when it has a group and the host is not in share-with mode; otherwise it is
        /// handled as a contact if it has a contact item.
        /// </summary>
        void StudentsLst_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (!_singleORGroupAdapters.MatchItems[e.Position].IsHeader)
                {
                    if (_singleORGroupAdapters.MatchItems[e.Position]._groupsItem != null && (!(Activity as RecipientPickerActivity).IsFromShareWith))
                    {
                        Core.Groups _group = _singleORGroupAdapters.MatchItems[e.Position]._groupsItem;
                        List<RecipientRole> RTypelst = new List<RecipientRole>();
                        // A new selection starts with a role list that holds only the student role
                        // for this group and post type.
                        RecipientRole studentRole = Util.GetStudentRecipientType(_group, (Activity as RecipientPickerActivity).postType);
                        RTypelst.Add(studentRole);

                        // An existing entry for this group means the group was picked earlier,
                        // possibly with other roles.
                        PostGroupList _selectPostGrouplst = Util._postGroupList.Where(x => x.contextId == _group.GroupId).FirstOrDefault();
                        // For a new group the entry name is the plain display name when picking
                        // for a document. In other cases it is the display name, " - ", and the
                        // role names without "Everyone", for example "Math - " followed by the
                        // student role's display name.
                        if (_group != null && _selectPostGrouplst == null)
                        {
                            string Name = string.Empty;

                            if ((Activity as RecipientPickerActivity).isFromDocument)
                            {
                                Name = _group.DisplayName;
                            }
                            else
                            {
                                string roleNames = string.Join(", ", RTypelst.Where(a => a.id != "Everyone").Select(s => s.displayName));
                                Name = string.Format("{0} - {1}", _group.DisplayName, roleNames, _group.DisplayName);
                            }
                            _singleORGroupAdapters.MatchItems[e.Position].isSelected = true;
                            Util._postGroupList.Add(new PostGroupList { contextId = _group.GroupId, contextType = _group.Type, name = Name, isAdmin = _group.IsAdmin, primaryColor = _group.PrimaryBgColor, primaryFontColor = _group.PrimaryFontColor, RTypelst = RTypelst, });
                        }
                        else
                        {
                            // Position of the same entry in the shared list, used to write the
                            // changed role list back.
                            int foundIndex = Util._postGroupList.FindIndex(x => x.contextId == _group.GroupId);
                            _singleORGroupAdapters.MatchItems[e.Position].isSelected = false;
                            // The entry exists but lacks the student role, so the role is appended
                            // and the row is shown as selected; an entry with roles [A] becomes
                            // [A, student].
                            if (_group != null && _selectPostGrouplst.RTypelst.Where(x => x.id == studentRole.id).Count() == 0)
                            {
                                _selectPostGrouplst.RTypelst.Add(studentRole);
                                _singleORGroupAdapters.MatchItems[e.Position].isSelected = true;
                                Util._postGroupList[foundIndex].RTypelst = _selectPostGrouplst.RTypelst;
                            }
                            else
                            {
                                // The entry already has the student role. If that is its only role
                                // the whole entry is removed; otherwise only the student role is
                                // dropped. Either way the row stays unselected.
                                if (_selectPostGrouplst.RTypelst.Count == 1)
                                {
                                    Util._postGroupList.RemoveAll(x => x.contextId == _group.GroupId);
                                }
                                else
                                {
                                    _selectPostGrouplst.RTypelst.RemoveAll(x => x.id == studentRole.id);
                                    Util._postGroupList[foundIndex].RTypelst = _selectPostGrouplst.RTypelst;
                                }
                            }

                            // Rebuilds the entry's name from its current roles, leaving out any
                            // with id "Everyone", so roles [A, student] give "DisplayName - A,
                            // student role name". When the entry was removed above, this changes
                            // only that removed object.
                            if (_selectPostGrouplst != null && _selectPostGrouplst.RTypelst != null)
                            {
                                string roleNames = string.Join(", ", _selectPostGrouplst.RTypelst.Where(a => a.id != "Everyone").Select(s => s.displayName));

                                string strGroupName = string.Format("{0} - {1}", _group.DisplayName, roleNames);
                                _selectPostGrouplst.name = strGroupName;
                            }

                        }
                        (Activity as RecipientPickerActivity).SetAllDate();

                        // Redraws the rows on the UI thread so the changed isSelected flags
                        // appear.
                        if (IsActivityNotFinished(Activity))
                        {
                            base.RunOnUiThread(() =>
                            {
                                _singleORGroupAdapters.NotifyDataSetChanged();
                            });
                        }
                    }
                    else if (_singleORGroupAdapters.MatchItems[e.Position]._contactsItems != null)
                    {
                        ContactsItems _contactlst = _singleORGroupAdapters.MatchItems[e.Position]._contactsItems;
                        if (_contactlst != null)
                        {
                            // Contacts toggle by id: if no entry has this id, one non-admin
                            // contact entry is added; if one exists, every entry with that id is
                            // removed.
                            if (Util._postGroupList.Where(x => x.contextId == _contactlst.Contacts.id).Count() == 0)
                            {
                                Util._postGroupList.Add(new PostGroupList
                                {
                                    contextId = _contactlst.Contacts.id,
                                    contextType = "contact",
                                    name = _contactlst.Contacts.name,
                                    isAdmin = false
                                });
                            }
                            else
                            {
                                Util._postGroupList.RemoveAll(x => x.contextId == _contactlst.Contacts.id);
                            }

                            (Activity as RecipientPickerActivity).SetAllDate();
                            // Flips the row highlight for this contact and redraws the list.
                            SetSelectDeselectTittle(_contactlst.Contacts.name);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "StudentsLst_ItemClick", ex);
            }
        }

        /// <summary>
        /// Finds the first contact row whose name matches, then sets isSelected on every contact
        /// row that shares that row's contact id, so all rows for the same contact change together.
        /// Nothing happens if no row has that name or the activity is finishing.
        /// </summary>
        public void SetSelectDeselectTittle(string Selectedname)
        {
            if (IsActivityNotFinished(Activity))
            {
                base.RunOnUiThread(() =>
                {
                    var selectedItem = _singleORGroupAdapters.MatchItems.Where(x => x._contactsItems != null && x._contactsItems.Contacts != null && x._contactsItems.Contacts.name == Selectedname).FirstOrDefault();
                    if (selectedItem != null)
                    {
                        int pos = _singleORGroupAdapters.MatchItems.ToList().IndexOf(selectedItem);

                        if (pos != -1)
                        {
                            // The new value is the opposite of the matched row's current flag: if
                            // it is selected, every row with that id is cleared; if not, every
                            // such row is selected.
                            if (_singleORGroupAdapters.MatchItems[pos].isSelected)
                            {
                                _singleORGroupAdapters.MatchItems.Where(x => x._contactsItems != null && x._contactsItems.Contacts != null && x._contactsItems.Contacts.id == _singleORGroupAdapters.MatchItems[pos]._contactsItems.Contacts.id).ToList().ForEach(x => x.isSelected = false);
                            }
                            else
                            {
                                _singleORGroupAdapters.MatchItems.Where(x => x._contactsItems != null && x._contactsItems.Contacts != null && x._contactsItems.Contacts.id == _singleORGroupAdapters.MatchItems[pos]._contactsItems.Contacts.id).ToList().ForEach(x => x.isSelected = true);
                            }

                        }
                        _singleORGroupAdapters.NotifyDataSetChanged();
                    }

                });
            }
        }
        /// <summary>
        /// Adds or removes every contact row of the given items as recipients in
        /// Util._postGroupList. The list work runs in a thread-pool task, and the host is refreshed
        /// after the task completes.
        /// </summary>
        async public void selectAllClick(List<SingleORGroupItems> _singleORGroupItems, bool isSelectAll)
        {
            try
            {
                // Keeps only non-header rows that have a contact, so group rows are left out of
                // both select and deselect.
                _singleORGroupItems = _singleORGroupItems.Where(x => !x.IsHeader && x._contactsItems != null && x._contactsItems.Contacts != null).ToList();
                await Task.Run(() =>
                {
                    if (isSelectAll)
                    {
                        var _selectPostGrouplst = _singleORGroupItems.Select(x => new PostGroupList
                        {
                            contextId = x._contactsItems.Contacts.id,
                            contextType = "contact",
                            name = x._contactsItems.Contacts.name,
                            isAdmin = false,
                        }).ToList();

                        Util._postGroupList.AddRange(_selectPostGrouplst);
                        // Keeps the first entry for each contextId, so entries already in the list
                        // win over the new copies. For example, an existing contact 5 plus new
                        // entries 5 and 6 leaves the old 5 and the new 6.
                        Util._postGroupList = Util._postGroupList.GroupBy(x => x.contextId).Select(x => x.First()).ToList();
                    }
                    else
                    {

                        var Ids = _singleORGroupItems.Select(x => x._contactsItems.Contacts.id);
                        // Drops the entries for these contact ids unless they are marked
                        // CanNotUpdate, and replaces the shared list with the new one.
                        Util._postGroupList = Util._postGroupList.Where(x => x.CanNotUpdate || !Ids.Contains(x.contextId)).ToList();
                    }
                });

                (Activity as RecipientPickerActivity).SetAllDate();
                // The adapter is redrawn here only when the recipient list has become empty.
                if (Util._postGroupList.Count == 0 && Util.IsActivityNotFinished(Activity))
                {
                    base.RunOnUiThread(() =>
                    {
                        _singleORGroupAdapters.NotifyDataSetChanged();
                    });

                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "Lst_ItemClick", ex);
            }
        }
        /// <summary>
        /// Re-runs CallOnResume only when the view exists, this is not the first resume of the
        /// view, the page is visible and the activity is not finishing. In any other case,
        /// including that first resume, it only clears isFirstResumeTime.
        /// </summary>
        public override void OnResume()
        {
            try
            {

                base.OnResume();
                if (View != null && !isFirstResumeTime && UserVisibleHint && !Activity.IsFinishing)
                {
                    CallOnResume();

                }
                else
                {
                    isFirstResumeTime = false;
                }

            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarActivity", "OnResume22", ex);
            }
        }
        /// <summary>
        /// Detaches the click handler only when this page is the visible one, which matches
        /// CallOnResume running only for the visible page.
        /// </summary>
        public override void OnPause()
        {
            try
            {
                base.OnPause();
                if (View != null)
                {
                    if (UserVisibleHint)
                    {
                        CallOnPause();
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("CalendarActivity", "OnPause11", ex);
            }
        }


        /// <summary>
        /// Marks this as the current tab, attaches the item click handler and resyncs contact rows
        /// with Util._postGroupList. Every contact row is cleared first, then rows whose contact id
        /// equals any entry's contextId are set selected. Group rows' flags are not touched here.
        /// </summary>
        void CallOnResume()
        {
            try
            {
                if (IsActivityNotFinished(Activity))
                {
                    (Activity as RecipientPickerActivity).strTabType = Activity.Resources.GetString(Resource.String.tabname_browse_students);
                    // Attached here and removed in CallOnPause, so row taps are handled while the
                    // page is resumed and visible.
                    StudentsLst.ItemClick += StudentsLst_ItemClick;
                    if (_singleORGroupAdapters != null)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            try
                            {
                                _singleORGroupAdapters.MatchItems.ToList().Where(x => x._contactsItems != null && x._contactsItems.Contacts != null).ToList().ForEach(x => x.isSelected = false);
                                for (int i = 0; i < Util._postGroupList.Count; i++)
                                {
                                    _singleORGroupAdapters.MatchItems.ToList().Where(x => x._contactsItems != null && x._contactsItems.Contacts != null && x._contactsItems.Contacts.id == Util._postGroupList[i].contextId).ToList().ForEach(x => x.isSelected = true);
                                }
                                if (IsActivityNotFinished(Activity))
                                {
                                    base.RunOnUiThread(() =>
                                    {
                                        _singleORGroupAdapters.NotifyDataSetChanged();
                                    });

                                }
                            }
                            catch (Exception ex)
                            {
                                Comman.MintException(Class.SimpleName, "CallOnResume NotifyDataSetChanged", ex);
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "CallOnResume", ex);
            }
        }
        /// <summary>
        /// Detaches the item click handler that CallOnResume attached.
        /// </summary>
        void CallOnPause()
        {
            try
            {
                StudentsLst.ItemClick -= StudentsLst_ItemClick;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "CallOnPause", ex);
            }
        }
        public override void OnDestroyView()
        {
            try
            {
                base.OnDestroyView();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnDestroyView", ex);
            }
        }
        /// <summary>
        /// Drives lazy loading as this page is shown and hidden. When it becomes visible with a
        /// view, the first time builds the list through FetchData, and every time runs
        /// CallOnResume. When it is hidden, CallOnPause detaches the click handler.
        /// </summary>
        public override bool UserVisibleHint
        {
            get
            {
                return base.UserVisibleHint;
            }
            set
            {
                try
                {
                    base.UserVisibleHint = value;
                    if (UserVisibleHint && View != null)
                    {

                        // FetchData resets isFirst, so the adapter and footer are built only once
                        // per created view.
                        if (View != null && isFirst)
                        {
                            this.isViewShown = true;
                            FetchData();
                        }
                        else
                        {
                            isViewShown = false;
                        }
                        CallOnResume();

                    }
                    else
                    {
                        try
                        {
                            if (View != null)
                            {
                                CallOnPause();
                            }
                        }
                        catch (Exception ex)
                        {
                            Comman.MintException(Class.SimpleName, "UserVisibleHint ->OnPause", ex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Comman.MintException(Class.SimpleName, "UserVisibleHint", ex);
                }
            }
        }
    }
}
