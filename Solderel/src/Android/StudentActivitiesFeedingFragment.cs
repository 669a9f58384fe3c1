/*
 * Shows the awards of one skill category for the group in the host activity's GroupId extra. A
 * tapped award is applied to the students in the StudentIds extra. The host must set
 * _strActivityType before the view is created, because OnCreateView reads it to pick the skill and
 * label the page. After a successful server update, the award is tagged with the category and
 * added to the host's tempSkillAwardsList, and the host's undo button is switched on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// One award category's page of StudentActivitiesActivity (_strActivityType is the category,
    /// _TabPosition its tab): the category's behaviours; a tap awards one to the screen's students
    /// ("StudentIds") and adds it to the activity's pending awards, which Undo takes back.
    /// </summary>
    public class StudentActivitiesFeedingFragment : BaseFragment
    {
        /// <summary>
        /// Public so the host can set it. It must equal a skill's Name exactly, or the page shows
        /// no awards.
        /// </summary>
        public string _strActivityType;
        public int _TabPosition;
        List<SkillAwards> skillAwards = new List<SkillAwards>();

        /// <summary>
        /// Stores only the position in the arguments; the category fields are left for the host to
        /// set.
        /// </summary>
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
            // Set before the try, so the heading shows even when loading the skills fails.
            FindViewById<TextView>(Resource.Id.txtActivityType).Text = _strActivityType ?? string.Empty;
            try
            {
                var skill = SQLClient.Instance.GetSkillsByGroupId(Activity.Intent.GetStringExtra("GroupId")).FirstOrDefault(x => x.Name == _strActivityType);
                // Kept in a field because taps index into it by row position; its order is the
                // order of the adapter's rows.
                skillAwards = skill?.DefaultOrInheritedSkillAwardsLst ?? new List<SkillAwards>();
                var lstSkillAwards = FindViewById<ListView>(Resource.Id.lstSkillAwards);
                // Each row reads like "Helping (+2)". The format puts a plus before positive
                // points, a minus before negative ones, and shows zero as plain 0.
                lstSkillAwards.Adapter = new ArrayAdapter<string>(Activity, global::Android.Resource.Layout.SimpleListItem1, skillAwards.Select(x => string.Format("{0} ({1:+0;-0;0})", x.Name, x.Points)).ToList());
                lstSkillAwards.ItemClick += LstSkillAwards_ItemClick;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreateView", ex);
            }
            return MainView;
        }

        async void LstSkillAwards_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // The handler relies on the host being StudentActivitiesActivity: its intent
                // supplies GroupId and StudentIds, and its pending list takes the award.
                var activity = Activity as StudentActivitiesActivity;
                if (!Comman.IsNetworkAvailable)
                {
                    Util.CustomToastShort(activity, Resources.GetString(Resource.String.alertNetwork));
                    return;
                }
                var award = skillAwards[e.Position];
                // StudentIds is a comma-separated list and empty entries are dropped. So "12,,15,"
                // gives two ids, and a missing extra gives none.
                var studentIds = (activity.Intent.GetStringExtra("StudentIds") ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries).ToList();
                var response = await APIClient.Instance.UpdateSkill(activity.Intent.GetStringExtra("GroupId"), award.Id, studentIds, new List<string>(), isDemo: Util.IsDemo);
                // Only a response whose status is "success" counts. A null response or any other
                // status leaves the pending list untouched.
                if (response == null || response.status != "success")
                {
                    Util.CustomToastShort(activity, Resources.GetString(Resource.String.commonerrormsg));
                    return;
                }
                // The category is written onto the award object before it is queued, so the
                // pending entry records which category page gave it.
                award.Type = _strActivityType;
                activity.tempSkillAwardsList.Add(award);
                activity.btnundoenabledisable(true);
                Util.CustomToastShort(activity, string.Format(Resources.GetString(Resource.String.award_given), award.Name));
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "LstSkillAwards_ItemClick", ex);
            }
        }
    }
}
