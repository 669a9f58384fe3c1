using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Shown to a signed-in student who enters another student code of a class: tells that the
    /// code belongs to a student profile of that class.
    /// </summary>
    public class MergeProfileDialog : Dialog
    {
        Activity _activity;
        string _code;

        public MergeProfileDialog(Activity activity, string groupId, string teacherId, string studentId, string code) : base(activity)
        {
            _activity = activity;
            _code = code;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                SetContentView(Resource.Layout.MergeProfileDialog);
                FindViewById<TextView>(Resource.Id.txtMergeProfileMessage).Text = _activity.GetString(Resource.String.merge_profile_message, new Java.Lang.String(_code));
                FindViewById<Button>(Resource.Id.btnMergeProfileOk).Click += (s, e) => Dismiss();
            }
            catch (Exception ex)
            {
                Comman.MintException(this.Class.SimpleName, "OnCreate", ex);
            }
        }
    }
}
