/*
 * Shows the Suggested list of a recipient picker, with group rows and contact rows, and turns taps
 * on those rows into entries in the shared Util._postGroupList. FetchData builds the adapter from
 * the host RecipientPickerActivity's _singleORGroupItems once per created view. It runs from
 * OnCreateView if the fragment is already visible, or later from the UserVisibleHint setter.
 * CallOnResume and CallOnPause attach and detach the item-click and load-more handlers, and they
 * are driven both by the lifecycle overrides and by visibility changes. Row isSelected flags are
 * always rebuilt from Util._postGroupList, so that list decides what shows as selected.
 */
using Android.OS;
using AndroidX.Fragment.App;
using Solderel.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace Solderel.Android
{
    public class SuggestedFragment : BaseFragment
    {
        /// <summary>
        /// Found in FetchData, so it stays null until FetchData has run once for the current view.
        /// </summary>
        public global::Android.Widget.ListView SuggestedLst;

        /// <summary>
        /// Its MatchItems hold the rows on screen and are indexed by click position; AllItems is
        /// read only when paging.
        /// </summary>
        public SingleORGroupAdapters _singleORGroupAdapters;
        /// <summary>
        /// Set true in OnCreateView and cleared by FetchData, so the UserVisibleHint setter loads
        /// data at most once per created view.
        /// </summary>
        public bool isFirst;
        /// <summary>
        /// Set true when the UserVisibleHint setter triggers the first load, and false when a later
        /// visibility change finds the data already loaded.
        /// </summary>
        public bool isViewShown = false;

        /// <summary>
        /// Lets OnResume skip the resume that follows view creation, because OnCreateView has
        /// already subscribed the handlers when visible; any skipped resume clears it.
        /// </summary>
        public bool isFirstResumeTime;
        public global::Android.Widget.ProgressBar PrgressLoader;
        /// <summary>
        /// Footer row with the no-result text; FetchData makes it visible only when the adapter has
        /// no rows.
        /// </summary>
        public global::Android.Views.View noItemFooterView = null;
        /// <summary>
        /// Its LoadMore event is subscribed in CallOnResume, but it only receives scroll events
        /// once SetData has attached it to the list.
        /// </summary>
        EndlessScrollListener scroller;

        /// <summary>
        /// Keeps the position in the fragment's arguments Bundle under Util.ARG_POSITION, which
        /// Android restores with the fragment when it is recreated.
        /// </summary>
        public static Fragment newInstance(int position)
        {
            SuggestedFragment fragment = new SuggestedFragment();
            Bundle args = new Bundle();
            args.PutInt(Util.ARG_POSITION, position);
            fragment.Arguments = args;
            return fragment;
        }
        public override global::Android.Views.View OnCreateView(global::Android.Views.LayoutInflater inflater, global::Android.Views.ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                isFirst = true;
                isViewShown = false;
                isFirstResumeTime = true;
                MainView = inflater.Inflate(Resource.Layout.SuggestedFragment, null);
                MainView.FindViewById<global::Android.Views.View>(Resource.Id.view1).Visibility = global::Android.Views.ViewStates.Gone;
                scroller = new EndlessScrollListener();
                scroller.loading = false;
                // The UserVisibleHint setter does nothing while View is null, so a fragment that
                // is already visible when its view is created must load and subscribe here.
                if (!isViewShown && this.UserVisibleHint)
                {
                    FetchData();
                    CallOnResume();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are passed to MintException with the class name and a label instead
                // of being rethrown, and every method below follows the same pattern.
                ex.MintException(this.Class.SimpleName, "OnCreateView");
            }
            return MainView;
        }
        public void FetchData()
        {
            try
            {
                isFirst = false;
                SuggestedLst = this.FindViewById<global::Android.Widget.ListView>(Resource.Id.suggestedListView);
                PrgressLoader = MainView.FindViewById<global::Android.Widget.ProgressBar>(Resource.Id.progressBar1);
                // The spinner stays up and the list stays hidden until SetData swaps them.
                PrgressLoader.Visibility = global::Android.Views.ViewStates.Visible;
                SuggestedLst.Visibility = global::Android.Views.ViewStates.Gone;
                // Passes this fragment as the adapter's last argument.
                _singleORGroupAdapters = new SingleORGroupAdapters(Activity, Util.IsDemo, Resource.Layout.SolderelAdapterRow, this);
                SuggestedLst.Adapter = _singleORGroupAdapters;
                this.noItemFooterView = global::Android.Views.LayoutInflater.From(this.Activity).Inflate(Resource.Layout.RowTxtViewfooter, null, false);
                var textView = this.noItemFooterView.FindViewById<global::Android.Widget.TextView>(Resource.Id.lblListItem);
                textView.Text = Resources.GetString(Resource.String.strNoResultFound);
                textView.SetBackgroundColor(Resources.GetColor(Resource.Color.FooterBackgroundcolor));
                textView.Gravity = global::Android.Views.GravityFlags.Center;
                this.noItemFooterView.Visibility = global::Android.Views.ViewStates.Gone;
                // The rows come from the host activity, so the host must be a
                // RecipientPickerActivity; with any other host the as-cast yields null, the call
                // throws, and the catch reports it.
                _singleORGroupAdapters.UpdateData((Activity as RecipientPickerActivity)._singleORGroupItems);
                SuggestedLst.AddFooterView(this.noItemFooterView);
                // Count is read after UpdateData, so it reflects the rows just loaded, header rows
                // included; dividers are hidden only when there are rows.
                if (_singleORGroupAdapters.Count != 0)
                {
                    SuggestedLst.DividerHeight = 0;
                    this.noItemFooterView.Visibility = global::Android.Views.ViewStates.Gone;
                }
                else
                {
                    this.noItemFooterView.Visibility = global::Android.Views.ViewStates.Visible;
                }
                SetData();
                // Removing before adding leaves exactly one subscription when FetchData runs
                // again, because removing a handler that was never added has no effect on a C#
                // event.
                APIClient.Instance.UpdateGroupFilters -= Instance_UpdateGroupFilters;
                APIClient.Instance.UpdateGroupFilters += Instance_UpdateGroupFilters;
            }
            catch (Exception ex)
            {
                ex.MintException(this.Class.SimpleName, "FetchData");
            }
        }
        /// <summary>
        /// Reloads the group from SQLClient and puts it into the first row whose group id matches.
        /// The new filter name is applied only when the change is not a delete, the group has
        /// dynamic filters and a name was given; otherwise the group keeps its stored
        /// SelectedFilterName.
        /// </summary>
        private void Instance_UpdateGroupFilters(string groupId, string strFilterName, bool IsFromDelete)
        {
            try
            {
                var groupItem = SQLClient.Instance.GetGroupById(groupId);
                int findIndex = _singleORGroupAdapters.MatchItems.ToList().FindIndex(x => x._groupsItem != null && x._groupsItem.GroupId.Equals(groupId));
                var item = _singleORGroupAdapters.MatchItems[findIndex];
                if (!IsFromDelete && groupItem != null && groupItem.DynamicFilterslist != null && groupItem.DynamicFilterslist.Count > 0
                        && !string.IsNullOrEmpty(strFilterName))
                {
                    groupItem.SelectedFilterName = strFilterName;
                }
                item._groupsItem = groupItem;
                _singleORGroupAdapters.MatchItems[findIndex] = item;
                _singleORGroupAdapters.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                ex.MintException(this.Class.SimpleName, "Instance_UpdateGroupFilters");
            }
        }
        /// <summary>
        /// Runs only while the activity is alive and the adapter exists. It marks Suggested as the
        /// host's current tab and calls SetAllFragmentData, then swaps the spinner for the list and
        /// attaches the scroll listener, so paging can start only after the first data is shown.
        /// </summary>
        private void SetData()
        {
            try
            {
                if (Util.IsActivityNotFinished(Activity) && _singleORGroupAdapters != null)
                {
                    (Activity as RecipientPickerActivity).strTabType = Resources.GetString(Resource.String.strSuggested);
                    (Activity as RecipientPickerActivity).SetAllFragmentData();
                    // Contacts are fetched with "showall" only in a group context whose post type
                    // is not Announcement (compared ignoring case) and which is neither a new
                    // section nor an invite.
                    if (!string.IsNullOrEmpty((Activity as RecipientPickerActivity).GroupID) && !(Activity as RecipientPickerActivity).postType.Equals("Announcement", StringComparison.OrdinalIgnoreCase)
                        && !(Activity as RecipientPickerActivity).IsNewSection && !(Activity as RecipientPickerActivity).IsFromInvite)
                    {
                        Util.GetContacts(Activity, "showall");
                    }
                    PrgressLoader.Visibility = global::Android.Views.ViewStates.Gone;
                    SuggestedLst.Visibility = global::Android.Views.ViewStates.Visible;
                    SuggestedLst.SetOnScrollListener(scroller);
                }
            }
            catch (Exception ex)
            {
                ex.MintException(this.Class.SimpleName, "SetData");
            }
        }
        /// <summary>
        /// Toggles the tapped row in Util._postGroupList; header rows are ignored. Membership is
        /// tested by contextId, so a tap adds the row when its id is absent and removes every entry
        /// with that id when it is present.
        /// </summary>
        private void SuggestedLst_ItemClick(object sender, global::Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            try
            {
                if (!_singleORGroupAdapters.MatchItems[e.Position].IsHeader)
                {
                    // In share-with mode, group rows skip this branch and then fall to the contact
                    // branch, which ignores rows without _contactsItems.
                    if (_singleORGroupAdapters.MatchItems[e.Position]._groupsItem != null && !(Activity as RecipientPickerActivity).IsFromShareWith)
                    {
                        var group = _singleORGroupAdapters.MatchItems[e.Position]._groupsItem;
                        if (group == null)
                            return;
                        if (Util._postGroupList.Count(x => x.contextId == group.GroupId) == 0)
                        {
                            PostGroupList postGroupList = null;
                            // The recipient types for this group and the host's post type decide
                            // the entry's label and its RTypelst.
                            var rTypes = Util.GetRecipientTypes(_singleORGroupAdapters.MatchItems[e.Position]._groupsItem, (Activity as RecipientPickerActivity).postType);
                            if (rTypes != null && rTypes.Count > 0)
                            {
                                string entryName = string.Empty;
                                // From a document, the label is the plain group name whatever the
                                // roles are.
                                if ((Activity as RecipientPickerActivity).isFromDocument)
                                {
                                    entryName = group.DisplayName;
                                }
                                else if (rTypes.Count > 1)
                                {
                                    // Counts roles other than Everyone; for example, Everyone,
                                    // Teachers and Parents on group Math give "(2 roles)Math",
                                    // while Everyone and Teachers give "(1 roles)Math".
                                    entryName = string.Format("({0} roles){1}", rTypes.Where(a => a.id != "Everyone").ToList().Count, group.DisplayName);
                                }
                                else
                                {
                                    // With a single type, the label joins the non-Everyone role
                                    // names; for example, Teachers on Math gives "Math -
                                    // Teachers", and a lone Everyone gives "Math - ".
                                    var roleNames = string.Join(", ", rTypes.Where(a => a.id != "Everyone").Select(s => s.displayName));
                                    entryName = string.Format("{0} - {1}", group.DisplayName, roleNames);
                                }
                                postGroupList = new PostGroupList()
                                {
                                    contextId = group.GroupId,
                                    contextType = group.Type,
                                    name = entryName,
                                    isAdmin = group.IsAdmin,
                                    primaryColor = group.PrimaryBgColor,
                                    primaryFontColor = group.PrimaryFontColor,
                                    RTypelst = rTypes,
                                    SelectedFilterName = group.SelectedFilterName,
                                    selectedFilterItem = group.DynamicFilterslist?.Find(x => x.name.Equals(group.SelectedFilterName))
                                };
                            }
                            else
                            {
                                // With no recipient types, the entry carries only the group's
                                // identity, name and colours, with no roles or filter.
                                postGroupList = new PostGroupList()
                                {
                                    contextId = group.GroupId,
                                    contextType = group.Type,
                                    name = group.DisplayName,
                                    isAdmin = group.IsAdmin,
                                    primaryColor = group.PrimaryBgColor,
                                    primaryFontColor = group.PrimaryFontColor
                                };
                            }
                            // Both the group's flag and the row's flag are set, so the adapter and
                            // the group item agree on the selection.
                            _singleORGroupAdapters.MatchItems[e.Position]._groupsItem.IsSelected = true;
                            _singleORGroupAdapters.MatchItems[e.Position].isSelected = true;
                            Util._postGroupList.Add(postGroupList);
                        }
                        else
                        {
                            // Deselecting also clears the group's filter name, so a later reselect
                            // builds its entry without a filter.
                            _singleORGroupAdapters.MatchItems[e.Position]._groupsItem.SelectedFilterName = string.Empty;
                            _singleORGroupAdapters.MatchItems[e.Position]._groupsItem.IsSelected = false;
                            _singleORGroupAdapters.MatchItems[e.Position].isSelected = false;
                            Util._postGroupList.RemoveAll(x => x.contextId == group.GroupId);
                        }
                        (Activity as RecipientPickerActivity).SetAllDate();
                        _singleORGroupAdapters.NotifyDataSetChanged();
                    }
                    // for contact
                    else if (_singleORGroupAdapters.MatchItems[e.Position]._contactsItems != null)
                    {
                        var contact = _singleORGroupAdapters.MatchItems[e.Position]._contactsItems;
                        if (contact != null)
                        {
                            if (Util._postGroupList.Count(x => x.contextId == contact.Contacts.id) == 0)
                            {
                                // For a student the whole list, groups included, is emptied first,
                                // so after the add this contact is the only entry.
                                if (Validations.UserIsStudent())
                                {
                                    Util._postGroupList.Clear();
                                }
                                Util._postGroupList.Add(new PostGroupList()
                                {
                                    contextId = contact.Contacts.id,
                                    contextType = "contact",
                                    name = contact.Contacts.name,
                                    isAdmin = false,
                                });
                            }
                            else
                            {
                                Util._postGroupList.RemoveAll(x => x.contextId == contact.Contacts.id);
                            }
                            (Activity as RecipientPickerActivity).SetAllDate();
                            // Contact rows get their isSelected flags from SetSelectDeselectTittle
                            // rather than here, so every row showing the same contact flips
                            // together.
                            SetSelectDeselectTittle(contact.Contacts.name, contact.Contacts.id);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.MintException(this.Class.SimpleName, "SuggestedLst_ItemClick");
            }
        }

        /// <summary>
        /// Finds the first contact row matching the name, and the id too when one is given, and
        /// reads its isSelected flag. It then sets the opposite value on every row with that
        /// contact's id; for example, two unselected rows for contact 7 both become selected.
        /// Nothing runs if the activity is finishing.
        /// </summary>
        public void SetSelectDeselectTittle(string Selectedname, string selectedId = null)
        {
            if (Util.IsActivityNotFinished(Activity))
                RunOnUiThread(() =>
                {
                    try
                    {
                        List<SingleORGroupItems> rows = null;
                        if (!string.IsNullOrEmpty(selectedId))
                        {
                            rows = _singleORGroupAdapters.MatchItems.Where(x => x._contactsItems != null && x._contactsItems.Contacts != null && x._contactsItems.Contacts.name == Selectedname &&
                                                x._contactsItems.Contacts.id == selectedId).ToList();
                        }
                        else
                        {
                            rows = _singleORGroupAdapters.MatchItems.Where(x => x._contactsItems != null && x._contactsItems.Contacts != null && x._contactsItems.Contacts.name == Selectedname).ToList();
                        }
                        if (rows != null && rows.Count > 0)
                        {
                            // IndexOf on a copy of MatchItems gives the position of the first
                            // matched row, whose current flag decides the direction of the toggle.
                            var pos = _singleORGroupAdapters.MatchItems.ToList().IndexOf(rows[0]);
                            if (pos != -1)
                            {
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
                    }
                    catch (Exception ex)
                    {
                        ex.MintException(this.Class.SimpleName, "SetSelectDeselectTittle-RunOnUiThread");
                    }
                });
        }
        /// <summary>
        /// Works on contact rows only; reassigning the parameter leaves the caller's list
        /// unchanged. Util._postGroupList is rebuilt on a background task, after which the host's
        /// SetAllDate runs and the adapter is refreshed only when the list ends up empty. Failures
        /// are reported under the label Lst_ItemClick.
        /// </summary>
        public async void selectAllClick(List<SingleORGroupItems> _singleORGroupItems, bool isSelectAll)
        {
            try
            {
                _singleORGroupItems = _singleORGroupItems.Where(x => !x.IsHeader && x._contactsItems != null && x._contactsItems.Contacts != null).ToList();
                await Task.Run(() =>
                {
                    if (isSelectAll)
                    {
                        var postList = _singleORGroupItems.Select(x => new PostGroupList()
                        {
                            contextId = x._contactsItems.Contacts.id,
                            contextType = "contact",
                            name = x._contactsItems.Contacts.name,
                            isAdmin = false,
                        }).ToList();
                        Util._postGroupList.AddRange(postList);
                        // Dedupes by contextId and keeps the first entry, so existing entries win
                        // over the new ones; for example, an existing 7 plus new 7 and 9 leaves
                        // the old 7 and the new 9.
                        Util._postGroupList = Util._postGroupList.GroupBy(x => x.contextId).Select(x => x.First()).ToList();
                    }
                    else
                    {
                        var Ids = _singleORGroupItems.Select(x => x._contactsItems.Contacts.id);
                        // Deselect removes this list's contacts but keeps any entry flagged
                        // CanNotUpdate.
                        Util._postGroupList = Util._postGroupList.Where(x => x.CanNotUpdate || !Ids.Contains(x.contextId)).ToList();
                    }
                });
                (Activity as RecipientPickerActivity).SetAllDate();
                if (Util._postGroupList.Count == 0 && Util.IsActivityNotFinished(Activity))
                {
                    RunOnUiThread(() =>
                    {
                        _singleORGroupAdapters.NotifyDataSetChanged();
                    });
                }
            }
            catch (Exception ex)
            {
                ex.MintException(this.Class.SimpleName, "Lst_ItemClick");
            }
        }

        /// <summary>
        /// Re-subscribes and refreshes only when a view exists, the fragment is visible, the
        /// activity is not finishing, and this is not the first resume. In every other case the
        /// first-resume flag is just cleared.
        /// </summary>
        public override void OnResume()
        {
            try
            {
                base.OnResume();
                if (View != null && !isFirstResumeTime && this.UserVisibleHint && !Activity.IsFinishing)
                {
                    CallOnResume();
                    _singleORGroupAdapters.NotifyDataSetChanged();
                }
                else
                {
                    isFirstResumeTime = false;
                }
            }
            catch (Exception ex)
            {
                ex.MintException(this.Class.SimpleName, "OnResume22");
            }
        }
        /// <summary>
        /// Unsubscribes only while visible, which matches CallOnResume being reached only for a
        /// visible fragment.
        /// </summary>
        public override void OnPause()
        {
            try
            {
                base.OnPause();
                if (View != null && this.UserVisibleHint)
                {
                    CallOnPause();
                }
            }
            catch (Exception ex)
            {
                ex.MintException(this.Class.SimpleName, "OnPause11");
            }
        }
        /// <summary>
        /// Each call adds one more ItemClick and LoadMore subscription with +=, so each call needs
        /// a matching CallOnPause for a tap to be handled once. It then rebuilds the selection
        /// flags of the contact rows from Util._postGroupList on the UI thread.
        /// </summary>
        void CallOnResume()
        {
            try
            {
                if (Util.IsActivityNotFinished(Activity))
                {
                    if (scroller != null)
                    {
                        scroller.LoadMore += Scroller_LoadMore;
                    }
                    (Activity as RecipientPickerActivity).strTabType = Resources.GetString(Resource.String.strSuggested);
                    SuggestedLst.ItemClick += SuggestedLst_ItemClick;
                    if (_singleORGroupAdapters != null)
                    {
                        Activity.RunOnUiThread(() =>
                        {
                            try
                            {
                                // Clears every contact row first, then marks the rows whose id is
                                // in the shared list; for example, rows for 4 and 9 with a list
                                // holding 9 leave 4 unselected and 9 selected.
                                _singleORGroupAdapters.MatchItems.ToList().Where(x => x._contactsItems != null && x._contactsItems.Contacts != null).ToList().ForEach(x => x.isSelected = false);
                                for (int i = 0; i < Util._postGroupList.Count; i++)
                                {
                                    _singleORGroupAdapters.MatchItems.ToList().Where(x => x._contactsItems != null && x._contactsItems.Contacts != null && x._contactsItems.Contacts.id == Util._postGroupList[i].contextId).ToList().ForEach(x => x.isSelected = true);
                                }
                                _singleORGroupAdapters.NotifyDataSetChanged();
                            }
                            catch (Exception ex)
                            {
                                ex.MintException(this.Class.SimpleName, "CallOnResume NotifyDataSetChanged");
                            }
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                ex.MintException(this.Class.SimpleName, "CallOnResume");
            }
        }

        /// <summary>
        /// Pages only in a group context. It uses the id of the last contact in AllItems as the
        /// skip marker for GetContactsAsync and passes the lowercased strSuggest resource string.
        /// The result is not used in this method.
        /// </summary>
        private async void Scroller_LoadMore(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty((Activity as RecipientPickerActivity).GroupID))
                {
                    var contactList = _singleORGroupAdapters.AllItems.ToList().Where(x => x._contactsItems != null && x._contactsItems.Contacts != null).ToList();
                    if (contactList != null && contactList.Count > 0 && contactList.Last()._contactsItems.Contacts != null)
                    {
                        var contactSkip = contactList.Count > 0 ? contactList.Last()._contactsItems.Contacts.id : string.Empty;
                        await APIClient.Instance.GetContactsAsync(Resources.GetString(Resource.String.strSuggest).ToLower(), Solderel.Core.Comman.Profile.ProfileId, Util.IsDemo, contactSkip, true);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.MintException(this.Class.SimpleName, "Scroller_LoadMore");
            }
        }

        /// <summary>
        /// Removing handlers that are not subscribed has no effect, so this can follow any number
        /// of hide or pause events.
        /// </summary>
        void CallOnPause()
        {
            try
            {
                SuggestedLst.ItemClick -= SuggestedLst_ItemClick;
                if (scroller != null)
                {
                    scroller.LoadMore -= Scroller_LoadMore;
                }
            }
            catch (Exception ex)
            {
                ex.MintException(this.Class.SimpleName, "CallOnPause");
            }
        }

        /// <summary>
        /// The UpdateGroupFilters subscription taken in FetchData is dropped here; without this,
        /// the static APIClient.Instance would keep calling into this fragment after its view is
        /// gone.
        /// </summary>
        public override void OnDestroyView()
        {
            try
            {
                APIClient.Instance.UpdateGroupFilters -= Instance_UpdateGroupFilters;
                base.OnDestroyView();
            }
            catch (Exception ex)
            {
                ex.MintException(this.Class.SimpleName, "OnDestroyView");
            }
        }

        /// <summary>
        /// The setter acts only when a view exists. Becoming visible loads data the first time for
        /// this view and then subscribes through CallOnResume, while becoming hidden unsubscribes
        /// through CallOnPause.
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
                    if (this.UserVisibleHint && this.View != null)
                    {
                        if (this.View != null && isFirst)
                        {
                            isViewShown = true;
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
                            if (this.View != null)
                            {
                                CallOnPause();
                            }
                        }
                        catch (Exception ex)
                        {
                            ex.MintException(this.Class.SimpleName, "UserVisibleHint ->OnPause");
                        }
                    }
                }
                catch (Exception ex)
                {
                    ex.MintException(this.Class.SimpleName, "UserVisibleHint");
                }
            }
        }
    }
}
