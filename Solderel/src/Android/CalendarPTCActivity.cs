using Android.App;
using Android.Content.PM;

namespace Solderel.Android
{
    /// <summary>
    /// The "Parent-teacher conference" screen; the screens that open it use none of its members.
    /// </summary>
    [Activity(Label = "Parent-teacher conference", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CalendarPTCActivity : BaseSolderelFragmentActivity
    {
    }
}
