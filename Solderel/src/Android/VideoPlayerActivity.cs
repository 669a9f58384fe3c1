/*
 * Shows a video address taken from the "u" extra and hands it to the VideoView as its source. The
 * same address is also written into a text view above the player. Any failure while setting up the
 * layout or parsing the address is logged through Comman.MintException.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Plays the video whose address comes as "u".
    /// </summary>
    [Activity(Label = "Video", ScreenOrientation = ScreenOrientation.Portrait)]
    public class VideoPlayerActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                SetContentView(Resource.Layout.VideoPlayerLayout);
                var url = Intent.GetStringExtra("u");
                FindViewById<TextView>(Resource.Id.txtVideoUrl).Text = url;
                FindViewById<VideoView>(Resource.Id.videoPlayer).SetVideoURI(global::Android.Net.Uri.Parse(url));
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }
    }
}
