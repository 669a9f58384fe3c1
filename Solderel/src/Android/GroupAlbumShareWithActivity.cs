using Android.App;
using Android.Content.PM;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using Solderel.Core;
using Java.Util.Concurrent;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Provider;
using System.Timers;
using Java.Nio.FileNio;
using Android.Runtime;
using Android.Text.Format;
using Android.Text.Method;
using Android.Views.InputMethods;
using Solderel.Android.Bitmap_Library;
using Solderel.Android.Library;
#if !__MOBILE__
using System.Web.UI;
#endif

namespace Solderel.Android
{
    [Activity(Label = "Group Album Share With Screen", ScreenOrientation = ScreenOrientation.Portrait)]

    public class GroupAlbumShareWithActivity : BaseSolderelActivity
    {

        #region Variable
        private TextView txtHeading, txtDone;
        private ListView GroupListView;
        private LinearLayout llAddNewView;
        LinearLayout llback;
        private LinearLayout[] recipientRows = new LinearLayout[999];
        public List<PostGroupList> _LocalPostGroupList = new List<PostGroupList>();
        List<GroupAlbumShareWithItems> _groupAlbumShareWithItemLst;
        public GroupAlbumShareWithAdapter groupAlbumShareWithAdapter;
        string GroupId = null;
        public string[] SharedWithGroupsList;
        string header = string.Empty;
        int layoutWidth;
        #endregion


        #region OnCreate

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                base.RequestWindowFeature(WindowFeatures.CustomTitle);
                SetContentView(Resource.Layout.GroupAlbumShareWithLayout);
                _groupAlbumShareWithItemLst = new List<GroupAlbumShareWithItems>();
                llback = FindViewById<LinearLayout>(Resource.Id.llback);
                txtHeading = FindViewById<TextView>(Resource.Id.txtHeading);
                txtDone = FindViewById<TextView>(Resource.Id.txtDone);
                llAddNewView = FindViewById<LinearLayout>(Resource.Id.llAddNewView);
                GroupListView = FindViewById<ListView>(Resource.Id.GroupListView);
                GroupId = Intent.GetStringExtra("GroupId");
                txtHeading.Text = Resources.GetString(Resource.String.str_HeadingSelectary);
                SetData();
                groupAlbumShareWithAdapter = new GroupAlbumShareWithAdapter(this, _groupAlbumShareWithItemLst, header);
                GroupListView.Adapter = groupAlbumShareWithAdapter;
            }
            catch (Exception ex)
            {
                Comman.MintException("GroupAlbumShareWithActivity", "OnCreate", ex);
            }
        }
        #endregion
        #region TxtDone Click
        private void TxtDone_Click(object sender, EventArgs e)
        {
            try
            {
                Finish();
                OverridePendingTransition(Resource.Animation.pull_out_from_right, Resource.Animation.pull_out_to_left);
            }
            catch (Exception ex)
            {
                Comman.MintException("GroupAlbumShareWithActivity", "OnCreate->txtDone.Click", ex);
            }
        }
        #endregion
        #region backarrow Click
        private void Backarrow_Click(object sender, EventArgs e)
        {
            try
            {
                OnBackPressed();
            }
            catch (Exception ex)
            {
                Comman.MintException("GroupAlbumShareWithActivity", "OnCreate->backarrow.Click ", ex);
            }
        }
        #endregion
        #region GroupListViewHandleItemClick
        private void GroupListViewHandleItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                List<PostGroupList> getGroups = Util._postGroupList.Where(x => x.contextId == _groupAlbumShareWithItemLst[e.Position].GroupId).ToList();
                if (getGroups.Count != 0)
                {
                    Util._postGroupList.Remove(getGroups[0]);
                }
                else
                {
                    Util._postGroupList.Add(new PostGroupList { contextId = _groupAlbumShareWithItemLst[e.Position].GroupId, contextType = _groupAlbumShareWithItemLst[e.Position].GroupType, name = _groupAlbumShareWithItemLst[e.Position].GroupTitle, isAdmin = false });
                }
                if (!this.IsFinishing)
                {
                    if (ShowAlbumDialog.txtShareWithDetails != null)
                    {
                        if (Util._postGroupList.Count == 0)
                        {
                            ShowAlbumDialog.txtShareWithDetails.Hint = "Pick Class/Group";
                            ShowAlbumDialog.txtShareWithDetails.Text = string.Empty;
                        }
                        else if (Util._postGroupList.Count == 1)
                        {
                            ShowAlbumDialog.txtShareWithDetails.Text = Util._postGroupList[0].name;
                        }
                        else
                        {
                            ShowAlbumDialog.txtShareWithDetails.Text = $"{Util._postGroupList.Count} groups";
                        }
                    }
                }
                updateRecipientList();
                groupAlbumShareWithAdapter.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Comman.MintException("GroupAlbumShareWithActivity", "GroupListViewHandleItemClick", ex);
            }
        }
        #endregion
        #region  AdvanceSearch refress ll
        public void updateRecipientList()
        {
            try
            {
                Util.SetRecipientList(this, llAddNewView, recipientRows, layoutWidth, false);
            }
            catch (Exception ex)
            {
                Comman.MintException("GroupAlbumShareWithActivity", "updateRecipientList", ex);
            }
        }
        #endregion

        #region OnResume
        protected override void OnResume()
        {
            base.OnResume();
            try
            {
                llback.Click += Backarrow_Click;
                GroupListView.ItemClick += GroupListViewHandleItemClick;
                txtDone.Click += TxtDone_Click;
            }
            catch (Exception ex)
            {
                Comman.MintException("GroupAlbumShareWithActivity", "OnResume", ex);
            }
        }
        #endregion  

        #region Back Pressed
        public override void OnBackPressed()
        {
            try
            {
                Util._postGroupList.Clear();
                Util._postGroupList = _LocalPostGroupList;
                Finish();
                OverridePendingTransition(Resource.Animation.pull_out_from_right, Resource.Animation.pull_out_to_left);
            }
            catch (Exception ex)
            {
                Comman.MintException("GroupAlbumShareWithActivity", "OnBackPressed", ex);
            }
        }
        #endregion
        public override void OnWindowFocusChanged(bool hasFocus)
        {
            base.OnWindowFocusChanged(hasFocus);
            try
            {
                if (hasFocus)
                {
                    layoutWidth = llAddNewView.Width;
                    Util.SetRecipientList(this, llAddNewView, recipientRows, layoutWidth,false);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("GroupAlbumShareWithActivity", "OnWindowFocusChanged", ex);
            }
        }

        #region SetData
        public void SetData()
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(GroupId))
                {
                    Groups group = SQLClient.Instance.GetGroupById(GroupId);
                    List<Groups> subGroups = SQLClient.Instance.GetGroupByParentId(GroupId);
                    if (group != null)
                    {
                        if (Validations.GroupIsDistrict(group.Collectiontype) && group.IsTeacher && group.GroupPoliciesTeachersCanPostToCommunity.Equals("no"))
                        {
                            subGroups = subGroups.Where(x => !x.GroupPoliciesTeachersCanPostToCommunity.Equals("no")).ToList();
                        }
                        if (Validations.GroupIsClass(group.Type))
                        {
                            subGroups = subGroups.Where(x => x.Type != "group").ToList();
                        }
                    }
                    for (int i = 0; i < subGroups.Count; i++)
                    {
                        _groupAlbumShareWithItemLst.Add(new GroupAlbumShareWithItems { isSection = false, GroupId = subGroups[i].GroupId, GroupTitle = subGroups[i].DisplayName, GroupIcon = subGroups[i].Mascot, GroupCount = subGroups[i].MemberCount, HasInvitableSubgroups = subGroups[i].HasInvitableSubgroups, GroupType = subGroups[i].Type, SubGroupCount= subGroups[i].SubGroupCount  });
                    }
                    if (group  != null)
                    {
                        if (Validations.GroupIsDistrict(group.Collectiontype) == false)
                        {
                            if (group.IsTeacher == false && group.GroupPoliciesTeachersCanPostToCommunity.Equals("no") == false)
                            {
                                _groupAlbumShareWithItemLst.Add(new GroupAlbumShareWithItems { isSection = false, GroupId = group.GroupId, GroupTitle = group.DisplayName, GroupIcon = group.Mascot, GroupCount = group.MemberCount, HasInvitableSubgroups = group.HasInvitableSubgroups, GroupType = group.Type, SubGroupCount = group.SubGroupCount });
                            }
                        }
                        if (!string.IsNullOrWhiteSpace(group.ParentIds))
                        {
                            List<Groups> siblingGroups = SQLClient.Instance.GetGroupByParentId(group.ParentIds);
                            for (int i = 0; i < siblingGroups.Count; i++)
                            {
                                _groupAlbumShareWithItemLst.Add(new GroupAlbumShareWithItems { isSection = false, GroupId = siblingGroups[i].GroupId, GroupTitle = siblingGroups[i].DisplayName, GroupIcon = siblingGroups[i].Mascot, GroupCount = siblingGroups[i].MemberCount, HasInvitableSubgroups = siblingGroups[i].HasInvitableSubgroups, GroupType = siblingGroups[i].Type , SubGroupCount=siblingGroups[i].SubGroupCount });
                            }
                            Groups parentGroup = SQLClient.Instance.GetGroupById(group.ParentIds);
                            if (parentGroup != null && parentGroup.Verified)
                            {
                                _groupAlbumShareWithItemLst.Add(new GroupAlbumShareWithItems { isSection = false, GroupId = parentGroup.GroupId, GroupTitle = parentGroup.DisplayName, GroupIcon = parentGroup.Mascot, GroupCount = parentGroup.MemberCount, HasInvitableSubgroups = parentGroup.HasInvitableSubgroups, GroupType = parentGroup.Type , SubGroupCount = parentGroup.SubGroupCount });
                            }
                            header = $"{siblingGroups.Count} groups";
                            _groupAlbumShareWithItemLst.Insert(0, new GroupAlbumShareWithItems { isSection = true });
                        }
                    }
                }
                else
                {
                    List<Groups> getAllGroups = SQLClient.Instance.GetAllGroups(false).Where(x => x.Verified).ToList();
                    getAllGroups = getAllGroups.Where(x => x.GroupPoliciesAlbumCreation && x.GroupPoliciesTeachersCanPostToCommunity.Equals("no") == false && x.Collectiontype.Equals("comm") == false).ToList();
                    for (int i = 0; i < getAllGroups.Count; i++)
                    {
                        _groupAlbumShareWithItemLst.Add(new GroupAlbumShareWithItems { isSection = false, GroupId = getAllGroups[i].GroupId, GroupTitle = getAllGroups[i].DisplayName, GroupIcon = getAllGroups[i].Mascot, GroupCount = getAllGroups[i].MemberCount, HasInvitableSubgroups = getAllGroups[i].HasInvitableSubgroups, GroupType = getAllGroups[i].Type , SubGroupCount = getAllGroups[i].SubGroupCount });
                    }
                    header = $"{_groupAlbumShareWithItemLst.Count} groups";
                    _groupAlbumShareWithItemLst.Insert(0, new GroupAlbumShareWithItems { isSection = true });
                }
                _groupAlbumShareWithItemLst = _groupAlbumShareWithItemLst.GroupBy(x => x.GroupId).Select(x => x.First()).ToList();
                var sharedWithGroupsList = Intent.GetStringExtra("SharedWithGroupsList") ?? string.Empty;
                if (!string.IsNullOrWhiteSpace(sharedWithGroupsList))
                {
                    SharedWithGroupsList = sharedWithGroupsList.Split(',');
                    for (int i = 0; i < SharedWithGroupsList.Count(); ++i)
                    {
                        var getGroups = _groupAlbumShareWithItemLst.Where(x => x.GroupId == SharedWithGroupsList[i]).ToList();
                        if (getGroups != null && getGroups.Count != 0 )
                        {
                            Util._postGroupList.Add(new PostGroupList { contextId = getGroups[0].GroupId, contextType = getGroups[0].GroupType, name = getGroups[0].GroupTitle, isAdmin = false });
                        }
                    }
                    Util._postGroupList = Util._postGroupList.GroupBy(x => x.contextId).Select(x => x.First()).ToList();
                }
                _LocalPostGroupList.AddRange(Util._postGroupList);
                Util.SetRecipientList(this, llAddNewView, recipientRows,layoutWidth, false);
            }
            catch (Exception ex)
            {
                Comman.MintException("GroupAlbumShareWithActivity", "SetData", ex);
            }
        }
        #endregion
        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                llback.Click -= Backarrow_Click;
                GroupListView.ItemClick -= GroupListViewHandleItemClick;
                txtDone.Click -= TxtDone_Click;
            }
            catch (Exception ex)
            {
                Comman.MintException("GroupAlbumShareWithActivity", "OnPause", ex);
            }
        }
        protected override void OnDestroy()
        {
            try
            {
                base.OnDestroy();
                GroupId = null;
                _groupAlbumShareWithItemLst = null;
                groupAlbumShareWithAdapter = null;
            }
            catch (Exception ex)
            {
                Comman.MintException("GroupAlbumShareWithActivity", "OnDestroy", ex);
            }
        }

    }

}
