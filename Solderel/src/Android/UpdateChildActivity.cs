/*
 * Shows the name of one child of the signed-in profile and offers to remove that child. OnCreate
 * reads the ChildId extra, looks up the matching child in Comman.Profile.Children and shows the
 * first and last name, or nothing when no child matches. The remove button opens DeleteChildDialog
 * with this activity, and ChildId and isDemo stay in public fields.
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
    /// One child of the signed-in parent ("ChildId"); the child can be removed from the profile
    /// (DeleteChildDialog).
    /// </summary>
    [Activity(Label = "Child", ScreenOrientation = ScreenOrientation.Portrait)]
    public class UpdateChildActivity : BaseSolderelFragmentActivity
    {
        public string ChildId;
        public bool isDemo;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                SetContentView(Resource.Layout.UpdateChildLayout);
                ChildId = Intent.GetStringExtra("ChildId");
                isDemo = Util.IsDemo;
                // List.Find returns null when nothing matches, which gives the empty-name case. A
                // null profile or children list throws instead and is logged by the catch.
                var child = Comman.Profile.Children.Find(x => x.ChildId == ChildId);
                FindViewById<TextView>(Resource.Id.txtChildName).Text = child == null ? string.Empty : child.FirstName + " " + child.LastName;
                FindViewById<Button>(Resource.Id.btnRemoveChild).Click += (sender, e) => new DeleteChildDialog(this, false).Show();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }
    }
}
