/*
 * Opens the calendar-import screen for one group. It stores the group id from the intent and shows
 * the group's title in the header.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Importing a calendar into a group; the group comes as "GroupId" with its name as
    /// "GroupTitle".
    /// </summary>
    [Activity(Label = "Import calendar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ImportCalendarActivity : BaseSolderelFragmentActivity
    {
        /// <summary>
        /// Filled from the "GroupId" extra in OnCreate. It is null if the extra was missing or if
        /// setup failed before that line ran.
        /// </summary>
        public string GroupId;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                SetContentView(Resource.Layout.ImportCalendarLayout);
                GroupId = Intent.GetStringExtra("GroupId");
                FindViewById<TextView>(Resource.Id.txtImportCalendarGroup).Text = Intent.GetStringExtra("GroupTitle");
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }
    }
}
