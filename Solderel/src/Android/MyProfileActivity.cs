using Android.App;
using Android.Content.PM;
using Android.Widget;

namespace Solderel.Android
{
    /// <summary>
    /// The profile summary with the spouse entry (txtSpouse, SpouseImage).
    /// </summary>
    [Activity(Label = "My profile", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MyProfileActivity : BaseSolderelFragmentActivity
    {
        public string spouseStatus;
        public TextView txtSpouse;
        public ImageView SpouseImage;
    }
}
