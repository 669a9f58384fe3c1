using Android.App;
using Android.Content.PM;

namespace Solderel.Android
{
    /// <summary>
    /// The "Create an assignment" screen; the audio row hosted in it uses none of its members.
    /// </summary>
    [Activity(Label = "Create an assignment", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CreateAssignmentActivity : BaseSolderelFragmentActivity
    {
    }
}
