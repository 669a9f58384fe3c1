using Android.App;
using Android.Content.PM;

namespace Solderel.Android
{
    /// <summary>
    /// The "Create a post" screen; the screens that open it (the AI assistant's completion card)
    /// and the audio row hosted in it use none of its members.
    /// </summary>
    [Activity(Label = "Create a post", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PostTypeSelectActivity : BaseSolderelFragmentActivity
    {
    }
}
