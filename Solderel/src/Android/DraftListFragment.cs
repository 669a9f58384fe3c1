using Android.OS;
using AndroidX.Fragment.App;

namespace Solderel.Android
{
    /// <summary>
    /// The page of the Drafts tab in the profile tabs; the pagers create it through newInstance.
    /// </summary>
    public class DraftListFragment : BaseFragment
    {
        public static Fragment newInstance(int position)
        {
            var fragment = new DraftListFragment();
            var args = new Bundle();
            args.PutInt(Util.ARG_POSITION, position);
            fragment.Arguments = args;
            return fragment;
        }
    }
}
