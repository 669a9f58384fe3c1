using Android.App;
using Android.Content.PM;

namespace Solderel.Android
{
    /// <summary>
    /// The "Record video" screen; the screens that open it use none of its members.
    /// </summary>
    [Activity(Label = "Record video", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CameraVideoActivity : BaseSolderelFragmentActivity
    {
    }
}
