/*
 * Sends e-mail invitations for one group. OnCreate reads the group's invitable roles from a JSON
 * extra and lists them, and a tap picks one role. The send handler then checks the role, the
 * addresses and the network in that order, stores the addresses in the shared static list, and
 * calls InviteMembersToGroupAsync with a progress dialog. Only a successful send sets Result.Ok
 * and closes the screen. Otherwise a toast explains what went wrong and the screen stays open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// Inviting people into one group ("GroupId", "GroupTitle") by e-mail, in one of the roles the
    /// group may invite ("GroupInvitableRoles"); sent invitations return Result.Ok. The e-mails and
    /// members picked so far are kept across the invite screens until a new invite flow starts.
    /// </summary>
    [Activity(Label = "Invite", ScreenOrientation = ScreenOrientation.Portrait)]
    public class InviteGroupActivity : BaseSolderelActivity
    {
        /// <summary>
        /// Both lists are static, so they live as long as the process and are shared by the invite
        /// screens. InviteDialog clears them when a new invite flow starts.
        /// </summary>
        public static List<string> InviteGroupEmailList = new List<string>();
        public static List<string> InviteGroupMemberList = new List<string>();
        List<GroupInvitableRoles> roles;
        List<InviteGetTypeListItems> roleItems;
        TextView txtSelectedRole;
        EditText edtInviteEmails;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            try
            {
                SetContentView(Resource.Layout.InviteGroupLayout);
                FindViewById<TextView>(Resource.Id.txtInviteGroupTitle).Text = Intent.GetStringExtra("GroupTitle");
                txtSelectedRole = FindViewById<TextView>(Resource.Id.txtSelectedRole);
                edtInviteEmails = FindViewById<EditText>(Resource.Id.edtInviteEmails);
                // A missing extra becomes "[]", which gives an empty role list and an empty
                // ListView.
                roles = (Intent.GetStringExtra("GroupInvitableRoles") ?? "[]").Deserialize<List<GroupInvitableRoles>>();
                // The label is DisplayRole, or Role when DisplayRole is empty. roleItems keeps the
                // order of roles, so the same index works in both lists.
                roleItems = roles.Select(x => new InviteGetTypeListItems { RoleTypeName = string.IsNullOrEmpty(x.DisplayRole) ? x.Role : x.DisplayRole }).ToList();
                var lvInviteRoles = FindViewById<ListView>(Resource.Id.lvInviteRoles);
                lvInviteRoles.Adapter = new ArrayAdapter<string>(this, global::Android.Resource.Layout.SimpleListItem1, roleItems.Select(x => x.RoleTypeName).ToList());
                lvInviteRoles.ItemClick += (sender, e) =>
                {
                    // The selection allows one role: every item is unselected, then only the
                    // tapped position is marked.
                    roleItems.ForEach(x => x.IsSelected = false);
                    roleItems[e.Position].IsSelected = true;
                    txtSelectedRole.Text = string.Format(Resources.GetString(Resource.String.invite_as_role), roleItems[e.Position].RoleTypeName);
                };
                FindViewById<Button>(Resource.Id.btnSendInvites).Click += SendInvitesHandleClick;
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        /// <summary>
        /// The e-mails may be separated by commas, semicolons or spaces; each must look like an
        /// address.
        /// </summary>
        async void SendInvitesHandleClick(object sender, EventArgs e)
        {
            try
            {
                // FindIndex gives -1 when no role was tapped, and the check below stops the send.
                int selected = roleItems.FindIndex(x => x.IsSelected);
                if (selected < 0)
                {
                    Util.CustomToastShort(this, Resources.GetString(Resource.String.invite_choose_role));
                    return;
                }
                var emails = Regex.Split(edtInviteEmails.Text ?? string.Empty, @"[\s,;]+").Where(x => x.Length > 0).ToList();
                // Each piece needs exactly one @ and a dot after it, with no spaces. "a@b" fails,
                // and one bad address rejects the whole input.
                if (emails.Count == 0 || emails.Any(x => !Regex.IsMatch(x, @"^[^@\s]+@[^@\s]+\.[^@\s]+$")))
                {
                    Util.CustomToastShort(this, Resources.GetString(Resource.String.enter_valid_spouse_email));
                    return;
                }
                if (!Comman.IsNetworkAvailable)
                {
                    Util.CustomToastShort(this, Resources.GetString(Resource.String.error_no_internet_connection));
                    return;
                }
                // The shared list is replaced only after validation, so a rejected attempt leaves
                // it unchanged.
                InviteGroupEmailList.Clear();
                InviteGroupEmailList.AddRange(emails);
                // The using block disposes the progress dialog even if the awaited call throws.
                using (var dialog = Util.GetProgressDialog(this, "Please wait ..."))
                {
                    // roles[selected] relies on roles and roleItems having the same indexes.
                    var isSent = await APIClient.Instance.InviteMembersToGroupAsync(Intent.GetStringExtra("GroupId"), roles[selected].Role, InviteGroupEmailList, Util.IsDemo);
                    dialog.Dismiss();
                    if (!isSent)
                    {
                        Util.CustomToastShort(this, "Failed to send the invitations");
                        return;
                    }
                }
                Util.CustomToastShort(this, "Invitations sent");
                SetResult(Result.Ok);
                Finish();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "SendInvitesHandleClick", ex);
            }
        }
    }
}
