using Android.OS;
using AndroidX.Fragment.App;

namespace Solderel.Android
{
    /// <summary>
    /// The page of the Interactions tab; the pagers create it through newInstance.
    /// </summary>
    public class MainBehaviorFragment : BaseFragment
    {
        public static Fragment newInstance(int position)
        {
            var fragment = new MainBehaviorFragment();
            var args = new Bundle();
            args.PutInt(Util.ARG_POSITION, position);
            fragment.Arguments = args;
            return fragment;
        }
    }
}
