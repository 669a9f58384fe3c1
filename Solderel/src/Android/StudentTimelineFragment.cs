using Android.OS;
using AndroidX.Fragment.App;

namespace Solderel.Android
{
    /// <summary>
    /// The page of a student's portfolio tab; the pagers create it through newInstance.
    /// </summary>
    public class StudentTimelineFragment : BaseFragment
    {
        public static Fragment newInstance(int position)
        {
            var fragment = new StudentTimelineFragment();
            var args = new Bundle();
            args.PutInt(Util.ARG_POSITION, position);
            fragment.Arguments = args;
            return fragment;
        }
    }
}
