using Android.OS;
using AndroidX.Fragment.App;

namespace Solderel.Android
{
    /// <summary>
    /// The page of the Health tab in the profile tabs; the pagers create it through newInstance.
    /// </summary>
    public class HealthRecordTimeLineFragment : BaseFragment
    {
        public static Fragment newInstance(int position)
        {
            var fragment = new HealthRecordTimeLineFragment();
            var args = new Bundle();
            args.PutInt(Util.ARG_POSITION, position);
            fragment.Arguments = args;
            return fragment;
        }
    }
}
