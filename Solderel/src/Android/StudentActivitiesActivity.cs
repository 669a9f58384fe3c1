using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// A student's (or the room's) award categories; the pages' adapter reads the awards given
    /// here and switches the undo button, which takes the last one back.
    /// </summary>
    [Activity(Label = "Activities", ScreenOrientation = ScreenOrientation.Portrait)]
    public class StudentActivitiesActivity : BaseSolderelFragmentActivity
    {
        public bool FromBehaviorSetting;
        public List<SkillAwards> tempSkillAwardsList = new List<SkillAwards>();
        bool undoEnabled;
        string GroupId;
        Button btnUndo;
        StudentActivitiesFragmentAdapter adapter;
        ViewPager pager;
        TabLayout tabs;

        /// <summary>
        /// The award categories of the class ("GroupId") as tabs, for the student ("StudentName");
        /// the stored categories first, then the server's.
        /// </summary>
        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                SetContentView(Resource.Layout.StudentActivitiesLayout);
                GroupId = Intent.GetStringExtra("GroupId");
                FromBehaviorSetting = Intent.GetBooleanExtra("FromBehaviorSetting", false);
                FindViewById<TextView>(Resource.Id.txtStudentName).Text = Intent.GetStringExtra("StudentName") ?? string.Empty;
                btnUndo = FindViewById<Button>(Resource.Id.btnUndo);
                btnUndo.Click += BtnUndo_Click;
                btnundoenabledisable(FromBehaviorSetting);
                adapter = new StudentActivitiesFragmentAdapter(SupportFragmentManager, this);
                pager = FindViewById<ViewPager>(Resource.Id.activitiesPager);
                pager.Adapter = adapter;
                tabs = FindViewById<TabLayout>(Resource.Id.activitiesTabs);
                ShowCategories();
                APIClient.Instance.UpdateSkillDataList += ShowCategories;
                if (Comman.IsNetworkAvailable && !string.IsNullOrEmpty(GroupId))
                {
                    await APIClient.Instance.GetSkills(GroupId, Util.IsDemo);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        protected override void OnDestroy()
        {
            APIClient.Instance.UpdateSkillDataList -= ShowCategories;
            base.OnDestroy();
        }

        /// <summary>
        /// The tabs are laid out again once the adapter has taken the new categories.
        /// </summary>
        void ShowCategories()
        {
            adapter.UpdateData(SQLClient.Instance.GetSkillsByGroupId(GroupId).Select(x => x.Name).ToList());
            RunOnUiThread(() => tabs.SetupWithViewPager(pager));
        }

        /// <summary>
        /// The last pending award is taken back on the server, then from the pending list.
        /// </summary>
        async void BtnUndo_Click(object sender, EventArgs e)
        {
            try
            {
                if (tempSkillAwardsList.Count > 0)
                {
                    var message = await APIClient.Instance.UndoAward(GroupId, Util.IsDemo);
                    if (string.IsNullOrEmpty(message))
                    {
                        Util.CustomToastShort(this, Resources.GetString(Resource.String.commonerrormsg));
                        return;
                    }
                    tempSkillAwardsList.RemoveAt(tempSkillAwardsList.Count - 1);
                    Util.CustomToastShort(this, message);
                }
                btnundoenabledisable(tempSkillAwardsList.Count > 0 || FromBehaviorSetting);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "BtnUndo_Click", ex);
            }
        }

        public void btnundoenabledisable(bool enable)
        {
            undoEnabled = enable;
            if (btnUndo != null)
            {
                btnUndo.Enabled = enable;
            }
        }
    }
}
