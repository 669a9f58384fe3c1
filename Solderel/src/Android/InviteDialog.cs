/*
 * Shows a dialog titled with the group's display name. It offers exactly one action, chosen by the
 * isSetting flag: open GroupSettingsActivity for the group, or start the invite flow. The invite
 * flow first empties InviteGroupActivity's static lists and then goes through
 * Util.InviteGroupRoleTypeActivity. Every option dismisses the dialog before it does anything
 * else.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The side menu's options for the open group: in settings mode it leads to the group's
    /// settings, otherwise to inviting people into the group by role.
    /// </summary>
    public class InviteDialog : Dialog
    {
        /// <summary>
        /// This is the activity that started the dialog. It is used to launch the next screen and
        /// to play the enter animation.
        /// </summary>
        readonly Activity _activity;
        readonly bool _isSetting;
        readonly Groups _group;

        public InviteDialog(Activity activity, bool isSetting, Groups group) : base(activity)
        {
            _activity = activity;
            _isSetting = isSetting;
            _group = group;
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            try
            {
                base.OnCreate(savedInstanceState);
                // RequestFeature must run before SetContentView, because Android rejects feature
                // requests once content has been added.
                Window.RequestFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.InviteDialogLayout);
                FindViewById<TextView>(Resource.Id.txtInviteDialogTitle).Text = _group.DisplayName;
                var txtGroupSettings = FindViewById<TextView>(Resource.Id.txtGroupSettings);
                var txtInviteMembers = FindViewById<TextView>(Resource.Id.txtInviteMembers);
                // These two visibilities are opposite, so exactly one action shows besides Cancel.
                txtGroupSettings.Visibility = _isSetting ? ViewStates.Visible : ViewStates.Gone;
                txtInviteMembers.Visibility = _isSetting ? ViewStates.Gone : ViewStates.Visible;

                txtGroupSettings.Click += (sender, e) =>
                {
                    try
                    {
                        Dismiss();
                        var intent = new Intent(_activity, typeof(GroupSettingsActivity));
                        intent.PutExtra("GroupId", _group.GroupId);
                        _activity.StartActivity(intent);
                        Util.EnterAnim(_activity);
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException(Class.SimpleName, "txtGroupSettings_Click", ex);
                    }
                };
                txtInviteMembers.Click += (sender, e) =>
                {
                    try
                    {
                        Dismiss();
                        // InviteGroupActivity keeps these lists in static fields that outlive its
                        // screens, so clearing them here makes each new invite flow start with no
                        // e-mails or members carried over.
                        InviteGroupActivity.InviteGroupEmailList.Clear();
                        InviteGroupActivity.InviteGroupMemberList.Clear();
                        // The group's invitable roles, id, name and type go along, with the
                        // calling activity's simple class name as the last argument.
                        Util.InviteGroupRoleTypeActivity(_activity, _group.GroupInvitableRoles, _group.GroupId, _group.DisplayName, _group.Type, _activity.Class.SimpleName);
                    }
                    catch (Exception ex)
                    {
                        Comman.MintException(Class.SimpleName, "txtInviteMembers_Click", ex);
                    }
                };
                FindViewById<TextView>(Resource.Id.txtInviteDialogCancel).Click += (sender, e) => Dismiss();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }
    }
}
