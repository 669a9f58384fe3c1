/*
 * Routes the app's requests for camera, video, gallery, document, audio and notification access
 * through Android runtime permissions, then starts the matching capture or picker activity. Each
 * pair of methods follows the same pattern: a Get method collects only the permissions not yet
 * granted and asks for them with ActivityCompat.RequestPermissions under a request code, and an Is
 * method builds the same list and reports whether it is empty. The entry points (TakePhoto,
 * TakeVideo, OpenGallery, OpenDocument) launch the activity at once when the check passes, and
 * otherwise store the pending action in the static SelectedOpenCameraType before asking for
 * permission. On Android 13 and later, the READ_MEDIA_* permissions are checked in place of
 * READ/WRITE_EXTERNAL_STORAGE.
 */
using System;
using System.Collections.Generic;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using AndroidX.Core.App;
using AndroidX.Core.Content;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Holds no instance state; every member is static, so the pending-action field below is shared
    /// across all activities that call in.
    /// </summary>
    public class PermissionManager
    {
        /// <summary>
        /// Written only just before a permission request is issued, by TakePhoto, OpenGallery,
        /// TakeVideo and OpenDocument, and left unchanged when permission is already granted;
        /// nothing in this class reads it back.
        /// </summary>
        public static OpenCameraType SelectedOpenCameraType;
        /// <summary>
        /// Package name checked by IsGooglePhotosInstalled; when that app is present and enabled,
        /// LaunchPhotosPicker tries the targeted chooser before its generic ACTION_PICK fallback.
        /// </summary>
        private static string GOOGLE_PHOTOS_PACKAGE_NAME = "com.google.android.apps.photos";
        /// <summary>
        /// Requests the permission set that IsCameraPermissionAccept checks: camera plus the media
        /// or storage permissions for the running API level. The request is asynchronous, and the
        /// result reaches the activity's permission callback under REQUEST_CODE_CAMERA.
        /// </summary>
        public static void GetCameraPermission(global::Android.App.Activity context)
        {
            try
            {
                // Camera is read first but appended last, so in the request array it follows the
                // media or storage entries.
                Permission cameraPermission = ContextCompat.CheckSelfPermission(context, Manifest.Permission.Camera);
                List<String> permissionRequest = new List<String>();

                {
                    // On API 33 and above, all three READ_MEDIA_* permissions are requested, audio
                    // included, even though only the camera is used here.
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu) // Android 13
                    {
                        Permission photoPermission = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadMediaImages);
                        Permission audioPermission = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadMediaAudio);
                        Permission videoPermission = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadMediaVideo);
                        if (photoPermission != Permission.Granted)
                        {
                            permissionRequest.Add(Manifest.Permission.ReadMediaImages);
                        }
                        if (audioPermission != Permission.Granted)
                        {
                            permissionRequest.Add(Manifest.Permission.ReadMediaAudio);
                        }
                        if (videoPermission != Permission.Granted)
                        {
                            permissionRequest.Add(Manifest.Permission.ReadMediaVideo);
                        }
                    }
                    else
                    {
                        // Below API 33, the legacy external storage pair is checked instead, write
                        // before read.
                        Permission writeExternal = ContextCompat.CheckSelfPermission(context, Manifest.Permission.WriteExternalStorage);
                        Permission readExternal = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadExternalStorage);
                        if (writeExternal != Permission.Granted)
                        {
                            permissionRequest.Add(Manifest.Permission.WriteExternalStorage);
                        }
                        if (readExternal != Permission.Granted)
                        {
                            permissionRequest.Add(Manifest.Permission.ReadExternalStorage);
                        }
                    }
                    // Only missing permissions are added; when everything is granted, the list
                    // stays empty and no dialog is shown.
                    if (cameraPermission != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.Camera);
                    }
                }

                // Skipping the call on an empty list matters, because RequestPermissions would
                // otherwise be invoked with nothing to ask for.
                if (permissionRequest.Count > 0)
                    ActivityCompat.RequestPermissions(context, permissionRequest.ToArray(), (int)RequestCode.REQUEST_CODE_CAMERA);
            }
            catch (Exception ex)
            {
                Comman.MintException("PermissionManager", "IsCameraPermission", ex);
            }

        }
        /// <summary>
        /// Returns true only when the camera and every media or storage permission for this API
        /// level are granted. It mirrors GetCameraPermission by building the same list of missing
        /// permissions and testing whether that list is empty.
        /// </summary>
        public static bool IsCameraPermissionAccept(global::Android.App.Activity context)
        {
            try
            {
                Permission cameraPermission = ContextCompat.CheckSelfPermission(context, Manifest.Permission.Camera);
                List<String> permissionRequest = new List<String>();

                {
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu) // Android 13
                    {
                        Permission photoPermission = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadMediaImages);
                        Permission audioPermission = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadMediaAudio);
                        Permission videoPermission = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadMediaVideo);
                        if (photoPermission != Permission.Granted)
                        {
                            permissionRequest.Add(Manifest.Permission.ReadMediaImages);
                        }
                        if (audioPermission != Permission.Granted)
                        {
                            permissionRequest.Add(Manifest.Permission.ReadMediaAudio);
                        }
                        if (videoPermission != Permission.Granted)
                        {
                            permissionRequest.Add(Manifest.Permission.ReadMediaVideo);
                        }
                    }
                    else
                    {
                        Permission writeExternal = ContextCompat.CheckSelfPermission(context, Manifest.Permission.WriteExternalStorage);
                        Permission readExternal = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadExternalStorage);
                        if (writeExternal != Permission.Granted)
                        {
                            permissionRequest.Add(Manifest.Permission.WriteExternalStorage);
                        }
                        if (readExternal != Permission.Granted)
                        {
                            permissionRequest.Add(Manifest.Permission.ReadExternalStorage);
                        }
                    }
                    if (cameraPermission != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.Camera);
                    }
                    // A list with one or more missing permissions gives false. For example, on API
                    // 33 with only READ_MEDIA_AUDIO denied, the count is 1 and the method returns
                    // false.
                    if (permissionRequest.Count > 0)
                        return false;
                    else
                        return true;

                }
            }
            catch (Exception ex)
            {
                Comman.MintException("PermissionManager", "IsAllCameraPermissionAccept", ex);
            }
            // Reached only after a caught exception, which is logged, so a failed check counts as
            // not granted.
            return false;

        }

        /// <summary>
        /// Uses request code 1116. The second check is WriteExternalStorage.
        /// </summary>
        public static void GetReadWritePhoneState(global::Android.App.Activity context)
        {
            // Checks READ_PHONE_STATE and WRITE_EXTERNAL_STORAGE without branching on API level,
            // and requests whichever are missing.
            try
            {
                Permission readPhone = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadPhoneState);
                Permission writeStorage = ContextCompat.CheckSelfPermission(context, Manifest.Permission.WriteExternalStorage);

                List<String> permissionRequest = new List<String>();

                if (readPhone != Permission.Granted)
                {
                    permissionRequest.Add(Manifest.Permission.ReadPhoneState);
                }
                if (writeStorage != Permission.Granted)
                {
                    permissionRequest.Add(Manifest.Permission.WriteExternalStorage);
                }
                if (permissionRequest.Count > 0)
                    ActivityCompat.RequestPermissions(context, permissionRequest.ToArray(), 1116);
            }
            catch (Exception ex)
            {
                Comman.MintException("PermissionManager", "GetReadWritePhoneState", ex);
            }

        }
        /// <summary>
        /// Boolean counterpart of GetReadWritePhoneState: true only when both the phone-state and
        /// the external-write permission are granted.
        /// </summary>
        public static bool IsReadWritePhoneStatePermissionAccept(global::Android.App.Activity context)
        {
            try
            {
                Permission readPhone = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadPhoneState);
                Permission writeStorage = ContextCompat.CheckSelfPermission(context, Manifest.Permission.WriteExternalStorage);

                List<String> permissionRequest = new List<String>();

                if (readPhone != Permission.Granted)
                {
                    permissionRequest.Add(Manifest.Permission.ReadPhoneState);
                }
                if (writeStorage != Permission.Granted)
                {
                    permissionRequest.Add(Manifest.Permission.WriteExternalStorage);
                }
                // Any missing entry gives false; both granted falls through to true.
                if (permissionRequest.Count > 0)
                    return false;
                return true;
            }
            catch (Exception ex)
            {
                Comman.MintException("PermissionManager", "IsReadWritePhoneStatePermissionAccept", ex);
            }
            return false;
        }

        /// <summary>
        /// Opens an email chooser with the given log files attached and a body describing the
        /// device, plus the signed-in profile when there is one. Each path in lstLogFile becomes a
        /// content URI through the FileProvider, so the receiving app can read files private to
        /// this app.
        /// </summary>
        public static void SendApplogs(Activity activity, List<string> lstLogFile)
        {
            try
            {
                // The device id is appended as the last line of the device description, after the
                // Build model, manufacturer, brand and OS release values.
                string nDeviceid = Util.GetDeviceID();
                string sText = string.Format("Device Type: {0}\nModel: {1}\nManufacture: {2}\nBrand: {3}\nSystem Version: {4}\nDeviceID: {5}", Build.User, Build.Model, Build.Manufacturer, Build.Brand, Build.VERSION.Release, nDeviceid);
                // ACTION_SEND_MULTIPLE is used because EXTRA_STREAM is filled below with a list of
                // URIs rather than a single one.
                var email = new Intent(global::Android.Content.Intent.ActionSendMultiple);
                email.PutExtra(global::Android.Content.Intent.ExtraEmail, new[] { "logs@support.example" });
                // With no profile, no subject is set and the body holds only the header line and
                // device details.
                if (Comman.Profile != null)
                {
                    // A null email or phone becomes an empty string here; ProfileId and
                    // DisplayName are formatted as they are.
                    string strprofile = string.Format("Email : {0}\nPhone: {1}\nProfile Id:{2}", Comman.Profile.PrimaryEmail ?? string.Empty, Comman.Profile.PrimaryPhone ?? string.Empty, Comman.Profile.ProfileId);
                    // The subject carries the same email and phone, so a profile with neither
                    // yields empty parentheses, e.g. "(...) () ()".
                    string subject = string.Format("Solderel Log from android app ({0}) ({1})", Comman.Profile?.PrimaryEmail ?? string.Empty, Comman.Profile?.PrimaryPhone ?? string.Empty);
                    string sText2 = string.Format("Solderel Log from android app\n{0}\n{1}\n{2}", Comman.Profile.DisplayName, strprofile, sText);
                    email.PutExtra(global::Android.Content.Intent.ExtraSubject, subject);
                    email.PutExtra(global::Android.Content.Intent.ExtraText, sText2);
                }
                else
                {
                    // Same header line as the profile branch, followed directly by the device
                    // details.
                    string sText2 = string.Format("Solderel Log from android app\n{0}", sText);
                    email.PutExtra(global::Android.Content.Intent.ExtraText, sText2);
                }
                
                // Collected as IParcelable because PutParcelableArrayListExtra takes a list of
                // parcelables; Android Uri implements that interface.
                List<IParcelable> lstFileuri = new List<IParcelable>();
                foreach (string strfile in lstLogFile)
                {
                    // One URI is added per input path, in input order, whether or not the file
                    // exists.
                    Java.IO.File file = new Java.IO.File(strfile);
                    if (file.Exists())
                    {
                        // The second argument false makes the file readable by everyone, not only
                        // the owner; this runs only for files that exist.
                        file.SetReadable(true, false);
                    }
                    // The authority string must match the FileProvider declared in the app
                    // manifest, and the file must sit under a path that provider exposes;
                    // otherwise GetUriForFile throws and the catch below logs it, so no chooser
                    // opens.
                    global::Android.Net.Uri uri = FileProvider.GetUriForFile(activity, "net.solderel.bloomzfileprovider", file);
                    lstFileuri.Add(uri);
                }
                
                // An empty lstLogFile still sends the intent, with an empty stream list.
                email.PutParcelableArrayListExtra(global::Android.Content.Intent.ExtraStream, lstFileuri);
                
                // The MIME type is set after the extras; it applies to the whole intent and
                // narrows which apps the chooser lists.
                email.SetType("text/csv");
                // Wrapping the intent in a chooser makes the user pick the mail app each time
                // instead of using a saved default.
                activity.StartActivity(Intent.CreateChooser(email, "Choose an Email client :"));
            }
            catch (Exception ex)
            {
                Comman.MintException("PermissionManager", "SendApplogs", ex);
            }
        }
        #region Camera only Permission

        /// <summary>
        /// Requests only the camera permission, without the media or storage set that
        /// GetCameraPermission adds. It shares REQUEST_CODE_CAMERA with that method, so the result
        /// callback receives the same code from either.
        /// </summary>
        public static void GetOnlyCameraPermission(global::Android.App.Activity context)
        {
            try
            {
                Permission cameraPermission = ContextCompat.CheckSelfPermission(context, Manifest.Permission.Camera);

                List<String> permissionRequest = new List<String>();

                if (cameraPermission != Permission.Granted)
                {
                    permissionRequest.Add(Manifest.Permission.Camera);
                }
                
                // With the camera already granted, the list is empty and no request is made.
                if (permissionRequest.Count > 0)
                    ActivityCompat.RequestPermissions(context, permissionRequest.ToArray(), (int)RequestCode.REQUEST_CODE_CAMERA);
            }
            catch (Exception ex)
            {
                Comman.MintException("PermissionManager", "IsCameraPermission", ex);
            }

        }
        /// <summary>
        /// True only when the camera permission is granted; it ignores storage and media
        /// permissions, unlike IsCameraPermissionAccept.
        /// </summary>
        public static bool IsOnlyCameraPermissionAccept(global::Android.App.Activity context)
        {
            try
            {
                Permission cameraPermission = ContextCompat.CheckSelfPermission(context, Manifest.Permission.Camera);

                List<String> permissionRequest = new List<String>();

                if (cameraPermission != Permission.Granted)
                {
                    permissionRequest.Add(Manifest.Permission.Camera);
                }
                if (permissionRequest.Count > 0)
                    return false;
                else
                    return true;
            }
            catch (Exception ex)
            {
                Comman.MintException("PermissionManager", "IsAllCameraPermissionAccept", ex);
            }
            return false;
        }
        #endregion
        #region Video 
        /// <summary>
        /// Requests what video capture needs: media or storage access for the API level, the camera
        /// and RECORD_AUDIO. The result arrives under REQUEST_CODE_VIDEO, and
        /// IsVideoPermissionAccept checks the same set.
        /// </summary>
        public static void GetVideoPermission(global::Android.App.Activity context)
        {

            try
            {
                // Two separate locals exist: AudioPermission holds RECORD_AUDIO, while
                // audioPermission inside the branch holds READ_MEDIA_AUDIO.
                Permission cameraPermission = ContextCompat.CheckSelfPermission(context, Manifest.Permission.Camera);
                Permission AudioPermission = ContextCompat.CheckSelfPermission(context, Manifest.Permission.RecordAudio);
                List<String> permissionRequest = new List<String>();

                {
                    if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu) // Android 13
                    {
                        Permission photoPermission = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadMediaImages);
                        Permission audioPermission = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadMediaAudio);
                        Permission videoPermission = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadMediaVideo);
                        if (photoPermission != Permission.Granted)
                        {
                            permissionRequest.Add(Manifest.Permission.ReadMediaImages);
                        }
                        if (audioPermission != Permission.Granted)
                        {
                            permissionRequest.Add(Manifest.Permission.ReadMediaAudio);
                        }
                        if (videoPermission != Permission.Granted)
                        {
                            permissionRequest.Add(Manifest.Permission.ReadMediaVideo);
                        }
                    }
                    else
                    {
                        Permission writeExternal = ContextCompat.CheckSelfPermission(context, Manifest.Permission.WriteExternalStorage);
                        Permission readExternal = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadExternalStorage);
                        if (writeExternal != Permission.Granted)
                        {
                            permissionRequest.Add(Manifest.Permission.WriteExternalStorage);
                        }
                        if (readExternal != Permission.Granted)
                        {
                            permissionRequest.Add(Manifest.Permission.ReadExternalStorage);
                        }
                    }
                    // Camera and microphone are appended after the storage entries, so the request
                    // array lists storage first.
                    if (cameraPermission != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.Camera);
                    }
                    // RECORD_AUDIO is needed so recorded video can include sound.
                    if (AudioPermission != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.RecordAudio);
                    }
                }


                // Shares REQUEST_CODE_VIDEO with GetRecordingPermission, so the callback cannot
                // tell which of the two issued the request.
                if (permissionRequest.Count > 0)
                    ActivityCompat.RequestPermissions(context, permissionRequest.ToArray(), (int)RequestCode.REQUEST_CODE_VIDEO);
            }
            catch (Exception ex)
            {
                Comman.MintException("PermissionManager", "IsCameraPermission", ex);
            }

        }

        /// <summary>
        /// Requests the GetVideoPermission set plus the three capture-output permissions, all under
        /// REQUEST_CODE_VIDEO. No Is method in this class checks this larger set, so
        /// IsVideoPermissionAccept can return true while these extra entries are still missing.
        /// </summary>
        public static void GetRecordingPermission(global::Android.App.Activity context)
        {

            try
            {
                Permission cameraPermission = ContextCompat.CheckSelfPermission(context, Manifest.Permission.Camera);
                Permission AudioInput = ContextCompat.CheckSelfPermission(context, Manifest.Permission.RecordAudio);
                // The three capture-output permissions are read up front and appended last, after
                // camera and microphone.
                Permission CaptureAudio = ContextCompat.CheckSelfPermission(context, Manifest.Permission.CaptureAudioOutput);
                Permission CaptureVideo = ContextCompat.CheckSelfPermission(context, Manifest.Permission.CaptureVideoOutput);
                Permission CaptureSecure = ContextCompat.CheckSelfPermission(context, Manifest.Permission.CaptureSecureVideoOutput);
                List<String> permissionRequest = new List<String>();

                // Same API 33 split as the other Get methods: three READ_MEDIA_* permissions on
                // newer systems, the external storage pair below that.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu) // Android 13
                {
                    Permission photoPermission = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadMediaImages);
                    Permission audioPermission = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadMediaAudio);
                    Permission videoPermission = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadMediaVideo);
                    if (photoPermission != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.ReadMediaImages);
                    }
                    if (audioPermission != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.ReadMediaAudio);
                    }
                    if (videoPermission != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.ReadMediaVideo);
                    }
                }
                else
                {
                    Permission writeExternal = ContextCompat.CheckSelfPermission(context, Manifest.Permission.WriteExternalStorage);
                    Permission readExternal = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadExternalStorage);
                    if (writeExternal != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.WriteExternalStorage);
                    }
                    if (readExternal != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.ReadExternalStorage);
                    }
                }
                if (cameraPermission != Permission.Granted)
                {
                    permissionRequest.Add(Manifest.Permission.Camera);
                }
                if (AudioInput != Permission.Granted)
                {
                    permissionRequest.Add(Manifest.Permission.RecordAudio);
                }
                if (CaptureAudio != Permission.Granted)
                {
                    permissionRequest.Add(Manifest.Permission.CaptureAudioOutput);
                }
                if (CaptureVideo != Permission.Granted)
                {
                    permissionRequest.Add(Manifest.Permission.CaptureVideoOutput);
                }
                if (CaptureSecure != Permission.Granted)
                {
                    permissionRequest.Add(Manifest.Permission.CaptureSecureVideoOutput);
                }

                // Only the missing entries are sent, so a repeat call after partial consent asks
                // only for the rest.
                if (permissionRequest.Count > 0)
                    ActivityCompat.RequestPermissions(context, permissionRequest.ToArray(), (int)RequestCode.REQUEST_CODE_VIDEO);
            }
            catch (Exception ex)
            {
                Comman.MintException("PermissionManager", "IsCameraPermission", ex);
            }

        }

        /// <summary>
        /// True only when the camera, RECORD_AUDIO and the media or storage permissions for the API
        /// level are all granted. The checks run in a different order from GetVideoPermission, but
        /// the set is the same, so the two stay consistent.
        /// </summary>
        public static bool IsVideoPermissionAccept(global::Android.App.Activity context)
        {

            try
            {
                List<String> permissionRequest = new List<String>();

                Permission cameraPermission = ContextCompat.CheckSelfPermission(context, Manifest.Permission.Camera);
                Permission audioPermission = ContextCompat.CheckSelfPermission(context, Manifest.Permission.RecordAudio);

                if (cameraPermission != Permission.Granted)
                {
                    permissionRequest.Add(Manifest.Permission.Camera);
                }
                if (audioPermission != Permission.Granted)
                {
                    permissionRequest.Add(Manifest.Permission.RecordAudio);
                }

                // On API 33 and above, all three READ_MEDIA_* permissions must be granted; below
                // that, both external storage permissions must be.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu) // Android 13
                {
                    Permission ReadImages = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadMediaImages);
                    Permission ReadAudio = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadMediaAudio);
                    Permission ReadVideo = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadMediaVideo);

                    if (ReadImages != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.ReadMediaImages);
                    }
                    if (ReadAudio != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.ReadMediaAudio);
                    }
                    if (ReadVideo != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.ReadMediaVideo);
                    }
                }
                else
                {
                    Permission ReadPermission = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadExternalStorage);
                    Permission WritePermission = ContextCompat.CheckSelfPermission(context, Manifest.Permission.WriteExternalStorage);

                    if (ReadPermission != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.ReadExternalStorage);
                    }
                    if (WritePermission != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.WriteExternalStorage);
                    }
                }

                // Any missing permission gives false. For example, a device below API 33 with the
                // camera and microphone granted but READ_EXTERNAL_STORAGE denied returns false.
                if (permissionRequest.Count > 0)
                    return false;
                return true;

            }
            catch (Exception ex)
            {
                Comman.MintException("PermissionManager", "IsAllCameraPermissionAccept", ex);
            }
            return false;
        }
        #endregion video 


        #region Storage 
        /// <summary>
        /// Requests storage access for picking files: READ_MEDIA_IMAGES and READ_MEDIA_VIDEO on API
        /// 33 and above (not READ_MEDIA_AUDIO), or the external read and write pair below that,
        /// under REQUEST_CODE_STORAGE.
        /// </summary>
        public static void GetStoragePermission(global::Android.App.Activity context)
        {

            try
            {
                List<String> permissionRequest = new List<String>();
                // Audio media is left out on purpose of this method's set, matching exactly what
                // IsStoragePermissionAccept tests.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu) // Android 13
                {
                    Permission ReadImages = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadMediaImages);
                    Permission ReadVideo = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadMediaVideo);

                    if (ReadImages != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.ReadMediaImages);
                    }
                    if (ReadVideo != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.ReadMediaVideo);
                    }
                }
                else
                {
                    Permission writeExternal = ContextCompat.CheckSelfPermission(context, Manifest.Permission.WriteExternalStorage);
                    Permission readExternal = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadExternalStorage);

                    if (writeExternal != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.WriteExternalStorage);
                    }
                    if (readExternal != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.ReadExternalStorage);
                    }
                }

                // No request is made when both permissions for the running level are already
                // granted.
                if (permissionRequest.Count > 0)
                    ActivityCompat.RequestPermissions(context, permissionRequest.ToArray(), (int)RequestCode.REQUEST_CODE_STORAGE);
            }
            catch (Exception ex)
            {
                Comman.MintException("PermissionManager", "GetStoragePermission", ex);
            }

        }
        /// <summary>
        /// Tests the same two permissions GetStoragePermission asks for, returning early per branch
        /// instead of building a list; OpenGallery and OpenDocument use it as their gate.
        /// </summary>
        public static bool IsStoragePermissionAccept(global::Android.App.Activity context)
        {
            try
            {
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu) // Android 13
                {
                    Permission ReadImages = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadMediaImages);
                    Permission ReadVideo = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadMediaVideo);

                    // Either media permission being denied is enough to fail; both are required.
                    if (ReadImages != Permission.Granted || ReadVideo != Permission.Granted)
                        return false;
                    return true;
                }
                else
                {
                    Permission writeExternal = ContextCompat.CheckSelfPermission(context, Manifest.Permission.WriteExternalStorage);
                    Permission readExternal = ContextCompat.CheckSelfPermission(context, Manifest.Permission.ReadExternalStorage);

                    // Below API 33, both read and write must be granted, even though the pickers
                    // started after this check only read.
                    if (readExternal != Permission.Granted || writeExternal != Permission.Granted)
                        return false;
                    return true;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("PermissionManager", "IsStoragePermissionAccept", ex);
            }
            // Reached only when the checks threw; the exception is logged and the result counts as
            // not granted.
            return false;
        }
        #endregion Storage

        /// <summary>
        /// Entry point for taking a photo. It launches the camera at once when
        /// IsCameraPermissionAccept passes, or else records TakePhoto as the pending action and
        /// asks for the same permission set.
        /// </summary>
        public static void TakePhoto(Activity activity)
        {
            try
            {
                // IsFinishing is checked in both branches, so nothing starts and no dialog appears
                // for an activity that is closing.
                if (IsCameraPermissionAccept(activity) && !activity.IsFinishing)
                {
                    OpenCameraForTakePhoto(activity);
                }
                else if (!activity.IsFinishing)
                {
                    // Set before the request, because RequestPermissions returns immediately and
                    // the grant arrives later through the activity's callback.
                    SelectedOpenCameraType = OpenCameraType.TakePhoto;
                    GetCameraPermission(activity);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("PermissionManager", "TakePhoto", ex);
            }
        }
        public static void OpenCameraForTakePhoto(Activity activity)
        {

            try
            {
                // IsThereAnAppToTakePictures is an extension on Activity; when it returns false, a
                // short toast is shown instead.
                if (activity.IsThereAnAppToTakePictures())
                {
                    var intent= new Intent(MediaStore.ActionImageCapture);
                    // GetExternalFilesDir(null) is the app-specific directory on external storage;
                    // its path string is wrapped in a new Java File.
                    var dir = new Java.IO.File(global::Android.App.Application.Context.GetExternalFilesDir(null).ToString());
                    
                    // Mkdir creates only the last path segment, so this relies on the parent
                    // directory already existing.
                    if (!dir.Exists())
                    {
                        dir.Mkdir();
                    }
                    
                    Java.IO.File file;
                    
                    // The name follows IMG_yyyyMMdd_HHmmss.png to the second, so two captures
                    // within the same second map to the same file.
                    string fileName ="IMG_" + new Java.Text.SimpleDateFormat("yyyyMMdd_HHmmss").Format(new Java.Util.Date()) + ".png";

                    file = new Java.IO.File(dir, fileName);
                    if (file != null)
                    {
                        // The camera app receives a content URI from the FileProvider, because it
                        // writes into storage private to this app; the same authority string is
                        // used in SendApplogs.
                        global::Android.Net.Uri _uri = FileProvider.GetUriForFile(activity, "net.solderel.bloomzfileprovider", file);
                        intent.PutExtra(MediaStore.ExtraOutput, _uri);
                        AddPhotoDialog.selectedImageUri = global::Android.Net.Uri.FromFile(file);
                        
                        // newPhotoUrl is stored only for these two activity types; any other
                        // caller gets only the static AddPhotoDialog value.
                        if (activity is MainActivity)
                        {
                            (activity as MainActivity).newPhotoUrl = global::Android.Net.Uri.FromFile(file).ToString();
                        }else if(activity is GroupMainActivity){
                            (activity as GroupMainActivity).newPhotoUrl = global::Android.Net.Uri.FromFile(file).ToString();
                        }
                        
                        // Request code 1012 is used when photo sharing is on, and 1000 otherwise;
                        // OpenCameraForVideo picks between the same two codes.
                        if (Settings.Instance.IsSharePhoto)
                        {
                            activity.StartActivityForResult(intent, 1012);
                        }
                        else
                        {
                            activity.StartActivityForResult(intent, 1000);
                        }
                    }
                }
                else
                {
                    // Shown when no camera handler is found; no permission or intent is attempted
                    // in that case.
                    Util.CustomToastShort(activity, "Your Phone not suppoted camera");
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("PermissionManager", "OpenCamera", ex);
            }
        }

        /// <summary>
        /// Entry point for picking photos or videos from the gallery. It launches the picker when
        /// IsStoragePermissionAccept passes, or else stores one of four pending types and calls
        /// GetStoragePermission.
        /// </summary>
        public static void OpenGallery(Activity activity, bool isMultiple, bool isVideo)
        {
            try
            {
                // The check is the storage one, not the camera one, because picking reads existing
                // media and does not capture.
                if (IsStoragePermissionAccept(activity) && !activity.IsFinishing)
                {
                    SelectGallery(activity, isMultiple, isVideo);
                }
                else if (!activity.IsFinishing)
                {
                    // The two flags map to exactly one of four values. For example, isVideo true
                    // with isMultiple false gives PickSingleVideo; every combination is covered,
                    // so one branch always matches.
                    if (isVideo && isMultiple)
                    {
                        SelectedOpenCameraType = OpenCameraType.PickMultipleVideo;
                    }
                    else if (isVideo && !isMultiple)
                    {
                        SelectedOpenCameraType = OpenCameraType.PickSingleVideo;
                    }
                    else if (!isVideo && isMultiple)
                    {
                        SelectedOpenCameraType = OpenCameraType.PickMultiplePhoto;
                    }
                    else if (!isVideo && !isMultiple)
                    {
                        SelectedOpenCameraType = OpenCameraType.PickSinglePhoto;
                    }
                    // All four pick types share GetStoragePermission, so the stored type is what
                    // tells the pending actions apart.
                    GetStoragePermission(activity);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("PermissionManager", "OpenGallery", ex);
            }

        }
        /// <summary>
        /// Starts the picker without checking permission; OpenGallery calls it only after the
        /// storage check passes. Videos get a chooser here under request code 1009, while images go
        /// to LaunchPhotosPicker.
        /// </summary>
        public static void SelectGallery(Activity _activity, bool isMultiple, bool isVideo)
        {
            try
            {
                if (isVideo)
                {
                    // ACTION_PICK over the external video collection starts a single-item media
                    // picker.
                    var videoIntent = new Intent(Intent.ActionPick, MediaStore.Video.Media.ExternalContentUri);
                    videoIntent.SetType("video/*");
                    // For multiple selection, the action becomes ACTION_GET_CONTENT, which honours
                    // EXTRA_ALLOW_MULTIPLE; the data URI and type set above remain on the intent.
                    if (isMultiple)
                    {
                        videoIntent.PutExtra(Intent.ExtraAllowMultiple, true);
                        videoIntent.SetAction(Intent.ActionGetContent);
                    }
                    // Video picks use 1009, while image picks from LaunchPhotosPicker use 1000, so
                    // the result code separates the two.
                    _activity.StartActivityForResult(Intent.CreateChooser(videoIntent, "Select Video"), 1009);

                }
                else
                {
                    // Image selection goes through LaunchPhotosPicker, which may build a targeted
                    // chooser before falling back.
                    LaunchPhotosPicker(_activity, isMultiple);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("PermissionManager", "SelectGallery", ex);
            }
        }
        /// <summary>
        /// Returns true only when the package named by GOOGLE_PHOTOS_PACKAGE_NAME is installed and
        /// enabled.
        /// </summary>
        public static bool IsGooglePhotosInstalled(Context context)
        {
            var pm = context.PackageManager;
            try
            {
                // GetPackageInfo throws NameNotFoundException for a package that is not installed,
                // which the catch below turns into false.
                var info = pm.GetPackageInfo(GOOGLE_PHOTOS_PACKAGE_NAME, PackageInfoFlags.Activities);
                if (info != null)
                {
                    // A package that is installed but disabled returns false through
                    // ApplicationInfo.Enabled.
                    return pm.GetApplicationInfo(GOOGLE_PHOTOS_PACKAGE_NAME, 0).Enabled;
                }
            }
            catch (PackageManager.NameNotFoundException ex)
            {
                // Only NameNotFoundException is handled here; other exceptions propagate to the
                // caller's try block.
                Comman.MintException("PermissionManager", "IsGooglePhotosInstalled", ex);
            }
            // Reached when the package is not installed or GetPackageInfo returned null.
            return false;
        }

        /// <summary>
        /// Opens an image picker for the calling activity. When the package from
        /// IsGooglePhotosInstalled is available, it first tries a chooser made of one GET_CONTENT
        /// intent per resolving app whose package name lacks "gallery"; on any failure there, it
        /// falls back to an ACTION_PICK chooser over the external images collection. Both paths use
        /// request code 1000.
        /// </summary>
        public static void LaunchPhotosPicker(Activity callingActivity, bool isMultiple)
        {
            try
            {
                // The null check comes first, so IsGooglePhotosInstalled is never called with a
                // null context; a null activity skips to the fallback, where starting the activity
                // throws and the outer catch logs it.
                if (callingActivity != null && IsGooglePhotosInstalled(callingActivity))
                {
                    try
                    {
                        // The first entry becomes the chooser's main target and the rest are
                        // passed as initial intents.
                        List<Intent> targetedShareIntents = new List<Intent>();
                        var _intent = new Intent();
                        _intent.SetAction(Intent.ActionPick);
                        _intent.SetType("image/*");
                        _intent.SetAction(Intent.ActionGetContent);
                        if (isMultiple)
                        {
                            _intent.PutExtra(Intent.ExtraAllowMultiple, true);
                        }
                        // The activities that can handle the query intent set which packages can
                        // appear in the targeted chooser.
                        var resInfo = callingActivity.PackageManager.QueryIntentActivities(_intent, 0);
                        for (int i = 0; i < resInfo.Count; i++)
                        {
                            // Null entries in the result list are skipped without stopping the
                            // loop.
                            if (resInfo[i] == null)
                                continue;
                            string _package = resInfo[i].ActivityInfo.PackageName;
                            // The match is a case-sensitive substring test. For example, resolved
                            // packages a.photos, b.gallery and c.files produce targeted intents
                            // for a.photos and c.files only.
                            if (!_package.Contains("gallery"))
                            {
                                var targetedShareIntent = new Intent();
                                targetedShareIntent.SetType("image/*");
                                targetedShareIntent.SetAction(Intent.ActionGetContent);
                                if (isMultiple)
                                {
                                    targetedShareIntent.PutExtra(Intent.ExtraAllowMultiple, true);
                                }
                                // Pinning each intent to one package makes the chooser show that
                                // app directly.
                                targetedShareIntent.SetPackage(_package);
                                targetedShareIntents.Add(targetedShareIntent);
                            }
                        }
                        // When no package passes the filter, indexing the empty list throws; the
                        // inner catch logs it and control continues to the generic picker below.
                        var chooserIntent = Intent.CreateChooser(targetedShareIntents[0], "Select Picture");
                        targetedShareIntents.RemoveAt(0);
                        // After removing the first entry, the remaining intents are passed as an
                        // array for the chooser to list alongside its main target. In the example
                        // above, c.files becomes the single initial intent.
                        chooserIntent.PutExtra(Intent.ExtraInitialIntents, targetedShareIntents.ToArray());
                        // The return skips the fallback, so the fallback runs only when the
                        // targeted path threw or was never tried.
                        callingActivity.StartActivityForResult(chooserIntent, 1000);
                        return;
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException("PermissionManager", "LaunchGooglePhotosPicker", ex);
                    }
                }
                // The fallback starts from ACTION_PICK on the external images collection, which
                // allows one selection.
                var intent = new Intent(Intent.ActionPick, MediaStore.Images.Media.ExternalContentUri);
                intent.SetType("image/*");
                // As in SelectGallery, multiple selection switches to ACTION_GET_CONTENT so
                // EXTRA_ALLOW_MULTIPLE takes effect.
                if (isMultiple)
                {
                    intent.PutExtra(Intent.ExtraAllowMultiple, true);
                    intent.SetAction(Intent.ActionGetContent);
                }
                // Uses the same request code, 1000, as the targeted path, so the caller handles
                // both results the same way.
                callingActivity.StartActivityForResult(Intent.CreateChooser(intent, "Select Picture"), 1000);
            }
            catch (Exception ex)
            {
                Comman.MintException("PermissionManager", "LaunchPhotosPicker", ex);
            }
        }

        /// <summary>
        /// Entry point for recording video. It opens the in-app recorder when
        /// IsVideoPermissionAccept passes, or else stores TakeVideo and requests the set from
        /// GetVideoPermission.
        /// </summary>
        public static void TakeVideo(Activity activity)
        {
            try
            {
                // The permission check runs first, and IsFinishing keeps a closing activity from
                // starting the recorder or a dialog.
                if (IsVideoPermissionAccept(activity) && !activity.IsFinishing)
                {
                    OpenCameraForVideo(activity);
                }
                else if (!activity.IsFinishing)
                {
                    // Stored before the asynchronous request, like the other entry points, so the
                    // pending action is set before the grant arrives.
                    SelectedOpenCameraType = OpenCameraType.TakeVideo;
                    GetVideoPermission(activity);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("PermissionManager", "TakeVideo", ex);
            }
        }
        /// <summary>
        /// Starts CameraVideoActivity with the boolean extra "CameraVideo" set to true, instead of
        /// a system capture intent. The result code depends on Settings.Instance.IsSharePhoto, as
        /// in OpenCameraForTakePhoto.
        /// </summary>
        public static void OpenCameraForVideo(Activity _activity)
        {
            try
            {
                if (_activity.IsThereAnAppToTakePictures())
                {
                    // The gate is the same IsThereAnAppToTakePictures extension used for photos,
                    // even though the activity launched is this app's own.
                    Intent intent = new Intent(_activity, typeof(CameraVideoActivity));
                    intent.PutExtra("CameraVideo", true);
                    // 1012 when sharing is on and 1000 otherwise; with 1000, a video result shares
                    // its code with image picks and document opens.
                    if (Settings.Instance.IsSharePhoto)
                    {
                        _activity.StartActivityForResult(intent, 1012);
                    }
                    else
                    {
                        _activity.StartActivityForResult(intent, 1000);
                    }
                }
                else
                {
                    Util.CustomToastShort(_activity, "Your Phone not suppoted camera");
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("PermissionManager", "OpenCameraForVideo", ex);
            }
        }
        /// <summary>
        /// Opens any file type once storage permission is present. It uses ACTION_OPEN_DOCUMENT on
        /// API 19 and above, and a GET_CONTENT chooser on older systems; both use request code
        /// 1000.
        /// </summary>
        public static void OpenDocument(Activity activity)
        {
            try
            {
                if (IsStoragePermissionAccept(activity) && !activity.IsFinishing)
                {
                    // ACTION_OPEN_DOCUMENT arrived with API 19, so older versions use
                    // ACTION_GET_CONTENT in a chooser.
                    if ((int)Build.VERSION.SdkInt < 19)
                    {
                        Intent _intent = new Intent();
                        _intent.SetType("*/*");
                        _intent.AddCategory(Intent.CategoryOpenable);
                        _intent.SetAction(Intent.ActionGetContent);
                        activity.StartActivityForResult(Intent.CreateChooser(_intent, "Select File"), 1000);
                    }
                    else
                    {
                        Intent intent = new Intent(Intent.ActionOpenDocument);
                        intent.AddCategory(Intent.CategoryOpenable);
                        intent.SetType("*/*");
                        activity.StartActivityForResult(intent, 1000);
                    }
                }
                else if (!activity.IsFinishing)
                {
                    // Without permission, PickDocument is stored and the same storage request as
                    // the gallery is issued.
                    SelectedOpenCameraType = OpenCameraType.PickDocument;
                    GetStoragePermission(activity);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("PermissionManager", "TakeVideo", ex);
            }
        }
        #region Audio 
        /// <summary>
        /// Requests RECORD_AUDIO together with the media or storage set for the API level, using
        /// request code 55.
        /// </summary>
        public static void GetRecordAudioPermission(global::Android.App.Activity activity)
        {

            try
            {
                Permission recordAudio = ContextCompat.CheckSelfPermission(activity, Manifest.Permission.RecordAudio);
                List<String> permissionRequest = new List<String>();
                // On API 33 and above, all three READ_MEDIA_* permissions are requested, matching
                // what IsRecordAudioPermission checks.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu) // Android 13
                {
                    Permission photoPermission = ContextCompat.CheckSelfPermission(activity, Manifest.Permission.ReadMediaImages);
                    Permission audioPermission = ContextCompat.CheckSelfPermission(activity, Manifest.Permission.ReadMediaAudio);
                    Permission videoPermission = ContextCompat.CheckSelfPermission(activity, Manifest.Permission.ReadMediaVideo);
                    if (photoPermission != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.ReadMediaImages);
                    }
                    if (audioPermission != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.ReadMediaAudio);
                    }
                    if (videoPermission != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.ReadMediaVideo);
                    }
                }
                else
                {
                    Permission writeExternal = ContextCompat.CheckSelfPermission(activity, Manifest.Permission.WriteExternalStorage);
                    Permission readExternal = ContextCompat.CheckSelfPermission(activity, Manifest.Permission.ReadExternalStorage);
                    if (writeExternal != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.WriteExternalStorage);
                    }
                    if (readExternal != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.ReadExternalStorage);
                    }
                }
                if (recordAudio != Permission.Granted)
                {
                    permissionRequest.Add(Manifest.Permission.RecordAudio);
                }
                // Request code 55 arrives in the activity's permission callback once the user
                // answers.
                if (permissionRequest.Count > 0)
                    ActivityCompat.RequestPermissions(activity, permissionRequest.ToArray(), 55);
            }
            catch (Exception ex)
            {
                Comman.MintException("PermissionManager", "GetRecordAudioPermission", ex);
            }

        }

        /// <summary>
        /// Reports whether RECORD_AUDIO and the media or storage permissions for the API level are
        /// all granted, by building the same list as GetRecordAudioPermission.
        /// </summary>
        public static bool IsRecordAudioPermission(global::Android.App.Activity activity)
        {
            try
            {
                Permission recordAudio = ContextCompat.CheckSelfPermission(activity, Manifest.Permission.RecordAudio);
                List<String> permissionRequest = new List<String>();
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Tiramisu) // Android 13
                {
                    Permission photoPermission = ContextCompat.CheckSelfPermission(activity, Manifest.Permission.ReadMediaImages);
                    Permission audioPermission = ContextCompat.CheckSelfPermission(activity, Manifest.Permission.ReadMediaAudio);
                    Permission videoPermission = ContextCompat.CheckSelfPermission(activity, Manifest.Permission.ReadMediaVideo);
                    if (photoPermission != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.ReadMediaImages);
                    }
                    if (audioPermission != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.ReadMediaAudio);
                    }
                    if (videoPermission != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.ReadMediaVideo);
                    }
                }
                else
                {
                    Permission writeExternal = ContextCompat.CheckSelfPermission(activity, Manifest.Permission.WriteExternalStorage);
                    Permission readExternal = ContextCompat.CheckSelfPermission(activity, Manifest.Permission.ReadExternalStorage);
                    if (writeExternal != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.WriteExternalStorage);
                    }
                    if (readExternal != Permission.Granted)
                    {
                        permissionRequest.Add(Manifest.Permission.ReadExternalStorage);
                    }
                }
                if (recordAudio != Permission.Granted)
                {
                    permissionRequest.Add(Manifest.Permission.RecordAudio);
                }
                // Any missing permission gives false; an empty list falls through to the return
                // true after the catch.
                if (permissionRequest.Count > 0)
                    return false;

            }
            catch (Exception ex)
            {
                Comman.MintException("PermissionManager", "IsRecordAudioPermission", ex);
            }
            // True here means no permission was found missing.
            return true;
        }
        #endregion
        #region Notification

        /// <summary>
        /// Asks for POST_NOTIFICATIONS with request code 56.
        /// </summary>
        public static void GetNotificationPermission(global::Android.App.Activity activity)
        {

            try
            {
                // PostNotifications is checked without an API level test; the request is issued
                // whenever the check reports it as not granted.
                Permission notificationPermission = ContextCompat.CheckSelfPermission(activity, Manifest.Permission.PostNotifications);
                List<String> permissionRequest = new List<String>();
  
                if (notificationPermission != Permission.Granted)
                {
                    permissionRequest.Add(Manifest.Permission.PostNotifications);
                }
                // With the permission already granted, no request is made; otherwise a single-item
                // request goes out under code 56.
                if (permissionRequest.Count > 0)
                    ActivityCompat.RequestPermissions(activity, permissionRequest.ToArray(), 56);
            }
            catch (Exception ex)
            {
                Comman.MintException("PermissionManager", "GetNotificationPermission", ex);
            }

        }

        /// <summary>
        /// True only when POST_NOTIFICATIONS is granted; it is built the same way as the other Is
        /// methods.
        /// </summary>
        public static bool IsNotificationPermission(global::Android.App.Activity activity)
        {
            try
            {
                
                Permission notificationPermission = ContextCompat.CheckSelfPermission(activity, Manifest.Permission.PostNotifications);
                List<String> permissionRequest = new List<String>();
                
                if (notificationPermission != Permission.Granted)
                {
                    permissionRequest.Add(Manifest.Permission.PostNotifications);
                }
                // A missing notification permission gives false; otherwise control falls through
                // to return true.
                if (permissionRequest.Count > 0)
                    return false;

            }
            catch (Exception ex)
            {
                Comman.MintException("PermissionManager", "IsNotificationPermission", ex);
            }
            // Reached when the permission is granted.
            return true;
        }
        #endregion
        

        /// <summary>
        /// Pending-action kinds stored in SelectedOpenCameraType. In this class, only TakePhoto,
        /// TakeVideo, the four Pick photo/video values and PickDocument are assigned; the rest are
        /// never set here.
        /// </summary>
        public enum OpenCameraType
        {
            /// <summary>
            /// The default value (0), so SelectedOpenCameraType reads TakePhoto until one of the
            /// entry points assigns it.
            /// </summary>
            TakePhoto,
            TakeVideo,
            PickSinglePhoto,
            PickMultiplePhoto,
            PickSingleVideo,
            PickMultipleVideo,
            PickDocument,
            /// <summary>
            /// DownloadPhoto, DownloadFile, ScanQR and DownloadVideo are declared but no method in
            /// this class assigns them.
            /// </summary>
            DownloadPhoto,
            DownloadFile,
            ScanQR,
            DownloadVideo,
        }
    }
}
