using System;
using Android.OS;
using AndroidX.Core.Content;
using Android.Views;
using Android.Content;
using Android.App;
using AndroidX.Fragment.App;
using Android.Content.PM;
using Android;
using Android.Net;
using Solderel.Core;
using Java.IO;
using Android.Provider;
using Newtonsoft.Json.Linq;
using static Solderel.Android.PermissionManager;
using FragmentManager = AndroidX.Fragment.App.FragmentManager;
using Uri = Android.Net.Uri;
using Environment = Android.OS.Environment;
using Android.Util;
using Android.Runtime;

namespace Solderel.Android
{
    [Activity(Label = "BaseSolderelFragmentActivity", Exported = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class BaseSolderelFragmentActivity : FragmentActivity
    {
        protected SolderelMixpanel Mixpanel { get; set; }

        DialogForUpadteVersion forceUpdateMinVersionDialog;

        protected override void OnCreate(Bundle bundle)
        {
#if !DEBUG
            try
            {
                Mixpanel = SolderelMixpanel.GetInstance(this);
                Util.SetMixpanelPeople(Mixpanel);
            }
            catch (Exception ex)
            {
                Comman.MintException("BaseSolderelFragmentActivity", "OnCreate", ex);
            }
#endif
            base.OnCreate(bundle);
        }

        protected override void OnResume()
        {
            try
            {
                base.OnResume();
                if (!Comman.IsNetworkAvailable)
                {
                    Util.CustomToastShort(this, this.Resources.GetString(Resource.String.Common_NoInternetConnection));
                    return;
                }
#if !DEBUG
                if (Mixpanel != null && !this.IsFinishing)
                {
                    Mixpanel = SolderelMixpanel.GetInstance(this);
                    Util.SetMixpanelPeople(Mixpanel);
                }
#endif
                APIClient.Instance.FailedAuthentication += HandleFailedAuthenticationEvent;
                APIClient.Instance.ShowOutageToolTip += APIClient_Instance_ShowOutageToolTip;
                APIClient.Instance.AppUpdateVersion += APIClient_Instance_AppUpdateVersion;
                Util.SetOutageToolTip(this);
                Util.ToggleTimeZoneToolTip(this);
                APIClient.Instance.GetAppUpdateAsync();
            }
            catch (Exception ex)
            {
                Comman.MintException("BaseSolderelFragmentActivity", "OnResume", ex);
            }
        }

        private void APIClient_Instance_AppUpdateVersion(string resUpdate)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(resUpdate) && !IsFinishing)
                {
                    var jsonObject = JObject.Parse(resUpdate);
                    if (jsonObject != null && jsonObject.HasValues && !IsFinishing)
                    {
                        var curVersion = jsonObject.GetWithDefault<int>("curVersion", 0);
                        var promptUpdateToLatest = jsonObject.GetWithDefault<bool>("promptUpdateToLatest", false);
                        var forceUpdateMinVersion = jsonObject.GetWithDefault<int>("forceUpdateMinVersion", 0);
                        var appVersionCode = 0;
                        try
                        {
                            appVersionCode = PackageManager.GetPackageInfo(this.PackageName, PackageInfoFlags.Activities).VersionCode;
                        }
                        catch (Exception ex)
                        {
                            Comman.MintException("BaseSolderelFragmentActivity", "APIClient_Instance_AppUpdateVersion-AppVersionCode", ex);
                        }
                        if (appVersionCode < curVersion && promptUpdateToLatest && curVersion > Util.GetLastServiceCurVersion())
                        {
                            if (promptUpdateToLatest)
                            {
                                if (forceUpdateMinVersionDialog != null)
                                {
                                    forceUpdateMinVersionDialog.Dismiss();
                                }
                                forceUpdateMinVersionDialog = new DialogForUpadteVersion(this, resUpdate);
                                forceUpdateMinVersionDialog.Show();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("BaseSolderelFragmentActivity", "APIClient_Instance_AppUpdateVersion", ex);
            }
        }

        private void APIClient_Instance_ShowOutageToolTip(string res, bool isShow, bool isPlanned)
        {
            try
            {
                if (isPlanned)
                {
                    Util.SetbloomzPlannedOutage(res);
                }
                else
                {
                    Util.SetbloomzNotifications(res);
                }
                if (isShow)
                {
                    Util.SetOutageToolTip(this);
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(Util.GetbloomzPlannedOutage()))
                    {
                        Util.RemoveOutageToolTip(this, false);
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("BaseSolderelFragmentActivity", "APIClient_Instance_ShowOutageToolTip", ex);
            }
        }
        protected override void OnPause()
        {
            try
            {
                APIClient.Instance.FailedAuthentication -= HandleFailedAuthenticationEvent;
                APIClient.Instance.ShowOutageToolTip -= APIClient_Instance_ShowOutageToolTip;
                APIClient.Instance.AppUpdateVersion -= APIClient_Instance_AppUpdateVersion;
            }
            catch (Exception ex)
            {
                Comman.MintException("BaseSolderelFragmentActivity", "OnPause", ex);
            }
            base.OnPause();
        }

        async void HandleFailedAuthenticationEvent()
        {
            try
            {
                if (!Class.SimpleName.Equals("StartupScreenActivity") && !Class.SimpleName.Equals("LoginActivity"))
                {
                    if (!Comman.IsLogout())
                    {
                        await Util.Logout(true, false);
                        var intent = new Intent(this, typeof(StartupScreenActivity));
                        intent.AddFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask | ActivityFlags.ClearTask | ActivityFlags.BroughtToFront);
                        intent.PutExtra("IsFromSessiionExpired", true);
                        StartActivity(intent);
                        Util.DeleteBloomPhotoDirectory();
                        Finish();
                    }
                    else
                    {
                        Finish();
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("BaseSolderelFragmentActivity", "HandleFailedAuthenticationEvent", ex);
            }
        }

        protected override void OnDestroy()
        {
            try
            {
                base.OnDestroy();
                using (var _view = (ViewGroup)Window.DecorView.RootView.FindViewById(global::Android.Resource.Id.Content))
                {
                    if (_view != null)
                    {
                        using (var viewGroup = (ViewGroup)_view.GetChildAt(0))
                        {
                            Util.UnbindDrawables(viewGroup);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("BaseSolderelFragmentActivity", "OnDestroy", ex);
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions,
           [GeneratedEnum] global::Android.Content.PM.Permission[] grantResults)
        {
            try
            {
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

                switch (requestCode)
                {
                    case (int)RequestCode.REQUEST_CODE_CAMERA:
                        {
                            if (PermissionManager.IsCameraPermissionAccept(this))
                            {
                                if (PermissionManager.SelectedOpenCameraType == OpenCameraType.TakeVideo)
                                {
                                    PermissionManager.TakeVideo(this);
                                }
                                else if (PermissionManager.SelectedOpenCameraType == OpenCameraType.TakePhoto)
                                {
                                    PermissionManager.TakePhoto(this);
                                }
                            }
                            else
                            {
                                if (permissions != null && permissions.Length > 0)
                                {
                                    var message = this.Resources.GetString(Resource.String.Permission_Microphone_Access_body).Replace("audio", "camera");
                                    var dialog = new NotificationTroubleshootConfirmationDialog(this, message, null, false, false,true);
                                    dialog.Show();
                                }
                                else
                                {
                                    Util.CustomToastShort(this, "Accept camera and storage permission");
                                }
                            }
                        }
                        break;
                    case (int)RequestCode.REQUEST_CODE_STORAGE:
                        {
                            if (PermissionManager.IsStoragePermissionAccept(this))
                            {
                                if (PermissionManager.SelectedOpenCameraType == OpenCameraType.DownloadPhoto)
                                {
                                    Util.DownloadPhotos(this, Util.DownloadUrlList, Util.FileName);
                                }
                                else if (PermissionManager.SelectedOpenCameraType == OpenCameraType.DownloadFile)
                                {
                                    Util.DownloadFile(Util.DownloadFileUrl, Util.FileName, this);
                                }
                                else if (PermissionManager.SelectedOpenCameraType == OpenCameraType.DownloadVideo)
                                {
                                    Util.DownloadVideoAsync(this, Util.FileName);
                                }
                                else if (PermissionManager.SelectedOpenCameraType == OpenCameraType.PickSinglePhoto
                                        || PermissionManager.SelectedOpenCameraType == OpenCameraType.PickMultiplePhoto
                                        || PermissionManager.SelectedOpenCameraType == OpenCameraType.PickSingleVideo
                                        || PermissionManager.SelectedOpenCameraType == OpenCameraType.PickMultipleVideo
                                        || PermissionManager.SelectedOpenCameraType == OpenCameraType.PickDocument)
                                {
                                    bool isPickMultiple = false;
                                    var isVideo = false;
                                    if (PermissionManager.SelectedOpenCameraType == OpenCameraType.PickMultiplePhoto
                                        || PermissionManager.SelectedOpenCameraType == OpenCameraType.PickMultipleVideo)
                                    {
                                        isPickMultiple = true;
                                    }
                                    if (PermissionManager.SelectedOpenCameraType == OpenCameraType.PickSingleVideo
                                           || PermissionManager.SelectedOpenCameraType == OpenCameraType.PickMultipleVideo)
                                    {
                                        isVideo = true;
                                    }
                                    if (PermissionManager.SelectedOpenCameraType != Solderel.Android.PermissionManager.OpenCameraType.PickDocument)
                                    {
                                        PermissionManager.OpenGallery(this, isPickMultiple, isVideo);
                                    }
                                    else
                                    {
                                        PermissionManager.OpenDocument(this);
                                    }
                                }
                            }
                            else
                            {
                                if (permissions != null && permissions.Length > 0)
                                {
                                    var view = new NotificationTroubleshootConfirmationDialog(this, this.Resources.GetString(Resource.String.Uploading_Issues_body), null, false, false,true);
                                    view.Show();
                                }
                                else
                                {
                                    Util.CustomToastShort(this, "Accept storage permission");
                                }
                            }
                        }
                        break;
                    case (int)RequestCode.REQUEST_CODE_VIDEO:
                        {
                            if (PermissionManager.IsVideoPermissionAccept(this))
                            {
                                if (PermissionManager.SelectedOpenCameraType == OpenCameraType.TakeVideo)
                                {
                                    PermissionManager.TakeVideo(this);
                                }
                            }
                            else
                            {
                                if (permissions != null && permissions.Length > 0)
                                {
                                    var message = this.Resources.GetString(Resource.String.Permission_Microphone_Access_body).Replace("audio", "camera");
                                    var dialog = new NotificationTroubleshootConfirmationDialog(this, message, null, false, false,true);
                                    dialog.Show();
                                }
                                else
                                {
                                    Util.CustomToastShort(this, "Accept camera and storage permission");
                                }
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("BaseSolderelFragmentActivity", "OnRequestPermissionsResult", ex);
            }
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            try
            {
                base.OnActivityResult(requestCode, resultCode, data);
                if (AddPhotoDialog.selectedImageUri != null)
                {
                    var ImageFile = new Java.IO.File(AddPhotoDialog.selectedImageUri.ToString().Replace("file://", ""));
                    if ((int)Build.VERSION.SdkInt >= 19)
                    {
                        Intent mediaScanIntent = new Intent("android.intent.action.MEDIA_SCANNER_SCAN_FILE");
                        Uri contentUri = Uri.FromFile(ImageFile);
                        mediaScanIntent.SetData(contentUri);
                        this.SendBroadcast(mediaScanIntent);
                    }
                    else
                    {
                        Intent intent = new Intent(Intent.ActionMediaMounted, Uri.Parse("file://"
                                + GetExternalFilesDir(Environment.ExternalStorageState)?.ToString()));
                        this.SendBroadcast(intent);
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("BaseSolderelFragmentActivity", "OnActivityResult", ex);
            }
        }
    }
}
