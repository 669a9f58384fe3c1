using Android.Widget;

namespace Solderel.Android
{
    /// <summary>
    /// The list of a group's subgroups; txtnoitem shows when a subgroup search matches nothing.
    /// </summary>
    public class SubGroupFragment : BaseFragment
    {
        public TextView txtnoitem;
    }
}
