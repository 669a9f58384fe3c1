/*
 * Drives the app on a shared device fixture through text commands, then checks the results in
 * three places: the screen dump that "screen" returns, the toasts the phone has collected, and the
 * JSON tables in the fixture's store that the app's actions change. OpenTab signs a profile in and
 * picks a main-screen page by its title. OpenEvent builds on it to reach an event's screen.
 * WaitFor polls, because answers from the server arrive on their own time. View work runs inside
 * Phone.Loop.Invoke, the loop that owns the views. Every test in the "device" collection shares
 * one fixture, so tests that remove seed data, switch the network off or subscribe to a static
 * event undo it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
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
    /// The calendar and sign-ups (jobs K1-K10), on the events of seed.calendar.json: in Room 7
    /// (Omar Haddad organizes) a field trip, a weekly reading-helper request, two parent-teacher
    /// conferences and picture day; in Lincoln PTA (Dana Reyes organizes) a bake sale and a
    /// planning meeting.
    /// </summary>
    [Collection("device")]
    public class CalendarTests
    {
        /// <summary>
        /// Under xUnit's collection fixtures, this is the same instance for every test in the
        /// "device" collection, and tests in one collection do not run in parallel.
        /// </summary>
        readonly DeviceFixture _device;

        public CalendarTests(DeviceFixture device)
        {
            _device = device;
        }

        Phone Phone => _device.Phone;

        /// <summary>
        /// Reads a calendarEntries row by id. Tests read fields such as schedule, signups, comments
        /// and rsvps off it after an action in the app.
        /// </summary>
        JsonObject Entry(string id) => _device.Start.Store.Find("calendarEntries", id);

        /// <summary>Signs the user in and shows the main screen's tab with that title.</summary>
        string OpenTab(string profileId, string tab)
        {
            // The sign-in comes first so that the MainActivity started below opens for this
            // profile.
            _device.SignIn(profileId);
            // Resets a static alert setting, since any value left by an earlier test would still
            // be set on the shared app.
            Solderel.Android.Util.AlertType = null;
            // A previous test may have left the network off, so it is switched on before the
            // screen starts loading.
            Phone.Command("network on");
            Phone.Command("start MainActivity");
            // Choosing the page touches views, so it runs on the phone's loop. The page is found
            // by its displayed title, such as "Calendar" or "Signups", not by a fixed index.
            Phone.Loop.Invoke(() =>
            {
                var pager = (ViewPager)Phone.Find("mainPager");
                var titles = Enumerable.Range(0, pager.Adapter.Count).Select(i => pager.Adapter.GetPageTitleFormatted(i).ToString()).ToList();
                pager.CurrentItem = titles.IndexOf(tab);
            });
            // The dump is taken right after the page switch, so content the page fetches may not
            // be in it yet. Callers that need that content wait for it.
            return Phone.Command("screen");
        }

        /// <summary>The screen once it shows what is asked for (the server answers on its own time).</summary>
        string WaitFor(Func<string, bool> shows)
        {
            // Polls up to 50 times, 100 ms apart, so it gives up after roughly five seconds plus
            // the time the screen commands take.
            var screen = Phone.Command("screen");
            for (int i = 0; i < 50 && !shows(screen); i++)
            {
                Thread.Sleep(100);
                screen = Phone.Command("screen");
            }
            // On timeout, the assertion fails with the last dump as its message, which shows what
            // was on screen instead.
            Assert.True(shows(screen), screen);
            return screen;
        }

        /// <summary>
        /// Returns the text of each child view of the group, in order. For an adapter-backed list,
        /// these are only the rows currently laid out, so callers scroll before looking for rows
        /// further down.
        /// </summary>
        List<string> Rows(string listId) => Phone.Loop.Invoke(() =>
        {
            var list = (ViewGroup)Phone.Find(listId);
            return Enumerable.Range(0, list.ChildCount).Select(i => Screen.TextOf(list.GetChildAt(i))).ToList();
        });

        /// <summary>Taps the list row that shows the text, as a finger on the row would.</summary>
        string TapRow(string listId, string text)
        {
            // The predicate ignores the dump and reads the rows directly. WaitFor serves here only
            // as the retry loop until a matching row is laid out.
            WaitFor(s => Rows(listId).Any(r => r.Contains(text)));
            Phone.Loop.Invoke(() =>
            {
                var list = (AdapterView)Phone.Find(listId);
                // The match is by substring, so a text found in several rows picks the topmost
                // one.
                var row = Enumerable.Range(0, list.ChildCount).Select(list.GetChildAt).First(r => Screen.TextOf(r).Contains(text));
                // PerformItemClick calls the list's item-click listener with the row view and a
                // position, so the same handler runs as for a touch.
                list.PerformItemClick(row, list.GetPositionForView(row) + list.FirstVisiblePosition, 0);
            });
            return Phone.Command("screen");
        }

        /// <summary>Taps the view (by id name) inside the list row that shows the text.</summary>
        string TapInRow(string listId, string text, string idName)
        {
            WaitFor(s => Rows(listId).Any(r => r.Contains(text)));
            Phone.Loop.Invoke(() =>
            {
                var list = (ViewGroup)Phone.Find(listId);
                var row = Enumerable.Range(0, list.ChildCount).Select(list.GetChildAt).First(r => Screen.TextOf(r).Contains(text));
                // Walk searches the row's descendants for a view whose id resource name matches
                // and that is shown. A hidden view with the same id is passed over. First throws
                // if no view matches.
                Screen.Walk(row).First(v => Phone.ResourceTable.Name("Id", v.Id) == idName && v.IsShown).PerformClick();
            });
            return Phone.Command("screen");
        }

        /// <summary>Opens the event from the calendar tab.</summary>
        string OpenEvent(string profileId, string title)
        {
            OpenTab(profileId, "Calendar");
            // Scrolls at most five times while the title is not among the laid-out rows. If it
            // never appears, the WaitFor inside TapRow fails.
            for (int i = 0; i < 5 && !Rows("listViewCalendar").Any(r => r.Contains(title)); i++)
            {
                Phone.Command("scroll listViewCalendar");
            }
            TapRow("listViewCalendar", title);
            // The event screen counts only once it is the top activity and its header holds this
            // exact title, so a header left from a previously opened event does not satisfy the
            // wait.
            return WaitFor(s => s.StartsWith("== CalendarEventActivity") && s.Contains("#txtheader \"" + title + "\""));
        }

        /// <summary>
        /// Empties the collected toasts on the loop, so later Contains checks only see toasts
        /// raised by the action under test.
        /// </summary>
        void ClearToasts() => Phone.Loop.Invoke(() => Phone.Toasts.Clear());

        /// <summary>When the event runs, in the phone's time, as the screens show it ("9:00 AM - 1:00 PM").</summary>
        string LocalTimes(string id)
        {
            // Parses the stored start date with the invariant culture as UTC, then converts it to
            // the phone's local time.
            var start = DateTime.Parse((string)Entry(id)["schedule"]["start"]["date"], System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal).ToLocalTime();
            // The end is the start plus durationMinutes. For example, a start of 17:00Z, 60
            // minutes and a phone at UTC−4 give "1:00 PM - 2:00 PM".
            var end = start.AddMinutes((int)Entry(id)["durationMinutes"]);
            // The invariant culture keeps the "h:mm tt" output the same whatever the test
            // machine's culture is.
            return start.ToString("h:mm tt", System.Globalization.CultureInfo.InvariantCulture) + " - " + end.ToString("h:mm tt", System.Globalization.CultureInfo.InvariantCulture);
        }

        // K1

        [Fact]
        public void CalendarTabListsTheUpcomingEventsByDayAndLoadsTheNextDays()
        {
            OpenTab("1001", "Calendar");

            // Events from both calendars must appear in the one list before anything is checked.
            var screen = WaitFor(s => s.Contains("Science Museum Field Trip") && s.Contains("Spring Bake Sale"));
            Assert.Contains("#txtEventTag \"Field Trip\"", screen);
            // The expected time comes from LocalTimes, so this check holds in any phone time zone.
            Assert.Contains("#txtEventTime \"" + LocalTimes("5510") + "\"", screen);

            // Scrolls until the end-of-list row appears, at most five times. Scrolling is what
            // brings the later days into the list.
            for (int i = 0; i < 5 && !Rows("listViewCalendar").Any(r => r.Contains("No more upcoming events")); i++)
            {
                Phone.Command("scroll listViewCalendar");
            }
            var rows = Rows("listViewCalendar");
            Assert.Contains(rows, r => r.Contains("PTA Planning Meeting"));
            Assert.Contains(rows, r => r.Contains("Class Picture Day"));
            // The last row with text must be that footer, so no event is listed after it. Rows
            // with empty text are skipped.
            Assert.Contains("No more upcoming events", rows.Last(r => r.Length > 0));
        }

        [Fact]
        public void PullToRefreshShowsANewEvent()
        {
            OpenTab("1001", "Calendar");
            WaitFor(s => s.Contains("Science Museum Field Trip"));
            // The new entry is added while holding the store's Lock, as every test here does when
            // it adds to or removes from store data.
            lock (_device.Start.Store.Lock)
            {
                // Today's UTC date plus two days at 13:00 UTC is always at least 37 hours after
                // now, whenever the test runs.
                var start = DateTime.UtcNow.Date.AddDays(2).AddHours(13);
                _device.Start.Store.Table("calendarEntries").Add(new JsonObject
                {
                    ["id"] = "5599",
                    ["title"] = "Book Fair",
                    ["tag"] = "tagGeneralEvent",
                    ["calendarId"] = "5501",
                    ["calendarName"] = "Room 7",
                    ["groupId"] = "2001",
                    ["owner"] = new JsonObject { ["id"] = "1002", ["name"] = "Omar Haddad" },
                    ["durationMinutes"] = 60,
                    ["schedule"] = new JsonObject { ["frequency"] = "once", ["start"] = new JsonObject { ["date"] = start.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'") } },
                });
            }

            // The app's reload is asynchronous, so the new title is waited for rather than read
            // from the dump that the refresh command returns.
            Phone.Command("refresh refresher");

            WaitFor(s => s.Contains("Book Fair"));
        }

        [Fact]
        public void HelpHeaderLearnMoreCollapseAndCloseIsSaved()
        {
            lock (_device.Start.Store.Lock)
            {
                // Forces the flag to false, so the help header shows even if an earlier test or
                // run saved it as hidden.
                _device.Start.Store.Find("profiles", "1005")["hideCalendarToolTip"] = false;
            }
            var screen = OpenTab("1005", "Calendar");
            // The header starts collapsed: its "Learn more..." text is there, but the expanded
            // layout is not.
            Assert.Contains("Learn more...", screen);
            Assert.DoesNotContain("#llCalendarExpands", screen);

            // The "link" command on the normal header text expands the help. The LearnMore text
            // below then collapses it again.
            screen = Phone.Command("link txtCalendarHeaderExpandsNormal");
            Assert.Contains("#llCalendarExpands", screen);
            Assert.Contains("Bring items or help out when the class needs it", screen);
            Assert.Contains("#llCalendarExpandsSignUpLi", screen);

            screen = Phone.Command("link txtCalendarHeaderExpandsLearnMore");
            Assert.DoesNotContain("#llCalendarExpands", screen);

            // Closing removes the header from the screen at once. The saved flag reaches the store
            // later, so that part is polled.
            screen = Phone.Command("tap btnCalendarHelpColse");
            Assert.DoesNotContain("#llCalendarHelpHeader", screen);
            // WaitFor is used as a retry loop on the store here, because the predicate ignores the
            // screen. The cast to bool? is null while the field is missing.
            WaitFor(s => (bool?)_device.Start.Store.Find("profiles", "1005")["hideCalendarToolTip"] == true);
        }

        [Fact]
        public void AfterASignOutSomeoneWithoutEventsIsToldThereAreNone()
        {
            OpenTab("1001", "Calendar");
            // Signs out through the profile drawer. The "Yes" confirmation must land on
            // LoginActivity before the next profile signs in.
            Phone.Command("tap imgDrawerProfile");
            Phone.Command("tap txtSignout");
            Assert.StartsWith("== LoginActivity", Phone.Command("tap \"Yes\""));
            // A profile with no events opens the same tab in the same app. It must get the empty
            // footer, not rows kept from the previous user.
            OpenTab("1005", "Calendar");

            WaitFor(s => s.Contains("#txtCalendarFooter \"No upcoming events\""));
        }

        // K2

        [Fact]
        public void EventDetailsShowWhenWhereTheReminderTheNotesAndWhoIsGoing()
        {
            var screen = OpenEvent("1001", "Science Museum Field Trip");
            
            Assert.Contains("#txteventtype \"Field Trip\"", screen);
            Assert.Contains("#txtName \"By Omar Haddad\"", screen);
            Assert.Contains("#txtcalender \"Room 7\"", screen);
            Assert.Contains("#txtLocationDetails \"City Science Museum\"", screen);
            Assert.Contains("#txtaleart \"1 hour before\"", screen);
            Assert.Contains("#txtDetailsDiscri \"Bring a packed lunch and a water bottle.\"", screen);
            // The count comes from the rsvps already held for this event in the seed data.
            Assert.Contains("#txtGoingCountNonVol \"1 Going\"", screen);
            Assert.Contains(LocalTimes("5510"), screen);
            // Unlike the weekly request tested below, this event shows no repeat-edit row.
            Assert.DoesNotContain("#llrepeatedit", screen);
        }

        [Fact]
        public void AnEventWithoutInviteesKeepsNoneOfTheLastEventsInvitees()
        {
            var meeting = Entry("5515");
            var recipients = meeting["recipients"];
            // Removes recipients from the meeting for the length of the test. The finally block
            // puts the same node back, so later tests see the seed as it was.
            meeting.Remove("recipients");
            try
            {
                OpenEvent("1001", "Science Museum Field Trip");
                // Opening an event that has recipients fills the static _postGroupList with its
                // group. Opening the meeting next must leave that list empty, not keep the field
                // trip's group.
                Assert.Contains(Solderel.Android.Util._postGroupList, g => g.contextId == "2001");
                Phone.Command("back");

                OpenEvent("1001", "PTA Planning Meeting");
                Assert.Empty(Solderel.Android.Util._postGroupList);
            }
            finally
            {
                meeting["recipients"] = recipients;
            }
        }

        [Fact]
        public void ARepeatingRequestShowsHowItRepeats()
        {
            var screen = OpenEvent("1001", "Library Reading Helpers");

            Assert.Contains("#txtrepeat \"Repeats \"", screen);
            // Only the prefix of the header is checked, because more text follows "Every Week ".
            Assert.Contains("#txtheaderrepeat \"Every Week ", screen);
            Assert.Contains("#txtheaderendrepeat \"4 times\"", screen);
        }

        [Fact]
        public void WithoutTheNetworkTheEventCannotLoad()
        {
            OpenTab("1001", "Calendar");
            WaitFor(s => s.Contains("Class Picture Day"));
            // The network goes off only after the list has loaded. The row is therefore there to
            // tap, but fetching the event fails with the toast below.
            Phone.Command("network off");
            try
            {
                ClearToasts();
                TapRow("listViewCalendar", "Class Picture Day");
                Assert.Contains("No internet connection. Please check your connection and try again.", Phone.Toasts);
            }
            finally
            {
                // Restored in finally, so a failed assertion cannot leave the shared phone
                // offline.
                Phone.Command("network on");
            }
        }

        // K3

        [Fact]
        public void AnInviteeAnswersGoingThenMaybeThenNo()
        {
            var screen = OpenEvent("1002", "PTA Planning Meeting");
            Assert.Contains("#llShowEvent", screen);

            ClearToasts();
            // The first answer is given while offline. It must raise the offline toast and store
            // nothing; the ?. covers an entry that has no rsvps object at all.
            Phone.Command("network off");
            Phone.Command("tap llGoing");
            Phone.Command("network on");
            Assert.Contains("No internet connection. Please check your connection and try again.", Phone.Toasts);
            Assert.Null(Entry("5515")["rsvps"]?["1002"]);

            // Online, the same tap stores "accept" and raises the going count to 1.
            Phone.Command("tap llGoing");
            screen = WaitFor(s => s.Contains("#txtIamGoing \"I'm going\""));
            Assert.Contains("Invitation accepted", Phone.Toasts);
            Assert.Contains("#txtGoingCountNonVol \"1 Going\"", screen);
            Assert.Equal("accept", (string)Entry("5515")["rsvps"]["1002"]);

            // Changing an answer takes two taps: one opens the change options, the next picks the
            // new answer. The decline below stores "decline" and drops the going count back to 0.
            Phone.Command("tap llChangeGoingStatus");
            Phone.Command("tap llChangeToMaybe");
            screen = WaitFor(s => s.Contains("#txtIamGoing \"I might go\""));
            Assert.Contains("Invitation accepted tentatively", Phone.Toasts);
            Assert.Contains("#txtTentativeCountNonVol \"1 Maybe\"", screen);

            Phone.Command("tap llChangeGoingStatus");
            Phone.Command("tap llChangeToDecline");
            screen = WaitFor(s => s.Contains("#txtIamGoing \"I'm not going\""));
            Assert.Contains("Invitation declined", Phone.Toasts);
            Assert.Contains("#txtGoingCountNonVol \"0 Going\"", screen);
            Assert.Equal("decline", (string)Entry("5515")["rsvps"]["1002"]);
        }

        // K4

        [Fact]
        public void ACommentIsPostedAndABlankOneIsRefused()
        {
            var screen = OpenEvent("1001", "Science Museum Field Trip");
            // Comments load with the event, so a seed comment is waited for before the comment box
            // is used.
            WaitFor(s => s.Contains("Buses leave at 8:45 sharp."));

            ClearToasts();
            // The text after the field id is only spaces, and it is refused with a toast just as
            // an empty comment would be.
            Phone.Command("type txtEnterComment   ");
            Phone.Command("tap sendbtn");
            Assert.Contains("Please input a valid comment.", Phone.Toasts);

            Phone.Command("type txtEnterComment See you all there!");
            Phone.Command("tap sendbtn");

            // The new comment must show in the list and also be stored in the entry's comments
            // array.
            WaitFor(s => s.Contains("#txtCommentMessage \"See you all there!\""));
            Assert.Contains(((JsonArray)Entry("5510")["comments"]).Select(c => (string)c["message"]), m => m == "See you all there!");
        }

        [Fact]
        public void ACommentIsTranslated()
        {
            OpenEvent("1001", "Science Museum Field Trip");
            WaitFor(s => s.Contains("Buses leave at 8:45 sharp."));

            // The translation link is matched by its text among the shown TextViews under the
            // comments layout, and First clicks the topmost one. The translated text of the seed
            // comment must then replace it.
            Phone.Loop.Invoke(() => Screen.Walk(Phone.Find("commentsLinearLayoutNonVol")).OfType<TextView>().First(t => t.IsShown && t.Text == "See Translation").PerformClick());

            WaitFor(s => s.Contains("#txtCommentMessage \"Los autobuses salen a las 8:45 en punto.\""));
        }

        [Fact]
        public void TheOrganizerHidesAComment()
        {
            OpenEvent("1002", "Science Museum Field Trip");
            WaitFor(s => s.Contains("Can parents come along?"));

            ClearToasts();
            // The options control sits inside the comment's own row, so the row is found by its
            // text and the control by its id name.
            TapInRow("commentsLinearLayoutNonVol", "Can parents come along?", "txtCommentOptions");
            Phone.Command("tap llHideComment");

            WaitFor(s => !s.Contains("Can parents come along?"));
            Assert.Contains("Comment Hidden Successfully!", Phone.Toasts);
            // Hiding keeps the comment in the store with hidden set to true, while the screen no
            // longer shows it.
            Assert.True((bool)((JsonArray)Entry("5510")["comments"]).First(c => (string)c["id"] == "5538")["hidden"]);
        }

        [Fact]
        public void TheAuthorDeletesAComment()
        {
            OpenEvent("1001", "Science Museum Field Trip");
            WaitFor(s => s.Contains("Maya can't wait!"));

            ClearToasts();
            TapInRow("commentsLinearLayoutNonVol", "Maya can't wait!", "txtCommentOptions");
            // For the comment's author, the options offer Delete but no Hide.
            Assert.DoesNotContain("#llHideComment", Phone.Command("screen"));
            Phone.Command("network off");
            // The offline delete fails with the network-error toast. The menu stays up, so the
            // next tap can reach Delete again without reopening it.
            Phone.Command("tap llDeleteComment");
            Phone.Command("network on");
            Assert.Contains("Network error. Please try again.", Phone.Toasts);

            Phone.Command("tap llDeleteComment");

            WaitFor(s => !s.Contains("Maya can't wait!"));
            Assert.Contains("Comment Deleted Successfully!", Phone.Toasts);
            // Unlike a hidden comment, a deleted one is gone from the stored comments array.
            Assert.DoesNotContain(((JsonArray)Entry("5510")["comments"]).Select(c => (string)c["id"]), id => id == "5536");
        }

        // K5

        [Fact]
        public void MessageTheOrganizerOpensTheThread()
        {
            OpenEvent("1001", "Science Museum Field Trip");
            ClearToasts();
            Phone.Command("network off");
            // The first tap is made offline and must show the network-error toast. The next tap,
            // online, opens the chat.
            Phone.Command("tap btnMessageTeacher");
            Phone.Command("network on");
            Assert.Contains("Network error. Please try again.", Phone.Toasts);

            var screen = Phone.Command("tap btnMessageTeacher");

            screen = WaitFor(s => s.StartsWith("== ChatScreenActivity"));
            Assert.Contains("#txtChatTitle \"Omar Haddad\"", screen);
            // A thread must exist whose users, sorted by id, are exactly profiles 1001 and 1002.
            // The OrderBy makes the check independent of the stored order.
            Assert.Contains(_device.Start.Store.Table("messageThreads").OfType<JsonObject>(),
                t => ((JsonArray)t["allUsers"]).Select(u => (string)u["id"]).OrderBy(x => x).SequenceEqual(new[] { "1001", "1002" }));
            Phone.Command("back");
        }

        // K6

        [Fact]
        public void AVolunteerSignsUpToBringItems()
        {
            var screen = OpenEvent("1002", "Spring Bake Sale");
            // In a dump, "[x]" marks the checked state, as with the radio button in the reminder
            // test. Here it shows that the Volunteer tab is the one selected.
            Assert.Contains("#btnVolunteer \"Volunteer\" [x]", screen);

            TapRow("listView2", "Cupcakes");
            screen = WaitFor(s => s.Contains("#tvCancellationDetailsBack \"Cupcakes\""));
            Assert.Contains("#etxtQTY", screen);

            ClearToasts();
            // Two attempts are refused with toasts: one with no quantity, then one asking for 30
            // when only 24 are left.
            Phone.Command("tap btnTaskSignup");
            Assert.Contains("Please choose how many you can bring.", Phone.Toasts);

            Phone.Command("type etxtQTY 30");
            Phone.Command("tap btnTaskSignup");
            Assert.Contains("Only 24 left for Cupcakes", Phone.Toasts);

            // The row is tapped again to open the item's form before the valid sign-up.
            TapRow("listView2", "Cupcakes");
            Phone.Command("type etxtQTY 6");
            Phone.Command("type txtComment Chocolate ones");
            Phone.Command("tap btnTaskSignup");

            // Signing up for 6 leaves 24 − 6 = 18, which is what the item row must show. No dialog
            // may stay open.
            screen = WaitFor(s => s.Contains("18 of 24 still needed"));
            Assert.DoesNotContain("== dialog", screen);
            Assert.Contains("Thanks for signing up!", Phone.Toasts);
            // Single requires exactly one sign-up for this task. That sign-up must carry the
            // profile, the count of 6 and the typed comment.
            var signup = ((JsonArray)Entry("5511")["signups"]).OfType<JsonObject>().Single(x => (string)x["taskId"] == "5541");
            Assert.Equal("1002", (string)signup["assignedto"]["id"]);
            Assert.Equal(6, (int)signup["count"]);
            Assert.Equal("Chocolate ones", (string)signup["comment"]);
        }

        [Fact]
        public void ASignUpTheServerRefusesIsNotThanked()
        {
            // Taps the button while the server no longer holds the item, then puts it back.
            void TapWithout(JsonArray table, JsonNode item, string button)
            {
                ClearToasts();
                // The item is removed and re-added under the store lock. The finally block re-adds
                // it even if the tap throws, and Add appends it at the end of the array rather
                // than at its old index.
                lock (_device.Start.Store.Lock) table.Remove(item);
                try
                {
                    Phone.Command("tap " + button);
                }
                finally
                {
                    lock (_device.Start.Store.Lock) table.Add(item);
                }
            }

            OpenEvent("1002", "Spring Bake Sale");
            TapRow("listView2", "Cupcakes");
            WaitFor(s => s.Contains("#etxtQTY"));
            Phone.Command("type etxtQTY 2");
            // The whole bake-sale entry is absent while the sign-up is sent, so the app gets an
            // error whose toast contains "404" and no thanks.
            TapWithout(_device.Start.Store.Table("calendarEntries"), Entry("5511"), "btnTaskSignup");
            Assert.DoesNotContain("Thanks for signing up!", Phone.Toasts);
            Assert.Contains(Phone.Toasts, t => t.Contains("404"));

            // The organizer edits a parent's slot that the parent has just given up.
            OpenEvent("1002", "Parent-Teacher Conferences");
            WaitFor(s => s.Contains("Sam Ortiz"));
            // The organizer opens a slot that has a parent's sign-up and chooses to edit it. That
            // sign-up is removed from the store just before saving.
            TapRow("listViewTimeSlots", "2:15 PM - 2:30 PM");
            Phone.Command("tap llEditSignedTimeSlot");
            var signups = (JsonArray)Entry("5512")["signups"];
            TapWithout(signups, signups.First(x => (string)x["id"] == "5557"), "btnTimeSlotTaskSignup");
            Assert.DoesNotContain(Phone.Toasts, t => t.StartsWith("You're signed up"));
            Assert.Contains("no such sign-up", Phone.Toasts);
        }

        [Fact]
        public void AParentTakesAConferenceSlot()
        {
            var screen = OpenEvent("1001", "Parent-Teacher Conferences");
            Assert.Contains("#btnTimeSlots \"Time Slots\" [x]", screen);
            // Only the suffix of the availability text is checked, not the number of slots.
            Assert.Contains("slots available\"", screen);

            ClearToasts();
            TapRow("listViewTimeSlots", "2:00 PM - 2:15 PM");
            screen = WaitFor(s => s.Contains("#txtTimeSlotSignUpTitle \"2:00 PM - 2:15 PM\""));
            Assert.Contains("hint=\"Personal Note for Teacher\"", screen);
            // The note is typed into the note field under the id name it has, which the hint check
            // above identifies as the personal note.
            Phone.Command("type EidtTimeSlotTaskNote About reading");
            Phone.Command("tap btnTimeSlotTaskSignup");

            WaitFor(s => s.Contains("You're signed up"));
            Assert.Contains("You're signed up for 2:00 PM - 2:15 PM!", Phone.Toasts);
            // The store must now hold a sign-up for task 5551 that is assigned to profile 1001.
            Assert.Contains(((JsonArray)Entry("5512")["signups"]).OfType<JsonObject>(), x => (string)x["taskId"] == "5551" && (string)x["assignedto"]["id"] == "1001");

            TapRow("listViewTimeSlots", "2:30 PM - 2:45 PM");
            // Tapping a second slot after signing up brings up a confirmation naming the slot
            // already taken. "No" then closes it.
            screen = WaitFor(s => s.Contains("#txtTimeSlotconfirmMessage"));
            Assert.Contains("You're already signed up for 2:00 PM - 2:15 PM.", screen);
            Phone.Command("tap txtTimeSlotconfirmNo");
        }

        [Fact]
        public void TheOrganizerRemovesAnAttendee()
        {
            OpenEvent("1002", "Parent-Teacher Conferences");
            WaitFor(s => s.Contains("Sam Ortiz"));

            ClearToasts();
            TapRow("listViewTimeSlots", "2:15 PM - 2:30 PM");
            // For a taken slot, the organizer is offered to remove the parent who signed up.
            WaitFor(s => s.Contains("#txtRemoveAttendeeSignedTimeSlot \"Remove Sam Ortiz\""));
            Phone.Command("network off");
            // The removal is first tried offline. The sign-up must still be in the store
            // afterwards.
            Phone.Command("tap llRemoveAttendeeSignedTimeSlot");
            Phone.Command("network on");
            Assert.Contains("Network error. Please try again.", Phone.Toasts);
            Assert.Contains(((JsonArray)Entry("5512")["signups"]).OfType<JsonObject>(), x => (string)x["id"] == "5557");

            // The slot row is tapped again to bring back the remove option before the online
            // attempt.
            TapRow("listViewTimeSlots", "2:15 PM - 2:30 PM");
            Phone.Command("tap llRemoveAttendeeSignedTimeSlot");

            WaitFor(s => !s.Contains("Sam Ortiz"));
            Assert.Contains("Attendee Removed Successfully!", Phone.Toasts);
            // After the online removal, the sign-up must be gone from both the screen and the
            // store.
            Assert.DoesNotContain(((JsonArray)Entry("5512")["signups"]).OfType<JsonObject>(), x => (string)x["id"] == "5557");
        }

        // K7

        [Fact]
        public void TheReminderIsChosenAndSaved()
        {
            var screen = OpenEvent("1001", "PTA Planning Meeting");
            // The meeting starts with no reminder for this profile. The reminder screen must show
            // "No Reminders" checked and no disabled choice.
            Assert.Contains("#txtaleart \"No Reminders\"", screen);

            screen = Phone.Command("tap llalert");
            Assert.StartsWith("== EventAlertRepeatActivity", screen);
            Assert.Contains("#txteventheader \"Reminder\"", screen);
            Assert.Contains("#radioNoAlert \"No Reminders\" [x]", screen);
            Assert.DoesNotContain("(disabled)", screen);

            ClearToasts();
            Phone.Command("check radio15M");
            Phone.Command("network off");
            // An offline Done keeps the reminder screen open with a toast, so the chosen option is
            // still there for the retry.
            screen = Phone.Command("tap Common_Title_BtnDone");
            Phone.Command("network on");
            Assert.Contains("You are offline. Please connect to the internet and try again.", Phone.Toasts);
            Assert.StartsWith("== EventAlertRepeatActivity", screen);

            screen = Phone.Command("tap Common_Title_BtnDone");
            screen = WaitFor(s => s.StartsWith("== CalendarEventActivity"));
            Assert.Contains("Reminder updated!", Phone.Toasts);
            Assert.Contains("#txtaleart \"15 minutes before\"", screen);
            // Reminders are stored per profile id. The stored 900 equals 15 × 60 for the chosen
            // "15 minutes before".
            Assert.Equal(900, (int)Entry("5515")["reminders"]["1001"][0]);
        }

        [Fact]
        public void TheOrganizerInvitesFromTheEventsClass()
        {
            OpenEvent("1002", "Science Museum Field Trip");
            Phone.Command("tap txtTaskOption");
            Phone.Command("tap llTaskInvite");

            // Phone.Top is the top activity. IsType both checks it and casts it, so its Intent
            // extras can be read.
            var picker = Assert.IsType<ClassMemberTabActivity>(Phone.Top);
            Assert.Equal("2001", picker.Intent.GetStringExtra("GroupId"));
        }

        // K8

        [Fact]
        public void TheOrganizerEditsAConferencesDetails()
        {
            OpenEvent("1002", "Spring Conferences");
            Phone.Command("tap txtTaskOption");
            var screen = Phone.Command("tap llEditPTCOptionDetails");
            Assert.StartsWith("== PTCEditDetailsActivity", screen);
            Assert.Contains("#editTitle \"Spring Conferences\"", screen);
            // The event's title and sign-ups-per-slot value are loaded into the edit form.
            Assert.Contains("#edtMaxSignupEdit \"1\"", screen);

            ClearToasts();
            // With no text, the type command clears the field, and saving then fails with the
            // empty-value toast.
            Phone.Command("type edtMaxSignupEdit");
            Phone.Command("tap topSchedule");
            Assert.Contains("Sign-ups per slot can't be empty", Phone.Toasts);
            // A value of 0 is refused, because a slot already holds more sign-ups than that.
            Phone.Command("type edtMaxSignupEdit 0");
            Phone.Command("tap topSchedule");
            Assert.Contains("3:10 PM - 3:20 PM already has more sign-ups than that", Phone.Toasts);
            // The title is set to only spaces, and it is refused even with a valid per-slot value
            // of 2.
            Phone.Command("type editTitle  ");
            Phone.Command("type edtMaxSignupEdit 2");
            Phone.Command("tap topSchedule");
            Assert.Contains("Please enter event title", Phone.Toasts);

            Phone.Command("type editTitle Spring Family Conferences");
            Phone.Command("type editLocation Library");
            Phone.Command("tap topSchedule");
            // Saving goes through topSchedule and then btnSaveNotify. The event screen then shows
            // the success banner and the note that invitees were notified.
            Phone.Command("tap btnSaveNotify");

            screen = WaitFor(s => s.StartsWith("== CalendarEventActivity") && s.Contains("#txtheader \"Spring Family Conferences\""));
            Assert.Contains("✓Successfully Updated!", screen);
            Assert.Contains("the invitees have been notified", screen);
            var entry = Entry("5516");
            Assert.Equal("Library", (string)entry["location"]);
            // The sign-ups-per-slot value of 2 is written into every task's count, and the new
            // location is stored.
            Assert.All(((JsonArray)entry["tasks"]).OfType<JsonObject>(), t => Assert.Equal(2, (int)t["count"]));
        }

        [Fact]
        public void TheOrganizerEditsAConferencesSlotsByDate()
        {
            OpenEvent("1002", "Parent-Teacher Conferences");
            Phone.Command("tap txtTaskOption");
            var screen = Phone.Command("tap llEditPTCOptionSlots");
            Assert.StartsWith("== CalendarPTCTimeSlotsActivity", screen);
            // Slot rows are told apart from date headers by " PM - ", and the header's total must
            // match that count. Only rows that are laid out are counted.
            var total = Rows("ptctimeSlotList").Count(r => r.Contains(" PM - "));
            Assert.Contains("#ptctimeSlotList_txtTimeslot \"" + total + " Time Slots\"", screen);

            // Deleting a slot lowers the total by one, and its Undo raises it back. For example,
            // with 3 slots this gives 2, then 3 again.
            screen = TapInRow("ptctimeSlotList", "2:30 PM - 2:45 PM", "row_ParentTimeslot_imgdelte");
            Assert.Contains("#ptctimeSlotList_txtTimeslot \"" + (total - 1) + " Time Slots\"", screen);
            screen = TapInRow("ptctimeSlotList", "2:30 PM - 2:45 PM", "row_ParentTimeslot_btnUndo");
            Assert.Contains("#ptctimeSlotList_txtTimeslot \"" + total + " Time Slots\"", screen);

            // The last row ending in " Slots" is the last date's header. Tapping its slot count
            // brings up "Undo All".
            var lastDate = Rows("ptctimeSlotList").Last(r => r.EndsWith(" Slots"));
            screen = TapInRow("ptctimeSlotList", lastDate, "row_headerdate_llslotcount");
            Assert.Contains("Undo All", screen);

            TapInRow("ptctimeSlotList", "Add another", "row_newtimeslot_footer_txtAdd");
            screen = Phone.Command("screen");
            Assert.Contains("2:45 PM - 3:00 PM", screen);

            // Saving returns to the event with the banner. The stored tasks must include the added
            // slot and number exactly four.
            Phone.Command("tap ptctimeSlotList_btnSave");
            screen = WaitFor(s => s.StartsWith("== CalendarEventActivity") && s.Contains("✓Successfully Updated!"));
            var titles = ((JsonArray)Entry("5512")["tasks"]).Select(t => (string)t["title"]).ToList();
            Assert.Contains("2:45 PM - 3:00 PM", titles);
            Assert.Equal(4, titles.Count);
        }

        [Fact]
        public void DeletingASlotSomeoneSignedUpForIsAskedFirst()
        {
            OpenEvent("1002", "Spring Conferences");
            Phone.Command("tap txtTaskOption");
            Phone.Command("tap llEditPTCOptionSlots");

            // The slot row is found by the name of the parent signed up for it. Deleting that slot
            // asks for confirmation first, naming the parent.
            var screen = TapInRow("ptctimeSlotList", "Dana Reyes", "row_ParentTimeslot_imgdelte");
            Assert.Contains("Dana Reyes is already signed up for this slot. Are you sure you want to delete it?", screen);
            screen = Phone.Command("tap btnTimeSlotDeleteYes");
            // After the confirmation, the slot shows its Undo control. Back then leaves the
            // editor.
            Assert.Contains("#row_ParentTimeslot_btnUndo", screen);
            Phone.Command("back");
        }

        // K9

        [Fact]
        public void SignupsTabListsTheRequestsAndMySignUps()
        {
            OpenTab("1002", "Signups");
            var screen = WaitFor(s => s.Contains("Spring Bake Sale") && s.Contains("Library Reading Helpers"));
            // The all-requests list is shown first, with each request's need.
            Assert.Contains("#txtRequestNeeds \"Need 2 people\"", screen);

            // txtMySignup switches to the profile's own sign-ups, and txtAllSignup switches back
            // before a request is opened.
            Phone.Command("tap txtMySignup");
            screen = WaitFor(s => s.Contains("#txtSignupEvent \"Spring Bake Sale\""));
            Assert.Contains("Table helpers", screen);

            Phone.Command("tap txtAllSignup");
            TapRow("listVolunteer", "Library Reading Helpers");
            screen = WaitFor(s => s.StartsWith("== CalendarEventActivity") && s.Contains("Reading helper"));
            Assert.Contains("#btnVolunteer \"Volunteer\" [x]", screen);
        }

        [Fact]
        public async System.Threading.Tasks.Task AGroupAdminIsOfferedToCreateVolunteerRequests()
        {
            _device.SignIn("1001");
            Phone.Command("network on");
            // Instead of using OpenTab, this test fetches the profile's groups through the API
            // client before starting the group screen with a GroupId extra.
            await APIClient.Instance.GetGroupsAsync("1001");
            Phone.Command("start GroupMainActivity GroupId=2002");
            Phone.Loop.Invoke(() =>
            {
                // The group pager's page is picked by title, just as OpenTab does for the main
                // pager.
                var pager = (ViewPager)Phone.Find("groupPager");
                var titles = Enumerable.Range(0, pager.Adapter.Count).Select(i => pager.Adapter.GetPageTitleFormatted(i).ToString()).ToList();
                pager.CurrentItem = titles.IndexOf("Signups");
            });
            var screen = WaitFor(s => s.Contains("Create Volunteer Requests") && s.Contains("Spring Bake Sale"));
            Assert.Contains("#llCreateVolunteerRequests", screen);
            // The group's page offers request creation and lists this group's request. The
            // reading-helper request must be absent from it.
            Assert.DoesNotContain("Library Reading Helpers", screen);

            // The link opens SignupSheetActivity for the same group, as its GroupId extra shows.
            screen = Phone.Command("link txtVolFriendlyLine1");

            Assert.StartsWith("== SignupSheetActivity", screen);
            Assert.Equal("2002", Phone.Top.Intent.GetStringExtra("GroupId"));
            Phone.Command("back");
        }

        [Fact]
        public async System.Threading.Tasks.Task AParentMemberSeesTheClassRequests()
        {
            _device.SignIn("1001");
            Phone.Command("network on");
            await APIClient.Instance.GetGroupsAsync("1001");
            Phone.Command("start GroupMainActivity GroupId=2001");

            var screen = Phone.Command("tap \"Signups\"");

            // The unverified-group text is read from the app's resources, so the check follows
            // that string wherever it is defined.
            Assert.DoesNotContain(Phone.Resources.GetString(Resource.String.unverified_group_message), screen);
            WaitFor(s => s.Contains("Library Reading Helpers"));
        }

        [Fact]
        public void MySignUpsSaysWhenThereAreNone()
        {
            OpenTab("1005", "Signups");
            Phone.Command("tap txtMySignup");

            // Profile 1005 has no sign-ups, so My Signups shows its empty message.
            WaitFor(s => s.Contains("You haven't signed up for anything yet"));
        }

        // K10

        [Fact]
        public void DecliningAPendingMemberIsConfirmed()
        {
            _device.SignIn("1001");
            Phone.Command("start MainActivity");
            // Collects every value raised by the dialog's static UpdateDeclineData event.
            var declined = new List<int>();
            Action<int> listener = n => declined.Add(n);
            // The listener is removed in finally, because a static event would otherwise keep it
            // past this test.
            ShowDeclineOptionDialog.UpdateDeclineData += listener;
            try
            {
                // The dialog is built and shown on the loop, with the top activity as owner and 3
                // as its value.
                Phone.Loop.Invoke(() => new ShowDeclineOptionDialog(Phone.Top, 3).Show());
                var screen = Phone.Command("screen");
                Assert.Contains("== dialog ShowDeclineOptionDialog", screen);

                // Cancel closes the dialog without raising the event.
                screen = Phone.Command("tap cancle_btn");
                Assert.DoesNotContain("ShowDeclineOptionDialog", screen);
                Assert.Empty(declined);

                Phone.Loop.Invoke(() => new ShowDeclineOptionDialog(Phone.Top, 3).Show());
                // Decline closes the dialog and raises the event once with the 3 the dialog was
                // built with.
                screen = Phone.Command("tap decline_btn");
                Assert.DoesNotContain("ShowDeclineOptionDialog", screen);
                Assert.Equal(new[] { 3 }, declined);
            }
            finally
            {
                ShowDeclineOptionDialog.UpdateDeclineData -= listener;
            }
        }
    }
}
