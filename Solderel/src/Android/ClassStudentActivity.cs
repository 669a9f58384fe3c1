/*
 * Lists the students of one group in a searchable, selectable list. Rows come from one of two
 * sources: a serialized student-response list passed in the intent, or an APIClient fetch whose
 * UpdateAllClassStudent event makes the activity reread the group from SQLClient's local store.
 * Which rows show as selected is taken from the shared static Util._postGroupList when rows are
 * built. Row taps and the select-all label then add entries to that list or remove them. In
 * assignment mode a tap opens either a slideshow of that student's response media or
 * PostYourWorkActivity, and an Ok result from the latter sets isFinish so the next OnResume closes
 * this screen. View handlers live only between OnResume and OnPause, while the APIClient
 * subscription lasts from OnCreate to OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.Util;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Locked to portrait.
    /// </summary>
    [Activity(Label = "Class Student Screen", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class ClassStudentActivity : BaseSolderelActivity
    {
        TextView txtHeading;
        TextView txtSearch;
        TextView txtGroup;
        TextView txtDisplayName;
        public TextView txtnoitem;
        public TextView txtSelectDeselect;
        ListView SerachListView;
        Button btnDone;
        Button btnDone1;
        EditText searchtext;
        EditText searchtext1;
        private RelativeLayout rlSearchText;
        private RelativeLayout rlEditsearch;
        private RelativeLayout rlMainLayout;
        public RelativeLayout rlselectheader;
        LinearLayout rltop, llEditSearch, lladdCustom, llAddInviteView, llGroup, llback;

        /// <summary>
        /// Group whose students are listed, read from the intent. It is passed to both the API
        /// fetch and the local store query, and every selection entry this activity creates carries
        /// it as mainGroupId.
        /// </summary>
        public string GroupId = "";
        /// <summary>
        /// Taps and select-all act on adapter.MatchItems rather than on the list handed to
        /// UpdateData, so they follow whatever the search filter currently shows.
        /// </summary>
        ClassStudentAdapter adapter = null;
        protected InputMethodManager imm = null;
        public bool isDemo = false;
        public bool RPActivity = false;
        public bool IsAddStudentActivity = false;
        public bool IsfromActivity = false;
        public bool IsFromAssignment = false;
        /// <summary>
        /// Set by OnActivityResult when PostYourWorkActivity returns Ok; OnResume then finishes
        /// this activity.
        /// </summary>
        public bool isFinish;
        public bool IsFromNotification = false;
        public bool IsFromViewResponse = false;
        public bool IsApprove = false;
        public bool IsFromAssignmentHomenewadapter = false;
        public string FromActivity = "";
        public string assignmentId = "";
        public string assignedBy = "";
        /// <summary>
        /// Serialized List&lt;StudentRespons&gt; from the intent, or an empty string when absent.
        /// When non-empty it replaces the network fetch in OnCreate and feeds the view-response
        /// branch of the item click.
        /// </summary>
        public string StudentResponcestr = "";
        public View vselectdelect, viewLineSearch;
        /// <summary>
        /// Footer row added under the list; both load paths hide it once rows are built.
        /// </summary>
        ViewGroup footer;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // Window features have to be requested before SetContentView, which is why this
                // comes first.
                RequestWindowFeature(global::Android.Views.WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.activity_class_student);
                isDemo = Util.IsDemo;
                isFinish = false;
                // Used by the search open and close handlers to force the keyboard up or hide it.
                imm = (InputMethodManager)GetSystemService(InputMethodService);
                GroupId = Intent.GetStringExtra("GroupId");
                // Coalesced to empty because FromActivity.Equals is called on it here, in the item
                // click and in OnBackPressed. GroupId, assignedBy and assignmentId are read
                // without coalescing and are null when the extra is missing.
                FromActivity = Intent.GetStringExtra("FromActivity") ?? string.Empty;
                RPActivity = Intent.GetBooleanExtra("RPActivity", false);
                IsAddStudentActivity = Intent.GetBooleanExtra("IsAddStudentActivity",false);
                IsfromActivity=Intent.GetBooleanExtra("IsfromActivity", false);
                IsFromNotification = Intent.GetBooleanExtra("IsFromNotification", false);
                IsApprove = Intent.GetBooleanExtra("IsApprove", false);
                llback = FindViewById<LinearLayout>(Resource.Id.llback);
                rlEditsearch = FindViewById<RelativeLayout>(Resource.Id.rlEditsearch);
                lladdCustom = FindViewById<LinearLayout>(Resource.Id.lladdCustom);
                llAddInviteView = FindViewById<LinearLayout>(Resource.Id.llAddInviteView);
                rlSearchText = FindViewById<RelativeLayout>(Resource.Id.rlSearchText);
                rltop = FindViewById<LinearLayout>(Resource.Id.rltop);
                llEditSearch = FindViewById<LinearLayout>(Resource.Id.llEditSearch);
                rlMainLayout = FindViewById<RelativeLayout>(Resource.Id.rlMainLayout);
                txtHeading = FindViewById<TextView>(Resource.Id.txtHeading);
                txtSearch = FindViewById<TextView>(Resource.Id.txtSearch);
                btnDone = FindViewById<Button>(Resource.Id.btnDone);
                btnDone1 = FindViewById<Button>(Resource.Id.btnDone1);
                searchtext = FindViewById<EditText>(Resource.Id.searchtext);
                searchtext1 = FindViewById<EditText>(Resource.Id.searchtext1);
                txtGroup = FindViewById<TextView>(Resource.Id.txtGroup);
                llGroup = FindViewById<LinearLayout>(Resource.Id.llGroup);
                SerachListView = FindViewById<ListView>(Resource.Id.SerachListView);
                rlselectheader = FindViewById<RelativeLayout>(Resource.Id.rlselectheader);
                txtSelectDeselect = FindViewById<TextView>(Resource.Id.txtSelectDeselect);
                txtDisplayName = FindViewById<TextView>(Resource.Id.txtDisplayName);
                txtnoitem = FindViewById<TextView>(Resource.Id.txtnoitem);
                vselectdelect = FindViewById<View>(Resource.Id.vselectdelect);
                viewLineSearch = FindViewById<View>(Resource.Id.viewLineSearch);
                // The count labels and Select All stay invisible until one of the two load paths
                // below has built the rows.
                btnDone.Visibility = ViewStates.Visible;
                txtDisplayName.Visibility = ViewStates.Invisible;
                txtGroup.Visibility = ViewStates.Invisible;
                txtSelectDeselect.Visibility = ViewStates.Invisible;
                txtHeading.Text = Intent.GetStringExtra("GroupName") ?? string.Empty;
                // Falls back to the Staffs string when no StudentCount extra is given. Both load
                // paths later overwrite it with a counted string.
                txtGroup.Text = Intent.GetStringExtra("StudentCount") ?? this.Resources.GetString(Resource.String.Staffs);
                IsFromAssignment = Intent.GetBooleanExtra("IsFromAssignment", false);
                IsFromViewResponse = Intent.GetBooleanExtra("IsFromViewResponse", false);
                IsFromAssignmentHomenewadapter = Intent.GetBooleanExtra("IsFromAssignmentHomenewadapter", false);
                assignedBy = Intent.GetStringExtra("assignedBy");
                assignmentId = Intent.GetStringExtra("assignmentId");
                StudentResponcestr = Intent.GetStringExtra("StudentResponce") ?? string.Empty;
                // The footer is added before the adapter is assigned, which older Android versions
                // require for ListView footers.
                footer = (ViewGroup)LayoutInflater.From(this).Inflate(Resource.Layout.footer_search_count, SerachListView, false);
                SerachListView.AddFooterView(footer);
                adapter = new ClassStudentAdapter(this, Resource.Layout.row_select_contact);
                SerachListView.Adapter = adapter;
                // With responses supplied, rows are built straight from them and no network
                // request is made.
                if (!string.IsNullOrEmpty(StudentResponcestr))
                {
                    txtHeading.Text = Resources.GetString(Resource.String.Responses);
                    List<StudentRespons> studentResponses = StudentResponcestr.Deserialize<List<StudentRespons>>();
                    List<ClassStudent> students = new List<ClassStudent>();
                    for (int i = 0; i < studentResponses.Count; i++)
                    {
                        bool IsSelected = false;
                        var student = studentResponses[i];
                        // A row starts selected only when exactly one entry in Util._postGroupList
                        // has its id as contextId. Zero matches and duplicate matches both leave
                        // it unselected; for example, two entries for id 7 give a Count of 2, so
                        // student 7 shows unselected.
                        if (Util._postGroupList != null && Util._postGroupList.Count > 0)
                        {
                            if (Util._postGroupList.Count(x => x.contextId.Equals(student.id)) == 1)
                            {
                                IsSelected = true;
                            }
                            else
                            {
                                IsSelected = false;
                            }
                        }
                        students.Add(new ClassStudent { DisplayName = student.name, PhotoUrl = student.photo, ClassStudentId = student.id, IsSelected = IsSelected });
                    }
                    txtGroup.Text = Util.GetCountString(students.Count, this.Resources.GetString(Resource.String.Studentss));
                    txtDisplayName.Text = Util.GetCountString(students.Count, this.Resources.GetString(Resource.String.Studentss));
                    // An empty response list skips UpdateData, so nothing is pushed to the
                    // adapter, but the labels below still become visible with a zero count.
                    if (students != null && students.Count != 0 && adapter != null)
                    {
                        adapter.UpdateData(students);
                    }
                    if (footer != null)
                    {
                        footer.Visibility = ViewStates.Invisible;
                    }
                    txtDisplayName.Visibility = ViewStates.Visible;
                    txtGroup.Visibility = ViewStates.Visible;
                    txtSelectDeselect.Visibility = ViewStates.Visible;

                }
                else
                {
                    // Removing before adding keeps this instance from being subscribed to the
                    // shared APIClient twice. OnDestroy removes the subscription again.
                    APIClient.Instance.UpdateAllClassStudent -= APIClient_Instance_UpdateAllClassStudent;
                    APIClient.Instance.UpdateAllClassStudent += APIClient_Instance_UpdateAllClassStudent;

                    // The returned task is not awaited. Rows appear only when APIClient raises
                    // UpdateAllClassStudent, which runs APIClient_Instance_UpdateAllClassStudent.
                    APIClient.Instance.GetAllClassStudentAsync(GroupId,isDemo);
                }
                // Selection-mode callers (student roster, RP, add-student, from-activity) get the
                // select-all header instead of the group row. In the response path the counts were
                // already set above, so the StudentCount extra here overwrites the computed
                // txtDisplayName count.
                if (FromActivity.Equals("StudentRosterActivity") || RPActivity || IsAddStudentActivity||IsfromActivity)
                {
                    llGroup.Visibility = ViewStates.Gone;
                    rlselectheader.Visibility = ViewStates.Visible;
                    vselectdelect.Visibility = ViewStates.Visible;
                    txtDisplayName.Text = Intent.GetStringExtra("StudentCount") ?? this.Resources.GetString(Resource.String.Staffs);
                }
                else
                {
                    llGroup.Visibility = ViewStates.Visible;
                    rlselectheader.Visibility = ViewStates.Gone;
                    FindViewById<View>(Resource.Id.vselectdelect).Visibility = ViewStates.Gone;
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged with the activity and method names, and the screen stays
                // as far as setup got.
                Comman.MintException("ClassStudentActivity", "OnCreate", ex);
            }
        }

        /// <summary>
        /// Non-Ok results return before base is called. An Ok result for request 1010 sets
        /// isFinish, and the actual Finish happens in OnResume, which Android runs after this
        /// callback when the user returns to the screen.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [global::Android.Runtime.GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                if (resultCode != Result.Ok)
                    return;
                base.OnActivityResult(requestCode, resultCode, data);
                if (requestCode == 1010)
                {
                    isFinish = true;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.Name, "OnActivityResult", ex);
            }
        }
        /// <summary>
        /// Runs when APIClient raises UpdateAllClassStudent. It takes no payload and instead
        /// rereads the group's students from SQLClient, so the rows reflect what the local store
        /// holds at that moment.
        /// </summary>
        void APIClient_Instance_UpdateAllClassStudent()
        {
            try
            {
                List<ClassStudent> storedStudents = SQLClient.Instance.GetClassStudent(GroupId,false);
                List<ClassStudent> students = new List<ClassStudent>();
                // Both labels are counted from the stored list, which has the same length as the
                // rows built below.
                txtGroup.Text = Util.GetCountString(storedStudents.Count, this.Resources.GetString(Resource.String.Studentss));
                txtDisplayName.Text = Util.GetCountString(storedStudents.Count, this.Resources.GetString(Resource.String.Studentss));
                for (int i = 0; i < storedStudents.Count; i++)
                {
                    bool IsSelected = false;
                    var student = storedStudents[i];
                    // Same exactly-one-match rule as the response path, keyed on ClassStudentId.
                    if (Util._postGroupList != null && Util._postGroupList.Count > 0)
                    {
                        if (Util._postGroupList.Count(x => x.contextId.Equals(student.ClassStudentId)) == 1)
                        {
                            IsSelected = true;
                        }
                        else
                        {
                            IsSelected = false;
                        }
                    }
                    // Unlike the response path, this copies first and last names and the parents
                    // string, which selection entries and later screens draw on.
                    students.Add(new ClassStudent { DisplayName = student.DisplayName,
                        PhotoUrl = student.PhotoUrl,Fname = student.Fname, LName = student.LName, ClassStudentId = student.ClassStudentId, IsSelected = IsSelected
                        , ClassStudentParentsStr = student.ClassStudentParentsStr});
                }
                // An empty store leaves the adapter untouched, while the labels still show a zero
                // count and Select All becomes visible.
                if (storedStudents != null && storedStudents.Count != 0 && adapter != null)
                {
                    adapter.UpdateData(students);
                }
                if (footer != null)
                {
                    footer.Visibility = ViewStates.Invisible;
                }
                txtDisplayName.Visibility = ViewStates.Visible;
                txtGroup.Visibility = ViewStates.Visible;
                txtSelectDeselect.Visibility = ViewStates.Visible;
            }
            catch (Exception ex)
            {
                Comman.MintException("ClassStudentActivity", "APIClient_Instance_UpdateAllClassStudent", ex);
            }
        }
       
        /// <summary>
        /// Attached in OnResume, so it runs on each text change while the screen is in front. An
        /// empty query restores the full list through ResetSearch. Anything else goes through the
        /// adapter's Android Filter, which filters asynchronously and publishes its results later.
        /// </summary>
        public void SearchHandleClick(object sender, global::Android.Text.TextChangedEventArgs e)
        {
            try
            {
                var query = searchtext.Text;
                if (string.IsNullOrEmpty(query))
                {
                    adapter.ResetSearch();
                }
                else
                {
                    adapter.Filter.InvokeFilter(query);

                }
            }
            catch (Exception ex)
            {
                Comman.MintException("ClassStudentActivity", "SearchHandleClick", ex);
            }
        }

        /// <summary>
        /// Shared by the back layout and btnDone, so both exits go through OnBackPressed with its
        /// GroupId rule and slide-out animation.
        /// </summary>
        void BtnDone_Click(object sender, EventArgs e)
        {
            OnBackPressed();
        }

        /// <summary>
        /// Tapping the background collapses the search editor back to its label only when the query
        /// is empty, so a typed filter stays visible.
        /// </summary>
        void RlMainLayout_Click(object sender, EventArgs e)
        {
            try
            {
                if (searchtext.Text == "")
                {
                    imm.HideSoftInputFromWindow(searchtext.WindowToken, HideSoftInputFlags.None);
                    llEditSearch.Visibility = ViewStates.Gone;
                    searchtext.FocusableInTouchMode = false;
                    rlSearchText.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("ClassStudentActivity", "RlMainLayout_Click", ex);
            }
        }

        /// <summary>
        /// FocusableInTouchMode is set before RequestFocus because a view that is not focusable in
        /// touch mode cannot take focus from a touch. The keyboard is then forced up and the static
        /// label is hidden behind the editor.
        /// </summary>
        void RlSearchText_Click(object sender, EventArgs e)
        {
            try
            {
                llEditSearch.Visibility = ViewStates.Visible;
                imm.ShowSoftInputFromInputMethod(searchtext.WindowToken, 0);
                imm.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
                searchtext.FocusableInTouchMode = true;
                searchtext.RequestFocus();
                rlSearchText.Visibility = ViewStates.Gone;
            }
            catch (Exception ex)
            {
                Comman.MintException("ClassStudentActivity", "RlSearchText_Click", ex);
            }
        }

        /// <summary>
        /// Each handler is attached here and removed in OnPause, so it is attached once per resume
        /// and fires only while the screen is in front.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                // Finish only schedules teardown. The wiring below still runs, and OnPause removes
                // it as the activity goes away.
                if (isFinish)
                {
                    Finish();
                }
                searchtext.TextChanged += SearchHandleClick;
                llback.Click += BtnDone_Click;
                rlSearchText.Click += RlSearchText_Click;
                rlMainLayout.Click += RlMainLayout_Click;
                SerachListView.ItemClick += SerachListView_ItemClick;
                txtSelectDeselect.Click += TxtSelectDeselect_Click;
                btnDone.Click += BtnDone_Click;
            }
            catch (Exception ex)
            {
                Comman.MintException("ClassStudentActivity", "OnResume", ex);
            }
        }
        /// <summary>
        /// Removes exactly the seven handlers OnResume attached.
        /// </summary>
        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                searchtext.TextChanged -= SearchHandleClick;
                llback.Click -= BtnDone_Click;
                rlSearchText.Click -= RlSearchText_Click;
                rlMainLayout.Click -= RlMainLayout_Click;
                SerachListView.ItemClick -= SerachListView_ItemClick;
                txtSelectDeselect.Click -= TxtSelectDeselect_Click;
                btnDone.Click -= BtnDone_Click;
            }
            catch (Exception ex)
            {
                Comman.MintException("SubGroupsActivity", "OnPause", ex);
            }
        }

        /// <summary>
        /// The label text decides the direction. When it reads Select_All, every matched row is
        /// marked and entries are merged into Util._postGroupList; otherwise every matched row is
        /// cleared and its entries are dropped. The label text itself is not changed here.
        /// </summary>
        void TxtSelectDeselect_Click(object sender, EventArgs e)
        {
            try
            {
                bool isSelect = false;
                if (txtSelectDeselect.Text.Equals(this.Resources.GetString(Resource.String.Select_All)))
                {
                    isSelect = true;
                    adapter.MatchItems.ToList().ForEach(x => x.IsSelected = true);
                }
                else
                {
                    adapter.MatchItems.ToList().ForEach(x => x.IsSelected = false);
                }
                if (isSelect)
                {
                    // Bulk entries are built with isAdmin false and PhotoId but without
                    // classStudentParents.
                    List<PostGroupList> customGroupLst = adapter.MatchItems.Select(x =>
                    {
                        return new PostGroupList { isAdmin = false, mainGroupId = GroupId, contextId = x.ClassStudentId, contextType = "Student", name = x.DisplayName,fName=x.Fname,lName=x.LName,PhotoId=x.PhotoId};
                    }).ToList();
                    Util._postGroupList.AddRange(customGroupLst);
                    // Deduplicates by contextId and keeps the first occurrence, so entries already
                    // in the list win over the new ones. Example: [A(id 5)] plus new [5, 6]
                    // becomes [A, new 6].
                    Util._postGroupList = Util._postGroupList.GroupBy(x => x.contextId).Select(x => x.First()).ToList();
                }
                else
                {
                    var Ids = adapter.MatchItems.Select(x => x.ClassStudentId);
                    // Entries flagged CanNotUpdate survive a deselect even when their student is
                    // on screen; every other entry whose id is among the matched rows is removed.
                    // Ids is a lazy query over MatchItems and is enumerated for each entry tested.
                    Util._postGroupList = Util._postGroupList.Where(x => x.CanNotUpdate || !Ids.Contains(x.contextId)).ToList();
                }
                adapter.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "TxtSelectDeselect_Click", ex);
            }
        }

        void SerachListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // e.Position indexes MatchItems, so a tap maps to the filtered row the user sees.
                var tappedStudent = adapter.MatchItems[e.Position];
                // IsSelected is flipped for every matched row with the tapped id. This happens
                // before the mode check, so it also happens in assignment mode.
                if (tappedStudent.IsSelected)
                {
                    adapter.MatchItems.Where(x => x.ClassStudentId == tappedStudent.ClassStudentId).ToList().ForEach(x => x.IsSelected = false);
                }
                else
                {
                    adapter.MatchItems.Where(x => x.ClassStudentId == tappedStudent.ClassStudentId).ToList().ForEach(x => x.IsSelected = true);
                }
                // In assignment mode a tap does not touch Util._postGroupList. It opens the
                // response slideshow when viewing responses, and PostYourWorkActivity otherwise.
                if (IsFromAssignment)
                {
                    if (IsFromViewResponse)
                    {
                        if (!string.IsNullOrEmpty(StudentResponcestr))
                        {
                            // The response string is deserialized again on each tap, and the
                            // tapped student is looked up by id. Student and response come from
                            // the same match, so Student is non-null whenever response is.
                            List<StudentRespons> studentResponses = StudentResponcestr.Deserialize<List<StudentRespons>>();
                            var Student = studentResponses.FirstOrDefault(x => x.id == tappedStudent.ClassStudentId);
                            var response = studentResponses.FirstOrDefault(x => x.id == tappedStudent.ClassStudentId)?.response;
                            if (response != null)
                            {
                                List<PostMainImages> images = new List<PostMainImages>();
                                // Each drawing-media item becomes a slide. A video shows its
                                // thumbnail and downloads from url, while an image uses url for
                                // both. With no drawing media, a single slide shows the student's
                                // cover image.
                                if (response != null && response.zwibblerData != null && response.zwibblerData.drawingMedia != null && response.zwibblerData.drawingMedia.Count > 0)
                                {
                                    for (int i = 0; i < response.zwibblerData.drawingMedia.Count; i++)
                                    {
                                        bool IsVideo = false;
                                        string ImageUrl = null;
                                        string VideoDownloadurl = null;
                                        var drawingMedia = response.zwibblerData.drawingMedia[i];
                                        if (drawingMedia.mediaType.Equals("video"))
                                        {
                                            IsVideo = true;
                                            ImageUrl = drawingMedia.thumbnail;
                                            VideoDownloadurl = drawingMedia.url;
                                        }
                                        else
                                        {
                                            IsVideo = false;
                                            ImageUrl = drawingMedia.url;
                                            VideoDownloadurl = drawingMedia.url;
                                        }
                                        images.Add(new PostMainImages { ImageUrl = ImageUrl, ImageId = drawingMedia.id, studentResponseStatus = Student.studentResponseStatus, studentName = Student.name, IsVideo = IsVideo, VideoDownloadurl = VideoDownloadurl });
                                    }
                                }
                                else
                                {
                                    images.Add(new PostMainImages { ImageUrl = Student.coverImage, ImageId = Student.id, studentResponseStatus = Student.studentResponseStatus, studentName = Student.name, IsVideo = false });
                                }
                                OpenSliderView(images, Student);

                            }
                        }
                    }
                    else
                    {
                        // Passes the assignment, the tapped student and the instructions taken
                        // from this activity's own intent.
                        Intent intent = new Intent(this, typeof(PostYourWorkActivity));
                        intent.PutExtra("assignedBy", assignedBy);
                        intent.PutExtra("assignmentId", assignmentId);
                        intent.PutExtra("studentId", tappedStudent.ClassStudentId);
                        intent.PutExtra("IsFromAssignment", IsFromAssignment);
                        intent.PutExtra("studentInstructions", Intent.GetStringExtra("studentInstructions") ?? string.Empty);
                        intent.PutExtra("IsFromNotification", IsFromNotification);
                        if (!string.IsNullOrEmpty(StudentResponcestr))
                        {
                            List<StudentRespons> studentResponses = StudentResponcestr.Deserialize<List<StudentRespons>>();
                            var response = studentResponses.FirstOrDefault(x => x.id == tappedStudent.ClassStudentId)?.response;
                            if (response != null)
                            {
                                // The student's existing drawing and media go into shared Util
                                // fields rather than the intent. When the response has no drawing
                                // data, they are reset to an empty string and an empty list.
                                Util.zwibblerTest = response.zwibblerData?.drawing??string.Empty;
                                Util.zwibblerSnapshots = response.zwibblerData?.drawingMedia ?? new List<DrawingMedia>();
                            }
                        }
                        // Request code 1010 is the one OnActivityResult checks before finishing
                        // this screen on an Ok result.
                        StartActivityForResult(intent, 1010);
                    }
                }
                else
                {
                    int existingIndex = 0;
                    bool isExist = false;
                    // The scan does not stop at the first hit, so existingIndex ends on the last matching
                    // entry. Only that one entry is removed on a second tap.
                    for (int i = 0; i < Util._postGroupList.Count; i++)
                    {
                        if (Util._postGroupList[i].contextId == tappedStudent.ClassStudentId)
                        {
                            isExist = true;
                            existingIndex = i;
                        }
                    }
                    // && binds tighter than ||, so the tappedStudent checks apply only to the roster and RP
                    // cases. Entries added on this path also carry PhotoId and
                    // classStudentParents; the other path stores neither.
                    if (FromActivity.Equals("StudentRosterActivity") && tappedStudent != null || RPActivity && tappedStudent != null || IsAddStudentActivity || IsfromActivity)
                    {
                        // Tapping toggles membership: an absent id adds an entry and a present id
                        // removes one. Example: tapping student 7 twice adds and then removes its
                        // entry.
                        if (!isExist)
                        {
                            Util._postGroupList.Add(new PostGroupList { mainGroupId = GroupId, contextId = tappedStudent.ClassStudentId, contextType = "Student", name = tappedStudent.DisplayName,fName=tappedStudent.Fname,lName=tappedStudent.LName,PhotoId=tappedStudent.PhotoId,classStudentParents = tappedStudent.classStudentParents });
                        }
                        else
                        {
                            Util._postGroupList.RemoveAt(existingIndex);
                        }
                    }
                    else
                    {
                        if (!isExist)
                        {

                            Util._postGroupList.Add(new PostGroupList { mainGroupId = GroupId, contextId = tappedStudent.ClassStudentId, contextType = "Student", name = tappedStudent.DisplayName,fName=tappedStudent.Fname,lName=tappedStudent.LName});
                        }
                        else
                        {
                            Util._postGroupList.RemoveAt(existingIndex);
                        }
                    }
                    // Redraws the rows so the flipped IsSelected shows.
                    adapter.NotifyDataSetChanged();
                }

            }
            catch (Exception ex) { Comman.MintException("ClassStudentActivity", "SerachListView_ItemClick", ex); }
        }
        /// <summary>
        /// Converts each PostMainImages item into a SlideShowPhoto. The list is serialized into the
        /// strImages extra together with the responder and the response post id, and comments and
        /// likes are turned off for the slideshow.
        /// </summary>
        private void OpenSliderView(List<PostMainImages> postImagesLst, StudentRespons studentResponse)
        {
            try
            {
                var intent = new Intent(this, typeof(SlideshowActivity));
                List<SlideShowPhoto> listphotos = new List<SlideShowPhoto>();
                for (int i = 0; i < postImagesLst.Count; i++)
                {
                    listphotos.Add(new SlideShowPhoto
                    {
                        ThumbnailUrl = postImagesLst[i].ImageUrl,
                        PhotosId = postImagesLst[i].ImageId,
                        CanRemoveLogo = false,
                        CanDownload = true,
                        DownloadUrl = postImagesLst[i].VideoDownloadurl,
                        isVideo = postImagesLst[i].IsVideo,
                        TranslatedStr = postImagesLst[i].Translated.Serialize(),
                        Caption = postImagesLst[i].Caption,
                        ImageUrls = postImagesLst[i].ImageUrls,
                        ShowTranslateLink = postImagesLst[i].ShowTranslateLink,
                        studentResponseStatus = postImagesLst[i].studentResponseStatus,
                        studentName = postImagesLst[i].studentName
                    });
                }
                intent.PutExtra("studentresponseById", assignedBy);
                // Approve is offered only when the caller passed IsApprove and the student's
                // status contains the pending-approval text.
                if (IsApprove && studentResponse.studentResponseStatus.Contains("Pending Approva"))
                {
                    intent.PutExtra("IsApprove", true);
                }
                // studentResponse.response is non-null here because the only caller checks it
                // before building the slides.
                intent.PutExtra("studentresponsePostId", studentResponse.response.id);
                intent.PutExtra("FromActivity", "activityDetails");
                intent.PutExtra("strImages", listphotos.Serialize());
                intent.PutExtra("isNoLikeComment", true);
                this.StartActivity(intent);
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "OpenSliderView", ex);
            }
        }

        /// <summary>
        /// GroupId is cleared unless the caller was the student roster, and RP callers have it
        /// cleared even then. Example: roster with RPActivity false keeps it, while roster with
        /// RPActivity true clears it. Finish follows, with a slide-in-from-left transition.
        /// </summary>
        public override void OnBackPressed()
        {
            try
            {
                if (!FromActivity.Equals("StudentRosterActivity") || RPActivity)
                {
                    GroupId = string.Empty;
                }
                this.Finish();
                this.OverridePendingTransition(Resource.Animation.in_from_left, Resource.Animation.out_to_right);
            }
            catch (Exception ex)
            {
                Comman.MintException("ClassStudentActivity", "OnBackPressed", ex);
            }
        }
        /// <summary>
        /// Removes the APIClient subscription made in OnCreate, so the shared client no longer
        /// calls into this destroyed activity.
        /// </summary>
        protected override void OnDestroy()
        {
            try
            {
                base.OnDestroy();
                APIClient.Instance.UpdateAllClassStudent -= APIClient_Instance_UpdateAllClassStudent;
            }
            catch (Exception ex)
            {
                Comman.MintException("ClassStudentActivity", "OnDestroy", ex);
            }
        }
    }

}
