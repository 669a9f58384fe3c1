/*
 * Extension methods on Activity for starting other screens, opening a URL, checking for a camera
 * app and showing or hiding the view that GetFooterLoadingView returns. Each LaunchActivity
 * overload fills in defaults and forwards to the next. The chain ends in the overload that takes a
 * result code, which builds the intent, starts it, applies a slide transition and can finish the
 * caller. Most methods catch any exception and pass it to Comman.MintException with the class and
 * method name instead of rethrowing, so callers get no signal that a launch failed;
 * IsThereAnAppToTakePictures has no such handler.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Views;
using Solderel.Core;

namespace Solderel.Android
{
    public static class ActivityExtension
    {
        static View GetFooterLoadingView(Activity activity)
        {
            View FooterLoadingView = null;

            try
            {

            }
            catch (Exception ex)
            {
                Comman.MintException("ActivityExtension", "GetFooterLoadingView", ex);
            }

            return FooterLoadingView;
        }

        public static void HideLoaderIcon(this Activity activity)
        {
            try
            {
                var footerLoadingView = GetFooterLoadingView(activity);
                if (footerLoadingView != null)
                {
                    // Invisible keeps the view's layout space, unlike Gone, so hiding it does not
                    // shift the surrounding views.
                    footerLoadingView.Visibility = ViewStates.Invisible;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("ActivityExtension", "HideLoaderIcon", ex);
            }
        }

        public static void ShowLoaderIcon(this Activity activity)
        {
            try
            {
                var footerLoadingView = GetFooterLoadingView(activity);
                if (footerLoadingView != null)
                {
                    footerLoadingView.Visibility = ViewStates.Visible;
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("ActivityExtension", "ShowLoaderIcon", ex);
            }
        }

        /// <summary>
        /// Asks the package manager which activities handle ACTION_IMAGE_CAPTURE; MatchDefaultOnly
        /// limits the answer to activities with the default category, the ones an implicit
        /// StartActivity can reach. There is no try/catch here, so exceptions reach the caller.
        /// </summary>
        public static bool IsThereAnAppToTakePictures(this Activity activity)
        {
            Intent intent = new Intent(MediaStore.ActionImageCapture);
            IList<ResolveInfo> availableActivities = activity.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);

            return availableActivities != null && availableActivities.Count > 0;
        }

        public static void LaunchActivity(this Activity activity, System.Type destinationActivity, AppAnimations animation)
        {
            try
            {
                // A null here binds to the Bundle parameter rather than the int result code, so
                // this reaches the overload below with destroyCurrent true, which then passes a
                // result code of -1.
                LaunchActivity(activity, destinationActivity, null, animation);
            }
            catch (Exception ex)
            {
                Comman.MintException("ActivityExtension", "LaunchActivity", ex);
            }
        }
        public static void LaunchActivity(this Activity activity, System.Type destinationActivity, Bundle parameters)
        {
            try
            {
                // Keeps the push-to-left transition, and the next overload's default finishes the
                // caller.
                LaunchActivity(activity, destinationActivity, parameters, AppAnimations.PushToLeft);
            }
            catch (Exception ex)
            {
                Comman.MintException("ActivityExtension", "LaunchActivity(activity,destinationActivity,parameters)", ex);
            }
        }

        public static void LaunchActivity(this Activity activity, System.Type destinationActivity,
            Bundle parameters = null, AppAnimations animation = AppAnimations.PushToLeft, bool destroyCurrent = true)
        {
            try
            {
                // The value -1 makes the final overload use a plain StartActivity instead of
                // asking for a result.
                LaunchActivity(activity, destinationActivity, -1, parameters, animation, destroyCurrent);
            }
            catch (Exception ex)
            {
                Comman.MintException("ActivityExtension", "LaunchActivity(activity,destinationActivity,parameters,PushToLeft,true)", ex);
            }
        }
        public static void LaunchActivity(this Activity activity, System.Type destinationActivity, int resultId,
            Bundle parameters = null, AppAnimations animation = AppAnimations.PushToLeft, bool destroyCurrent = true)
        {
            try
            {
                Intent intent = new Intent(activity, destinationActivity);
                // With no bundle the intent carries no extras; otherwise every key in the bundle
                // is copied onto it.
                if (parameters != null)
                {
                    intent.PutExtras(parameters);
                }

                if (resultId == -1)
                {
                    activity.StartActivity(intent);
                }
                else
                {
                    // Any other value becomes the request code, e.g. a resultId of 5 leads to
                    // StartActivityForResult(intent, 5).
                    activity.StartActivityForResult(intent, resultId);
                }

                // OverridePendingTransition has to follow the start call to affect this
                // transition; the first id is the enter animation for the new screen and the
                // second the exit animation for this one. Enum values other than these two leave
                // the system's default transition.
                switch (animation)
                {
                    case AppAnimations.PushToLeft:
                        {
                            activity.OverridePendingTransition(2130772029, 2130772032);
                        }
                        break;
                    case AppAnimations.PushToRight:
                        {
                            activity.OverridePendingTransition(2130772028, 2130772033);
                        }
                        break;
                }
                // Finishing removes the caller from the back stack, so pressing Back on the new
                // screen does not return here; pass destroyCurrent false to keep it.
                if (destroyCurrent)
                {
                    activity.Finish();
                }
            }
            catch (Exception ex)
            {
                Comman.MintException("ActivityExtension", "LaunchActivity(activity,destinationActivity,resultId,parameters,animation,true)", ex);
            }
        }

        /// <summary>
        /// Builds an ACTION_VIEW intent so the system picks an app for the URI's scheme; if no app
        /// can handle it, StartActivity throws and the handler below catches the exception.
        /// </summary>
        public static void LaunchExternalUrl(this Activity activity, string url)
        {
            try
            {
                var uri = global::Android.Net.Uri.Parse(url);
                Intent intent = new Intent(Intent.ActionView, uri);
                activity.StartActivity(intent);
            }
            catch (Exception ex)
            {
                Comman.MintException("ActivityExtension", "LaunchExternalUrl", ex);
            }
        }
    }
}
