/*
 * Drives the app's side menu, profile, group settings, invite, review and group-delete screens on
 * a shared device fixture by sending text commands to a Phone, then checks both the screen dump
 * each command returns and the records left in the fixture's store or local SQL. Most tests sign
 * in as a seed profile, turn the network on, prefetch groups, start an activity by name with
 * intent extras, and tap views by id or list rows by their text. The helpers all work through the
 * same Phone: RowTexts and TapRow read list children on its loop, WaitFor polls the screen, and
 * Stored looks records up in the store. Because one fixture serves the whole "device" collection,
 * tests that switch the network off or set a static flag switch it back before they end.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Device;
using Solderel.Android;
using Solderel.Core;
using Xunit;

namespace Solderel.Tests
{
    /// <summary>
    /// The side menu, group settings, invites, posts waiting for review and the group dialogs
    /// (jobs G1-G6), on the seed users of seed.groups.json: Priya Nair (3001, parent of Leo and
    /// Mia, owner of Maple Book Club and Chess Club), Ravi Shah (3002, teacher of Room 12), Tom
    /// Lee (3003, a pending spouse invitation) and Nora Diaz (3004, no spouse).
    /// </summary>
    [Collection("device")]
    public class GroupsTests
    {
        /// <summary>
        /// One fixture instance, injected by xUnit, is shared by every class in the "device"
        /// collection, so phone state, store records and statics carry over between tests.
        /// </summary>
        readonly DeviceFixture _device;

        public GroupsTests(DeviceFixture device)
        {
            _device = device;
        }

        Phone Phone => _device.Phone;

        /// <summary>
        /// Signs in, enables the network and fetches the profile's groups before any screen opens,
        /// so menus and invite lists have group data to show.
        /// </summary>
        async Task SignInWithGroups(string profileId)
        {
            _device.SignIn(profileId);
            Phone.Command("network on");
            // This must come after "network on", or the fetch would run with the simulated network
            // off.
            await APIClient.Instance.GetGroupsAsync(profileId);
        }

        /// <summary>
        /// Looks a record up by table and id in the fixture's store; the delete tests rely on it
        /// returning null once the record is gone.
        /// </summary>
        JsonObject Stored(string table, string id) => _device.Start.Store.Find(table, id);

        /// <summary>Taps the row of a list (ListView, ExpandableListView or RecyclerView) that shows the text.</summary>
        string TapRow(string listId, string text)
        {
            // Matches a row's whole text exactly and takes the first match, so a label like "Room
            // 12" does not match the row "Room 12 2 members".
            int position = RowTexts(listId).IndexOf(text);
            // On a miss, the failure message carries a full screen dump, which shows what the list
            // held instead.
            Assert.True(position >= 0, "no row \"" + text + "\" in " + listId + "\n" + Phone.Command("screen"));
            // Returns the screen text after the tap; callers check its "== ActivityName" header to
            // see where the tap led.
            return Phone.Command("row " + listId + " " + position);
        }

        /// <summary>The screen once it shows what the test waits for (the app may still be waiting for the server).</summary>
        string WaitFor(System.Func<string, bool> shown)
        {
            // Polls up to 50 times, 100 ms apart, about five seconds in all. It returns the last
            // screen even when the predicate never holds, so the caller's assertion reports the
            // failure. If the first read already matches, it never sleeps.
            var screen = Phone.Command("screen");
            for (int i = 0; i < 50 && !shown(screen); i++)
            {
                System.Threading.Thread.Sleep(100);
                screen = Phone.Command("screen");
            }
            return screen;
        }

        /// <summary>
        /// Reads each child view's text inside Phone.Loop.Invoke, the same way this file touches
        /// views directly elsewhere. The list is cast to ViewGroup, so any of the three list kinds
        /// works.
        /// </summary>
        List<string> RowTexts(string listId) => Phone.Loop.Invoke(() =>
        {
            var list = (ViewGroup)Phone.Find(listId);
            return Enumerable.Range(0, list.ChildCount).Select(i => Screen.TextOf(list.GetChildAt(i))).ToList();
        });

        [Fact]
        public async Task SideMenuListsGroupsClassesAndChildrenAndOpensAGroup()
        {
            await SignInWithGroups("3001");

            var screen = Phone.Command("start MainActivity");

            Assert.Contains("#txtDrawerName \"Priya Nair\"", screen);
            foreach (var row in new[] { "Library", "Classes", "Demo", "Leo Nair", "Room 12", "Groups", "Garden Club", "Maple Book Club", "Timelines" })
            {
                Assert.Contains("\"" + row + "\"", screen);
            }
            // The Archived entry can appear later than the other rows, so the test waits for it
            // before tapping.
            Assert.Contains("\"Archived\"", WaitFor(s => s.Contains("\"Archived\"")));
            Assert.StartsWith("== ArchivedClassesActivity", TapRow("listMenu", "Archived"));
            Assert.Contains("Room 5 (last year)", WaitFor(s => s.Contains("Room 5 (last year)")));
            // Goes back to MainActivity so that the menu list is on screen again for the next
            // TapRow.
            Phone.Command("back");

            screen = TapRow("listMenu", "Garden Club");
            Assert.StartsWith("== GroupMainActivity", screen);
            Assert.Contains("#txtGroupTitle \"Garden Club\"", screen);
            // Library is the entry that leads back to MainActivity from inside a group.
            Assert.StartsWith("== MainActivity", TapRow("listMenu", "Library"));
        }

        [Fact]
        public async Task DemoEntrySetsUpTheDemoClass()
        {
            await SignInWithGroups("3001");
            Phone.Command("start MainActivity");

            // The Demo menu entry creates or opens a demo class and lands in its group screen.
            var screen = TapRow("listMenu", "Demo");

            Assert.StartsWith("== GroupMainActivity", screen);
            Assert.Contains("#txtGroupTitle \"Demo Class\"", screen);
            // Single throws unless exactly one demo group owned by profile 3001 exists, so a
            // second tap that created a duplicate would fail here.
            var demo = _device.Start.Store.Table("groups").OfType<JsonObject>().Single(g => (bool?)g["isDemo"] == true && (string)g["ownerId"] == "3001");
            // Checks that the local SQL copy of the group is marked as demo as well as the server
            // record.
            Assert.True(SQLClient.Instance.GetGroupById((string)demo["id"]).isDemo);
            Assert.True((bool)Stored("profiles", "3001")["qtStatus"]["demo"]);
            // Clears the static demo flag that this flow turns on. A static outlives the test, and
            // the next test on the shared device would otherwise see it.
            Solderel.Android.Util.IsDemo = false;
        }

        [Fact]
        public async Task ProfilePhotoIsReplacedOrRemoved()
        {
            await SignInWithGroups("3001");
            Phone.Command("start MainActivity");
            Phone.Command("tap imgDrawerProfile");
            var screen = Phone.Command("tap txtChangeProfilePhoto");
            // The remove option is offered here because profile 3001 starts with a photo.
            Assert.Contains("#txtRemoveProfilePic", screen);

            Phone.Command("tap txtUploadNewPhoto");
            // "pick" simulates picking an image from the library, which opens the crop screen.
            Assert.StartsWith("== CropImage", Phone.Command("pick"));
            Phone.Command("tap btnCropSave");

            Assert.Contains("Successfully updated profile picture", Phone.Toasts);
            Assert.StartsWith("http", (string)Stored("profiles", "3001")["photo"]);

            Phone.Command("tap imgDrawerProfile");
            Phone.Command("tap txtChangeProfilePhoto");
            Phone.Command("tap txtRemoveProfilePic");
            Assert.Contains("Successfully removed profile picture", Phone.Toasts);
            // After removal the stored photo falls back to the placeholder path rather than null
            // or empty.
            Assert.Equal("/images/person-placeholder.png", (string)Stored("profiles", "3001")["photo"]);
        }

        [Fact]
        public void ChangeProfilePhotoOpensOnThePlaceholderPhoto()
        {
            // Neither profile has its own photo, so each must see upload without remove.
            foreach (var profileId in new[] { "1001", "1002" })
            {
                _device.SignIn(profileId);
                Phone.Command("start MainActivity");
                Phone.Command("tap imgDrawerProfile");

                var screen = Phone.Command("tap txtChangeProfilePhoto");

                Assert.Contains("#txtUploadNewPhoto", screen);
                Assert.DoesNotContain("#txtRemoveProfilePic", screen);
                // Closes the sheet so that the next profile's iteration starts with no dialog
                // open.
                Phone.Command("tap btnCancle");
            }
        }

        [Fact]
        public async Task SignOutAsksFirstAndNeedsTheNetwork()
        {
            await SignInWithGroups("3004");
            Phone.Command("start MainActivity");
            Phone.Command("tap imgDrawerProfile");
            Assert.Contains("Are you sure you want to sign out?", Phone.Command("tap txtSignout"));

            // With the network off, confirming sign-out only shows the no-connection toast and the
            // user stays signed in. The network is turned back on before the real attempt.
            Phone.Command("network off");
            Phone.Command("tap \"Yes\"");
            Assert.Contains(Phone.Resources.GetString(Resource.String.error_no_internet_connection), Phone.Toasts);
            Phone.Command("network on");

            Phone.Command("tap imgDrawerProfile");
            Phone.Command("tap txtSignout");
            var screen = Phone.Command("tap \"Yes\"");

            Assert.StartsWith("== LoginActivity", screen);
            // The login email is still kept in Settings after signing out.
            Assert.Equal("nora.diaz@example.org", Settings.Instance.LoginEmail);
            Assert.True(Comman.IsLogout());
        }

        [Fact]
        public async Task AnExpiredSessionSignsOutToTheWelcomeScreen()
        {
            await SignInWithGroups("3004");
            // Ends the session on the store side only, so the app first learns of the expiry when
            // MainActivity talks to the server.
            _device.Start.Store.SignOut("3004");

            Phone.Command("start MainActivity");
            // The redirect waits for the server's reply, so the test polls for the startup screen.
            var screen = WaitFor(s => s.StartsWith("== StartupScreenActivity"));

            Assert.StartsWith("== StartupScreenActivity", screen);
            Assert.True(Comman.IsLogout());
        }

        [Fact]
        public async Task GroupSettingsSwitchTabsImportACalendarAndOfferThePhotoMenus()
        {
            await SignInWithGroups("3001");
            // Group 3201 is passed as both GroupId and SelectedGroupID.
            Phone.Command("start GroupMainActivity GroupId=3201 SelectedGroupID=3201");
            Phone.Command("tap txtMenuSettings");
            var screen = Phone.Command("tap txtGroupSettings");
            Assert.StartsWith("== GroupSettingsActivity", screen);
            Assert.Contains("#txtGroupSettingsTitle \"Maple Book Club\"", screen);
            Assert.Contains("#txtEditCoverPhoto", screen);

            screen = Phone.Command("tap llCalendarbg");
            // The calendar tab replaces the general fields, so the cover photo option is no longer
            // on screen.
            Assert.DoesNotContain("#txtEditCoverPhoto", screen);
            screen = Phone.Command("tap btnImportCalendar");
            Assert.StartsWith("== ImportCalendarActivity", screen);
            Assert.Contains("#txtImportCalendarGroup \"Maple Book Club\"", screen);
            Phone.Command("back");

            Phone.Command("tap llGenralbg");
            screen = Phone.Command("tap txtEditMascot");
            Assert.Contains("#textViewTitle \"Mascot Options\"", screen);
            // No remove option yet, because the group has no mascot at this point.
            Assert.DoesNotContain("#tvRemovePhoto", screen);
            // Cancel closes the options sheet, so the title is gone from the next screen.
            Assert.DoesNotContain("#textViewTitle", Phone.Command("tap textViewCancel"));

            screen = Phone.Command("tap txtEditCoverPhoto");
            Assert.Contains("#textViewTitle \"Cover Photo Options\"", screen);
            Assert.DoesNotContain("#tvRemovePhoto", screen);
            Phone.Command("tap tvPhotoLibrary");
            Assert.StartsWith("== CropImage", Phone.Command("pick"));
            screen = Phone.Command("tap btnCropSave");
            Assert.Contains("Cover photo updated", Phone.Toasts);
            Assert.Contains("#txtCoverPhotoState \"Cover photo set\"", screen);
            Assert.StartsWith("http", (string)Stored("groups", "3201")["coverUrl"]);

            Phone.Command("tap txtEditCoverPhoto");
            screen = Phone.Command("tap tvRemovePhoto");
            Assert.Contains("Cover photo removed", Phone.Toasts);
            Assert.Contains("#txtCoverPhotoState \"No cover photo\"", screen);
            // Removing the cover stores an empty string, not null.
            Assert.Equal(string.Empty, (string)Stored("groups", "3201")["coverUrl"]);

            Phone.Command("tap txtEditMascot");
            Phone.Command("tap tvTakePhoto");
            // "photo" simulates the camera path, as "pick" does the library.
            Assert.StartsWith("== CropImage", Phone.Command("photo"));
            screen = Phone.Command("tap btnCropSave");
            Assert.Contains("Mascot updated", Phone.Toasts);
            Assert.Contains("#txtMascotState \"Mascot set\"", screen);
        }

        [Fact]
        public async Task HealthTabIsOnlyForCommunitiesWithHealthChecks()
        {
            await SignInWithGroups("3001");
            Phone.Command("start GroupSettingsActivity GroupId=3201");

            var screen = Phone.Command("tap llHealthbg");

            // Group 3201 has no health checks, so the health tab shows neither its text nor the
            // add-category button.
            Assert.DoesNotContain("#txtHealth", screen);
            Assert.DoesNotContain("#btnAddCategory", screen);
        }

        [Fact]
        public async Task InviteListsTheGroupsAndTheOtherWaysToInvite()
        {
            await SignInWithGroups("3001");

            // The FromMainActivity extra opens the invite list in the form used from the main
            // screen.
            var screen = Phone.Command("start InviteActivity FromMainActivity=true");

            Assert.Contains("#llheading_txtTitle \"Invite\"", screen);
            var rows = RowTexts("recycler_invite");
            foreach (var row in new[] { "Classes", "Room 12 2 members", "Groups", "Maple Book Club 2 members", "Garden Club 2 members", "Other", "Add to try Solderel 1 teacher", "Add to Personal Connections" })
            {
                Assert.Contains(row, rows);
            }
            // Sections keep their order: the Classes header comes before its class row, that row
            // comes before Groups, and the last group row comes before Other.
            Assert.True(rows.IndexOf("Classes") < rows.IndexOf("Room 12 2 members") && rows.IndexOf("Room 12 2 members") < rows.IndexOf("Groups") && rows.IndexOf("Garden Club 2 members") < rows.IndexOf("Other"));
            // No spouse row for this profile; the spouse test uses profile 3004, which has one.
            Assert.DoesNotContain("Add Spouse", rows);

            Assert.StartsWith("== AddToContactActivity", TapRow("recycler_invite", "Add to Personal Connections"));
            Phone.Command("back");
            // "link" follows the link inside that text view rather than tapping the whole view.
            Assert.StartsWith("== VideoPlayerActivity", Phone.Command("link txt_invite_watchover_text"));
            Phone.Command("back");
            screen = TapRow("recycler_invite", "Add to try Solderel 1 teacher");
            Assert.StartsWith("== RecommendActivity", screen);
            Assert.Contains("Ravi Shah", screen);
        }

        [Fact]
        public async Task InviteIntoAGroupInARole()
        {
            await SignInWithGroups("3001");
            Phone.Command("start InviteActivity FromMainActivity=true");
            var screen = TapRow("recycler_invite", "Garden Club 2 members");
            Assert.StartsWith("== InviteGroupActivity", screen);
            Assert.Contains("#txtInviteGroupTitle \"Garden Club\"", screen);

            // Two addresses separated by commas are entered at once. The first send has no role
            // chosen, so it is refused with a toast.
            Phone.Command("type edtInviteEmails sam.lee@example.org, ana.ruiz@example.org");
            Phone.Command("tap btnSendInvites");
            Assert.Contains(Phone.Resources.GetString(Resource.String.invite_choose_role), Phone.Toasts);
            Assert.Contains("#txtSelectedRole \"Inviting as Member\"", TapRow("lvInviteRoles", "Member"));
            screen = Phone.Command("tap btnSendInvites");

            Assert.Contains("Invitations sent", Phone.Toasts);
            // Both the group invite screen and the invite list close once the invitations are
            // sent.
            Assert.DoesNotContain("InviteGroupActivity", screen);
            Assert.DoesNotContain("== InviteActivity", screen);
            var sent = _device.Start.Store.Table("invitations").OfType<JsonObject>().Where(i => (string)i["groupId"] == "3203").ToList();
            // One invitation per typed address, in the typed order, all for group 3203 and all
            // with the member role.
            Assert.Equal(new[] { "sam.lee@example.org", "ana.ruiz@example.org" }, sent.Select(i => (string)i["email"]));
            Assert.All(sent, i => Assert.Equal("member", (string)i["role"]));
        }

        [Fact]
        public async Task InviteASpouse()
        {
            await SignInWithGroups("3004");
            Phone.Command("start InviteActivity FromMainActivity=true");
            Assert.StartsWith("== SpouseEmailActivity", TapRow("recycler_invite", "Add Spouse"));

            Phone.Command("type edtSpouseEmail not-an-email");
            Phone.Command("tap btnSendSpouseInvite");
            // A malformed address is refused with a toast before anything is sent.
            Assert.Contains(Phone.Resources.GetString(Resource.String.enter_valid_spouse_email), Phone.Toasts);

            Phone.Command("type edtSpouseEmail leo.diaz@example.org");
            var screen = Phone.Command("tap btnSendSpouseInvite");

            Assert.StartsWith("== InviteActivity", screen);
            Assert.DoesNotContain("Add Spouse", screen);
            // Sending leads back to the invite list without the spouse row, and the profile's
            // spouse request is now pending.
            Assert.Equal("pending", (string)Stored("profiles", "3004")["relationship"]["spouseRequestStatus"]);
        }

        [Fact]
        public void ReviewListsThePostsWaitingAndOpensTheDeletedOnes()
        {
            // Nothing is prefetched here; the review screen loads group 3202 when it starts.
            _device.SignIn("3002");
            Phone.Command("network on");

            var screen = Phone.Command("start RequireYourReviewActivity GroupId=3202");

            Assert.Contains("#txtHeading \"Requires Your Review\"", screen);
            Assert.Contains("Could we start a reading corner in Room 12?", screen);
            Assert.Contains("Leo's volcano project, for the class to see.", screen);
            Assert.Contains("#txtProfileName \"Priya Nair\"", screen);
            // Deleted posts are counted separately from the posts waiting and open on their own
            // screen.
            Assert.Contains("#txtDeletedPosts \"1 deleted\"", screen);

            screen = Phone.Command("tap txtDeletedPosts");
            Assert.StartsWith("== DeletedSubmissionsActivity", screen);
            Assert.Contains("Selling raffle tickets, message me.", screen);
        }

        [Fact]
        public async Task OwnerDeletesAGroup()
        {
            await SignInWithGroups("3001");
            Phone.Command("start GroupSettingsActivity GroupId=3204");

            // For an owner the dialog offers only leaveBtn labelled as delete, with no yesBtn. The
            // member test below checks the opposite.
            var screen = Phone.Command("tap btnDeleteGroup");
            Assert.Contains("#leaveBtn \"Delete this Group\"", screen);
            Assert.DoesNotContain("#yesBtn", screen);
            screen = Phone.Command("tap leaveBtn");

            Assert.Contains("Group Deleted Successfully!", Phone.Toasts);
            Assert.StartsWith("== MainActivity", screen);
            Assert.Null(Stored("groups", "3204"));
            // The group must be gone both from the store and from the local SQL copy.
            Assert.Null(SQLClient.Instance.GetGroupById("3204"));
        }

        [Fact]
        public async Task MemberLeavesAGroupButNotOffline()
        {
            await SignInWithGroups("3001");
            Phone.Command("start GroupSettingsActivity GroupId=3205");
            // For a member the same button opens a leave prompt that uses yesBtn and has no
            // leaveBtn.
            var screen = Phone.Command("tap btnDeleteGroup");
            Assert.Contains("\"Are you sure want to remove yourself from Choir\"", screen);
            Assert.DoesNotContain("#leaveBtn", screen);

            Phone.Command("network off");
            Phone.Command("tap yesBtn");
            Assert.Contains(Phone.Resources.GetString(Resource.String.no_network_connection), Phone.Toasts);
            Phone.Command("network on");
            // The offline attempt leaves profile 3001 still in the group's member ids.
            Assert.Contains("3001", Stored("groups", "3205")["memberIds"].AsArray().Select(x => (string)x));

            Phone.Command("tap btnDeleteGroup");
            screen = Phone.Command("tap yesBtn");

            Assert.Contains("Successful! You are no longer member of this group.", Phone.Toasts);
            Assert.StartsWith("== MainActivity", screen);
            Assert.DoesNotContain("3001", Stored("groups", "3205")["memberIds"].AsArray().Select(x => (string)x));
        }

        [Fact]
        public async Task SubGroupsAreDeletedFromManage()
        {
            await SignInWithGroups("3001");
            Phone.Command("start GroupSettingsActivity GroupId=3201");
            // Builds the delete dialog directly on the loop, over the top activity, for group 3201
            // with the two flags set to false and true and two subgroup ids, because the settings
            // screen path opens it for a single group.
            Phone.Loop.Invoke(() => new GroupDeleteDialog(Phone.Top, SQLClient.Instance.GetGroupById("3201"), false, true, new List<string> { "3211", "3212" }).Show());
            var screen = Phone.Command("screen");
            Assert.DoesNotContain("#yesBtn", screen);

            Phone.Command("tap leaveBtn");

            Assert.Contains("Group Deleted Successfully!", Phone.Toasts);
            Assert.DoesNotContain("failed to delete Group", Phone.Toasts);
            Assert.Null(Stored("groups", "3211"));
            Assert.Null(Stored("groups", "3212"));
            // Only the listed subgroups are deleted; the parent group remains.
            Assert.NotNull(Stored("groups", "3201"));
        }

        [Fact]
        public void ParentRemovesAChild()
        {
            _device.SignIn("3001");
            Phone.Command("network on");
            Phone.Command("start ProfileActivity");

            // Each row's text joins the person's name and their relation.
            var screen = TapRow("lvChildAndSpouse", "Mia Nair Child");
            Assert.StartsWith("== UpdateChildActivity", screen);
            Phone.Command("tap btnRemoveChild");
            // confirm_layout is the confirm area of the removal prompt; confirming returns to the
            // profile.
            screen = Phone.Command("tap confirm_layout");

            Assert.StartsWith("== ProfileActivity", screen);
            Assert.DoesNotContain("Mia Nair", screen);
            // The child with id 3102 is gone from the stored children collection.
            Assert.DoesNotContain(Stored("profiles", "3001")["children"]["collection"].AsArray(), c => (string)c["id"] == "3102");
        }

        [Fact]
        public void SpouseInvitationIsCancelled()
        {
            _device.SignIn("3003");
            Phone.Command("network on");
            Phone.Command("start ProfileActivity");

            // A pending invitation row shows the invited address with "Invitation sent" and opens
            // a dialog instead of a screen.
            var screen = TapRow("lvChildAndSpouse", "kim.lee@example.org Invitation sent");
            Assert.Contains("== dialog SpouseInvitedDialog", screen);
            screen = Phone.Command("tap YesCancelInviteBtn");

            Assert.Contains(Phone.Resources.GetString(Resource.String.cancel_spouse_invite_message), Phone.Toasts);
            Assert.Contains("\"Add spouse\"", screen);
            // Cancelling marks invitation 3602 as cancelled in the store and turns the row back
            // into the add-spouse entry.
            Assert.Equal("cancelled", (string)Stored("invitations", "3602")["status"]);
        }
    }
}
