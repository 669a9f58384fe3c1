using Android.App;
using Android.Content.PM;

namespace Solderel.Android
{
    /// <summary>
    /// Editing the signed-in user's profile, with its children and spouse.
    /// </summary>
    [Activity(Label = "Edit profile", ScreenOrientation = ScreenOrientation.Portrait)]
    public class EditProfileActivity : BaseSolderelFragmentActivity
    {
        public bool isDemo;
        public string spouseStatus;
        public MyProfileChildAndSpouseAdapter _myProfileChildAndSpouseAdapter;
    }
}
