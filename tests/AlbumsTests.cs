/*
 * Tests for the screen that adds photos to albums, run against one shared simulated phone and its
 * backing JSON store. Each test signs a profile in and opens the picker through OpenAlbums. It
 * then acts through text commands or by finding a list row in the screen dump with Row. Results
 * are checked both in what the phone shows (dump text, toasts, top activity) and in the albums and
 * files tables of the store. The phone and store outlive a single test, so any test that turns the
 * network off, grants storage access or edits a profile puts it back in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Android.App;
using Android.Content;
using Device;
using Solderel.Android;
using Xunit;

namespace Solderel.Tests
{
    [Collection("device")]
    public class AlbumsTests
    {
        /// <summary>
        /// Shared fixture that owns the phone and the store; xUnit injects the same instance into
        /// every class in the "device" collection.
        /// </summary>
        readonly DeviceFixture _device;

        public AlbumsTests(DeviceFixture device)
        {
            _device = device;
        }

        Phone Phone => _device.Phone;

        /// <summary>
        /// Looks the album up afresh on each call, so assertions see the store as it is after the
        /// action rather than a copy taken earlier.
        /// </summary>
        JsonObject Album(string id) => _device.Start.Store.Find("albums", id);

        /// <summary>
        /// Reads the album's photoIds array as plain strings, for membership checks such as the
        /// photo "7504" landing in album "7005".
        /// </summary>
        string[] PhotosOf(string albumId) => (Album(albumId)["photoIds"] as JsonArray).Select(p => (string)p).ToArray();

        /// <summary>
        /// Every row of the files table whose albumId matches, in table order, so Last() is the
        /// most recently stored upload.
        /// </summary>
        JsonObject[] FilesIn(string albumId) => _device.Start.Store.Table("files").OfType<JsonObject>().Where(f => (string)f["albumId"] == albumId).ToArray();

        /// <summary>
        /// The user's main screen, which loads their groups, then the album picker as a post's
        /// photos open it (photoId) or as the main media opens it (no photos).
        /// </summary>
        string OpenAlbums(string profileId, params string[] photoIds)
        {
            // The sign-in comes first and the restart after it, so the activity starts under the
            // new profile.
            _device.SignIn(profileId);
            Phone.Restart();
            // The intent is built and started on the phone's loop, because Android objects must be
            // touched from that thread.
            Phone.Loop.Invoke(() =>
            {
                var intent = new Intent(Phone.Application, typeof(PostAddToAlbumActivity));
                // A non-empty photo list adds that post's photos to an album; with no photos the
                // screen is opened for the main media and picks from the gallery instead.
                if (photoIds.Length > 0)
                {
                    intent.PutStringArrayListExtra("photoId", photoIds);
                }
                else
                {
                    intent.PutExtra("IsMainMediaPhoto", true);
                }
                Phone.StartActivity(intent, null, -1);
            });
            // Returns the text dump of the screen after the start, which the tests search and pass
            // to Row.
            return Phone.Command("screen");
        }

        /// <summary>The position of the list's row that shows the text.</summary>
        static int Row(string screen, string listId, string text)
        {
            // Finds a row's index by indentation in the dump, with no access to the views. The
            // line naming "#listId" fixes the list's depth, and its direct rows sit exactly two
            // spaces deeper. Each line at that depth starts a new row. Deeper lines belong to the
            // row above them, and the first shallower line or "==" section header ends the list.
            // For example, if the list line is indented 4, rows sit at 6; the text found on an
            // 8-indented line under the second 6-indented line gives 1.
            var lines = screen.Split('\n');
            var start = Array.FindIndex(lines, l => l.Contains("#" + listId));
            var depth = lines[start].Length - lines[start].TrimStart().Length + 2;
            // Starts at -1 so that the first line at row depth brings the count to 0.
            int row = -1;
            for (int i = start + 1; i < lines.Length; i++)
            {
                var indent = lines[i].Length - lines[i].TrimStart().Length;
                if (indent < depth || lines[i].StartsWith("=="))
                {
                    break;
                }
                if (indent == depth)
                {
                    row++;
                }
                if (lines[i].Contains("\"" + text + "\""))
                {
                    return row;
                }
            }
            // Thrown when the list ends without a line holding the text in quotes, so a test fails
            // here rather than tapping a wrong row.
            throw new InvalidOperationException("no row " + text);
        }

        /// <summary>
        /// Looks up the row in the given dump and taps it by index, so the dump must still match
        /// what is on screen.
        /// </summary>
        string TapRow(string screen, string listId, string text) => Phone.Command("row " + listId + " " + Row(screen, listId, text));

        /// <summary>A picture file in the phone's gallery folder: a PNG of the given size.</summary>
        string Picture(string name, int width, int height)
        {
            // The file goes under DCIM in the phone's external directory, and the folder is
            // created if it does not exist yet.
            var dir = Path.Combine(Phone.ExternalDir, "DCIM");
            Directory.CreateDirectory(dir);
            var path = Path.Combine(dir, name);
            // Width and height are written as four bytes each, most significant first, by
            // shifting. For example, width 2000 becomes 0, 0, 7, 208.
            var png = new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R',
                (byte)(width >> 24), (byte)(width >> 16), (byte)(width >> 8), (byte)width, (byte)(height >> 24), (byte)(height >> 16), (byte)(height >> 8), (byte)height, 8, 2, 0, 0, 0 };
            File.WriteAllBytes(path, png);
            return path;
        }

        /// <summary>The gallery app answers the picker the screen opened with the picture.</summary>
        string GalleryPicks(string path)
        {
            // The screen must have just sent out a chooser intent; the test fails here if the last
            // outgoing intent is anything else.
            var picker = Phone.ExternalIntents.Last();
            Assert.Equal(Intent.ActionChooser, picker.Action);
            // Hands the result straight to the top activity, with request code 1000, Result.Ok and
            // a file Uri for the picture, just as a gallery app returning a pick would.
            Phone.Loop.Invoke(() => Phone.Top.PerformActivityResult(1000, Result.Ok, new Intent().SetData(global::Android.Net.Uri.FromFile(new Java.IO.File(path)))));
            return Phone.Command("screen");
        }

        /// <summary>
        /// Storage permissions are removed together after each gallery test, so none stays granted
        /// into the next test on the shared phone.
        /// </summary>
        static readonly string[] StoragePermissions = { global::Android.Manifest.Permission.ReadMediaImages, global::Android.Manifest.Permission.ReadMediaVideo, global::Android.Manifest.Permission.ReadExternalStorage, global::Android.Manifest.Permission.WriteExternalStorage };

        /// <summary>The user allows the app's storage access when the app first asks; taken back when the test ends.</summary>
        void WithStorageAllowed(Action test)
        {
            // The test body runs first; the permissions are cleared whether it passes or throws.
            try
            {
                test();
            }
            finally
            {
                StoragePermissions.ToList().ForEach(p => Phone.GrantedPermissions.Remove(p));
            }
        }

        [Fact]
        public void APostsPhotoGoesIntoAnExistingAlbum()
        {
            // Profile 1001 adds the post photo "7504" to an album it can add to.
            var screen = OpenAlbums("1001", "7504");

            Assert.Contains("\"Add to Which Album\"", screen);
            Assert.Contains("#txtGroupName \"Lincoln PTA\"", screen);
            // Tapping an album row saves the photo at once, with no confirm step.
            TapRow(screen, "listView_addToAlbum", "Bake Sale");

            Assert.Equal("successfully photo added into the album", Phone.Toasts.Last());
            Assert.Contains("7504", PhotosOf("7005"));
            // The album title is left in a static field on another activity, which the test reads
            // directly.
            Assert.Equal("Bake Sale", UpdatePostCommentsActivity.FromWhichAlbum);
            // On success the picker closes, so it is no longer the top activity.
            Assert.IsNotType<PostAddToAlbumActivity>(Phone.Top);
        }

        [Fact]
        public void AnAlbumTheUserMayNotAddToOrNoNetworkLeavesItAsItWas()
        {
            var screen = OpenAlbums("1001", "7504");
            // A failed add shows a toast and keeps the picker open, so the next taps can reuse the
            // same dump.
            TapRow(screen, "listView_addToAlbum", "Art Wall");

            Assert.Equal("Failed to update album", Phone.Toasts.Last());
            Assert.Empty(PhotosOf("7004"));
            Assert.IsType<PostAddToAlbumActivity>(Phone.Top);

            var toasts = Phone.Toasts.Count;
            // Tapping the row showing "Room 7" raises no toast and leaves the picker open.
            TapRow(screen, "listView_addToAlbum", "Room 7");
            Assert.Equal(toasts, Phone.Toasts.Count);
            Assert.IsType<PostAddToAlbumActivity>(Phone.Top);

            // The network stays off only inside the try, so later tests on the shared phone get it
            // back even if an assert fails.
            Phone.Command("network off");
            try
            {
                TapRow(screen, "listView_addToAlbum", "Field Trip");

                Assert.Equal("No network connection. Please check your internet connection and try again.", Phone.Toasts.Last());
                Assert.DoesNotContain("7504", PhotosOf("7003"));
            }
            finally
            {
                Phone.Command("network on");
            }
        }

        [Fact]
        public void ANewAlbumIsCreatedInTheGroupWithThePostsPhotos()
        {
            var screen = OpenAlbums("1001", "7503");
            // The row just after a group's name row opens the Create Album dialog for that group,
            // and the dialog names the group.
            var dialog = Phone.Command("row listView_addToAlbum " + (Row(screen, "listView_addToAlbum", "Lincoln PTA") + 1));

            Assert.Contains("#txtHeader \"Create Album\"", dialog);
            Assert.Contains("#txtShareWithDetails \"Lincoln PTA\"", dialog);
            Phone.Command("type editTitle Spring Fair");
            Phone.Command("check toggleCanContribute");
            Phone.Command("tap btnSave");

            // The album created last is assumed to be the last row of the albums table.
            var album = _device.Start.Store.Table("albums").OfType<JsonObject>().Last();
            Assert.Equal("Spring Fair", (string)album["title"]);
            // The new album belongs to group "2002", the group whose row was tapped, and is shared
            // with that group alone.
            Assert.Equal("2002", (string)album["contextGroupId"]);
            Assert.True((bool)album["contributeAllowed"]);
            Assert.Equal(new[] { "2002" }, (album["sharedWithGroupsList"] as JsonArray).Select(g => (string)g));
            Assert.Equal(new[] { "7503" }, PhotosOf((string)album["id"]));
            Assert.Equal("Spring Fair", UpdatePostCommentsActivity.FromWhichAlbum);
            // The static group list used by the dialog is emptied once the album is saved.
            Assert.Empty(Util._postGroupList);
            Assert.IsNotType<PostAddToAlbumActivity>(Phone.Top);
        }

        [Fact]
        public void TheCreateDialogWantsATitleAndCancelCreatesNothing()
        {
            var screen = OpenAlbums("1001", "7503");
            // The album count is taken before the dialog opens, so the test can prove nothing was
            // added.
            var albums = _device.Start.Store.Table("albums").Count;
            Phone.Command("row listView_addToAlbum " + (Row(screen, "listView_addToAlbum", "Room 7") + 1));
            // Saving with an empty title is refused with a toast and the dialog stays open.
            Phone.Command("tap btnSave");

            Assert.Equal("Please enter a title for the album.", Phone.Toasts.Last());

            var after = Phone.Command("tap btnCancel");

            // Cancel closes the dialog, clears the shared group list and adds no album.
            Assert.DoesNotContain("ShowAlbumDialog", after);
            Assert.Empty(Util._postGroupList);
            Assert.Equal(albums, _device.Start.Store.Table("albums").Count);
        }

        [Fact]
        public void TheShareListPicksTheGroupsTheNewAlbumIsSharedWith()
        {
            var screen = OpenAlbums("1001", "7503");
            Phone.Command("row listView_addToAlbum " + (Row(screen, "listView_addToAlbum", "Room 7") + 1));
            Phone.Command("type editTitle Class Garden");
            var picker = Phone.Command("tap txtShareWithDetails");

            // The share picker opens as its own activity, with the dialog's group already checked.
            Assert.StartsWith("== GroupAlbumShareWithActivity", picker);
            Assert.Contains("#txtHeading \"Share with\"", picker);
            Assert.Contains("#chkGroupSelected [x]", picker);
            var unpicked = TapRow(picker, "GroupListView", "Room 7");

            Assert.Contains("#chkGroupSelected [ ]", unpicked);
            // Going back with llback keeps group "2001" in the list, so the unpick was not
            // applied.
            Phone.Command("tap llback");
            Assert.Equal(new[] { "2001" }, Util._postGroupList.Select(g => g.contextId));

            picker = Phone.Command("tap txtShareWithDetails");
            TapRow(picker, "GroupListView", "Room 7");
            // Done applies the unpick: the group list becomes empty and saving is refused with a
            // toast.
            var dialog = Phone.Command("tap txtDone");

            Assert.StartsWith("== PostAddToAlbumActivity", dialog);
            Assert.Empty(Util._postGroupList);
            Phone.Command("tap btnSave");
            Assert.Equal("Please select a group to share the album.", Phone.Toasts.Last());

            picker = Phone.Command("tap txtShareWithDetails");
            TapRow(picker, "GroupListView", "Room 7");
            // Picking the group again and pressing Done shows its name in the dialog's share line.
            Assert.Contains("#txtShareWithDetails \"Room 7\"", Phone.Command("tap txtDone"));
            Phone.Command("tap btnSave");

            var album = _device.Start.Store.Table("albums").OfType<JsonObject>().Last();
            Assert.Equal("Class Garden", (string)album["title"]);
            Assert.Equal(new[] { "2001" }, (album["sharedWithGroupsList"] as JsonArray).Select(g => (string)g));
        }

        [Fact]
        public void AGalleryPhotoIsUploadedIntoTheAlbum() => WithStorageAllowed(() =>
        {
            // With no photos the picker is in gallery mode, and tapping an album opens the
            // AddPhotoDialog.
            var screen = OpenAlbums("1001");
            var dialog = TapRow(screen, "listView_addToAlbum", "Field Trip");

            Assert.Contains("== dialog AddPhotoDialog", dialog);
            Phone.Command("tap txtBrowse");
            // The file count is taken before the pick, so the check below needs exactly one new
            // file.
            var before = FilesIn("7003").Length;
            // Writes a 2000 by 1500 picture and returns it as the gallery's answer to the chooser.
            GalleryPicks(Picture("garden.png", 2000, 1500));

            Assert.Equal("Photo has been uploaded successfully", Phone.Toasts.Last());
            var files = FilesIn("7003");
            Assert.Equal(before + 1, files.Length);
            Assert.Equal("1001", (string)files.Last()["ownerId"]);
            Assert.IsNotType<PostAddToAlbumActivity>(Phone.Top);
        });

        [Fact]
        public void AnUploadTheServerRefusesKeepsTheScreenOpen() => WithStorageAllowed(() =>
        {
            var screen = OpenAlbums("1001");
            TapRow(screen, "listView_addToAlbum", "Art Wall");
            Phone.Command("tap txtBrowse");
            var toasts = Phone.Toasts.Count;
            GalleryPicks(Picture("wall.png", 800, 600));

            // The refused upload stores nothing, raises no toast and leaves the picker open.
            Assert.Empty(FilesIn("7004"));
            Assert.Equal(toasts, Phone.Toasts.Count);
            Assert.IsType<PostAddToAlbumActivity>(Phone.Top);

            var profile = _device.Start.Store.Find("profiles", "1001");
            // A copy of the profile's limit is kept, so it can be put back in finally for later
            // tests that share the store.
            var limit = profile["uploadLimit"]?.DeepClone();
            // A zero upload limit makes the upload to album "7003" fail too, and its file count
            // stays the same.
            profile["uploadLimit"] = 0;
            try
            {
                var before = FilesIn("7003").Length;
                TapRow(screen, "listView_addToAlbum", "Field Trip");
                Phone.Command("tap txtBrowse");
                GalleryPicks(Picture("over.png", 800, 600));

                Assert.Equal(before, FilesIn("7003").Length);
                Assert.IsType<PostAddToAlbumActivity>(Phone.Top);
            }
            finally
            {
                // Puts back the copy, or null if the profile had no limit before.
                profile["uploadLimit"] = limit;
            }
        });
    }
}
