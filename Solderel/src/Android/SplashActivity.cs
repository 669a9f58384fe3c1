using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The launcher: a signed-in user goes to the main screen, anyone else to the welcome screen.
    /// </summary>
    [Activity(Label = "@string/app_name", MainLauncher = true, NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                StartActivity(new Intent(this, Comman.IsLogout() ? typeof(StartupScreenActivity) : typeof(MainActivity)));
            }
            catch (System.Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
            Finish();
        }
    }
}
