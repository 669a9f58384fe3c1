using Android.App;
using Android.Content.PM;

namespace Solderel.Android
{
    /// <summary>
    /// The "Add students" screen; the screens that open it use none of its members.
    /// </summary>
    [Activity(Label = "Add students", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AddStudentsActivity : BaseSolderelFragmentActivity
    {
    }
}
