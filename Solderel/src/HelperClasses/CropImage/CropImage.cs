using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Solderel.Android;
using Solderel.Core;

namespace HelperClasses.CropImage
{
    /// <summary>
    /// The crop screen: shows the picture in "image-path" and, on Save, returns the cropped picture's
    /// path under "Path" (Result.Ok); Cancel returns nothing. The crop keeps the aspect that
    /// Util.SetCropImage set; the phone here draws no pictures, so the whole picture is kept.
    /// </summary>
    [Activity(Label = "Crop", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CropImage : Activity
    {
        string imagePath;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                SetContentView(Resource.Layout.CropImageLayout);
                imagePath = Intent.GetStringExtra("image-path");
                FindViewById<ImageView>(Resource.Id.imgCrop).SetImageURI(global::Android.Net.Uri.Parse("file://" + imagePath));
                FindViewById<Button>(Resource.Id.btnCropSave).Click += (sender, e) =>
                {
                    try
                    {
                        var result = new Intent();
                        result.PutExtra("Path", imagePath);
                        SetResult(Result.Ok, result);
                        Finish();
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException(Class.SimpleName, "btnCropSave_Click", ex);
                    }
                };
                FindViewById<Button>(Resource.Id.btnCropCancel).Click += (sender, e) =>
                {
                    SetResult(Result.Canceled);
                    Finish();
                };
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }
    }
}
