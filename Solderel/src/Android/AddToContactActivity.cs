using Android.App;
using Android.Content.PM;

namespace Solderel.Android
{
    /// <summary>
    /// Adding people to the user's personal connections; "type" names the screen it was opened
    /// from.
    /// </summary>
    [Activity(Label = "Personal connections", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AddToContactActivity : BaseSolderelActivity
    {
    }
}
