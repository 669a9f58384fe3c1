/*
 * Builds one slideshow page from its Bundle arguments. It shows the photo at Url in a zoomable
 * view, labels the photo with Tag, and shows a play button only for videos. Tapping play hands
 * VideoUrl to whatever app can view it. Errors while building the page or handling the tap are
 * logged through Comman.MintException, and the view is still returned.
 */
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// One page of the photo and video slideshow: the photo (a video's cover), zoomable; a
    /// video's play button opens the video.
    /// </summary>
    public class ImageFragment : BaseFragment
    {
        /// <summary>
        /// The names of the page's arguments.
        /// </summary>
        public static class Argument
        {
            /// <summary>
            /// These keys must match the ones the caller put into the fragment's arguments, because
            /// OnCreateView reads them by these exact strings.
            /// </summary>
            public const string Url = "Url";
            public const string Tag = "Tag";
            public const string isVideo = "isVideo";
            public const string VideoUrl = "VideoUrl";
            public const string IsFromShareImage = "IsFromShareImage";
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                MainView = inflater.Inflate(Resource.Layout.ImageFragmentLayout, container, false);
                var imgSlidePhoto = FindViewById<ScaleImageView>(Resource.Id.imgSlidePhoto);
                var imgSlidePlay = FindViewById<ImageView>(Resource.Id.imgSlidePlay);
                Util.SetImageUrl(Activity, Arguments.GetString(Argument.Url), 1000, imgSlidePhoto);
                imgSlidePhoto.ContentDescription = Arguments.GetString(Argument.Tag);
                // GetBoolean returns false when the key is absent, so a page built without isVideo
                // never shows the play button.
                imgSlidePlay.Visibility = Arguments.GetBoolean(Argument.isVideo) ? ViewStates.Visible : ViewStates.Gone;
                imgSlidePlay.Click += (sender, e) =>
                {
                    try
                    {
                        // The URL is read when the button is tapped. A missing or empty VideoUrl
                        // makes the tap do nothing.
                        var url = Arguments.GetString(Argument.VideoUrl);
                        if (!string.IsNullOrEmpty(url))
                        {
                            // ACTION_VIEW lets the system choose the app. If no app can open the
                            // URI, the exception is caught and logged below.
                            StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(url)));
                        }
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException(Class.SimpleName, "imgSlidePlay.Click", ex);
                    }
                };
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreateView", ex);
            }
            // If inflation failed, MainView keeps whatever value it had before, and that value is
            // returned.
            return MainView;
        }
    }
}
