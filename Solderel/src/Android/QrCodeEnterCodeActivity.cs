/*
 * Runs the screen where a user either scans a QR code or types an invitation code, then sends the
 * result to the matching next screen. OnCreate uses the launch extras and the login state to give
 * the pager one or two pages. The fragments on those pages pass their input back through
 * SetNextScreen, which loads avatars and then calls InvitationCode. For a barcode launch,
 * InvitationCode matches the scanned value against the local class roster; otherwise it validates
 * the code through the API and branches on the returned code type, role and studentAccess value.
 * OnActivityResult and OnResume share the isFinish flag, and OnResume and OnPause attach and
 * detach the back-button handler as a pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Gms.Extensions;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Solderel.Core;
using Google.Android.Material.Tabs;
using Newtonsoft.Json.Linq;

namespace Solderel.Android
{
    /// <summary>
    /// The activity derives from BaseSolderelActivityCompat, whose SupportFragmentManager is handed
    /// to the pager adapter in OnCreate, and the attribute locks it to portrait.
    /// </summary>
    [Activity(Label = "QrCodeEnterCodeActivity", Theme = "@style/Theme.AppNewTheme", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.Portrait)]
    public class QrCodeEnterCodeActivity : BaseSolderelActivityCompat
    {
        /// <summary>
        /// Built in OnCreate from the chosen tab titles. OnRequestPermissionsResult and
        /// InvitationCode use it with InstantiateItem to reach the fragment on a given page.
        /// </summary>
        QrCodePagerAdapter _adapter;
        TabLayout _tabs;
        /// <summary>
        /// Its CurrentItem tells which page a permission result belongs to. Page 0 is the scan page
        /// in the two configurations that include scanning, and the Enter Code page in the
        /// logged-in configuration.
        /// </summary>
        CustomViewPager _pager;
        ImageView imgBack;
        /// <summary>
        /// Cleared in OnCreate, set by OnActivityResult and read in OnResume. Android delivers an
        /// activity result before the returning activity resumes, so the screen closes as soon as
        /// it comes back.
        /// </summary>
        bool isFinish;
        /// <summary>
        /// Public, and only ever written in this class: it becomes true once a scanned student is
        /// found or the server reports success for a code.
        /// </summary>
        public bool IsScanCompleted = false;
        TextView txtHeadingTitle, txtHeadReset, txtHeadCancel;
        /// <summary>
        /// Copied from the "From" extra. Only the student-code branch reads it, to decide whether
        /// the merge-profile dialog may be offered.
        /// </summary>
        bool isFromMainactivity = false;
        /// <summary>
        /// Copied from the "IsQuickTour" extra. It is passed on only to StudentActivitiesActivity
        /// in the barcode path, and only when true.
        /// </summary>
        bool IsQuickTour = false;
        /// <summary>
        /// Set from the IsFromBarcodeScan extra. When true, only the scan tab is shown, and
        /// InvitationCode looks the scanned value up in the local roster of GroupId instead of
        /// calling the API.
        /// </summary>
        public bool IsFromBarcodeScan = false;
        /// <summary>
        /// The group whose roster a scan is checked against. The barcode path forwards it to
        /// StudentActivitiesActivity and uses it to load the group for AddStudentsActivity.
        /// </summary>
        public string GroupId = string.Empty;
        /// <summary>
        /// Assigned in OnCreate. The success branch of InvitationCode checks it for null before it
        /// records the invitation event.
        /// </summary>
        protected SolderelMixpanel Mixpanel { get; set; }
        /// <summary>
        /// Only request code 1010 with an OK result does anything here. Any other request or result
        /// is passed to the base class and then ignored.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] global::Android.App.Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                if (resultCode == global::Android.App.Result.Ok)
                {
                    // Request 1010 finishing with OK marks this screen to close; OnResume then
                    // calls Finish.
                    if (requestCode == 1010)
                    {
                        isFinish = true;
                    }
                }
            }
            catch (Exception ex)
            { Comman.MintException(Class.SimpleName, "OnActivityResult", ex); }
        }

        /// <summary>
        /// Routes camera permission results either to the scan fragment or, when the permission was
        /// refused, to the code-entry page, so the user can still type a code.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] global::Android.Content.PM.Permission[] grantResults)
        {
            try
            {
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
                // The current page is read before the permission check. When the permission is
                // granted, the result is forwarded to the fragment on that page, which is assumed
                // to be a StudentQRCodeFragment.
                int CurrentScreenPosition = _pager.CurrentItem;
                // The decision comes from PermissionManager.IsOnlyCameraPermissionAccept on this
                // activity, not from grantResults. grantResults is only forwarded unchanged to the
                // fragment.
                if (PermissionManager.IsOnlyCameraPermissionAccept(this))
                {
                    // InstantiateItem is asked for the fragment at the current page, and JavaCast
                    // turns the returned Java object into the fragment type, so that its own
                    // permission handler can run.
                    StudentQRCodeFragment scanFragment = _adapter.InstantiateItem(_pager, CurrentScreenPosition).JavaCast<StudentQRCodeFragment>();
                    scanFragment.OnRequestPermissionsResult(requestCode, permissions, grantResults);
                }
                else
                {
                    Util.CustomToastShort(this, Resources.GetString(Resource.String.permission_not_accepted_camera_location));
                    // When the permission is denied, the pager moves to the Enter Code page, which
                    // is index 1 only when two tabs exist.
                    _pager.SetCurrentItem(1, true);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnRequestPermissionsResult", ex);
            }
        }
        /// <summary>
        /// Sets up the header and the pager. The title, the tab titles and the tab strip's
        /// visibility all follow the same three cases, decided once here from the extras and
        /// Comman.IsLogout(). Nothing else in this class rebuilds the pages later.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                // Called after base.OnCreate and before SetContentView, because Android accepts
                // window features only before the content view is set.
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.LayoutQrCodeEnterCodeActivity);
                isFinish = false;
                // This instance is the one InvitationCode later uses to set the invitation-code
                // people property and to track the sign-up event.
                Mixpanel = SolderelMixpanel.GetInstance(this);
                Util.SetMixpanelPeople(Mixpanel);

                View heading = FindViewById<View>(Resource.Id.layoutTopBar);
                imgBack = FindViewById<ImageView>(Resource.Id.imgHeadBack);
                txtHeadingTitle = FindViewById<TextView>(Resource.Id.txtHeadTitle);
                txtHeadReset = FindViewById<TextView>(Resource.Id.txtHeadReset);
                txtHeadCancel = FindViewById<TextView>(Resource.Id.txtHeadCancel);

                // The top bar shows only the back arrow and the title. Reset is made Invisible, so
                // it keeps its space in the layout, while cancel is made Gone and takes no space.
                heading.Visibility = ViewStates.Visible;
                txtHeadingTitle.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);
                txtHeadReset.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);
                txtHeadCancel.SetTypeface(FontFactory.GetFontGothamMedium(this), TypefaceStyle.Normal);
                var headingParent = FindViewById<View>(Resource.Id.layoutTopBarParent);

                headingParent.Visibility = ViewStates.Gone;
                imgBack.Visibility = ViewStates.Visible;
                txtHeadCancel.Visibility = ViewStates.Gone;
                txtHeadReset.Visibility = ViewStates.Invisible;

                // A missing extra becomes an empty string, so later lookups never get a null
                // GroupId.
                GroupId = Intent.GetStringExtra("GroupId") ?? string.Empty;
                // Both boolean extras default to false when the launching intent leaves them out.
                IsFromBarcodeScan = Intent.GetBooleanExtra("IsFromBarcodeScan", false);
                IsQuickTour = Intent.GetBooleanExtra("IsQuickTour", false);
                // Which tabs appear: a barcode-launched screen shows only scanning, a logged-in
                // user gets only code entry, and a logged-out user gets both.
                string[] tabTitles;
                // The barcode flag is tested first, so a barcode launch shows only the scan tab
                // even when the user is logged out.
                if (IsFromBarcodeScan)
                {
                    txtHeadingTitle.Text = "Scan Code";
                    tabTitles = new string[] { "Scan QR Code" };
                }
                else if (!Comman.IsLogout())
                {
                    txtHeadingTitle.Text = "Enter Code";
                    tabTitles = new string[] { "Enter Code" };
                }
                else
                {
                    txtHeadingTitle.Text = "Scan/Enter Code";
                    tabTitles = new string[] { "Scan QR Code", "Enter Code" };
                }

                _tabs = FindViewById<TabLayout>(Resource.Id.tabs);
                _pager = FindViewById<CustomViewPager>(Resource.Id.pager);
                // The adapter gets the titles in page order, so the first title names page 0.
                _adapter = new QrCodePagerAdapter(tabTitles, SupportFragmentManager);
                _pager.Adapter = _adapter;
                // Run after the adapter is attached, so the tab strip is filled from that
                // adapter's page titles.
                _tabs.SetupWithViewPager(_pager);
                // Read here but used only much later, in InvitationCode's student-code branch.
                isFromMainactivity = Intent.GetBooleanExtra("From", false);
                // This asks for page 1, which exists only in the two-tab case; with a single tab,
                // ViewPager clamps the request to page 0.
                _pager.SetCurrentItem(1, true);

                // The tab strip is shown only while logged out, which is the only case with two
                // pages.
                if (!Comman.IsLogout())
                {
                    _tabs.Visibility = ViewStates.Gone;
                }
                else
                {
                    _tabs.Visibility = ViewStates.Visible;
                }

            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                // Finish does not stop this method. The back handler is still attached below, and
                // OnPause removes it again when the activity closes.
                if (isFinish)
                {
                    Finish();
                }
                // The click handler is attached in OnResume and removed in OnPause, so it is never
                // attached twice.
                imgBack.Click += ImgBack_Click;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnResume", ex);
            }
        }
        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                imgBack.Click -= ImgBack_Click;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnPause", ex);
            }

        }
        /// <summary>
        /// The back arrow only finishes this activity. No result is set for whoever started it.
        /// </summary>
        private void ImgBack_Click(object sender, EventArgs e)
        {
            try
            {
                Finish();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "ImgBack_Click", ex);
            }
        }

        /// <summary>
        /// Public entry point that takes a scanned QR value and a typed code, either of which may
        /// be empty. Because it is async void, callers cannot await it. If GetAllAvatarsAsync
        /// throws, InvitationCode is never called, and the failure is only logged under
        /// "SetNextScreen".
        /// </summary>
        public async void SetNextScreen(string Qrcode, string Code)
        {

            try
            {
                // The avatars are loaded before the code is handled, because screens opened from
                // here may rely on them.
                await APIClient.Instance.GetAllAvatarsAsync();
                // InvitationCode is also async void and is not awaited. This call therefore
                // returns at its first await, and its errors are handled by its own catch.
                InvitationCode(Qrcode, Code);
            }
            catch (Exception e)
            {
                Comman.MintException(Class.SimpleName, "SetNextScreen", e);
            }
        }

        /// <summary>
        /// Decides what happens to the input. A barcode launch is resolved against the local
        /// roster, and everything else is validated by the server. Each outcome starts another
        /// activity, shows a dialog or a toast, or resets the scan tab.
        /// </summary>
        private async void InvitationCode(string Qrcode, string Code)
        {
            try
            {
                if (IsFromBarcodeScan)
                {
                    // The scanned value is used directly as the class-student id within GroupId.
                    // This lookup reads only local data and makes no network call.
                    ClassStudent scannedStudent = SQLClient.Instance.GetClassStudentById(GroupId, Qrcode);
                    // "Header" and "Footer" rows are layout rows rather than students, so they
                    // count as an unknown code. A null lookup also ends in the invalid-QR message.
                    if (scannedStudent != null && scannedStudent.ClassStudentId != "Header" && scannedStudent.ClassStudentId != "Footer")
                    {
                        IsScanCompleted = true;
                        // Inside this block the id is neither Header nor Footer, so what remains
                        // is AddNew, a single student, or the AllClass room entry.
                        if (scannedStudent.ClassStudentId != "AddNew")
                        {
                            Intent intent = new Intent(this, typeof(StudentActivitiesActivity));
                            intent.PutExtra("GroupId", GroupId);
                            // IsfromMain is set to true for every scanned student, whether or not
                            // this screen was opened from the main screen.
                            intent.PutExtra("IsfromMain", true);
                            string studentName = scannedStudent.DisplayName;
                            // The room entry ("Room" with id "AllClass") is titled "Activity"
                            // instead of by its display name.
                            if (scannedStudent.DisplayName.Equals("Room", StringComparison.OrdinalIgnoreCase) && scannedStudent.ClassStudentId == "AllClass")
                            {
                                studentName = "Activity";
                            }
                            intent.PutExtra("StudentName", studentName);
                            if (IsQuickTour)
                            {
                                intent.PutExtra("IsQuickTour", IsQuickTour);
                            }
                            // For a single scanned student the list holds only that id, so
                            // scanning "s7" gives the StudentIds extra "s7".
                            List<string> ParentStudentIds = new List<string>();
                            if (scannedStudent.ClassStudentId == "AllClass")
                            {
                                // For the whole-class entry, every student whose attendance is not
                                // "a" is sent, as a comma-joined id list. For example, ids s1, s2
                                // and s3 with s2 marked "a" give "s1,s3".
                                ParentStudentIds = SQLClient.Instance.GetClassStudent(GroupId).Where(x => x.StudentAttendance != "a").ToList().Select(x => x.ClassStudentId).ToList();
                                intent.PutExtra("IsClass", true);
                            }
                            else
                            {
                                ParentStudentIds.Add(scannedStudent.ClassStudentId);
                            }
                            // If every student is filtered out, the AllClass case sends an empty
                            // StudentIds string and still sets IsClass.
                            string StudentIds = string.Join(",", ParentStudentIds);
                            intent.PutExtra("StudentIds", StudentIds);
                            // The student screen starts and this one finishes, so pressing Back on
                            // StudentActivitiesActivity does not return to the scanner.
                            StartActivity(intent);
                            Finish();
                        }
                        else
                        {
                            if (scannedStudent.ClassStudentId == "AddNew")
                            {
                                // If the group is not found locally, AddStudentsActivity still
                                // starts, but without the Title and GroupId extras.
                                Groups groupItem = SQLClient.Instance.GetGroupById(GroupId);
                                Intent intent = new Intent(this, typeof(AddStudentsActivity));
                                if (groupItem != null)
                                {
                                    intent.PutExtra("Title", groupItem.DisplayName);
                                    intent.PutExtra("GroupId", groupItem.GroupId);
                                }
                                StartActivity(intent);
                                Finish();
                            }
                        }
                    }
                    else
                    {
                        // The scan page is item 0. Clearing scanSuccess lets the fragment accept
                        // another scan after a miss.
                        StudentQRCodeFragment scanFragment = _adapter.InstantiateItem(_pager, 0).JavaCast<StudentQRCodeFragment>();
                        scanFragment.scanSuccess = false;
                        if (scanFragment.txterror != null)
                        {
                            scanFragment.txterror.Visibility = ViewStates.Visible;
                            scanFragment.txterror.Text = this.Resources.GetString(Resource.String.invalid_qr_code);
                        }
                    }
                }
                else
                {
                    JObject response = new JObject();
                    // The progress dialog is shown only for a typed code; a QR-only check runs
                    // without one. The dialog is dismissed only while the activity is still alive,
                    // because the await may outlast it.
                    if (!string.IsNullOrEmpty(Code)) // if code is not empty
                    {
                        using (ProgressDialog dialog = Util.GetProgressDialog(this, this.Resources.GetString(Resource.String.please_wait)))
                        {
                            try
                            {
                                // The typed code and the scanned value are sent together in one
                                // validation call.
                                response = await APIClient.Instance.ValidateCodeAsync(Code, Qrcode);
                            }
                            finally
                            {
                                if (Util.IsActivityNotFinished(this))
                                    dialog.Dismiss();
                            }
                        }
                    }
                    else
                    {
                        // Reached when Code is null or empty, which means the scanned value is
                        // what gets validated.
                        response = await APIClient.Instance.ValidateCodeAsync(Code, Qrcode);
                    }

                    // HasValues guards against an empty response object. A response that has
                    // values but no "status" key gives null here, and the following Equals throws
                    // into the inner catch-free path, so it ends up in the outer catch.
                    if (response.HasValues && response.Value<string>("status").Equals("success", StringComparison.OrdinalIgnoreCase))
                    {
                        // Runs only on a "success" status; any throw in here is logged under its
                        // own tag and the outer catch is never reached, so the scan tab's
                        // scanSuccess flag is not reset on this path.
                        try
                        {
                            // Set before any branch runs, so it stays true even when a branch
                            // below stops early with a toast or a dialog.
                            IsScanCompleted = true;
                            string studentAccess = string.Empty;
                            string responseGroupId = string.Empty;
                            string studentId = string.Empty;
                            string teacherId = string.Empty;
                            string codeType = string.Empty;
                            string role = string.Empty;
                            string ChildId = string.Empty;
                            JArray JStudentdata = new JArray();
                            // The trimmed code is both set as a people property and attached to
                            // the GETINVITED_SIGNUPWITH_INVITATION event, using the same JSON
                            // object.
                            if (Mixpanel != null)
                            {
                                Org.Json.JSONObject jobjectEvent = new Org.Json.JSONObject();
                                jobjectEvent.Put("Invitation Code", Code.Trim());
                                Mixpanel.PeopleSet(jobjectEvent);
                                Mixpanel.Track(MixpanelEvents.GETINVITED_SIGNUPWITH_INVITATION, jobjectEvent);
                            }
                            // Each field is read with GetWithDefault and an empty default. The
                            // branch tests below therefore compare against empty strings and empty
                            // collections, not against nulls.
                            JObject responseData = response.GetWithDefault("data", new JObject());
                            studentAccess = responseData.GetWithDefault("studentAccess", string.Empty);
                            responseGroupId = responseData.GetWithDefault("groupId", string.Empty);
                            codeType = responseData.GetWithDefault("codeType", string.Empty);
                            studentId = responseData.GetWithDefault("studentId", string.Empty);
                            // The teacher id is nested in teacherProfile; a missing profile gives
                            // an empty id.
                            teacherId = responseData.GetWithDefault("teacherProfile", new JObject()).GetWithDefault("id", string.Empty);
                            // The student list matters in the branches below: an empty list
                            // together with the "allowed" studentAccess value leads to creating a
                            // new student account.
                            JStudentdata = responseData.GetWithDefault("studentList", new JArray());
                            role = responseData.GetWithDefault("role", string.Empty);
                            ChildId = responseData.GetWithDefault("childId", string.Empty);
                            if (Comman.IsLogout())
                            {
                                // These values are kept only while logged out, so later sign-up
                                // screens can read the validated invitation.
                                Comman.InvitationCodeValidRes = responseData;
                                Comman.InvitationCode = Code;
                            }

                            // Branches on codeType with a case-sensitive comparison against
                            // "studentCode", "groupCode" and "personalCode". Any other type
                            // matches no branch, and the screen stays open with no message.
                            if (responseData != null && codeType.Equals("studentCode"))
                            {

                                // A logged-in student who comes from the main screen with a
                                // complete student code is asked to merge profiles, and no
                                // navigation follows.
                                if (isFromMainactivity && !string.IsNullOrEmpty(responseGroupId) && !string.IsNullOrEmpty(studentId) && !string.IsNullOrEmpty(teacherId) && Validations.UserIsStudent())
                                {
                                    // MergeProfileDialog gets the group, teacher and student ids
                                    // plus the code. The return keeps this screen open underneath
                                    // the dialog.
                                    new MergeProfileDialog(this, responseGroupId, teacherId, studentId, Code).Show();
                                    return;
                                }
                                else if (JStudentdata.Count == 0 && !string.IsNullOrEmpty(studentAccess) && studentAccess.Equals(Resources.GetString(Resource.String.Student_allowed_creating_new_accounts)))
                                {
                                    // Creating a new student account needs a logged-out user; a
                                    // logged-in user only sees a toast.
                                    if (!Comman.IsLogout())
                                    {
                                        Util.CustomToastShort(this, Resources.GetString(Resource.String.user_already_loggedin_text));
                                        return;
                                    }
                                    // The QR value and the code are saved to Settings before each
                                    // move to an account-creation or student-name screen.
                                    Settings.Instance.StudentQRCode = Qrcode;
                                    Settings.Instance.StudentCode = Code;
                                    Intent intent = new Intent(this, typeof(CreateNewStudentAccountActivity));
                                    // This branch passes the whole response as strResponce, while
                                    // the final else branch passes only the serialized data object
                                    // under the same key.
                                    intent.PutExtra("strResponce", response.ToString());
                                    intent.PutExtra("strInvitationCode", Code);
                                    intent.PutExtra("IsMiddleClass", true);
                                    StartActivity(intent);
                                    Util.EnterAnim(this);
                                    // Finish closes only this screen, unlike the FinishAffinity
                                    // used in the student-name branch below.
                                    Finish();
                                }
                                else if (!Comman.IsLogout() && (!string.IsNullOrEmpty(studentAccess) && studentAccess.Equals(Resources.GetString(Resource.String.Student_not_allowed_creating_new_accounts))))
                                {
                                    // A logged-in user whose student code does not allow new
                                    // accounts gets the same already-logged-in toast, and no
                                    // navigation follows.
                                    Util.CustomToastShort(this, Resources.GetString(Resource.String.user_already_loggedin_text));
                                    return;
                                }
                                else
                                {
                                    // Reached when the code does not ask for a new account (the
                                    // list is not empty, or the access value is not "allowed") and
                                    // the logged-in, not-allowed case does not apply.
                                    Settings.Instance.StudentQRCode = Qrcode;
                                    Settings.Instance.StudentCode = Code;
                                    Intent intent = new Intent(this, typeof(StudentNameActivity));
                                    intent.PutExtra("strResponce", responseData.Serialize());
                                    intent.PutExtra("isFromStartUp", true);
                                    intent.PutExtra("GroupId", responseGroupId);
                                    intent.PutExtra("isShowRightArrow", true);
                                    // FinishAffinity clears the whole task before the student-name
                                    // screen starts, so Back cannot return into the old flow.
                                    FinishAffinity();
                                    StartActivity(intent);
                                    Util.EnterAnim(this);
                                }

                            }
                            else if (responseData != null && codeType.Equals("groupCode"))
                            {
                                // Repeats the student-code new-account test and adds the
                                // requirement that the returned role is "st".
                                if (!string.IsNullOrEmpty(role) && role.Equals("st") && JStudentdata.Count == 0 && !string.IsNullOrEmpty(studentAccess) && studentAccess.Equals(Resources.GetString(Resource.String.Student_allowed_creating_new_accounts)))
                                {
                                    if (!Comman.IsLogout())
                                    {
                                        // A logged-in student joins the group straight away. Any
                                        // other logged-in role only gets the already-logged-in
                                        // toast below.
                                        if (Validations.UserIsStudent())
                                        {
                                            try
                                            {
                                                using (ProgressDialog dialog = Util.GetProgressDialog(this, "Please wait ..."))
                                                {
                                                    // Join first and then refresh the group details, so
                                                    // GroupMainActivity opens with up-to-date local
                                                    // data.
                                                    try
                                                    {
                                                        // Only the group id is passed to the join call,
                                                        // together with null and false for its other
                                                        // arguments.
                                                        await APIClient.Instance.JoinGroupAndClassByAccessCode(responseGroupId, null, null, false);
                                                        await APIClient.Instance.UpdateGroupDetailsAsync(responseGroupId, false, false, false);
                                                    }
                                                    finally
                                                    {
                                                        dialog.Dismiss();
                                                    }

                                                    // GroupMainActivity starts only if both API calls
                                                    // succeed. A failure goes to the catch below, which
                                                    // logs it, and then the return runs without any
                                                    // navigation.
                                                    Intent groupIntent = new Intent(this, typeof(GroupMainActivity));
                                                    groupIntent.PutExtra("GroupId", responseGroupId);
                                                    groupIntent.PutExtra("isFromAccessCodeJoin", true);
                                                    StartActivity(groupIntent);
                                                }



                                            }
                                            catch (Exception e)
                                            {
                                                Comman.MintException(Class.SimpleName, "NextHandleClick => CallGroupMainScreen", e);
                                            }
                                            // Returns after both success and failure, so the toast
                                            // below is reached only by logged-in users who are not
                                            // students.
                                            return;
                                        }
                                        Util.CustomToastShort(this, Resources.GetString(Resource.String.user_already_loggedin_text));
                                        return;
                                    }

                                    // Logged-out path: the same account-creation screen as in the
                                    // student-code branch, with IsShowFirstLastName added. This
                                    // screen is not finished here.
                                    Settings.Instance.StudentQRCode = Qrcode;
                                    Settings.Instance.StudentCode = Code;
                                    Intent intent = new Intent(this, typeof(CreateNewStudentAccountActivity));
                                    intent.PutExtra("strResponce", response.ToString());
                                    intent.PutExtra("strInvitationCode", Code);
                                    intent.PutExtra("IsShowFirstLastName", true);
                                    intent.PutExtra("IsMiddleClass", true);
                                    StartActivity(intent);
                                    Util.EnterAnim(this);
                                }
                                else if (!string.IsNullOrEmpty(role) && role.Equals("st"))
                                {
                                    if (!Comman.IsLogout() && (!string.IsNullOrEmpty(studentAccess) && studentAccess.Equals(Resources.GetString(Resource.String.Student_not_allowed_creating_new_accounts))))
                                    {
                                        // A logged-in user using a student code that does not
                                        // allow new accounts is logged out before the student-name
                                        // flow.
                                        await Util.Logout(true, true);
                                    }
                                    // Whether or not a logout happened just above, the code pair
                                    // is saved and the student-name flow starts with both the full
                                    // response and the student list.
                                    Settings.Instance.StudentQRCode = Qrcode;
                                    Settings.Instance.StudentCode = Code;
                                    Intent intent = new Intent(this, typeof(StudentNameActivity));
                                    intent.PutExtra("strResponce", response.ToString());
                                    intent.PutExtra("JStudentdata", JStudentdata.ToString());
                                    intent.PutExtra("isFromStartUp", true);
                                    intent.PutExtra("GroupId", responseGroupId);
                                    intent.PutExtra("isShowRightArrow", true);
                                    // Clears the task the same way as the student-code name flow,
                                    // so Back cannot return to the previous screens.
                                    FinishAffinity();
                                    StartActivity(intent);
                                    Util.EnterAnim(this);
                                }
                                else
                                {
                                    // Handles non-student roles. Logged-in users either join
                                    // directly or go on to add a child, and logged-out users go to
                                    // the free-class join screen.
                                    if (!Comman.IsLogout())
                                    {
                                        Core.Groups groupItem = null;
                                        if (!string.IsNullOrEmpty(responseGroupId))
                                        {
                                            // The group is looked up locally only when the
                                            // response has a group id, so an empty id leaves
                                            // groupItem null.
                                            groupItem = SQLClient.Instance.GetGroupById(responseGroupId);
                                        }
                                        // A group of type group, or one already stored locally, is
                                        // joined directly; any other group goes to the add-child
                                        // screen.
                                        if (Validations.GroupIsGroup(responseData.GetWithDefault("type", string.Empty)) || groupItem != null)
                                        {
                                            try
                                            {
                                                using (ProgressDialog dialog = Util.GetProgressDialog(this, "Please wait ..."))
                                                {
                                                    try
                                                    {
                                                        await APIClient.Instance.JoinGroupAndClassByAccessCode(responseGroupId, null, null, false);
                                                        await APIClient.Instance.UpdateGroupDetailsAsync(responseGroupId, false, false, false);
                                                    }
                                                    finally
                                                    {
                                                        dialog.Dismiss();
                                                    }

                                                    Intent intent = new Intent(this, typeof(GroupMainActivity));
                                                    intent.PutExtra("GroupId", responseGroupId);
                                                    intent.PutExtra("isFromAccessCodeJoin", true);
                                                    StartActivity(intent);
                                                }
                                            }
                                            catch (Exception e)
                                            {
                                                Comman.MintException(Class.SimpleName, "NextHandleClick => CallGroupMainScreen", e);
                                            }
                                        }
                                        else
                                        {
                                            // Reached by logged-in users when the group is not of
                                            // type group and is not stored locally. The code, the
                                            // data object and childId go to the add-child screen.
                                            Intent intent = new Intent(this, typeof(AccessCodeJoinClassParentAddChildActivity));
                                            intent.PutExtra("GroupId", responseGroupId);
                                            intent.PutExtra("InvitationCode", Code);
                                            intent.PutExtra("IsFromEnterCodeActivity", true);
                                            // IsCityMode is added when Validations reports a
                                            // neighborhood subType or a city type. Otherwise the
                                            // extra is left out.
                                            if (Validations.GroupIsNeighborhood(responseData.GetWithDefault("subType", string.Empty)) || Validations.GroupisCity(responseData.GetWithDefault("type", string.Empty)))
                                            {
                                                intent.PutExtra("IsCityMode", true);
                                            }
                                            intent.PutExtra("ValidRes", responseData.Serialize());
                                            intent.PutExtra("childId", ChildId);
                                            StartActivity(intent);
                                        }
                                    }
                                    else
                                    {
                                        // Logged-out users with a non-student group code go to the
                                        // free-class join screen, which gets the serialized data
                                        // object and childId.
                                        Intent intent = new Intent(this, typeof(AccessCodeJoinFreeClassActivity));
                                        intent.PutExtra("ValidRes", responseData.Serialize());
                                        intent.PutExtra("childId", ChildId);
                                        StartActivity(intent);
                                    }
                                    // Runs after each non-student path, including after a failed
                                    // join whose exception was caught and logged above.
                                    Util.EnterAnim(this);
                                }
                            }

                            else if (responseData != null && codeType.Equals("personalCode"))
                            {
                                // The email is read with an empty default and passed to
                                // SignUpActivity together with the trimmed code and the subType.
                                string email = responseData.GetWithDefault("email", string.Empty);
                                // Capitalises the first letter of role for the sign-up title, e.g.
                                // "teacher" becomes "Teacher". An empty role makes Substring(1)
                                // throw, and the inner catch swallows that.
                                role = role.Substring(0, 1).ToUpper() + role.Substring(1);

                                // The capitalised role is used both as the sign-up screen's Title
                                // and as its Role extra.
                                Intent intent = new Intent(this, typeof(SignUpActivity));
                                intent.PutExtra("Title", role);
                                intent.PutExtra("Role", role);
                                intent.PutExtra("Email", email);
                                intent.PutExtra("InvitationCode", Code.Trim());
                                intent.PutExtra("ValidRes", responseData.Serialize());
                                intent.PutExtra("subType", responseData.GetWithDefault("subType", string.Empty));
                                StartActivity(intent);
                            }
                        }
                        catch (Exception e)
                        {
                            // Any exception in the success branch is logged under this tag, and
                            // the activity stays open with no message to the user.
                            Comman.MintException(Class.SimpleName, "NextHandleClick => status-success", e);
                        }
                    }
                    else if (response.HasValues && response.Value<string>("status").Equals("Failure", StringComparison.OrdinalIgnoreCase)
                    && response.HasValues && string.Equals(response.Value<string>("errorCode"), "StudentLimitReached", StringComparison.OrdinalIgnoreCase))
                    {
                        // For a Failure with errorCode StudentLimitReached, the server's own error
                        // text is shown as a toast, and no generic invalid-code message follows.
                        string errorMessage = response.Value<string>("error");
                        Util.CustomToast(this, errorMessage);
                        // Writes only to the console, and the user sees nothing more than the
                        // toast above.
                        Console.WriteLine("failed");
                    }
                    else
                    {
                        // The toast is posted to the UI thread, because after the await the code
                        // may be running elsewhere.
                        RunOnUiThread(delegate ()
                        {
                            try
                            {

                                // The message depends on input: a QR value reports an invalid QR
                                // code, otherwise an invalid invitation code.
                                if (!string.IsNullOrEmpty(Qrcode))
                                {
                                    Util.CustomToastShort(this, Resources.GetString(Resource.String.invalid_qr_code));
                                }
                                else
                                {
                                    Util.CustomToastShort(this, Resources.GetString(Resource.String.invalid_invitation_code));
                                }

                            }
                            catch (Exception e)
                            {
                                Comman.MintException(Class.SimpleName, "StudentCode_StatudFailed", e);
                            }
                        });
                        // Clears only the local parameter and has no effect on the caller.
                        Code = string.Empty;
                    }
                }

            }
            catch (Exception e)
            {
                // A scan that throws must also clear scanSuccess, or the scan tab would stay
                // blocked.
                if (IsFromBarcodeScan)
                {
                    // In a barcode launch the only page is the scan page at index 0, so this
                    // reaches the same fragment that sent the scan.
                    StudentQRCodeFragment scanFragment = _adapter.InstantiateItem(_pager, 0).JavaCast<StudentQRCodeFragment>();
                    scanFragment.scanSuccess = false;
                }
                Comman.MintException(Class.SimpleName, "InvitationCode", e);
            }

        }


    }
}
