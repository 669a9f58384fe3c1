/*
 * Shows the profile name and a list of children followed by one spouse row. The childAndSpouse
 * list object is created once and shared with MyProfileChildAndSpouseAdapter. OnResume clears and
 * refills it in place from Comman.Profile and notifies the adapter, which reads spouseStatus
 * through a callback. Taps index into the same list: a child opens UpdateChildActivity with its
 * ChildId. The spouse row shows SpouseInvitedDialog while an invitation is pending, and otherwise
 * opens SpouseEmailActivity for a result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The signed-in user's profile: name, children and spouse. A child opens UpdateChildActivity;
    /// the spouse row cancels a pending invitation (SpouseInvitedDialog) or invites a spouse.
    /// </summary>
    [Activity(Label = "Profile", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ProfileActivity : BaseSolderelFragmentActivity
    {
        public event Action<bool, string, global::Android.Net.Uri> FileUploaded;
        public bool isDemo;
        public string spouseStatus;
        public MyProfileChildAndSpouseAdapter _myProfileChildAndSpouseAdapter;
        /// <summary>
        /// Must be refilled in place rather than replaced, because the adapter holds this same list
        /// object.
        /// </summary>
        List<MyProfileChildAndSpouse> childAndSpouse = new List<MyProfileChildAndSpouse>();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                SetContentView(Resource.Layout.ProfileLayout);
                isDemo = Util.IsDemo;
                var lvChildAndSpouse = FindViewById<ListView>(Resource.Id.lvChildAndSpouse);
                // Passing a lambda rather than the current value lets the adapter see the
                // spouseStatus that OnResume sets later.
                _myProfileChildAndSpouseAdapter = new MyProfileChildAndSpouseAdapter(this, childAndSpouse, () => spouseStatus);
                lvChildAndSpouse.Adapter = _myProfileChildAndSpouseAdapter;
                lvChildAndSpouse.ItemClick += ChildAndSpouse_ItemClick;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        /// <summary>
        /// The rows are read from the profile each time the screen comes back, so a removed child
        /// or a new invitation shows.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            try
            {
                FindViewById<TextView>(Resource.Id.txtProfileName).Text = Comman.Profile.DisplayName;
                // The status is "Invited" only when a relationship string is stored and its
                // RequestStatus is exactly "pending". A missing relationship or any other status
                // gives "NotInvited".
                spouseStatus = !string.IsNullOrEmpty(Comman.Profile.RelationshipStr) && Comman.Profile.Relationship.RequestStatus == "pending" ? "Invited" : "NotInvited";
                childAndSpouse.Clear();
                childAndSpouse.AddRange(Comman.Profile.Children.Select(x => new MyProfileChildAndSpouse { _child = x }));
                // The spouse row is always added last, so the positions before it map to children
                // in Profile.Children order.
                childAndSpouse.Add(new MyProfileChildAndSpouse { isSpouse = true });
                _myProfileChildAndSpouseAdapter.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnResume", ex);
            }
        }

        void ChildAndSpouse_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // e.Position indexes childAndSpouse directly, so the list must stay in the same
                // order the adapter shows.
                var item = childAndSpouse[e.Position];
                if (!item.isSpouse)
                {
                    var intent = new Intent(this, typeof(UpdateChildActivity));
                    intent.PutExtra("ChildId", item._child.ChildId);
                    StartActivity(intent);
                }
                else if (spouseStatus == "Invited")
                {
                    new SpouseInvitedDialog(this).Show();
                }
                else
                {
                    // The request code from Constants.RequestCodes marks the returning result;
                    // when this screen comes back, OnResume rebuilds the rows.
                    StartActivityForResult(new Intent(this, typeof(SpouseEmailActivity)), (int)Constants.RequestCodes.SpouseEmailActivity);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "ChildAndSpouse_ItemClick", ex);
            }
        }
    }
}
