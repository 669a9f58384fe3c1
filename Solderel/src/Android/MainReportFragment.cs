using Android.OS;
using AndroidX.Fragment.App;

namespace Solderel.Android
{
    /// <summary>
    /// The page of the Report tab; the pagers create it through newInstance.
    /// </summary>
    public class MainReportFragment : BaseFragment
    {
        public static Fragment newInstance(int position)
        {
            var fragment = new MainReportFragment();
            var args = new Bundle();
            args.PutInt(Util.ARG_POSITION, position);
            fragment.Arguments = args;
            return fragment;
        }
    }
}
