using Android.App;
using Android.Content.PM;

namespace Solderel.Android
{
    /// <summary>
    /// The "Create class" screen; DeleteChildDialog asks it whether students get access.
    /// </summary>
    [Activity(Label = "Create class", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CreateClassActivity : BaseSolderelFragmentActivity
    {
    }
}
