using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Newtonsoft.Json.Linq;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Offers the newer version the server reports. Update opens the app's store page; Later
    /// remembers the version, so the prompt does not come back for it.
    /// </summary>
    public class DialogForUpadteVersion : Dialog
    {
        Activity _activity;
        int curVersion;

        public DialogForUpadteVersion(Activity activity, string resUpdate) : base(activity)
        {
            try
            {
                _activity = activity;
                // If parsing throws, the catch leaves curVersion at its default of 0, and Later
                // would then record 0.
                curVersion = JObject.Parse(resUpdate).GetWithDefault<int>("curVersion", 0);
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "DialogForUpadteVersion", ex);
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.DialogForUpadteVersion);
                FindViewById<Button>(Resource.Id.btnUpdateNow).Click += (s, e) =>
                {
                    try
                    {
                        Dismiss();
                        _activity.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("market://details?id=" + _activity.PackageName)));
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException(this.Class.SimpleName, "btnUpdateNow_Click", ex);
                    }
                };
                FindViewById<Button>(Resource.Id.btnUpdateLater).Click += (s, e) =>
                {
                    try
                    {
                        Util.SetLastServiceCurVersion(curVersion);
                        Dismiss();
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException(this.Class.SimpleName, "btnUpdateLater_Click", ex);
                    }
                };
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "OnCreate", ex);
            }
        }
    }
}
