using Android.App;
using Android.Content.PM;

namespace Solderel.Android
{
    /// <summary>
    /// The "Join class" screen; the screens that open it use none of its members.
    /// </summary>
    [Activity(Label = "Join class", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AccessCodeJoinFreeClassActivity : BaseSolderelFragmentActivity
    {
    }
}
