/*
 * Builds three row lists from the stored groups and contacts and shows them on three tabs through
 * BrowseGroupActivityAdapter. The selection state lives in the shared Util._postGroupList.
 * BuildLists rebuilds every list and marks the picks through SetAllFragmentData, and SetAllDate
 * writes the summary line. When APIClient reports changed contacts or groups,
 * Instance_UpdateContacts reruns BuildLists and pushes the new lists into whichever tab fragments
 * exist. Done only sets Result.Ok, so the caller reads the picks from Util._postGroupList rather
 * than from a result intent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Picks the recipients of a post, an event or a message on three tabs (Suggested, Parents,
    /// Students). The picks are kept in Util._postGroupList, which every tab reads and changes;
    /// Done goes back with them.
    /// </summary>
    [Activity(Label = "RecipientPickerActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class RecipientPickerActivity : BaseSolderelFragmentActivity
    {
        /// <summary>
        /// Rows for the Suggested tab. The three row lists are public so the tab fragments can read
        /// them, and BuildLists replaces them with new list objects each time.
        /// </summary>
        public List<SingleORGroupItems> _singleORGroupItems = new List<SingleORGroupItems>();
        public List<SingleORGroupItems> _singleORGroupItemsparent = new List<SingleORGroupItems>();
        public List<SingleORGroupItems> _singleORGroupItemsstudent = new List<SingleORGroupItems>();
        public string strTabType;
        public string GroupID;
        public string postType;
        public bool IsNewSection;
        public bool IsFromInvite;
        public bool IsFromShareWith;
        public bool isFromDocument;

        TextView txtSelectedRecipients;
        TextView btnDone;
        LinearLayout llback;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.RecipientPickerLayout);
                GroupID = Intent.GetStringExtra("GroupId") ?? string.Empty;
                postType = Intent.GetStringExtra("PostType") ?? string.Empty;
                IsNewSection = Intent.GetBooleanExtra("IsNewSection", false);
                IsFromInvite = Intent.GetBooleanExtra("IsFromInvite", false);
                IsFromShareWith = Intent.GetBooleanExtra("IsFromShareWith", false);
                isFromDocument = Intent.GetBooleanExtra("isFromDocument", false);
                txtSelectedRecipients = FindViewById<TextView>(Resource.Id.txtSelectedRecipients);
                btnDone = FindViewById<TextView>(Resource.Id.txt_done);
                llback = FindViewById<LinearLayout>(Resource.Id.llback);
                // The lists are built and marked before the pager adapter is set, so they are
                // ready when the tabs are created.
                BuildLists();
                var titles = new List<string>
                {
                    Resources.GetString(Resource.String.txt_suggested),
                    Resources.GetString(Resource.String.txt_browseparents),
                    Resources.GetString(Resource.String.txt_browsestudents)
                };
                var pager = FindViewById<ViewPager>(Resource.Id.recipientPager);
                pager.Adapter = new BrowseGroupActivityAdapter(titles, SupportFragmentManager, this);
                FindViewById<TabLayout>(Resource.Id.recipientTabs).SetupWithViewPager(pager);
                // The summary is shown once at start, from whatever Util._postGroupList already
                // holds.
                SetAllDate();

                // Each handler is removed before it is added, so it is never subscribed twice on
                // the shared APIClient instance. The one handler serves all three events.
                APIClient.Instance.UpdateContactData -= Instance_UpdateContacts;
                APIClient.Instance.UpdateContactData += Instance_UpdateContacts;
                APIClient.Instance.UpdateLoadMoreContactData -= Instance_UpdateContacts;
                APIClient.Instance.UpdateLoadMoreContactData += Instance_UpdateContacts;
                APIClient.Instance.GroupsUpdated -= Instance_UpdateContacts;
                APIClient.Instance.GroupsUpdated += Instance_UpdateContacts;
                // When no stored group has a GroupId, a group fetch is started and not awaited, so
                // the screen opens with what is already stored.
                if (!SQLClient.Instance.GetAllGroups(Util.IsDemo).Any(x => !string.IsNullOrEmpty(x.GroupId)))
                {
                    _ = APIClient.Instance.GetGroupsAsync(Comman.Profile.ProfileId, Util.IsDemo);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        /// <summary>
        /// The tabs' rows from the stored groups and contacts: every group and contact on the
        /// Suggested tab, the groups and parent contacts on the Parents tab, the classes and
        /// student contacts on the Students tab.
        /// </summary>
        void BuildLists()
        {
            // Groups without a GroupId are dropped, and duplicates with the same GroupId collapse
            // to the first one.
            var groups = SQLClient.Instance.GetAllGroups(Util.IsDemo).Where(x => !string.IsNullOrEmpty(x.GroupId)).GroupBy(x => x.GroupId).Select(x => x.First()).ToList();
            var contacts = SQLClient.Instance.GetAllContactsAsDict(Util.IsDemo).Values.ToList();
            string groupsHeader = Resources.GetString(Resource.String.recipient_header_groups);
            string contactsHeader = Resources.GetString(Resource.String.recipient_header_contacts);

            _singleORGroupItems = Rows(groupsHeader, groups, contactsHeader, contacts);
            // The Parents tab gets all groups but only contacts whose type is Parent, ignoring
            // case; the Students tab gets only groups of type class and contacts of type Student,
            // also ignoring case.
            _singleORGroupItemsparent = Rows(groupsHeader, groups, contactsHeader, contacts.Where(x => "Parent".Equals(x.type, StringComparison.OrdinalIgnoreCase)).ToList());
            _singleORGroupItemsstudent = Rows(groupsHeader, groups.Where(x => "class".Equals(x.Type, StringComparison.OrdinalIgnoreCase)).ToList(), contactsHeader, contacts.Where(x => "Student".Equals(x.type, StringComparison.OrdinalIgnoreCase)).ToList());
            // The picks are applied after every rebuild, because the freshly made rows carry no
            // selection.
            SetAllFragmentData();
        }

        /// <summary>
        /// Each section gets a header row only when it has entries. For example, two groups and no
        /// contacts give three rows: the groups header and two group rows. With both inputs empty
        /// the result is an empty list.
        /// </summary>
        static List<SingleORGroupItems> Rows(string groupsHeader, List<Groups> groups, string contactsHeader, List<AllContacts> contacts)
        {
            var rows = new List<SingleORGroupItems>();
            if (groups.Count > 0)
            {
                rows.Add(new SingleORGroupItems { IsHeader = true, DisplayName = groupsHeader });
                rows.AddRange(groups.Select(x => new SingleORGroupItems { _groupsItem = x, GroupedId = x.GroupId, DisplayName = x.DisplayName }));
            }
            if (contacts.Count > 0)
            {
                rows.Add(new SingleORGroupItems { IsHeader = true, DisplayName = contactsHeader });
                // Contact rows use the contact id as GroupedId, so group rows and contact rows
                // share one id field.
                rows.AddRange(contacts.Select(x => new SingleORGroupItems { _contactsItems = new ContactsItems { Contacts = x }, GroupedId = x.id, DisplayName = x.name }));
            }
            return rows;
        }

        /// <summary>
        /// Marks every tab's rows with the picks in Util._postGroupList.
        /// </summary>
        public void SetAllFragmentData()
        {
            try
            {
                foreach (var row in _singleORGroupItems.Concat(_singleORGroupItemsparent).Concat(_singleORGroupItemsstudent).Where(x => !x.IsHeader))
                {
                    // A row's id is its group id, else its contact id; a row with neither gets
                    // null.
                    var id = row._groupsItem != null ? row._groupsItem.GroupId : row._contactsItems?.Contacts?.id;
                    // A row is selected when any pick's contextId equals this id exactly.
                    row.isSelected = Util._postGroupList.Any(x => x.contextId == id);
                    if (row._groupsItem != null)
                    {
                        // The stored Groups object is marked as well. The same object sits in
                        // every tab's list, so its flag is shared across the tabs.
                        row._groupsItem.IsSelected = row.isSelected;
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "SetAllFragmentData", ex);
            }
        }

        /// <summary>
        /// Shows how many recipients are picked, and who.
        /// </summary>
        public void SetAllDate()
        {
            // Posted to the UI thread, so this may be called from any thread after the picks
            // change.
            RunOnUiThread(() =>
            {
                try
                {
                    var count = Util._postGroupList.Count;
                    // With no picks this shows the none-selected text. Otherwise it shows a
                    // counted label followed by the picked names joined with commas; two picks
                    // named A and B end in ": A, B".
                    txtSelectedRecipients.Text = count == 0 ? Resources.GetString(Resource.String.recipient_none_selected)
                        : string.Format("{0}: {1}", Util.GetCountString(count, Resources.GetString(Resource.String.recipient_picker_selected)), string.Join(", ", Util._postGroupList.Select(x => x.name)));
                }
                catch (Exception ex)
                {
                    Comman.MintException(Class.SimpleName, "SetAllDate", ex);
                }
            });
        }

        void Instance_UpdateContacts()
        {
            RunOnUiThread(() =>
            {
                try
                {
                    // Rebuilding replaces the list objects, so each fragment's adapter is handed
                    // the new list through UpdateData.
                    BuildLists();
                    foreach (var fragment in SupportFragmentManager.Fragments)
                    {
                        // Fragments whose adapter is still null are skipped.
                        if (fragment is SuggestedFragment suggested && suggested._singleORGroupAdapters != null)
                        {
                            suggested._singleORGroupAdapters.UpdateData(_singleORGroupItems);
                            suggested.noItemFooterView.Visibility = _singleORGroupItems.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
                        }
                        else if (fragment is BrowseParentsFragment parents && parents._singleORGroupAdapters != null)
                        {
                            parents._singleORGroupAdapters.UpdateData(_singleORGroupItemsparent);
                            parents.noItemFooterView.Visibility = _singleORGroupItemsparent.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
                        }
                        else if (fragment is BrowseStudentsFragment students && students._singleORGroupAdapters != null)
                        {
                            students._singleORGroupAdapters.UpdateData(_singleORGroupItemsstudent);
                            students.noItemFooterView.Visibility = _singleORGroupItemsstudent.Count == 0 ? ViewStates.Visible : ViewStates.Gone;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Comman.MintException(Class.SimpleName, "Instance_UpdateContacts", ex);
                }
            });
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The button handlers are added in OnResume and removed in OnPause, so each one is
            // attached once per visible period and never doubled.
            btnDone.Click += BtnDone_Click;
            llback.Click += Llback_Click;
        }

        protected override void OnPause()
        {
            base.OnPause();
            btnDone.Click -= BtnDone_Click;
            llback.Click -= Llback_Click;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The APIClient handlers are removed so that updates stop reaching a destroyed
            // activity.
            APIClient.Instance.UpdateContactData -= Instance_UpdateContacts;
            APIClient.Instance.UpdateLoadMoreContactData -= Instance_UpdateContacts;
            APIClient.Instance.GroupsUpdated -= Instance_UpdateContacts;
        }

        void BtnDone_Click(object sender, EventArgs e)
        {
            try
            {
                // No data intent is sent; the picks travel in Util._postGroupList.
                SetResult(Result.Ok);
                Finish();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "BtnDone_Click", ex);
            }
        }

        void Llback_Click(object sender, EventArgs e)
        {
            try
            {
                // Back goes through OnBackPressed, so no Result.Ok is set here.
                OnBackPressed();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "Llback_Click", ex);
            }
        }
    }
}
