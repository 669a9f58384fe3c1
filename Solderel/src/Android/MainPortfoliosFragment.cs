using Android.OS;
using AndroidX.Fragment.App;

namespace Solderel.Android
{
    /// <summary>
    /// The page of the Portfolios tab; the pagers create it through newInstance.
    /// </summary>
    public class MainPortfoliosFragment : BaseFragment
    {
        public static Fragment newInstance(int position)
        {
            var fragment = new MainPortfoliosFragment();
            var args = new Bundle();
            args.PutInt(Util.ARG_POSITION, position);
            fragment.Arguments = args;
            return fragment;
        }
    }
}
