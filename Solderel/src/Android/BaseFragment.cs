using System;
using Android.Views;
using AndroidX.Fragment.App;

namespace Solderel.Android
{
    /// <summary>
    /// Base of the app's fragments: the view a fragment inflates is kept in MainView, and lookups
    /// and UI posts go through it and the hosting activity.
    /// </summary>
    public class BaseFragment : Fragment
    {
        public View MainView { get; set; }

        public T FindViewById<T>(int id) where T : View
        {
            return MainView?.FindViewById<T>(id);
        }

        public void RunOnUiThread(Action action)
        {
            Activity?.RunOnUiThread(action);
        }

        public void OverridePendingTransition(int enterAnim, int exitAnim)
        {
            Activity?.OverridePendingTransition(enterAnim, exitAnim);
        }
    }
}
