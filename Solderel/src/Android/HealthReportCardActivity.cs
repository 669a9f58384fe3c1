/*
 * Shows one member's health-check report screen. It drops the title bar, loads the report layout,
 * shows the "name" extra as the header and makes the back area act as the system back button. Any
 * failure is passed to Comman.MintException.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The health-check report of one member (extras ProfileId, name, GroupId, calendarEntryId).
    /// </summary>
    [Activity(Label = "Health Report Card Screen", ScreenOrientation = ScreenOrientation.Portrait)]
    public class HealthReportCardActivity : BaseSolderelActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                // RequestWindowFeature must run before SetContentView; Android refuses window
                // features once content has been set.
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.activity_health_report_card);
                // A missing "name" extra leaves the header blank.
                FindViewById<TextView>(Resource.Id.txtHeader).Text = Intent.GetStringExtra("name");
                FindViewById<LinearLayout>(Resource.Id.llback).Click += (s, e) => OnBackPressed();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }
    }
}
