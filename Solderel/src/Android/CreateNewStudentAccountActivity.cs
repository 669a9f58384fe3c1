using Android.App;
using Android.Content.PM;

namespace Solderel.Android
{
    /// <summary>
    /// The "Create student account" screen; the screens that open it use none of its members.
    /// </summary>
    [Activity(Label = "Create student account", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CreateNewStudentAccountActivity : BaseSolderelFragmentActivity
    {
    }
}
