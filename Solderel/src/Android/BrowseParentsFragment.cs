/*
 * Shows the group and contact rows held by a RecipientPickerActivity and lets the user toggle them
 * into the static Util._postGroupList, which is the selection shared with the activity. The list
 * is built lazily and only once per created view: OnCreateView or the UserVisibleHint setter calls
 * FetchData while the tab is visible, FetchData fills the adapter from the activity's
 * _singleORGroupItemsparent, and SetData then swaps the loader for the list. Row clicks go to
 * ParentsLst_ItemClick. That handler is attached in CallOnResume and detached in CallOnPause, and
 * both are driven by lifecycle callbacks and by visibility changes. CallOnResume also rebuilds
 * each contact row's isSelected from Util._postGroupList, so selections made elsewhere show up
 * here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Solderel.Core;
using Android.Text;
using Android.Util;
using System.Threading.Tasks;

namespace Solderel.Android
{
    public class BrowseParentsFragment : BaseFragment
    {
        /// <summary>
        /// Found by FetchData, so it stays null until the tab has first been shown with a view.
        /// </summary>
        public ListView ParentsLst;
        /// <summary>
        /// Created in FetchData. Its MatchItems are the rows that the click, select-all and resync
        /// code index and mutate.
        /// </summary>
        public SingleORGroupAdapters _singleORGroupAdapters;
        public ProgressBar PrgressLoader;
        /// <summary>
        /// Footer that shows the no-subject message. It is visible only when the adapter has no
        /// rows after the first fill.
        /// </summary>
        public View noItemFooterView;
        /// <summary>
        /// True from view creation until the first FetchData. The UserVisibleHint setter uses it so
        /// the adapter and footer are built once per view.
        /// </summary>
        public bool isFirst;
        public bool isViewShown;
        /// <summary>
        /// Lets OnResume skip its first call, because OnCreateView or the visibility setter has
        /// already run CallOnResume for a visible tab.
        /// </summary>
        public bool isFirstResumeTime;
        /// <summary>
        /// Stores the position in the arguments bundle under Util.ARG_POSITION. No code in this
        /// class reads it back.
        /// </summary>
        public static AndroidX.Fragment.App.Fragment newInstance(int position)
        {
            BrowseParentsFragment fragment = new BrowseParentsFragment();
            Bundle args = new Bundle();
            args.PutInt(Util.ARG_POSITION, position);
            fragment.Arguments = args;
            return fragment;
        }
        /// <summary>
        /// Created fresh for each view with loading off, and installed on the list by SetData.
        /// </summary>
        private EndlessScrollListener scroller;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                isFirst = true;
                isViewShown = false;
                isFirstResumeTime = true;
                // The layout is inflated without a parent, so no layout params from the container
                // are applied.
                MainView = inflater.Inflate(Resource.Layout.SingORGroupFragment, null);
                MainView.FindViewById(Resource.Id.ll_refresh).Visibility = ViewStates.Gone;
                scroller = new EndlessScrollListener();
                scroller.loading = false;
                // isViewShown has just been set to false, so whether data loads here depends only
                // on UserVisibleHint. A tab that is hidden at creation waits for the
                // UserVisibleHint setter instead.
                if (!isViewShown)
                {
                    if (UserVisibleHint)
                    {
                        FetchData();
                        CallOnResume();
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreateView", ex);
            }
            return MainView;
        }
        private void FetchData()
        {
            // Cleared first, so a later visibility change does not rebuild the list even if the
            // steps below throw.
            isFirst = false;
            try
            {
                ParentsLst = FindViewById<ListView>(Resource.Id.ParentLst);
                PrgressLoader = MainView.FindViewById<ProgressBar>(Resource.Id.prgressloader);
                // The loader is shown and the list hidden until SetData succeeds. If SetData's
                // activity check fails, the loader stays up.
                PrgressLoader.Visibility = ViewStates.Visible;
                ParentsLst.Visibility = ViewStates.Gone;
                _singleORGroupAdapters = new SingleORGroupAdapters(Activity, Util.IsDemo, Resource.Layout.SingORGroupRowList, this);
                ParentsLst.Adapter = _singleORGroupAdapters;
                noItemFooterView = LayoutInflater.From(Activity).Inflate(Resource.Layout.nomessageView, null, false);
                TextView txtSubject = noItemFooterView.FindViewById<TextView>(Resource.Id.txtnomessages);
                txtSubject.Text = Resources.GetString(Resource.String.nosubjectfound);
                txtSubject.SetBackgroundColor(Resources.GetColor(Resource.Color.timer_daysleft_text));
                txtSubject.Gravity = GravityFlags.Center;
                noItemFooterView.Visibility = ViewStates.Gone;
                // The rows come from the hosting activity's list rather than from a fetch. This
                // cast needs the host to be a RecipientPickerActivity.
                _singleORGroupAdapters.UpdateData((Activity as RecipientPickerActivity)._singleORGroupItemsparent);
                // The footer is added after the adapter is assigned, so its visibility is toggled
                // by hand below instead of by the adapter.
                ParentsLst.AddFooterView(noItemFooterView);
                // The adapter is filled before this check, so the footer shows when it is empty.
                if (_singleORGroupAdapters.Count != 0)
                {
                    noItemFooterView.Visibility = ViewStates.Gone;
                }
                else
                    noItemFooterView.Visibility = ViewStates.Visible;
                SetData();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "FetchData", ex);
            }
        }

        /// <summary>
        /// Runs after FetchData has built the adapter. It tells the activity which tab is active
        /// and asks it to refresh all fragments, and then reveals the list.
        /// </summary>
        private void SetData()
        {
            try
            {
                if (Util.IsActivityNotFinished(Activity) && _singleORGroupAdapters != null)
                {
                    (Activity as RecipientPickerActivity).strTabType = Resources.GetString(Resource.String.student);
                    (Activity as RecipientPickerActivity).SetAllFragmentData();
                    // PrgressLoader and ParentsLst come from FetchData, so SetData must not run
                    // before it.
                    PrgressLoader.Visibility = ViewStates.Gone;
                    ParentsLst.Visibility = ViewStates.Visible;
                    ParentsLst.SetOnScrollListener(scroller);
                }

            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "SetData", ex);
            }
        }

        /// <summary>
        /// Toggles the tapped row in Util._postGroupList and then has the activity refresh its
        /// summary through SetAllDate. Header rows are ignored. Group rows are handled only when
        /// the activity is not in share-with mode. Otherwise the tap falls through to the contact
        /// branch, which does nothing for a row without a contact.
        /// </summary>
        private void ParentsLst_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {

                if (!_singleORGroupAdapters.MatchItems[e.Position].IsHeader)
                {
                    if (_singleORGroupAdapters.MatchItems[e.Position]._groupsItem != null && !(Activity as RecipientPickerActivity).IsFromShareWith)
                    {
                        Groups item = _singleORGroupAdapters.MatchItems[e.Position]._groupsItem;
                        List<RecipientRole> RTypelst = new List<RecipientRole>();
                        // A group entry in the shared list holds a list of roles. This tap adds or
                        // removes only the role returned for this group and the activity's
                        // postType.
                        RecipientRole parentRole = Util.GetParentRecipientType(item, (Activity as RecipientPickerActivity).postType);
                        RTypelst.Add(parentRole);
                        PostGroupList existPostGroupItem = Util._postGroupList.Where(x => x.contextId == item.GroupId).FirstOrDefault();
                        // There is no entry for this group yet. A new one is added with just this
                        // role and the row is marked selected.
                        if (item != null && existPostGroupItem == null)
                        {
                            string name = string.Empty;
                            if ((Activity as RecipientPickerActivity).isFromDocument)
                            {
                                name = item.DisplayName;
                            }
                            else
                            {
                                // "Everyone" roles are left out of the label. For example, a group
                                // "Grade 5" with roles whose display names are A and Everyone is
                                // labelled "Grade 5 - A".
                                string roleNames = string.Join(", ", RTypelst.Where(a => a.id != "Everyone").Select(s => s.displayName));
                                name = string.Format("{0} - {1}", item.DisplayName, roleNames);
                            }
                            _singleORGroupAdapters.MatchItems[e.Position]._groupsItem.IsSelected = true;
                            _singleORGroupAdapters.MatchItems[e.Position].isSelected = true;
                            Util._postGroupList.Add(new PostGroupList
                            {
                                contextId = item.GroupId,
                                contextType = item.Type,
                                name = name,
                                isAdmin = item.IsAdmin,
                                primaryColor = item.PrimaryBgColor,
                                primaryFontColor = item.PrimaryFontColor,
                                RTypelst = RTypelst,
                            });
                        }
                        else
                        {
                            // The row is deselected first, and then one of three cases applies. If
                            // the role is missing, it is appended and the row is reselected. If it
                            // is the entry's only role, the whole entry is removed. Otherwise just
                            // this role is removed.
                            int index = Util._postGroupList.FindIndex(x => x.contextId == item.GroupId);
                            _singleORGroupAdapters.MatchItems[e.Position]._groupsItem.IsSelected = false;
                            _singleORGroupAdapters.MatchItems[e.Position].isSelected = false;
                            // For example, an entry with roles [X] tapped with role Y becomes [X,
                            // Y] and stays selected. Tapped with X, the entry is removed. An entry
                            // with [X, Y] tapped with X becomes [Y] and is deselected.
                            if (item != null && existPostGroupItem.RTypelst.Where(x => x.id == parentRole.id).Count() == 0)
                            {
                                existPostGroupItem.RTypelst.Add(parentRole);
                                Util._postGroupList[index].RTypelst = existPostGroupItem.RTypelst;
                                _singleORGroupAdapters.MatchItems[e.Position]._groupsItem.IsSelected = true;
                                _singleORGroupAdapters.MatchItems[e.Position].isSelected = true;
                            }
                            else
                            if (existPostGroupItem.RTypelst.Count == 1)
                            {
                                Util._postGroupList.RemoveAll(x => x.contextId == item.GroupId);
                            }else
                            {
                                existPostGroupItem.RTypelst.RemoveAll(x => x.id == parentRole.id);
                                Util._postGroupList[index].RTypelst = existPostGroupItem.RTypelst;
                            }
                            {
                                // This bare block runs after whichever branch was taken and
                                // rebuilds the entry's label from its current roles, using the
                                // same "Everyone" filter as above.
                                if (existPostGroupItem != null && existPostGroupItem.RTypelst != null)
                                {

                                    string roleNames = string.Join(", ", existPostGroupItem.RTypelst.Where(a => a.id != "Everyone").Select(s => s.displayName));
                                    string name = string.Format("{0} - {1}", item.DisplayName, roleNames);
                                    existPostGroupItem.name = name;
                                }
                            }
                           
                        }
                        (Activity as RecipientPickerActivity).SetAllDate();
                        // The rows' isSelected flags were changed directly above, so the adapter
                        // must be told to redraw them.
                        _singleORGroupAdapters.NotifyDataSetChanged();
                    }
                    else
                    if (_singleORGroupAdapters.MatchItems[e.Position]._contactsItems != null)
                    {
                        ContactsItems item = _singleORGroupAdapters.MatchItems[e.Position]._contactsItems;
                        if (item != null)
                        {
                            // Contacts have no roles, so a tap simply adds the contact or removes
                            // every entry with its id.
                            PostGroupList existPostGroupItem = Util._postGroupList.Where(x => x.contextId == item.Contacts.id).FirstOrDefault();
                            if (existPostGroupItem == null)
                            {
                                Util._postGroupList.Add(new PostGroupList
                                {
                                    contextId = item.Contacts.id,
                                    contextType = "contact",
                                    name = item.Contacts.name,
                                    isAdmin = false,
                                });
                            }
                            else
                            {
                                Util._postGroupList.RemoveAll(x => x.contextId == item.Contacts.id);
                            }
                            (Activity as RecipientPickerActivity).SetAllDate();
                            // Row flags are not changed here. SetSelectDeselectTittle flips them
                            // by contact name after the shared list is updated.
                            SetSelectDeselectTittle(item.Contacts.name);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "ParentsLst_ItemClick", ex);
            }
        }

        /// <summary>
        /// Flips isSelected for every contact row whose id matches the first row with this name.
        /// The new state is the inverse of that first row's flag, so duplicate rows for one contact
        /// stay in step. Work is posted to the UI thread because it touches the adapter.
        /// </summary>
        public void SetSelectDeselectTittle(string Selectedname)
        {
            if (Util.IsActivityNotFinished(Activity))
            {
                RunOnUiThread(() =>
                {
                    try
                    {
                        var item = _singleORGroupAdapters.MatchItems.Where(x => x._contactsItems != null && x._contactsItems.Contacts != null && x._contactsItems.Contacts.name == Selectedname).FirstOrDefault();
                        if (item != null)
                        {
                            // IndexOf works on the copy made by ToList, but the copy has the same
                            // order as MatchItems, so the index is valid for MatchItems[pos].
                            int pos = _singleORGroupAdapters.MatchItems.ToList().IndexOf(item);
                            if (pos != -1)
                            {
                                if (_singleORGroupAdapters.MatchItems[pos].isSelected)
                                {
                                    _singleORGroupAdapters.MatchItems.ToList().Where(x => x._contactsItems != null && x._contactsItems.Contacts != null && x._contactsItems.Contacts.id == _singleORGroupAdapters.MatchItems[pos]._contactsItems.Contacts.id).ToList().ForEach(x => x.isSelected = false);
                                }
                                else
                                {
                                    _singleORGroupAdapters.MatchItems.ToList().Where(x => x._contactsItems != null && x._contactsItems.Contacts != null && x._contactsItems.Contacts.id == _singleORGroupAdapters.MatchItems[pos]._contactsItems.Contacts.id).ToList().ForEach(x => x.isSelected = true);
                                }
                            }
                            _singleORGroupAdapters.NotifyDataSetChanged();
                        }
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException(Class.SimpleName, "SetSelectDeselectTittle", ex);
                    }
                });
            }
        }

        /// <summary>
        /// Adds or removes every contact row passed in, skipping headers and group rows, in one
        /// step. The list edits run on a worker thread and SetAllDate runs after the await.
        /// </summary>
        public async void selectAllClick(List<SingleORGroupItems> _singleORGroupItems, bool isSelectAll)
        {
            try
            {
                _singleORGroupItems = _singleORGroupItems.Where(x => x.IsHeader == false && x._contactsItems != null && x._contactsItems.Contacts != null).ToList();
                await Task.Run(() =>
                {
                    if (isSelectAll)
                    {
                        List<PostGroupList> postGroupList = _singleORGroupItems.Select(x => new PostGroupList
                        {
                            contextId = x._contactsItems.Contacts.id,
                            contextType = "contact",
                            name = x._contactsItems.Contacts.name,
                            isAdmin = false,
                        }).ToList();
                        Util._postGroupList.AddRange(postGroupList);
                        // Duplicates are removed by contextId, keeping the first one. Entries
                        // already present therefore win over the new ones. For example, [7] plus
                        // new [7, 9] becomes [7 (old), 9].
                        Util._postGroupList = Util._postGroupList.GroupBy(x => x.contextId).Select(x => x.First()).ToList();
                    }
                    else
                    {
                        var Ids = _singleORGroupItems.Select(x => x._contactsItems.Contacts.id);
                        // Entries flagged CanNotUpdate stay even when their contact is in the
                        // deselected set.
                        Util._postGroupList = Util._postGroupList.Where(x => x.CanNotUpdate || !Ids.Contains(x.contextId)).ToList();
                    }
                });
                (Activity as RecipientPickerActivity).SetAllDate();
                // The adapter is refreshed here only when nothing is left selected. Other counts
                // leave row redrawing to other callers.
                if (Util._postGroupList.Count == 0)
                {

                    if (Util.IsActivityNotFinished(Activity))
                    {
                        RunOnUiThread(() =>
                        {
                            _singleORGroupAdapters.NotifyDataSetChanged();
                        });
                    }
                }
            }
            catch (System.Exception ex)
            {
                Comman.MintException(Class.SimpleName, "Lst_ItemClick", ex);
            }
        }

        /// <summary>
        /// The first resume only clears isFirstResumeTime. Later resumes of a visible tab with a
        /// view run CallOnResume again.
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
            catch (System.Exception ex)
            {
                Solderel.Core.Comman.MintException("CalendarActivity", "OnResume22", ex);
            }
        }

        public override void OnPause()
        {
            try
            {
                base.OnPause();
                // Only a visible tab detaches its click handler here. A hidden tab already
                // detached it when the hint went false.
                if (View != null && UserVisibleHint)
                {
                    CallOnPause();
                }

            }
            catch (System.Exception ex)
            {
                Solderel.Core.Comman.MintException("CalendarActivity", "OnPause11", ex);
            }
        }

        /// <summary>
        /// Resets the tab type, attaches the click handler and resyncs selection marks. It needs
        /// ParentsLst from FetchData, and it is meant to be paired with CallOnPause so the handler
        /// is added and removed together.
        /// </summary>
        private void CallOnResume()
        {
            try
            {
                if (Util.IsActivityNotFinished(Activity))
                {
                    (Activity as RecipientPickerActivity).strTabType = Resources.GetString(Resource.String.student);
                    ParentsLst.ItemClick += ParentsLst_ItemClick;
                    if (_singleORGroupAdapters != null)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Every contact row is cleared and then rows whose id is in
                                // Util._postGroupList are marked. Group rows' flags are left as
                                // they are.
                                _singleORGroupAdapters.MatchItems.ToList().Where(x => x._contactsItems != null && x._contactsItems.Contacts != null).ToList().ForEach(x => x.isSelected = false);
                                for (int i = 0; i < Util._postGroupList.Count; i++)
                                {
                                    _singleORGroupAdapters.MatchItems.ToList().Where(x => x._contactsItems != null && x._contactsItems.Contacts != null && x._contactsItems.Contacts.id == Util._postGroupList[i].contextId).ToList().ForEach(x => x.isSelected = true);
                                }
                                _singleORGroupAdapters.NotifyDataSetChanged();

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
        /// Detaches the handler added by CallOnResume, so taps on a paused or hidden tab are not
        /// handled.
        /// </summary>
        private void CallOnPause()
        {
            try
            {
                ParentsLst.ItemClick -= ParentsLst_ItemClick;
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
        /// Used as the signal for tab changes. Becoming visible with a view builds the list once
        /// and runs CallOnResume. Becoming hidden runs CallOnPause.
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
                            // Marks that the list was built by the visibility change rather than
                            // by OnCreateView.
                            isViewShown = true;
                            FetchData();
                        }
                        else
                        {
                            isViewShown = false;
                        }
                        // This runs on every visible transition, including right after FetchData,
                        // so selections changed in other tabs are reflected.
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
