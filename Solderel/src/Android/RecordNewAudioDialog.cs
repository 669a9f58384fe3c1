using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Opened by an audio row's delete button to record a replacement clip on the screen that
    /// hosts the row (the post, student work and assignment screens); Cancel closes it.
    /// </summary>
    public class RecordNewAudioDialog : Dialog
    {
        public RecordNewAudioDialog(Activity activity, Activity host, bool isReRecord, string audioId, bool isTeacher, bool isParent) : base(activity)
        {
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                Window.RequestFeature(WindowFeatures.NoTitle);
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.RecordNewAudioDialog);
                FindViewById<Button>(Resource.Id.btnCancelRecording).Click += (sender, e) => Dismiss();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }
    }
}
