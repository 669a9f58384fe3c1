using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.ViewPager.Widget;
using Device;
using Solderel.Android;
using Solderel.Core;
using Xunit;

namespace Solderel.Tests
{
    /// <summary>
    /// The home feed and the other pagers (jobs F1-F8), on the base seed's users and the posts of
    /// seed.feed.json: Dana Reyes (1001, parent of Maya, admin of Lincoln PTA), Omar Haddad
    /// (1002, teacher of Room 7) and Sam Ortiz (1005, no groups, no translation, no uploads).
    /// </summary>
    [Collection("device")]
    public class FeedTests
    {
        /// <summary>
        /// The one fixture shared by the "device" collection, so every test here drives the same
        /// phone and the same store one after another.
        /// </summary>
        readonly DeviceFixture _device;

        public FeedTests(DeviceFixture device)
        {
            _device = device;
        }

        Phone Phone => _device.Phone;

        JsonObject Stored(string table, string id) => _device.Start.Store.Find(table, id);

        /// <summary>
        /// Signs the user in on a phone with the network and nothing (dialog, menu, popup) left
        /// open by an earlier test.
        /// </summary>
        void SignIn(string profileId)
        {
            // The phone's views and lists are touched only inside Loop.Invoke. Each collection is
            // copied with ToList before it is walked, so the walk does not run over a collection
            // that Dismiss may change.
            Phone.Loop.Invoke(() =>
            {
                Phone.Dialogs.ToList().ForEach(d => d.Dismiss());
                Phone.Popups.ToList().ForEach(p => p.Dismiss());
                Phone.OpenMenus.Clear();
            });
            _device.SignIn(profileId);
            // Several tests turn the network off and turn it on again only as their last step. A
            // test that fails earlier would leave it off, so every sign-in turns it back on.
            Phone.Command("network on");
        }

        string OpenFeed(string profileId)
        {
            SignIn(profileId);
            // The returned screen text starts with the activity's header, which the tests check
            // with StartsWith.
            return Phone.Command("start MainActivity");
        }

        /// <summary>The rows on the screen now.</summary>
        List<string> Rows(string listId = "lstHomeFeed") => Phone.Loop.Invoke(() =>
        {
            // Only the children laid out now are read, not every adapter item, which is why
            // FindRow has to scroll to reach rows further down.
            var list = (ViewGroup)Phone.Find(listId);
            return Enumerable.Range(0, list.ChildCount).Select(i => Screen.TextOf(list.GetChildAt(i))).ToList();
        });

        /// <summary>
        /// Scrolls down the list until a row holding the text is on the screen, as a user looking
        /// for it would; the row's text, or null when no row holds it.
        /// </summary>
        string FindRow(string text, string listId = "lstHomeFeed")
        {
            // The search starts from the top. Each pass checks the laid-out rows and then scrolls
            // five positions further, clamped to the last item. For a list of 12 items: check at
            // the top, scroll to 9; check, scroll to min(14, 11) = 11; check, and since 19 - 5 >=
            // 12 the search ends. An empty list returns null after one check.
            Phone.Command("scroll " + listId + " 0");
            for (int position = 9; ; position += 5)
            {
                var row = Rows(listId).FirstOrDefault(r => r.Contains(text));
                // The count is read again on each pass, so a list that loads its next page while
                // scrolling extends the search.
                var count = Phone.Loop.Invoke(() => ((AdapterView)Phone.Find(listId)).Count);
                if (row != null || position - 5 >= count)
                {
                    return row;
                }
                Phone.Command("scroll " + listId + " " + Math.Min(position, count - 1));
            }
        }

        /// <summary>Taps the view of the list row whose text holds the given text.</summary>
        string TapInRow(string rowText, string idName, string listId = "lstHomeFeed")
        {
            // On failure, the message carries the whole screen text so the rows that were on
            // screen can be seen.
            Assert.True(FindRow(rowText, listId) != null, "no row with \"" + rowText + "\"\n" + Phone.Command("screen"));
            Phone.Loop.Invoke(() =>
            {
                var list = (ViewGroup)Phone.Find(listId);
                // FindRow gives back only text, so the row view is found again among the laid-out
                // children: the first one whose text holds rowText.
                var row = Enumerable.Range(0, list.ChildCount).Select(list.GetChildAt).First(r => Screen.TextOf(r).Contains(rowText));
                // Matches the view by its resource id name. Views that are not shown are skipped,
                // so a hidden view with the same id in the row is never clicked.
                Screen.Walk(row).First(v => Phone.ResourceTable.Name("Id", v.Id) == idName && v.IsShown).PerformClick();
            });
            return Phone.Command("screen");
        }

        string TapButton(string text)
        {
            // Searches every root window, dialogs included, for a shown Button whose text matches
            // exactly.
            Phone.Loop.Invoke(() => Phone.Roots().SelectMany(Screen.Walk).OfType<Button>().First(b => b.IsShown && b.Text == text).PerformClick());
            return Phone.Command("screen");
        }

        [Fact]
        public void MainScreenShowsTheTabsOfTheUserAndTheSideMenu()
        {
            var screen = OpenFeed("1001");

            Assert.StartsWith("== MainActivity", screen);
            foreach (var tab in new[] { "Feed", "Interactions", "Portfolios", "Signups" })
            {
                Assert.Contains("\"" + tab + "\"", screen);
            }
            Assert.Contains("#lstHomeFeed", screen);

            // Opening the side menu lists the user's name and a title for each of their groups.
            screen = Phone.Command("tap imgMenu");
            Assert.Contains("#txtDrawerName \"Dana Reyes\"", screen);
            Assert.Contains("#txtMenuTitle \"Room 7\"", screen);
            Assert.Contains("#txtMenuTitle \"Lincoln PTA\"", screen);
        }

        [Fact]
        public void AClosedMainScreenLetsGoOfItsFeed()
        {
            // Reads a private static delegate field by reflection and counts its subscribers; a
            // null field counts as 0.
            static int Handlers(Type type, string name) =>
                (type.GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null) as Delegate)?.GetInvocationList().Length ?? 0;
            OpenFeed("1001");
            var home = Handlers(typeof(MultipleMemberVerificationPostAdpter), "UpdateHomeData");
            var calendar = Handlers(typeof(CalendarEventActivity), "UpdateCalendarData");

            // Starting a second MainActivity and going back must leave both subscriber counts as
            // they were. Otherwise the closed screen's handlers are still attached.
            Phone.Command("start MainActivity");
            Phone.Command("back");

            Assert.Equal(home, Handlers(typeof(MultipleMemberVerificationPostAdpter), "UpdateHomeData"));
            Assert.Equal(calendar, Handlers(typeof(CalendarEventActivity), "UpdateCalendarData"));
        }

        [Fact]
        public void FeedShowsEachKindOfPostInItsCardAndTheNextPageOnScroll()
        {
            OpenFeed("1001");

            // The first page is checked from the rows on screen; the later posts are reached
            // through FindRow's scrolling.
            Assert.Contains(Rows(), r => r.Contains("Recent Updates"));
            Assert.Contains("Omar Haddad", FindRow("Welcome back to Room 7"));
            Assert.Contains("Comments", FindRow("Welcome back to Room 7"));
            Assert.Contains("2 photos", FindRow("Our science fair"));
            Assert.NotNull(FindRow("New books this week"));

            Assert.Contains("Read More", FindRow("PTA minutes"));
            Assert.Contains("Omar Haddad", FindRow("Field trip to the aquarium"));
            Assert.NotNull(FindRow("Reading list.pdf"));
            Assert.Contains("3 responses", FindRow("Draw your favourite animal"));
            Assert.Contains("Sam Ortiz", FindRow("Sam Ortiz asks to join Lincoln PTA"));
            Assert.Contains("12 photos", FindRow("Science fair photos"));
            Assert.NotNull(FindRow("Week 7 homework"));
        }

        [Fact]
        public void TheTeachersFeedWelcomesTheNewMembers()
        {
            OpenFeed("1002");

            var row = FindRow("New families joined Room 7");

            Assert.Contains("Welcome Lucia Lopez", row);
            Assert.Contains("Welcome Min Kim", row);
        }

        [Fact]
        public void StoredPostsShowWithoutTheNetwork()
        {
            OpenFeed("1001");
            // The feed is opened once online so its posts are stored, then started again offline
            // to show them.
            Phone.Command("network off");

            Phone.Command("start MainActivity");

            Assert.NotNull(FindRow("Welcome back to Room 7"));
            // Turned back on only when the asserts pass; SignIn covers the failing case.
            Phone.Command("network on");
        }

        [Fact]
        public void LikeAndCommentCountsFollowTheServer()
        {
            OpenFeed("1001");

            TapInRow("Welcome back to Room 7", "lllike");

            // One tap is checked in three places: the server's likes list, the row's label, and
            // the cached post's Like flag.
            Assert.Contains("1001", ((JsonArray)Stored("posts", "4001")["likes"]).Select(x => (string)x));
            Assert.Contains("2 · Liked", FindRow("Welcome back to Room 7"));
            Assert.True(SQLClient.Instance.GetPostsById("4001").Like);

            Assert.StartsWith("== UpdatePostCommentsActivity", TapInRow("Welcome back to Room 7", "llComments"));
            // An empty comment is refused with a toast before anything is sent.
            Phone.Command("tap btnSendComment");
            Assert.Contains("Please write a comment first.", Phone.Toasts);
            Phone.Command("type edtComment Thank you!");
            Assert.Contains("\"Dana Reyes: Thank you!\"", Phone.Command("tap btnSendComment"));
            // The server's comment count becomes 3, and the feed row shows the same count after
            // going back.
            Assert.Equal(3, (int)Stored("posts", "4001")["commentcount"]);

            Assert.StartsWith("== MainActivity", Phone.Command("back"));
            Assert.Contains("3 Comments", FindRow("Welcome back to Room 7"));
        }

        [Fact]
        public void PullToRefreshShowsANewPost()
        {
            OpenFeed("1001");
            lock (_device.Start.Store.Lock)
            {
                _device.Start.Store.Table("posts").Add(new JsonObject
                {
                    ["id"] = "4099", ["type"] = "text", ["groupId"] = "2001", ["byId"] = "1002", ["title"] = "Library day moved",
                    ["message"] = "Library day is Wednesday this week.", ["createddatetime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                });
            }

            Phone.Command("scroll lstHomeFeed 0");
            Phone.Command("refresh refresher");

            Assert.True(FindRow("Library day moved") != null, Phone.Command("screen"));
            // After the refresh, the new post is in the local cache as well as on screen.
            Assert.NotNull(SQLClient.Instance.GetNewPostsById("4099"));
        }

        [Fact]
        public void PostsAndCaptionsAreTranslatedForSubscribersOnly()
        {
            OpenFeed("1001");

            // Both a post and a photo caption are translated for user 1001. The translated title
            // is also saved on the cached post 4003.
            TapInRow("Reunión de padres el jueves", "txtlnkTranslate");
            TapInRow("Nuestro jardín de la clase", "txtlnkTranslate");

            Assert.Contains("We meet in the library at 6 pm.", FindRow("Parents' meeting on Thursday"));
            Assert.NotNull(FindRow("Our class garden"));
            Assert.Equal("Parents' meeting on Thursday", SQLClient.Instance.GetPostsById("4003").PostTranslatedDetails.Title);

            // User 1005 gets a toast instead, and no translated row appears.
            OpenFeed("1005");
            TapInRow("Bienvenido a Solderel", "txtlnkTranslate");
            Assert.Contains("Translation is part of the premium plan.", Phone.Toasts);
            Assert.Null(FindRow("Welcome to Solderel"));
        }

        [Fact]
        public void ADeletedPostLeavesTheFeedTheServerAndTheCache()
        {
            OpenFeed("1001");
            // Tapping delete only opens a confirmation; nothing is removed until the Delete button
            // is tapped.
            Assert.Contains("Are you sure you want to delete this post?", TapInRow("Volunteers needed", "txtDelete"));
            TapButton("Delete");

            // The post must be gone from the list, the server store and the cache.
            Assert.Null(FindRow("Volunteers needed"));
            Assert.Null(Stored("posts", "4009"));
            Assert.Null(SQLClient.Instance.GetNewPostsById("4009"));
        }

        [Fact]
        public void ProfilePicturePromptTakesAPhotoForTheCardThatAskedOrIsSkipped()
        {
            OpenFeed("1001");
            // Opening the picker from the user's own card and backing out must not leave that card
            // chosen. The photo taken next then goes to Maya's profile (1101), not to 1001.
            TapInRow("Add a profile picture", "imgProfilePictureUpdatePhoto");
            Phone.Command("tap txtBrowse");
            Phone.Command("back");

            Assert.Contains("#txtSelectFileType", TapInRow("Add a picture of Maya", "imgProfilePictureUpdatePhoto"));
            Phone.Command("tap txtTakePhoto");
            // The toast count is taken before the photo so that only the toasts raised by the
            // upload are compared.
            var toasts = Phone.Toasts.Count;
            Phone.Command("photo");

            Assert.Equal(new[] { "Successfully updated profile picture" }, Phone.Toasts.Skip(toasts));
            Assert.False(string.IsNullOrEmpty((string)Stored("profiles", "1101")["photoid"]));
            Assert.Null(Stored("profiles", "1001")["photoid"]);
            Assert.Null(FindRow("Add a picture of Maya"));

            // Skipping sets the server flag and removes the prompt from both the feed and the
            // cache.
            TapInRow("Add a profile picture", "txtSkip");
            Assert.True((bool)Stored("profiles", "1001")["skipProfilePicturePost"]);
            Assert.Null(FindRow("Add a profile picture"));
            Assert.Null(SQLClient.Instance.GetNewPostsById("4005"));
        }

        [Fact]
        public void ProfilePicturePromptNeedsTheNetworkAndAnUpload()
        {
            OpenFeed("1005");
            Phone.Command("network off");
            // Offline, skipping is refused with a toast.
            TapInRow("Add a profile picture", "txtSkip");
            Assert.Contains("No network connection", Phone.Toasts);
            Phone.Command("network on");

            TapInRow("Add a profile picture", "imgProfilePictureUpdatePhoto");
            Phone.Command("tap txtBrowse");
            // Picking a file whose upload fails must leave the prompt card in the feed.
            Phone.Command("pick sam.png");

            Assert.Contains("Unable to upload the file. Please try again.", Phone.Toasts);
            Assert.NotNull(FindRow("Add a profile picture"));
        }

        [Fact]
        public void FlaggedPostIsReadInFullAndRemoved()
        {
            OpenFeed("1001");

            Assert.Contains("Read More", FindRow("Post flagged as inappropriate"));
            Assert.Contains("Flagged 2 times, first by Sam Ortiz in Lincoln PTA", FindRow("Post flagged as inappropriate"));
            // Read More expands the row, and its link then reads Read Less.
            TapInRow("Post flagged as inappropriate", "txtReadMore");
            Assert.Contains("Read Less", FindRow("Post flagged as inappropriate"));

            Assert.Contains("Remove or Ignore", TapInRow("Post flagged as inappropriate", "txtRemovePost"));
            // Remove takes two stored records off the server, 4041 and 4040, and the row off the
            // feed.
            TapButton("Remove");

            Assert.Contains("Post marked deleted.", Phone.Toasts);
            Assert.Null(FindRow("Post flagged as inappropriate"));
            Assert.Null(Stored("posts", "4041"));
            Assert.Null(Stored("posts", "4040"));
        }

        [Fact]
        public void FlagsAreIgnoredOrIgnoredAndTheAuthorBlocked()
        {
            OpenFeed("1002");

            // Ignoring the comment flag removes record 4042 but keeps post 4001. The row with that
            // comment's text leaves the feed.
            Assert.Contains("You will not be notified if someone flags this post again.", TapInRow("Comment flagged as inappropriate", "txtIgnore"));
            TapButton("Ignore");
            Assert.Null(Stored("posts", "4042"));
            Assert.NotNull(Stored("posts", "4001"));
            Assert.Null(FindRow("Is there homework over the break?"));

            // Offline, ignore-and-block fails with a toast and record 4043 stays. The same steps
            // are then repeated online.
            Phone.Command("network off");
            TapInRow("Snack day", "txtRemovePost");
            TapButton("Ignore the Flagged Post");
            TapButton("Ignore and Block");
            Assert.Contains("No network connection", Phone.Toasts);
            Assert.NotNull(Stored("posts", "4043"));
            Phone.Command("network on");

            TapInRow("Snack day", "txtRemovePost");
            TapButton("Ignore the Flagged Post");
            TapButton("Ignore and Block");
            Assert.Null(Stored("posts", "4043"));
            // Once online, blocking adds 1001 to user 1002's blocked members on the server. After
            // a refresh the post is no longer in the feed.
            Assert.Contains("1001", ((JsonArray)Stored("blockedMembers", "1002")["memberIds"]).Select(x => (string)x));
            Phone.Command("refresh refresher");
            Assert.Null(FindRow("Snack day"));
        }

        [Fact]
        public void ScheduledPostsListAndCountFollowADeletion()
        {
            SignIn("1001");

            // The group id reaches the screen as an extra given in the start command.
            var screen = Phone.Command("start PostScheduledActivity GroupId=1001");

            Assert.Contains("#txtScheduledCount \"2 scheduled posts\"", screen);
            var rows = Rows("lvPostScheduled");
            Assert.Contains(rows, r => r.Contains("Spring fair reminder") && r.Contains("Scheduled"));
            // A post that is not scheduled must not be listed.
            Assert.DoesNotContain(rows, r => r.Contains("Picture day"));

            TapInRow("Thank you, volunteers", "txtDelete", "lvPostScheduled");
            screen = TapButton("Delete");

            // The count text drops from 2 to 1 after the deletion, without reopening the screen.
            Assert.Contains("#txtScheduledCount \"1 scheduled posts\"", screen);
            Assert.Null(Stored("posts", "4031"));
            Assert.DoesNotContain(Rows("lvPostScheduled"), r => r.Contains("Thank you, volunteers"));

            // Offline, the screen shows a toast but still lists the posts it had stored.
            Phone.Command("network off");
            Phone.Command("start PostScheduledActivity GroupId=1001");
            Assert.Contains("Network connection lost", Phone.Toasts);
            Assert.Contains(Rows("lvPostScheduled"), r => r.Contains("Spring fair reminder"));
            Phone.Command("network on");
        }

        [Fact]
        public void UpcomingEventsShowAboveTheFeedAndTheCarouselOpensItsLink()
        {
            OpenFeed("1001");

            var rows = Rows();
            Assert.Contains("Upcoming Events", rows[0]);
            // The events row comes first, and the "Recent Updates" header sits below index 1.
            Assert.True(rows.IndexOf(rows.First(r => r.Contains("Recent Updates"))) > 1);

            // Called for its scrolling. The carousel is then looked up among the views laid out
            // after it.
            FindRow("New books this week");
            Phone.Loop.Invoke(() =>
            {
                var carousel = Screen.Walk(Phone.Find("lstHomeFeed")).OfType<AndroidX.RecyclerView.Widget.RecyclerView>().First(r => Phone.ResourceTable.Name("Id", r.Id) == "recyclerViewCarouselImage");
                // Tapping the carousel's second item must send a view intent to an outside app for
                // that item's link.
                carousel.GetChildAt(1).PerformClick();
            });
            Phone.Command("screen");
            Assert.Contains(Phone.ExternalIntents, i => i.Action == Intent.ActionView && i.Data?.ToString() == "https://library.solderel.example/books/2");
        }

        [Fact]
        public void NotificationCentreShowsATabPerKind()
        {
            SignIn("1001");

            var screen = Phone.Command("start NotificationCenterActivity");

            Assert.Contains("\"Alerts\"", screen);
            Assert.Contains("\"Activity\"", screen);
            Assert.Contains("\"School closed Friday\"", screen);
            Assert.Contains("\"Early pick-up\"", screen);
        }

        [Fact]
        public void ProfileSlidesAndSlideshowPagersShowTheirPages()
        {
            SignIn("1001");

            var screen = Phone.Command("start MemberDetailsActivity MemberName=Maya MemberId=1101");
            Assert.Contains("#txtMemberName \"Maya\"", screen);
            // The three tab titles must appear next to each other in this order in the screen
            // text.
            Assert.Contains("TextView \"Portfolio\"\n    TextView \"Awards\"\n    TextView \"Flags\"", screen);
            Assert.Contains("#txtAwardsTotal", Phone.Command("tap \"Awards\""));

            screen = Phone.Command("start HomePagerActivity");
            Assert.Contains("#txtSlideTitle \"Solderel connects families and schools\"", screen);

            // The slideshow is started directly, with a serialized list of one photo and one video
            // passed in the "strImages" extra.
            var photos = new List<SlideShowPhoto>
            {
                new SlideShowPhoto { ThumbnailUrl = "https://cdn.solderel.example/photos/4102.jpg" },
                new SlideShowPhoto { ThumbnailUrl = "https://cdn.solderel.example/videos/1.jpg", DownloadUrl = "https://cdn.solderel.example/videos/1.mp4", isVideo = true },
            };
            Phone.Loop.Invoke(() =>
            {
                var intent = new Intent(Phone.Application, typeof(SlideshowActivity));
                intent.PutExtra("strImages", photos.Serialize());
                Phone.StartActivity(intent, null, -1);
            });
            Assert.Contains("#txtSlideCount \"1 of 2\"", Phone.Command("screen"));
            // Moving the pager to its second page updates the slide counter.
            Phone.Loop.Invoke(() => ((ViewPager)Phone.Find("slideshowPager")).CurrentItem = 1);
            Assert.Contains("#txtSlideCount \"2 of 2\"", Phone.Command("screen"));
        }

        [Fact]
        public void ATappedBehaviourIsAwardedAndUndoTakesItBack()
        {
            OpenFeed("1002");

            var screen = Phone.Command("start StudentActivitiesActivity GroupId=2001 StudentName=Maya StudentIds=1101");
            foreach (var tab in new[] { "Positive", "Needs Work", "Teamwork" })
            {
                Assert.Contains("\"" + tab + "\"", screen);
            }
            Assert.Contains("#btnUndo \"Undo\" (disabled)", screen);

            // Tapping the first award row enables Undo, and the class total goes from 22 to 23.
            screen = Phone.Command("row lstSkillAwards 0");
            Assert.DoesNotContain("(disabled)", screen.Split('\n').First(l => l.Contains("#btnUndo")));
            Assert.Contains("Total: 23", Phone.Command("start EditStudentClassActivity GroupId=2001"));

            Phone.Command("back");
            // Undo takes the award back: the button is disabled again and the total returns to 22.
            screen = Phone.Command("tap btnUndo");
            Assert.Contains("#btnUndo \"Undo\" (disabled)", screen);
            Assert.Contains("Total: 22", Phone.Command("start EditStudentClassActivity GroupId=2001"));
        }
    }
}
