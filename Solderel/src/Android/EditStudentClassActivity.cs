/*
 * Shows a class's students in a three-column grid. OnCreate loads the group from the local
 * database, and SetData places the stored students between fixed entries for the header, summary,
 * whole class, add and footer. A fetch through APIClient runs in the background, and the
 * UpdateAllClassStudent event rebuilds the grid whenever it fires. Tapping the add entry opens
 * AddStudentsActivity for the same group.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// A class's students as the behaviour grid (extra "GroupId"): the header, the class summary,
    /// the whole-class tile, a tile a student with points and flags, the add-students tile and the
    /// footer. groupsLst is the class whose point rules the grid follows.
    /// </summary>
    [Activity(Label = "EditStudentClassActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class EditStudentClassActivity : BaseSolderelActivity
    {
        public Groups groupsLst;
        string GroupId;
        StudentsGroupGridAdapter adapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.EditStudentClassLayout);
                // A missing extra becomes an empty id rather than null, and both lookups below
                // then receive that id.
                GroupId = Intent.GetStringExtra("GroupId") ?? string.Empty;
                groupsLst = SQLClient.Instance.GetGroupById(GroupId);
                FindViewById<TextView>(Resource.Id.txtEditStudentClassTitle).Text = groupsLst?.DisplayName ?? string.Empty;
                var grid = FindViewById<RecyclerView>(Resource.Id.studentsGrid);
                grid.SetLayoutManager(new GridLayoutManager(this, 3));
                adapter = new StudentsGroupGridAdapter(this);
                adapter.ItemClick += Adapter_ItemClick;
                grid.SetAdapter(adapter);
                SetData();
                // Removing the handler first keeps this instance subscribed only once. OnDestroy
                // removes it again, because APIClient.Instance outlives the activity.
                APIClient.Instance.UpdateAllClassStudent -= SetData;
                APIClient.Instance.UpdateAllClassStudent += SetData;
                // The task is not awaited, so OnCreate returns with the stored students already
                // shown, and any later UpdateAllClassStudent rebuilds the list.
                _ = APIClient.Instance.GetAllClassStudentAsync(GroupId, Util.IsDemo);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        void SetData()
        {
            try
            {
                // The fixed entries are told apart by ClassStudentId. Two stored students give
                // seven entries: Header, SummaryView, AllClass, the two students, AddNew and
                // Footer.
                var items = new List<ClassStudent>
                {
                    new ClassStudent { ClassStudentId = "Header" },
                    new ClassStudent { ClassStudentId = "SummaryView" },
                    new ClassStudent { ClassStudentId = "AllClass", DisplayName = Resources.GetString(Resource.String.behavior_all_class) },
                };
                items.AddRange(SQLClient.Instance.GetClassStudent(GroupId));
                items.Add(new ClassStudent { ClassStudentId = "AddNew", DisplayName = "Add" });
                items.Add(new ClassStudent { ClassStudentId = "Footer" });
                adapter.UpdateData(items);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "SetData", ex);
            }
        }

        void Adapter_ItemClick(object sender, int position)
        {
            try
            {
                // Only the add entry reacts here; taps on any other tile are ignored by this
                // handler.
                if (adapter._items[position].ClassStudentId == "AddNew")
                {
                    var intent = new Intent(this, typeof(AddStudentsActivity));
                    intent.PutExtra("Title", groupsLst?.DisplayName);
                    intent.PutExtra("GroupId", GroupId);
                    StartActivity(intent);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "Adapter_ItemClick", ex);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            APIClient.Instance.UpdateAllClassStudent -= SetData;
        }
    }
}
