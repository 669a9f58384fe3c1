using Android.App;
using Android.Content.PM;

namespace Solderel.Android
{
    /// <summary>
    /// The "Add your child" screen; the screens that open it use none of its members.
    /// </summary>
    [Activity(Label = "Add your child", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AccessCodeJoinClassParentAddChildActivity : BaseSolderelFragmentActivity
    {
    }
}
