using Android.App;
using Android.Content.PM;

namespace Solderel.Android
{
    /// <summary>
    /// The "Sign up" screen; the screens that open it use none of its members.
    /// </summary>
    [Activity(Label = "Sign up", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SignUpActivity : BaseSolderelFragmentActivity
    {
    }
}
