/*
 * Sets up the sign-up sheet screen. It hides the title bar, picks the edit or create heading from
 * the isEdit extra, and makes the back row act as the system back action.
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
    /// Creating (or, with isEdit, changing) a sign-up sheet for a group (extra GroupId) on a day (extra Day).
    /// </summary>
    [Activity(Label = "Signup Sheet Screen", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SignupSheetActivity : BaseSolderelActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // base.OnCreate runs before the try, so its failures are not caught here.
            base.OnCreate(savedInstanceState);
            try
            {
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.activity_signup_sheet);
                // A missing isEdit extra counts as false, so the create heading is the default.
                FindViewById<TextView>(Resource.Id.txtHeader).Text = Intent.GetBooleanExtra("isEdit", false)
                    ? Resources.GetString(Resource.String.signup_sheet_edit)
                    : Resources.GetString(Resource.String.signup_sheet_create);
                FindViewById<LinearLayout>(Resource.Id.llback).Click += (s, e) => OnBackPressed();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }
    }
}
