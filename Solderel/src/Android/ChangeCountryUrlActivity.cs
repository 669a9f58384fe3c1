using Android.App;
using Android.Content.PM;

namespace Solderel.Android
{
    /// <summary>
    /// The "Choose your country" screen; the screens that open it use none of its members.
    /// </summary>
    [Activity(Label = "Choose your country", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ChangeCountryUrlActivity : BaseSolderelFragmentActivity
    {
    }
}
