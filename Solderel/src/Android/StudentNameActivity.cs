/*
 * Lists the students of a class so a student can pick their own name, then signs that student in
 * and opens the main screen. The list comes from the local database for the group id held in
 * Settings.Instance.StudentGroupId. It falls back to a JSON student list passed in the
 * JStudentdata extra and is reloaded whenever the APIClient singleton raises
 * UpdateAllClassStudent. Tapping a row requests an auth code with the stored QR code or code, then
 * loads that student's profile and awards before starting MainActivity. The back button and the
 * Signout label both clear the stored student credentials and return to the startup screen.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Solderel.Core;
using Java.Lang;
using Newtonsoft.Json.Linq;
using static Android.Views.View;
using Console = System.Console;
using Math = Java.Lang.Math;
using Object = Java.Lang.Object;

namespace Solderel.Android
{
    /// <summary>
    /// Shows Student Name List
    /// </summary>
    [Activity(Label = "Student Name Screen", ScreenOrientation = ScreenOrientation.Portrait)]
    public class StudentNameActivity : BaseSolderelActivity
    {
        private ListView studentlstview;

        private LinearLayout llback;

        LinearLayout lnrSendMessageView;

        private TextView txtsave, txtHeading, txtClassname;

        private EditText edtAddNewParent;

        AddStudentAdapter adapter;

        /// <summary>
        /// Starts as the intent extra and may be replaced in SetData by
        /// Settings.Instance.StudentGroupId. It is sent as groupId when a student is picked.
        /// </summary>
        string GroupId = string.Empty;

        /// <summary>
        /// Read from the isShowRightArrow extra, false when absent, and only passed on to the
        /// adapter.
        /// </summary>
        bool isShowRightArrow;

        ImageView backarrow;

        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                base.OnCreate(bundle);
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.StudentNameActivity);
                studentlstview = (ListView)FindViewById(Resource.Id.studentlstview);
                txtsave = (TextView)FindViewById(Resource.Id.txtsave);
                llback = FindViewById<LinearLayout>(Resource.Id.llback);
                edtAddNewParent = (EditText)FindViewById(Resource.Id.edtAddNewParent);
                txtHeading = FindViewById<TextView>(Resource.Id.txtHeading);
                lnrSendMessageView = FindViewById<LinearLayout>(Resource.Id.lnrSendMessageView);
                txtClassname = FindViewById<TextView>(Resource.Id.txtClassname);
                backarrow = FindViewById<ImageView>(Resource.Id.backarrow);

                lnrSendMessageView.Visibility = ViewStates.Gone;

                GroupId = Intent.GetStringExtra("GroupId") ?? string.Empty;

                isShowRightArrow = Intent.GetBooleanExtra("isShowRightArrow", false);

                studentlstview.SetPadding(0, 0, 0, 0);

                txtHeading.Text = "Your Name";
                txtsave.Text = "Signout";
                backarrow.Visibility = ViewStates.Gone;
                // Hidden here, but SetData, called at the end of OnCreate, makes it visible again
                // with the stored group name.
                txtClassname.Visibility = ViewStates.Gone;

                // Writing the extra into Settings first means SetData reads back the same id now.
                // Later refreshes follow whatever Settings holds at that time.
                Settings.Instance.StudentGroupId = GroupId;
                adapter = new AddStudentAdapter(this, isShowRightArrow);
                studentlstview.Adapter = adapter;

                // Removing before adding keeps exactly one subscription of this handler on the
                // singleton. Removing a handler that is not attached does nothing.
                Solderel.Core.APIClient.Instance.UpdateAllClassStudent -= APIClient_Instance_UpdateAllClassStudent;
                Solderel.Core.APIClient.Instance.UpdateAllClassStudent += APIClient_Instance_UpdateAllClassStudent;


                SetData();
            }
            catch (System.Exception ex)
            {
                Comman.MintException(nameof(StudentNameActivity), "OnCreate", ex);
            }
        }

        /// <summary>
        /// Resolves the group id and loads the students from SQLClient. Only when that returns an
        /// empty list, not null, does it fall back to the JStudentdata extra, which it also saves
        /// to Settings.Instance.JStudentdata. The adapter is updated only with a non-empty list, so
        /// an empty result leaves the rows already shown. The class name label is shown with
        /// Settings.Instance.StudentGroupName on each call that gets that far.
        /// </summary>
        private async void SetData()
        {
            try
            {
                if (!string.IsNullOrEmpty(Settings.Instance.StudentGroupId))
                {
                    GroupId = Settings.Instance.StudentGroupId;
                }

                var lstClassStudent = SQLClient.Instance.GetClassStudent(GroupId,false);

                if (lstClassStudent != null && lstClassStudent.Count == 0)
                {
                    if (!string.IsNullOrEmpty(Intent.GetStringExtra("JStudentdata") ?? string.Empty))
                    {
                        Settings.Instance.JStudentdata = Intent.GetStringExtra("JStudentdata");
                        // If deserializing the extra throws, the catch below logs it, the label is
                        // not updated and the adapter keeps its current rows.
                        lstClassStudent = Intent.GetStringExtra("JStudentdata").Deserialize<List<ClassStudent>>();
                    }
                }
                txtClassname.Visibility = ViewStates.Visible;
                txtClassname.Text = Settings.Instance.StudentGroupName;
                if (lstClassStudent != null && lstClassStudent.Count > 0 && adapter != null)
                    adapter.UpdateData(lstClassStudent);
            }
            catch (System.Exception ex)
            {
                Comman.MintException(nameof(StudentNameActivity), "SetData", ex);
            }
        }

        /// <summary>
        /// Handler for the singleton's UpdateAllClassStudent event. It reruns SetData so the list
        /// reflects the latest stored students.
        /// </summary>
        private void APIClient_Instance_UpdateAllClassStudent()
        {
            try
            {
                SetData();
            }
            catch (System.Exception ex)
            {
                Comman.MintException(nameof(StudentNameActivity), "APIClient_Instance_UpdateAllClassStudent", ex);
            }
        }

        /// <summary>
        /// Wired to the Signout label, so signing out goes through the same logout path as the back
        /// button.
        /// </summary>
        public async void SaveHandleClick(object sender, EventArgs e)
        {
            OnBackPressed();
        }

        /// <summary>
        /// Signs in the tapped student. The auth request carries qrcode when a QR code is stored
        /// and code otherwise, never both, plus studentId and groupId. On success, the profile and
        /// awards are fetched and the dialog is closed. MainActivity then starts with the first
        /// profile value, the group id, the student id and display name, and the original
        /// JStudentdata extra.
        /// </summary>
        private async void Studentlstview_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                using (var progressDialog = Util.GetProgressDialog(this, "Please wait ..."))
                {
                    try
                    {
                        JObject authJObj = new JObject();

                        if (!string.IsNullOrEmpty(Solderel.Android.Settings.Instance.StudentQRCode))
                        {
                            authJObj.Add("qrcode", Solderel.Android.Settings.Instance.StudentQRCode);
                        }
                        else
                        {
                            authJObj.Add("code", Solderel.Android.Settings.Instance.StudentCode);
                        }

                        // No header views are added to this list, so e.Position indexes the
                        // adapter directly. The row's ClassStudentId becomes studentId.
                        authJObj.Add("studentId", adapter[e.Position].ClassStudentId);
                        authJObj.Add("groupId", GroupId);


                        // A false result skips profile loading; the dialog is closed and only a
                        // toast is shown.
                        if (await APIClient.Instance.GetStudentAuthCodeAsync(authJObj, false))
                        {
                            try
                            {
                                // lstProfileValues[0] below needs at least one value. An empty or
                                // null result throws there, and the inner catch closes the dialog
                                // and logs instead of navigating.
                                var lstProfileValues = await APIClient.Instance.GetStudentProfile(adapter[e.Position].ClassStudentId, false);
                                await APIClient.Instance.GetStudentAwards(adapter[e.Position].ClassStudentId, "", Util.IsDemo);

                                // Every branch, success or failure, dismisses the dialog before
                                // this method returns.
                                if (progressDialog != null && progressDialog.IsShowing)
                                {
                                    progressDialog.Dismiss();
                                    progressDialog.Dispose();
                                }

                                Intent intent = new Intent(this, typeof(MainActivity));
                                intent.PutExtra("IsFromStudentNameActivity", true);
                                intent.PutExtra("profileRes", lstProfileValues[0]);
                                intent.PutExtra("GroupId", Solderel.Android.Settings.Instance.StudentGroupId);
                                intent.PutExtra("PostById", adapter[e.Position].ClassStudentId);
                                intent.PutExtra("JStudentdata", Intent.GetStringExtra("JStudentdata"));
                                intent.PutExtra("PostByDisplayTitle1", adapter[e.Position].DisplayName);

                                StartActivity(intent);
                                Util.EnterAnim(this);
                            }
                            catch (System.Exception ex)
                            {
                                if (progressDialog != null && progressDialog.IsShowing)
                                {
                                    progressDialog.Dismiss();
                                    progressDialog.Dispose();
                                }
                                Comman.MintException(nameof(StudentNameActivity), "CallMemberDetailsActivityAsync -> APIClient.Instance.GetProfile(Id)", ex);
                            }
                        }
                        else
                        {
                            if (progressDialog != null && progressDialog.IsShowing)
                            {
                                progressDialog.Dismiss();
                                progressDialog.Dispose();
                            }
                            Util.CustomToastShort(this, "Enable to open student details.");
                        }
                    }
                    catch (System.Exception ex)
                    {
                        if (progressDialog != null && progressDialog.IsShowing)
                        {
                            progressDialog.Dismiss();
                            progressDialog.Dispose();
                        }
                        Comman.MintException(nameof(StudentNameActivity), "CallMemberDetailsActivityAsync -> APIClient.Instance.GetProfile(14)", ex);
                    }
                };
            }
            catch (System.Exception ex)
            {
                Comman.MintException(nameof(StudentNameActivity), "Studentlstview_ItemClick", ex);
            }
        }

        /// <summary>
        /// Click handlers are attached on each resume and removed in OnPause, keeping one
        /// subscription each. All dynamic launcher shortcuts are also cleared on each resume when
        /// Util.shortcutManager is set.
        /// </summary>
        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                txtsave.Click += SaveHandleClick;
                studentlstview.ItemClick += Studentlstview_ItemClick;

                if (Util.shortcutManager != null)
                    Util.shortcutManager.RemoveAllDynamicShortcuts();
            }
            catch (System.Exception ex)
            {
                Comman.MintException(nameof(StudentNameActivity), "OnResume", ex);
            }
        }

        /// <summary>
        /// Back never returns to the previous screen: the base method is not called. Instead, the
        /// awaited LogoutStudent clears the student session and opens the startup screen.
        /// </summary>
        public async override void OnBackPressed()
        {
            try
            {
                await LogoutStudent();
            }
            catch (System.Exception ex)
            {
                Comman.MintException(nameof(StudentNameActivity), "OnBackPressed", ex);
            }
        }

        protected override void OnPause()
        {
            try
            {
                base.OnPause();
                txtsave.Click -= SaveHandleClick;
                studentlstview.ItemClick -= Studentlstview_ItemClick;

            }
            catch (System.Exception ex)
            {
                Comman.MintException(nameof(StudentNameActivity), "OnPause", ex);
            }
        }

        /// <summary>
        /// Drops the singleton subscription made in OnCreate so the event no longer calls into this
        /// activity.
        /// </summary>
        protected override void OnDestroy()
        {
            try
            {
                base.OnDestroy();
                Solderel.Core.APIClient.Instance.UpdateAllClassStudent -= APIClient_Instance_UpdateAllClassStudent;
            }
            catch (System.Exception ex)
            {
                Comman.MintException(nameof(StudentNameActivity), "OnPause", ex);
            }
        }

        /// <summary>
        /// The stored QR code, code and cached student JSON are cleared before Util.Logout runs, so
        /// they are gone even if the logout throws. In that case, the catch logs it and no
        /// navigation happens.
        /// </summary>
        private async Task LogoutStudent()
        {
            try
            {
                using (var progressDialog = Util.GetProgressDialog(this, "Please wait ..."))
                {
                    Solderel.Android.Settings.Instance.StudentQRCode = string.Empty;
                    Solderel.Android.Settings.Instance.StudentCode = string.Empty;
                    Solderel.Android.Settings.Instance.JStudentdata = string.Empty;
                    await Util.Logout(true, true);

                    if (progressDialog != null && progressDialog.IsShowing)
                    {
                        progressDialog.Dismiss();
                        progressDialog.Dispose();
                    }

                }
                Intent startupScreenIntent = new Intent(this, typeof(StartupScreenActivity));
                // ClearTop removes any activities above an existing startup screen in the task.
                // Finish then closes this screen as well, so going back from the startup screen
                // does not return here.
                startupScreenIntent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.BroughtToFront);
                StartActivity(startupScreenIntent);
                Finish();
                OverridePendingTransition(Resource.Animation.enter, Resource.Animation.slide_out);//Exit
            }
            catch (System.Exception ex)
            {
                Comman.MintException(nameof(StudentNameActivity), "LogoutStudent", ex);
            }
        }

    }

    
}
