using System;
using System.Linq;
using Android.App;
using AndroidX.RecyclerView.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Behaviour helpers shared by the behaviour screens.
    /// </summary>
    public static class BehaviorTab
    {
        /// <summary>
        /// Fills the class summary row with the class's positive, negative and total points, summed
        /// over the stored students of the group the screen shows.
        /// </summary>
        public static void SetSummaryData(Activity activity, RecyclerView.ViewHolder holder)
        {
            try
            {
                var summaryHolder = holder as StudentGroupSummaryViewHolder;
                var group = Comman.SetGroupData(activity);
                if (summaryHolder == null || group == null)
                {
                    return;
                }
                var behaviors = SQLClient.Instance.GetClassStudent(group.GroupId).Select(x => x.classStudentBehavior).ToList();
                summaryHolder.txtSummaryPositive.Text = string.Format(activity.Resources.GetString(Resource.String.behavior_summary_positive), behaviors.Sum(x => x.CurrentPositiveScore));
                summaryHolder.txtSummaryNegative.Text = string.Format(activity.Resources.GetString(Resource.String.behavior_summary_negative), behaviors.Sum(x => x.CurrentNegativeScore));
                summaryHolder.txtSummaryTotal.Text = string.Format(activity.Resources.GetString(Resource.String.behavior_summary_total), behaviors.Sum(x => x.CurrentTotalScore));
            }
            catch (Exception ex)
            {
                Comman.MintException("BehaviorTab", "SetSummaryData", ex);
            }
        }
    }
}
