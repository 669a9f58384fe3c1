/*
 * Loads the awards of one student and lists each as a line of text above a points total. The
 * student is the signed-in profile when the user is a student; otherwise it is the profile's first
 * child. OnCreateView starts the load without waiting, so the views are filled only after the
 * request returns.
 */
using System;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// A student's awards: the signed-in student's own ("Your Awards"), or the one child's of a
    /// parent who has a single portfolio ("Interactions").
    /// </summary>
    public class StudentAwardFragment : BaseFragment
    {
        public static Fragment newInstance(int position)
        {
            var fragment = new StudentAwardFragment();
            var args = new Bundle();
            args.PutInt(Util.ARG_POSITION, position);
            fragment.Arguments = args;
            return fragment;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            try
            {
                MainView = inflater.Inflate(Resource.Layout.StudentAwardFragmentLayout, container, false);
                LoadAwards();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreateView", ex);
            }
            return MainView;
        }

        async void LoadAwards()
        {
            try
            {
                // For a parent, only the first entry of Children is used; with no children the id
                // is null.
                var studentId = Validations.UserIsStudent() ? Comman.Profile.ProfileId : Comman.Profile.Children.FirstOrDefault()?.ChildId;
                var awards = await APIClient.Instance.GetStudentAwards(studentId, "", Util.IsDemo);
                // The activity may have finished during the await. In that case, or when the
                // response has no award list, the views are left as they were.
                if (!Util.IsActivityNotFinished(Activity) || awards?.Collection?.AwardsLst == null)
                {
                    return;
                }
                var list = FindViewById<LinearLayout>(Resource.Id.llAwards);
                // Clearing first keeps a repeated load from adding the lines a second time.
                list.RemoveAllViews();
                foreach (var award in awards.Collection.AwardsLst)
                {
                    // Each line shows the name with a plus before the points, for example "Reader
                    // (+5)".
                    list.AddView(new TextView(Activity) { Text = string.Format("{0} (+{1})", award.AwardName, award.Points) });
                }
                // The total is the plain sum of the listed points: awards of 5 and 3 give 8.
                FindViewById<TextView>(Resource.Id.txtAwardsTotal).Text = string.Format(GetString(Resource.String.award_points_total), awards.Collection.AwardsLst.Sum(a => a.Points));
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "LoadAwards", ex);
            }
        }
    }
}
