using Android.App;
using Android.Content.PM;

namespace Solderel.Android
{
    /// <summary>
    /// The "Create account" screen; the screens that open it use none of its members.
    /// </summary>
    [Activity(Label = "Create account", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CreateNewAccountActivity : BaseSolderelFragmentActivity
    {
    }
}
