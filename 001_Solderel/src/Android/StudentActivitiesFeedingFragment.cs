using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;

namespace Solderel.Android
{
    /// <summary>
    /// One award category's page of StudentActivitiesActivity (_strActivityType is the category,
    /// _TabPosition its tab).
    /// </summary>
    public class StudentActivitiesFeedingFragment : BaseFragment
    {
        public string _strActivityType;
        public int _TabPosition;

        public static Fragment newInstance(int position)
        {
            var fragment = new StudentActivitiesFeedingFragment();
            var args = new Bundle();
            args.PutInt(Util.ARG_POSITION, position);
            fragment.Arguments = args;
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            MainView = inflater.Inflate(Resource.Layout.StudentActivitiesFeedingLayout, container, false);
            FindViewById<TextView>(Resource.Id.txtActivityType).Text = _strActivityType ?? string.Empty;
            return MainView;
        }
    }
}
