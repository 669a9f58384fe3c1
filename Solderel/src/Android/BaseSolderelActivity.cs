using System;
using Android.OS;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Base of the app's plain (non-fragment) screens: the every-screen checks and the permission
    /// answers of BaseSolderelFragmentActivity, and analytics kept as on every screen.
    /// </summary>
    public class BaseSolderelActivity : BaseSolderelFragmentActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                Mixpanel = SolderelMixpanel.GetInstance(this);
            }
            catch (Exception ex)
            {
                Comman.MintException("BaseSolderelActivity", "OnCreate", ex);
            }
            base.OnCreate(bundle);
        }
    }
}
