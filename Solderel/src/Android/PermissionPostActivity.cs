/*
 * A full-screen list that returns one chosen string. The heading text comes from the "strHeader"
 * extra. Reasons are loaded from AccountDeleteReason_Array only when "IsDeleteAccount" is true;
 * otherwise the list stays empty. Tapping a row finishes with Result.Ok and puts the row's text in
 * "SelectedPermission".
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// A one-choice picker under the heading strHeader: for the account deletion (IsDeleteAccount)
    /// it lists the reasons, and the tapped one goes back as SelectedPermission.
    /// </summary>
    [Activity(Label = "PermissionPostActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PermissionPostActivity : BaseSolderelFragmentActivity
    {
        ListView lstPermission;
        /// <summary>
        /// Starts empty, so the adapter has an array even when no reasons are loaded.
        /// </summary>
        string[] lstReasons = new string[] { };

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // The no-title feature is requested before SetContentView, because window features
            // must be set before content is added.
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.PermissionPostLayout);
            try
            {
                FindViewById<TextView>(Resource.Id.txtHeader).Text = Intent.GetStringExtra("strHeader");
                lstPermission = FindViewById<ListView>(Resource.Id.lstPermission);
                if (Intent.GetBooleanExtra("IsDeleteAccount", false))
                {
                    lstReasons = Resources.GetStringArray(Resource.Array.AccountDeleteReason_Array);
                }
                lstPermission.Adapter = new ArrayAdapter<string>(this, Resource.Layout.permission_post_row, lstReasons);
                lstPermission.ItemClick += LstPermission_ItemClick;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        void LstPermission_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                var data = new Intent();
                // The tapped position indexes the same array the adapter shows, so the returned
                // text matches the tapped row.
                data.PutExtra("SelectedPermission", lstReasons[e.Position]);
                // The result is set before Finish, so the caller receives it when this activity
                // closes.
                SetResult(Result.Ok, data);
                Finish();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "LstPermission_ItemClick", ex);
            }
        }
    }
}
