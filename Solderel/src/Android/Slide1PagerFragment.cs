using Android.OS;
using Android.Views;

namespace Solderel.Android
{
    /// <summary>
    /// The first onboarding slide: what the app is for.
    /// </summary>
    public class Slide1PagerFragment : BaseFragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            MainView = inflater.Inflate(Resource.Layout.Slide1PagerLayout, container, false);
            return MainView;
        }
    }
}
