/*
 * Shows a screen listing the teachers' names kept in the local TYMK table, under a title read from
 * Settings. Each stored row is reduced to its teachersName and bound to a plain single-line
 * ListView. Any failure during setup is logged through Comman.MintException, which can leave the
 * screen partly filled.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Recommending Solderel to the teachers the user may know, as the last GetTYMKAsync stored
    /// them.
    /// </summary>
    [Activity(Label = "Recommend", ScreenOrientation = ScreenOrientation.Portrait)]
    public class RecommendActivity : BaseSolderelActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // base.OnCreate runs outside the try, so only the view setup below is caught and
            // logged.
            base.OnCreate(savedInstanceState);
            try
            {
                SetContentView(Resource.Layout.RecommendLayout);
                FindViewById<TextView>(Resource.Id.txtRecommendTitle).Text = Settings.Instance.TYMKTitle;
                var teachers = SQLClient.Instance.GetAllTYMK().Select(x => x.teachersName).ToList();
                FindViewById<ListView>(Resource.Id.lvRecommendTeachers).Adapter = new ArrayAdapter<string>(this, global::Android.Resource.Layout.SimpleListItem1, teachers);
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }
    }
}
