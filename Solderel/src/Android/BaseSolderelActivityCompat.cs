using AndroidX.AppCompat.App;

namespace Solderel.Android
{
    /// <summary>
    /// Base of the app's AppCompat screens.
    /// </summary>
    public class BaseSolderelActivityCompat : AppCompatActivity
    {
    }
}
