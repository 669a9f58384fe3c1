using Android.App;
using Android.Content.PM;

namespace Solderel.Android
{
    /// <summary>
    /// The "Post student work" screen; the audio row hosted in it uses none of its members.
    /// </summary>
    [Activity(Label = "Post student work", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PostStudentWorkActivity : BaseSolderelFragmentActivity
    {
    }
}
