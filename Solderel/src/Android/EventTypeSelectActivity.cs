using Android.App;
using Android.Content.PM;

namespace Solderel.Android
{
    /// <summary>
    /// The "Create an event" screen; the screens that open it use none of its members.
    /// </summary>
    [Activity(Label = "Create an event", ScreenOrientation = ScreenOrientation.Portrait)]
    public class EventTypeSelectActivity : BaseSolderelFragmentActivity
    {
    }
}
