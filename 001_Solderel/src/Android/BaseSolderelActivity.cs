using Android.App;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Base of the app's plain (non-fragment) screens; analytics is kept as on every screen.
    /// </summary>
    public class BaseSolderelActivity : Activity
    {
        protected SolderelMixpanel Mixpanel { get; set; }
    }
}
