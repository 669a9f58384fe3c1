/*
 * Runs a live camera barcode scanner inside a fragment and passes the first accepted code to the
 * hosting activity. OnCreateView builds a barcode detector and a camera source that feeds it, then
 * registers the fragment as the surface callback and as the detector's processor. The camera
 * starts when the surface is created, when the fragment becomes visible, or when camera permission
 * is granted, and each of these paths checks permission first. When permission is missing, the
 * code records the scan-QR camera type and requests permission. Detections go to HandleScanResult,
 * where scanSuccess and the activity's IsScanCompleted keep the result from being forwarded more
 * than once until the surface is destroyed.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Vision;
using Android.Gms.Vision.Barcodes;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using static Android.Views.View;
using Solderel.Core;
using Solderel.Core.AmazonS3Class;
using Android.Runtime;
using Android.Util;
using Android.Provider;
using System.Linq;
using Android.Gms.Vision.Texts;

namespace Solderel.Android
{
    /// <summary>
    /// The same instance receives surface lifecycle events and barcode detections, because it
    /// implements both interfaces. It casts Activity to QrCodeEnterCodeActivity and uses the result
    /// without a null check, so any other host throws inside the try blocks.
    /// </summary>
    public class StudentQRCodeFragment : BaseFragment, ISurfaceHolderCallback, Detector.IProcessor
    {
        SurfaceView surfaceView;
        BarcodeDetector barcodeDetector;
        /// <summary>
        /// Built over barcodeDetector, so the frames it captures are passed to that detector.
        /// </summary>
        CameraSource cameraSource;

        public TextView txterror;

        /// <summary>
        /// Set once a result has been forwarded and cleared only in SurfaceDestroyed, so the stream
        /// of detections that follows does not call SetNextScreen again.
        /// </summary>
        public bool scanSuccess = false;

        /// <summary>
        /// Stores position in the arguments bundle under Util.ARG_POSITION.
        /// </summary>
        public static AndroidX.Fragment.App.Fragment newInstance(int position)
        {
            StudentQRCodeFragment fragment = new StudentQRCodeFragment();
            Bundle args = new Bundle();
            args.PutInt(Util.ARG_POSITION, position);
            fragment.Arguments = args;
            return fragment;

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                this.MainView = inflater.Inflate(Resource.Layout.fragment_scan_sate_student, null);

                surfaceView = FindViewById<SurfaceView>(Resource.Id.cameraView);
                txterror = FindViewById<TextView>(Resource.Id.txterror);

                BitmapFactory.DecodeResource(Activity.ApplicationContext.Resources, Resource.Drawable.SolderelLogo);

                // AllFormats lets the detector report any barcode type, not only QR codes, and the
                // raw value of whatever it finds is passed on.
                barcodeDetector = new BarcodeDetector.Builder(Activity).SetBarcodeFormats(BarcodeFormat.AllFormats).Build();
                // Requests a 640x480 preview with autofocus. Building does not start the camera;
                // only SurfaceCreated, the permission callback or the UserVisibleHint setter start
                // it.
                cameraSource = new CameraSource.Builder(Activity, barcodeDetector).SetAutoFocusEnabled(true).SetRequestedPreviewSize(640, 480).Build();

                // Registering before the surface exists lets SurfaceCreated start the camera and
                // sends detector output to ReceiveDetections.
                surfaceView.Holder.AddCallback(this);
                barcodeDetector.SetProcessor(this);

                var tvHeader = FindViewById<TextView>(Resource.Id.tvHeader);
                tvHeader.SetTypeface(FontFactory.GetFontGothamRG(Activity), TypefaceStyle.Normal);
            }
            catch (Exception ex)
            {
                // On any failure the error is logged and MainView is still returned, which may be
                // a partly set-up view, or null if inflation failed.
                Comman.MintException(Class.SimpleName, nameof(OnCreateView), ex);
            }

            return this.MainView;
        }


        void HandleScanResult(string result)
        {
            try
            {
                string text = "";
                string sampleText = "It's great! Your app works!";
                // The student list for the activity's GroupId is loaded again on every call, so
                // each detection batch repeats this query.
                var lstCS = SQLClient.Instance.GetClassStudent((Activity as QrCodeEnterCodeActivity).GroupId, true).ToList();
                if (result != null && !string.IsNullOrEmpty(result))
                {
                    // Students with a null ClassStudentId are removed first so Equals cannot
                    // throw, and a non-empty SisId is also accepted as a match. Find returns null
                    // when nothing matches.
                    ClassStudent classStudent = lstCS.Where(x => x.ClassStudentId != null).ToList()
                        .Find(x => x.ClassStudentId.Equals(result) || (!string.IsNullOrEmpty(x.SisId) && x.SisId.Equals(result)));
                    if (!result.Equals(sampleText) || classStudent != null)
                    {
                        text = "Scan Completed";
                    }
                    else
                    {
                        text = "Code is Not Valid";
                    }
                }
                // Forwarding needs all four checks: the completed text, the activity not already
                // marked complete, no earlier forward from this fragment, and the activity still
                // running. Setting scanSuccess before SetNextScreen stops later detections from
                // forwarding the same scan again.
                if (text.Equals("Scan Completed") && !(Activity as QrCodeEnterCodeActivity).IsScanCompleted && !scanSuccess && Util.IsActivityNotFinished(Activity))
                {
                    scanSuccess = true;
                    (Activity as QrCodeEnterCodeActivity).SetNextScreen(result, string.Empty);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, nameof(HandleScanResult), ex);
            }
        }

        void ISurfaceHolderCallback.SurfaceChanged(ISurfaceHolder holder, [GeneratedEnum] Format format, int width, int height)
        {

        }
        void ISurfaceHolderCallback.SurfaceCreated(ISurfaceHolder holder)
        {
            try
            {
                // Only a visible fragment starts the camera. The UserVisibleHint setter covers the
                // case where the fragment becomes visible after the surface exists.
                if (UserVisibleHint)
                {
                    if (PermissionManager.IsOnlyCameraPermissionAccept(Activity) && !Activity.IsFinishing)
                    {
                        cameraSource.Start(surfaceView.Holder);
                    }
                    else
                    {
                        if (!Activity.IsFinishing)
                        {
                            // Recording ScanQR before asking lets OnRequestPermissionsResult tell
                            // that the grant belongs to this scanner.
                            PermissionManager.SelectedOpenCameraType = PermissionManager.OpenCameraType.ScanQR;
                            PermissionManager.GetOnlyCameraPermission(Activity);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "ISurfaceHolderCallback.SurfaceCreated", ex);
            }
        }

        void ISurfaceHolderCallback.SurfaceDestroyed(ISurfaceHolder holder)
        {
            try
            {
                // IsScanCompleted and scanSuccess are reset only here, so a new scan becomes
                // possible once the preview surface is gone.
                cameraSource.Stop();
                scanSuccess = false;
                (Activity as QrCodeEnterCodeActivity).IsScanCompleted = false;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "ISurfaceHolderCallback.SurfaceDestroyed", ex);
            }
        }


        void Detector.IProcessor.ReceiveDetections(Detector.Detections detections)
        {

            try
            {
                SparseArray detectedItems = detections.DetectedItems;
                // An empty batch is ignored. When several barcodes are in view, only the first
                // item is handled.
                if (detectedItems.Size() != 0)
                {
                    // The cast to Barcode holds because the items come from the BarcodeDetector
                    // built in OnCreateView.
                    HandleScanResult(((Barcode)detectedItems.ValueAt(0)).RawValue);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "IProcessor.ReceiveDetections", ex);
            }
        }
        void Detector.IProcessor.Release()
        {

        }
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            try
            {
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
                // Only results for the camera request code are acted on here. Other requests are
                // passed to the base and then ignored.
                if (requestCode != (int)RequestCode.REQUEST_CODE_CAMERA)
                    return;
                // Starts on surfaceView's holder, so the surface must already exist for the
                // preview to show.
                if (PermissionManager.SelectedOpenCameraType == PermissionManager.OpenCameraType.ScanQR && PermissionManager.IsOnlyCameraPermissionAccept(Activity))
                {
                    cameraSource.Start(surfaceView.Holder);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, nameof(OnRequestPermissionsResult), ex);
            }
        }


        public override bool UserVisibleHint
        {
            get
            {
                return base.UserVisibleHint;
            }
            set
            {
                try
                {
                    base.UserVisibleHint = value;
                    // The View null check skips a visibility change that arrives before
                    // OnCreateView, when surfaceView and cameraSource are not built yet.
                    if (UserVisibleHint && View != null)
                    {
                        if (!PermissionManager.IsOnlyCameraPermissionAccept(Activity) && !Activity.IsFinishing)
                        {
                            PermissionManager.SelectedOpenCameraType = PermissionManager.OpenCameraType.ScanQR;
                            PermissionManager.GetOnlyCameraPermission(Activity);
                        }
                        else
                        {
                            // When permission is already held, the camera starts at once on the
                            // fragment's surface holder.
                            cameraSource.Start(surfaceView.Holder);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Comman.MintException(Class.SimpleName, nameof(UserVisibleHint), ex);
                }
            }
        }
    }
}
