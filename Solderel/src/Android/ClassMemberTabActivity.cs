using Android.App;
using Android.Content.PM;

namespace Solderel.Android
{
    /// <summary>
    /// Picks members of one class or group (extra "GroupId") to invite to an event; the event
    /// screen opens it and uses none of its members.
    /// </summary>
    [Activity(Label = "Class members", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ClassMemberTabActivity : BaseSolderelFragmentActivity
    {
    }
}
