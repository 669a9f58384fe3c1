/*
 * Shows a group's class students for daily attendance, either as a 4-column grid or as a vertical
 * list, and uploads every change. OnCreateView reads the group from the hosting GroupMainActivity,
 * picks the layout from Settings.Instance.AttendanceUIState and fills _lstStudentData through
 * SetData. The APIClient UpdateAllClassStudent event also calls SetData when student data is
 * refreshed. The list shared with the adapter holds real students plus placeholder rows whose
 * ClassStudentId is "footerView" (kept last) or "AddNew" (grid mode only, just before the footer),
 * and the save leaves those out. Taps cycle one student's code and the bulk buttons set every
 * code; both paths end in SaveAttandance posting the list. Click handlers are attached by
 * CallOnResume and detached by CallOnPause, driven by OnResume, OnPause and UserVisibleHint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using Solderel.Core;
using Newtonsoft.Json.Linq;

namespace Solderel.Android
{
    /// <summary>
    /// Implements IGetItemClickInterface so that row taps from the adapter arrive in onItemClick
    /// with the tapped row position.
    /// </summary>
    public class StudentAttandanceFragment : AndroidX.Fragment.App.Fragment, IGetItemClickInterface
    {
        private string GroupId;
        /// <summary>
        /// True after view creation and after CallOnPause, false after CallOnResume; OnResume
        /// attaches the click handlers only while it is true.
        /// </summary>
        private bool isFirstTime;

        public LinearLayout lnrAllAbsent;

        public LinearLayout lnrAllPresent;
        public LinearLayout llpresentabsent;
        /// <summary>
        /// Holds real students plus the "footerView" and "AddNew" placeholder rows; onItemClick
        /// indexes it directly by the tapped row position.
        /// </summary>
        public List<ClassStudent> _lstStudentData = new List<ClassStudent>();
        private StudentAttandanceRecyclerAdapter recyclerAdapter;

        public Groups _group;

        private ProgressDialog progressDialog;
        private TextView txtAttandanceOpt;
        /// <summary>
        /// Makes onItemClick ignore further taps while a save or the AddStudents navigation is
        /// running; it is cleared when either one finishes.
        /// </summary>
        public bool _isStudentItemClicked = false;

        private AlertDialog optionsDialog;

        private RecyclerView recyclerView;
        /// <summary>
        /// Created once with 4 spans and reused each time grid mode is chosen, so the span size
        /// lookup set in OnCreateView stays attached to it.
        /// </summary>
        private GridLayoutManager mLayoutManager;
        /// <summary>
        /// Text of the single entry in the options dialog; it is set to the grid string in grid
        /// mode and to the list string in list mode.
        /// </summary>
        private string strViewAs;
        private View vwLine;

        public static AndroidX.Fragment.App.Fragment newInstance(int position)
        {
            StudentAttandanceFragment fragment = new StudentAttandanceFragment();
            global::Android.OS.Bundle bundle = new global::Android.OS.Bundle();
            // The position is stored in the arguments bundle under Util.ARG_POSITION, so it is
            // kept when the system recreates the fragment.
            bundle.PutInt(Util.ARG_POSITION, position);
            fragment.Arguments = bundle;
            return fragment;
        }

        public override global::Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, global::Android.OS.Bundle savedInstanceState)
        {
            View view = null;
            try
            {
                base.OnCreate(savedInstanceState);
                view = inflater.Inflate(Resource.Layout.AttandanceMyHomeLayout, null);
                isFirstTime = true;
                // The host must be a GroupMainActivity; otherwise the cast yields null, the member
                // access throws, the exception is logged, the rest of setup is skipped and the
                // partly built view is returned.
                GroupId = (this.Activity as GroupMainActivity).GroupId;
                _group = (this.Activity as GroupMainActivity).groupsLst;
                strViewAs = Activity.Resources.GetString(Resource.String.grdtxtviewList);
                view.FindViewById(Resource.Id.imgShowMoreOptions).Visibility = ViewStates.Gone;
                TextView txtAttandanceHeader = view.FindViewById<TextView>(Resource.Id.txtAttandanceHeader);

                var txtP = view.FindViewById<TextView>(Resource.Id.txtP);
                var txtA = view.FindViewById<TextView>(Resource.Id.txtA);
                recyclerView = view.FindViewById<RecyclerView>(Resource.Id.mainToDo);
                recyclerView.Visibility = ViewStates.Visible;
                llpresentabsent = view.FindViewById<LinearLayout>(Resource.Id.llpresentabsent);

                lnrAllAbsent = view.FindViewById<LinearLayout>(Resource.Id.lnrAllAbsent);
                lnrAllPresent = view.FindViewById<LinearLayout>(Resource.Id.lnrAllPresent);
                var imgAllAbsent = view.FindViewById<ImageView>(Resource.Id.imgAllAbsent);
                var imgAllPresent = view.FindViewById<ImageView>(Resource.Id.imgAllPresent);
                imgAllAbsent.SetImageResource(Resource.Drawable.all_absent);
                imgAllPresent.SetImageResource(Resource.Drawable.all_present);
                lnrAllAbsent.SetBackgroundResource(Resource.Drawable.all_present_back);
                lnrAllPresent.SetBackgroundResource(Resource.Drawable.all_present_back);
                vwLine = view.FindViewById<View>(Resource.Id.vwLine);
                // The bulk present/absent bar gets full width and a fixed 45 dp height, while its
                // margins are given in raw pixels rather than dp.
                LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, Util.DpToPixels(45));
                layoutParams.SetMargins(10, 10, 10, 20);
                llpresentabsent.LayoutParameters = layoutParams;

                // Day-care rooms get home-style labels and use the two-state present/absent cycle
                // in onItemClick; other groups show a tardy label and use the three-state cycle.
                if (Validations.IsDayCareRoom(_group))
                {
                    txtP.Text = Resources.GetString(Resource.String.present_home_capital);
                    txtA.Text = Resources.GetString(Resource.String.absent_home_capital);
                }
                else
                {
                    txtP.Text = Resources.GetString(Resource.String.present_tardy_capital);
                    txtA.Text = Resources.GetString(Resource.String.absent_capital);
                }

                txtAttandanceOpt = view.FindViewById<TextView>(Resource.Id.txtAttandanceOpt);
                Util.SetUnderLineInText(txtAttandanceOpt, txtAttandanceOpt.Text);

                // Built even in list mode so the span lookup can be attached now and the grid can
                // be restored later by ShowChangeViewOptionDialog without rebuilding it.
                mLayoutManager = new GridLayoutManager(Activity, 4);
                var isGrid = false;
                // Only the exact value "grid" selects the grid layout; any other stored value
                // gives the vertical list.
                if (Settings.Instance.AttendanceUIState.Equals("grid"))
                {
                    strViewAs = Activity.Resources.GetString(Resource.String.grdtxtview);
                    isGrid = true;
                    recyclerView.SetLayoutManager(mLayoutManager);
                    var py = Util.DpToPixels(5);
                    // Grid mode gets 5 dp of side padding, which the switch to list mode resets to
                    // zero.
                    recyclerView.SetPadding(py, 0, py, 0);
                    vwLine.Visibility = ViewStates.Gone;

                }
                else
                {
                    strViewAs = Activity.Resources.GetString(Resource.String.grdtxtviewList);
                    recyclerView.SetLayoutManager(new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false));
                }
                // The adapter receives the same list instance that SetData later clears and
                // refills.
                recyclerAdapter = new StudentAttandanceRecyclerAdapter(Activity, _lstStudentData, this, isGrid);
                recyclerView.SetAdapter(recyclerAdapter);
                // Under this lookup, rows of view type 1 fill all 4 grid columns.
                mLayoutManager.SetSpanSizeLookup(new AttendaceGridSpanSizeLookup(recyclerAdapter));

                
                // Removing before adding keeps a single subscription when the view is created
                // again. The handler is removed again in OnDestroyView.
                Solderel.Core.APIClient.Instance.UpdateAllClassStudent -= APIClient_Instance_UpdateAllClassStudent;
                Solderel.Core.APIClient.Instance.UpdateAllClassStudent += APIClient_Instance_UpdateAllClassStudent;

                // The dialog is only created here and is shown by onItemClick; SetData, called
                // next, dismisses it if it is showing.
                if (Activity != null && !Activity.IsFinishing)
                {
                    progressDialog = Util.GetProgressDialog(Activity, "Please Wait...");
                }
                SetData(isGrid);
            }
            catch (Exception ex)
            {
                Comman.MintException("StudentAttandanceFragment", "OnCreateView", ex);
            }
            return view;
        }

        /// <summary>
        /// Runs when APIClient raises UpdateAllClassStudent. It reloads from the local database in
        /// the current grid or list mode and passes true so the adapter is not reattached to the
        /// RecyclerView.
        /// </summary>
        private void APIClient_Instance_UpdateAllClassStudent()
        {
            try
            {
                SetData(recyclerView.GetLayoutManager() is GridLayoutManager,true);
            }
            catch (Exception ex)
            {
                Comman.MintException("StudentAttandanceFragment", "APIClient_Instance_UpdateAllClassStudent", ex);
            }
        }

        /// <summary>
        /// Rebuilds _lstStudentData from SQLClient for GroupId and pushes it to the adapter. When
        /// the query returns no students the bulk bar is hidden and the existing list contents
        /// stay; otherwise the list is replaced. A "footerView" row is then appended, and in grid
        /// mode an "AddNew" row goes just before it unless one exists. Example with 3 students in
        /// grid mode: [s1, s2, s3, footer] becomes [s1, s2, s3, AddNew, footer] by inserting at
        /// index Count - 1 = 3.
        /// </summary>
        private void SetData(bool isGrid,bool NoNeedSetAdapter = false)
        {
            try
            {
                // Any progress dialog still showing is closed before the reload.
                if (progressDialog != null && progressDialog.IsShowing)
                {
                    progressDialog.Dismiss();
                }
                List<ClassStudent> lstClassStudent = Solderel.Core.SQLClient.Instance.GetClassStudent(GroupId, false);
                if (lstClassStudent.Count == 0)
                {
                    llpresentabsent.Visibility = ViewStates.Gone;
                }
                else
                {
                    _lstStudentData.Clear();
                    _lstStudentData.AddRange(lstClassStudent);
                    llpresentabsent.Visibility = ViewStates.Visible;
                }

                _lstStudentData.Add(new ClassStudent { ClassStudentId = "footerView" });
                if (isGrid)
                {

                    // Searches a snapshot copy for an existing "AddNew" row, so a repeated call in
                    // grid mode does not add a second one.
                    if ((from arg in _lstStudentData.ToList()
                         where arg.ClassStudentId == ("AddNew")
                         select arg).FirstOrDefault() == null)
                    {
                        ClassStudent cls = new ClassStudent();
                        cls.DisplayName = "Add";
                        cls.ClassStudentId = "AddNew";
                        _lstStudentData.Insert(_lstStudentData.Count - 1, cls);
                    }

                }
                if (recyclerAdapter != null)
                {
                    // Reattaching is skipped for refreshes from the API event; UpdateData then
                    // hands the new contents and mode to the adapter.
                    if (!NoNeedSetAdapter)
                    {
                        recyclerView.SetAdapter(recyclerAdapter);
                    }
                    recyclerAdapter.UpdateData(_lstStudentData, isGrid);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("StudentAttandanceFragment", "SetData", ex);
            }
        }

        /// <summary>
        /// Sets every row's StudentAttendance to the given code, or keeps the current codes when
        /// none is given, then redraws all rows and starts SaveAttandance. The placeholder rows get
        /// the code too, but SaveAttandance drops them. The save task is not awaited, so this
        /// method returns before the upload ends, and save errors are logged inside SaveAttandance.
        /// </summary>
        private void UpdateStudentAttendance(string Attendance = null)
        {
            try
            {
                foreach (var item in _lstStudentData)
                {
                    ClassStudentAttendance classStudentAtt = new ClassStudentAttendance();
                    classStudentAtt.id = item.ClassStudentId;
                    if (!string.IsNullOrEmpty(Attendance))
                    {
                        classStudentAtt.atd = item.StudentAttendance = Attendance;
                    }
                    else
                    {
                        classStudentAtt.atd = item.StudentAttendance;
                    }
                }
                recyclerAdapter.NotifyDataSetChanged();
                SaveAttandance();
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "UpdateStudentAttendance", ex);
            }
        }

        /// <summary>
        /// Attaches the bulk-present, bulk-absent and view-options click handlers. Each call adds
        /// one more subscription, so it must alternate with CallOnPause or a tap would run its
        /// handler twice. Clearing isFirstTime stops OnResume from attaching them again.
        /// </summary>
        public void CallOnResume()
        {
            try
            {
                isFirstTime = false;
                lnrAllAbsent.Click += LnrAllAbsent_Click;
                lnrAllPresent.Click += LnrAllPresent_Click;
                txtAttandanceOpt.Click += TxtAttandanceOpt_Click;
            }
            catch (Exception ex)
            {
                Comman.MintException("StudentAttandanceFragment", "OnResume", ex);
            }
        }

        private void TxtAttandanceOpt_Click(object sender, EventArgs e)
        {
            try
            {
                ShowChangeViewOptionDialog();
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "TxtAttandanceOpt_Click", ex);
            }
        }

        public void LnrAllPresent_Click(object sender, EventArgs e)
        {
            try
            {
                // "p" marks every row present; the bulk-absent handler passes "a".
                UpdateStudentAttendance("p");
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "LnrAllPresent_Click", ex);
            }
        }

        private void LnrAllAbsent_Click(object sender, EventArgs e)
        {
            try
            {
                UpdateStudentAttendance("a");
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "LnrAllAbsent_Click", ex);
            }
        }

        /// <summary>
        /// Detaches the handlers added by CallOnResume and sets isFirstTime, so the next OnResume
        /// or visibility change attaches them again.
        /// </summary>
        public void CallOnPause()
        {
            try
            {
                isFirstTime = true;
                lnrAllAbsent.Click -= LnrAllAbsent_Click;
                lnrAllPresent.Click -= LnrAllPresent_Click;
                 txtAttandanceOpt.Click -= TxtAttandanceOpt_Click;
            }
            catch (Exception ex)
            {
                Comman.MintException("StudentAttandanceFragment", "OnPause", ex);
            }
        }

        public override bool UserVisibleHint
        {
            get { return base.UserVisibleHint; }
            // Becoming visible with a view attaches the handlers and becoming hidden with a view
            // detaches them; before the view exists nothing is touched.
            set
            {
                try
                {
                    base.UserVisibleHint = value;
                    if (UserVisibleHint && View != null)
                    {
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
                            Comman.MintException("StudentAttandanceFragment", "UserVisibleHint ->OnPause", ex);
                        }
                    }
                }
                catch (Exception ex)
                {

                    Comman.MintException("StudentAttandanceFragment", "UserVisibleHint", ex);
                }
            }
        }

        public override void OnPause()
        {
            try
            {
                base.OnPause();
                if (View != null)
                {
                    // Detaches only when this page is visible, because a hidden page either never
                    // attached its handlers or already detached them when it was hidden.
                    if (UserVisibleHint)
                        CallOnPause();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("StudentAttandanceFragment", "OnPause11", ex);
            }
        }

        public override void OnResume()
        {
            try
            {
                base.OnResume();
                // Attaches only when the view is new or was paused, and only when visible, so a
                // resume after the visibility setter already attached the handlers does not add
                // them again.
                if (isFirstTime)
                {
                    if (UserVisibleHint)
                        CallOnResume();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("StudentAttandanceFragment", "OnResume12", ex);
            }
        }

        public override void OnDestroyView()
        {
            // Unsubscribes before the view is torn down, so the shared APIClient.Instance event no
            // longer calls SetData on views that are gone.
            Solderel.Core.APIClient.Instance.UpdateAllClassStudent -= APIClient_Instance_UpdateAllClassStudent;
            base.OnDestroyView();
        }

        /// <summary>
        /// Posts the attendance for GroupId as a JSON object {"date": "yyyy-MM-dd", "students":
        /// [...]}. The array is built from ClassStudentAttendance objects holding each real
        /// student's atd code and id, with the "footerView" and "AddNew" rows left out. The date is
        /// the device's local date. Nothing is sent when GroupId is null or empty, and failures are
        /// logged rather than thrown.
        /// </summary>
        private async Task SaveAttandance()
        {

            try
            {
                if (!string.IsNullOrEmpty(GroupId))
                {
                    List<ClassStudentAttendance> lstClassStudentAtte = new List<ClassStudentAttendance>();
                    foreach (var item in _lstStudentData)
                    {
                        ClassStudentAttendance classStudentAtt = new ClassStudentAttendance();
                        classStudentAtt.atd = item.StudentAttendance;
                        classStudentAtt.id = item.ClassStudentId;
                        // Every row needs a non-null ClassStudentId here; otherwise Equals throws
                        // and the whole save ends in the logged catch.
                        if (!item.ClassStudentId.Equals("footerView") && !item.ClassStudentId.Equals("AddNew"))
                            lstClassStudentAtte.Add(classStudentAtt);
                    }
                    JObject jobj = new JObject();
                    string dt = DateTime.Now.Date.ToString("yyyy-MM-dd");
                    var attJson = Newtonsoft.Json.Linq.JToken.FromObject(lstClassStudentAtte);
                    jobj.Add("date", dt);
                    jobj.Add("students", attJson);
                    await Solderel.Core.APIClient.Instance.StudentAttendanceAsyc(GroupId, jobj, false);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("StudentAttandanceActivity", "SaveHandle_Click", ex);
            }
        }

        /// <summary>
        /// Reuses a shared change-dialog layout, hides the entries it does not need and relabels
        /// one entry with strViewAs. Tapping that entry toggles between grid and list, saves the
        /// choice in Settings and builds a new adapter over the same list.
        /// </summary>
        private void ShowChangeViewOptionDialog()
        {
            try
            {
                optionsDialog = new AlertDialog.Builder(Activity).Create();
                using (View optionsView = LayoutInflater.From(Activity).Inflate(Resource.Layout.CommanChangeLayout, null))
                {
                    optionsDialog.SetView(optionsView);
                    Button btnCancel = optionsView.FindViewById<Button>(Resource.Id.btnCancle);
                    var txtChooseFromLibrary = optionsView.FindViewById<TextView>(Resource.Id.txtChooseFromLibrary);
                    var txtRemoveProfilePic = optionsView.FindViewById<TextView>(Resource.Id.txtRemoveProfilePic);
                    var vwTop = optionsView.FindViewById<View>(Resource.Id.vwTop);
                    var txtChangepro = optionsView.FindViewById<TextView>(Resource.Id.txtChangepro);
                    txtChangepro.Text = "Options";
                    vwTop.Visibility = ViewStates.Gone;
                    txtRemoveProfilePic.Visibility = ViewStates.Gone;
                    txtChooseFromLibrary.Text = strViewAs;
                    txtChooseFromLibrary.Click += delegate(object sender, EventArgs e)
                    {
                        try
                        {
                            // Placeholder rows are adjusted before the switch because
                            // SetCustomView reads the current layout manager; called after the
                            // switch, it would add or remove "AddNew" the wrong way round.
                            SetCustomView();


                            var listStr = Activity.Resources.GetString(Resource.String.grdtxtviewList);
                            var gridStr = Activity.Resources.GetString(Resource.String.grdtxtview);

                            var isGrid = true;
                            // A grid now means switching to the list, so the stored state, layout
                            // manager, padding, divider and label all change together.
                            if (recyclerView.GetLayoutManager() is GridLayoutManager)
                            {
                                Settings.Instance.AttendanceUIState = "list";
                                recyclerView.SetLayoutManager(new LinearLayoutManager(Activity, LinearLayoutManager.Vertical, false));
                                recyclerView.SetPadding(0, 0, 0, 0);
                                isGrid = false;
                                strViewAs = listStr;
                                vwLine.Visibility = ViewStates.Visible;
                            }
                            else
                            {
                                Settings.Instance.AttendanceUIState = "grid";
                                recyclerView.SetLayoutManager(mLayoutManager);
                                var px = Util.DpToPixels(5);
                                recyclerView.SetPadding(px, 0, px, 0);
                                isGrid = true;
                                strViewAs = gridStr;
                                vwLine.Visibility = ViewStates.Gone;
                            }

                            // The grid flag is given to the adapter at construction, so a new
                            // adapter is created for the new mode.
                            recyclerAdapter = new StudentAttandanceRecyclerAdapter(Activity, _lstStudentData, this, isGrid);
                            recyclerView.SetAdapter(recyclerAdapter);
                            optionsDialog.Dismiss();
                            // Dismiss and Dispose end this dialog; the next call to
                            // ShowChangeViewOptionDialog builds a new one.
                            optionsDialog.Dispose();

                        }
                        catch (Exception ex)
                        {
                            Comman.MintException(this.Class.SimpleName, "txtRemoveProfilePic_Click", ex);
                        }
                    };
                    btnCancel.Click += (s, args) =>
                    {
                        try
                        {
                            optionsDialog.Dismiss();
                            optionsDialog.Dispose();
                        }
                        catch (Exception ex)
                        {
                            Comman.MintException(this.Class.SimpleName, "btnCancle_Click", ex);
                        }
                    };
                    optionsDialog.SetCancelable(true);
                    optionsDialog.Show();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "ShowChangeProfileDialog", ex);
            }
        }

        /// <summary>
        /// Makes sure a "footerView" row exists and sets up the "AddNew" row for the mode being
        /// switched to. While the list is showing (about to become a grid), it inserts "AddNew"
        /// just before the last row; while the grid is showing, it removes it. Example: [s1, s2,
        /// footer] in list mode becomes [s1, s2, AddNew, footer].
        /// </summary>
        private void SetCustomView()
        {
            if ((from arg in _lstStudentData.ToList()
                 where arg.ClassStudentId == ("footerView")
                 select arg).FirstOrDefault() == null)
            {
                _lstStudentData.Add(new ClassStudent { ClassStudentId = "footerView" });
            }

            var addnewclassstudent = (from arg in _lstStudentData.ToList()
                                      where arg.ClassStudentId == ("AddNew")
                                      select arg).FirstOrDefault();

            if (!(recyclerView.GetLayoutManager() is GridLayoutManager))
            {
                if (addnewclassstudent == null)
                {
                    ClassStudent cls = new ClassStudent();
                    cls.DisplayName = "Add";
                    cls.ClassStudentId = "AddNew";
                    _lstStudentData.Insert(_lstStudentData.Count - 1, cls);
                }
            }
            else
            {
                if (addnewclassstudent != null)
                {
                    _lstStudentData.Remove(addnewclassstudent);
                }
            }
        }

        /// <summary>
        /// Handles a tap on one row. The tap is ignored when no progress dialog exists or another
        /// tap is still being handled. A blank code counts as "p", and the "AddNew" row opens
        /// AddStudentsActivity for the group. Day-care rooms flip between "a" and "p"; other groups
        /// cycle p to a to t to p. Any other code becomes "p". The row is redrawn, the whole list
        /// is saved and the guard is released. Example: a non-day-care student with no code counts
        /// as "p" and becomes "a".
        /// </summary>
        public async void onItemClick(int itemPostion, int InnerPosition, bool isViewItemClick)
        {
            try
            {
                if (this.progressDialog != null && !_isStudentItemClicked)
                {
                    progressDialog.Show();
                    _isStudentItemClicked = true;
                }
                else return;
                var currentStudentAtt = _lstStudentData[itemPostion].StudentAttendance;
                if (string.IsNullOrWhiteSpace(currentStudentAtt))
                    currentStudentAtt = "p";
                // After the defaulting above the code is never blank, so only the "AddNew" row
                // takes this branch.
                if (string.IsNullOrEmpty(currentStudentAtt) || string.IsNullOrWhiteSpace(currentStudentAtt) || _lstStudentData[itemPostion].ClassStudentId == "AddNew")
                {
                    Intent intent = new Intent(this.Activity, typeof(AddStudentsActivity));
                    intent.PutExtra("Title", _group.DisplayName);
                    intent.PutExtra("GroupId", _group.GroupId);
                    this.Activity.StartActivity(intent);
                    Activity.OverridePendingTransition(Resource.Animation.enter, Resource.Animation.Leave);
                    _isStudentItemClicked = false;
                    progressDialog.Dismiss();
                    return;
                }
                if (Validations.IsDayCareRoom(_group))
                {
                    switch (currentStudentAtt)
                    {
                        case "a":
                            currentStudentAtt = "p";
                            break;
                        case "p":
                            currentStudentAtt = "a";
                            break;
                        default:
                            currentStudentAtt = "p";
                            break;
                    }
                }
                else
                {
                    switch (currentStudentAtt)
                    {
                        case "a":
                            currentStudentAtt = "t";
                            break;
                        case "t":
                            currentStudentAtt = "p";
                            break;
                        case "p":
                            currentStudentAtt = "a";
                            break;
                        default:
                            currentStudentAtt = "p";
                            break;
                    }
                }
                // The new code goes into the shared list first, so both the single-row redraw and
                // the save see it.
                _lstStudentData[itemPostion].StudentAttendance = currentStudentAtt;
                recyclerAdapter.NotifyItemChanged(itemPostion);
                // Awaited so the dialog and the tap guard stay active until the upload call
                // finishes.
                await SaveAttandance();
                progressDialog.Dismiss();
                _isStudentItemClicked = false;
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "onItemClick", ex);
            }
        }

        /// <summary>
        /// Tells the grid how many of its 4 columns each row fills, based on the adapter's view
        /// type for that position.
        /// </summary>
        private class AttendaceGridSpanSizeLookup : GridLayoutManager.SpanSizeLookup
        {
            private StudentAttandanceRecyclerAdapter adapter;

            public AttendaceGridSpanSizeLookup(StudentAttandanceRecyclerAdapter adapter)
            {
                this.adapter = adapter;
            }

            public override int GetSpanSize(int position)
            {
                // View type 1 takes the full width of 4 columns; every other type takes one cell.
                if (adapter.GetItemViewType(position) == 1)
                {
                    return 4;
                }
                return 1;
            }
        }
    }
}
