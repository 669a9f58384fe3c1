using Android.App;
using Android.Content.PM;

namespace Solderel.Android
{
    /// <summary>
    /// The "Account settings" screen; the side menu and the profile options open it.
    /// </summary>
    [Activity(Label = "Account settings", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AccountSettingsActivity : BaseSolderelFragmentActivity
    {
    }
}
