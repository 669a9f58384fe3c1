using Android.App;
using Android.Content.PM;

namespace Solderel.Android
{
    /// <summary>
    /// The "Sign in" screen; the screens that open it use none of its members.
    /// </summary>
    [Activity(Label = "Sign in", ScreenOrientation = ScreenOrientation.Portrait)]
    public class LoginActivity : BaseSolderelFragmentActivity
    {
    }
}
