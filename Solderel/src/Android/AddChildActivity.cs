using Android.App;
using Android.Content.PM;

namespace Solderel.Android
{
    /// <summary>
    /// Adding a child to the signed-in parent's profile; the screens that open it use none of its
    /// members.
    /// </summary>
    [Activity(Label = "Add child", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AddChildActivity : BaseSolderelFragmentActivity
    {
    }
}
