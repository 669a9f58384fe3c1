using Android.App;
using Android.Content.PM;

namespace Solderel.Android
{
    /// <summary>
    /// A student's work on an assignment (extras assignmentId, studentId, assignedBy); the class
    /// student screen opens it for a result and closes when it comes back Ok.
    /// </summary>
    [Activity(Label = "Student work", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PostYourWorkActivity : BaseSolderelFragmentActivity
    {
    }
}
