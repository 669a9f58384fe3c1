/*
 * Drives the recipient filter, recipient picker, class student, attendance, behaviour and template
 * screens on the device as the teacher of group 2001. It checks the screen dump, toasts, the
 * fixture's server store and the app's static state. Helpers start activities with typed extras,
 * run view code on the phone's UI loop and find list rows by their text, while Phone.Command sends
 * a text command and returns a dump of the current screen. Util._postGroupList is static and
 * carries picked recipients between tests, so SignInAsTeacher clears it. Tests that change
 * settings or add to it restore them before they end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Device;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Solderel.Android;
using Solderel.Core;
using Xunit;
using Util = Solderel.Android.Util;

namespace Solderel.Tests
{
    /// <summary>
    /// Recipients and students (jobs R1-R7) on the base seed's Room 7 (2001, taught by Omar Haddad,
    /// 1002) with the students 6001-6008 and their parents 6101-6108, the saved filters, sent
    /// messages, templates and drafts of seed.recipients.json.
    /// </summary>
    [Collection("device")]
    public class RecipientsTests
    {
        readonly DeviceFixture _device;

        public RecipientsTests(DeviceFixture device)
        {
            _device = device;
        }

        Phone Phone => _device.Phone;

        /// <summary>
        /// The network is turned on and the picked list cleared before groups are fetched, because
        /// an earlier test may have left the network off or recipients picked.
        /// </summary>
        async Task SignInAsTeacher()
        {
            _device.SignIn("1002");
            Phone.Command("network on");
            Util._postGroupList.Clear();
            await APIClient.Instance.GetGroupsAsync("1002");
        }

        /// <summary>
        /// A store table holds JSON nodes; OfType keeps only the objects, so other kinds of node
        /// are skipped.
        /// </summary>
        IEnumerable<JsonObject> Rows(string table) => _device.Start.Store.Table(table).OfType<JsonObject>();

        /// <summary>Starts a screen with extras of any type, as another screen of the app would.</summary>
        string Start<T>(params (string key, object value)[] extras) => Start(typeof(T).Name, extras);

        /// <summary>
        /// The intent is built and started on the UI loop. Bool and int extras keep their types so
        /// the screen can read them with typed getters. Every other value is passed as its string,
        /// and a null stays a null string.
        /// </summary>
        string Start(string activity, params (string key, object value)[] extras)
        {
            Phone.Loop.Invoke(() =>
            {
                var intent = new Intent(Phone.Application, Phone.ActivityType(activity));
                foreach (var (key, value) in extras)
                {
                    switch (value)
                    {
                        case bool b: intent.PutExtra(key, b); break;
                        case int i: intent.PutExtra(key, i); break;
                        default: intent.PutExtra(key, value?.ToString()); break;
                    }
                }
                Phone.StartActivity(intent, null, -1);
            });
            // The dump is taken after the loop call returns, so it shows the screen the intent
            // opened.
            return Phone.Command("screen");
        }

        /// <summary>
        /// Views may be touched only on the UI thread, so every lookup runs through the loop and
        /// hands back its value.
        /// </summary>
        T View<T>(Func<T> find) => Phone.Loop.Invoke(find);

        string Do(Action action)
        {
            Phone.Loop.Invoke(action);
            return Phone.Command("screen");
        }

        /// <summary>
        /// Reads the text of each child the list currently has, in on-screen order. Rows that are
        /// not laid out have no child, so indices count only the rows shown.
        /// </summary>
        List<string> RowTexts(string listId) => Phone.Loop.Invoke(() =>
        {
            var list = (ViewGroup)Phone.Find(listId);
            return Enumerable.Range(0, list.ChildCount).Select(i => Screen.TextOf(list.GetChildAt(i))).ToList();
        });

        int RowIndex(string listId, string text)
        {
            // Rows with null text are skipped and the first row containing the text wins. On a
            // miss, the assert message carries the whole screen dump.
            var index = RowTexts(listId).FindIndex(t => t != null && t.Contains(text));
            Assert.True(index >= 0, "no row \"" + text + "\" in " + listId + "\n" + Phone.Command("screen"));
            return index;
        }

        /// <summary>Shows a fragment on the running screen, as a page of it.</summary>
        void Show(AndroidX.Fragment.App.Fragment fragment)
        {
            Do(() =>
            {
                var activity = (AndroidX.Fragment.App.FragmentActivity)Phone.Top;
                // The fragment is added to the activity's content container, so it draws over the
                // running screen. UserVisibleHint is set so the fragment behaves as the shown
                // page.
                activity.SupportFragmentManager.BeginTransaction().Add(global::Android.Resource.Id.Content, fragment).Commit();
                fragment.UserVisibleHint = true;
            });
        }

        /// <summary>The group's saved filters, as the screens that open the filter screen pass them.</summary>
        string FiltersJson(string groupId) => new JsonArray(Rows("groupFilters").Where(f => (string)f["groupId"] == groupId)
            .Select(f => (JsonNode)new JsonObject { ["name"] = (string)f["name"], ["criteria"] = f["criteria"].DeepClone() }).ToArray()).ToJsonString();


        /// <summary>
        /// Picks row 1 of the property and operator spinners, then a value row: 1 for Parent, 2 for
        /// Teacher, 3 for anything else. For example, PickRole("Teacher") sends "row spnFilterValue
        /// 2".
        /// </summary>
        void PickRole(string value)
        {
            Phone.Command("row spnFilterProperty 1");
            Phone.Command("row spnFilterOperator 1");
            Phone.Command("row spnFilterValue " + (value == "Parent" ? 1 : value == "Teacher" ? 2 : 3));
        }

        [Fact]
        public async Task RecipientFilterPreviewsTheMatchCountAndSavesTheFilter()
        {
            await SignInAsTeacher();
            // The group's saved filters are passed as a JSON string, as calling screens pass them,
            // and the title shows the group name in parentheses.
            var screen = Start("RecipientFilterActivity", ("GroupId", "2001"), ("GroupDisplayname", "Room 7"), ("lstFilterData", FiltersJson("2001")));
            Assert.Contains("Recipient Filter(Room 7)", screen);
            // The activity is kept here because Phone.Top changes once saving finishes; the last
            // assert checks that this activity itself is finishing.
            var filter = Phone.Top;

            PickRole("Parent");
            // Apply previews the match count: the role filter set to Parent must match nine
            // recipients.
            screen = Phone.Command("tap btnApply");
            Assert.Contains("9 matching recipients", screen);

            Phone.Command("tap txt_done");
            Phone.Command("type edtShareTemplateName Room 7 families");
            Phone.Command("tap btnShareTemplateSave");

            Assert.Contains("Filter saved", Phone.Toasts);
            var names = Rows("groupFilters").Where(f => (string)f["groupId"] == "2001").Select(f => (string)f["name"]).ToList();
            // The new filter is appended after the two seeded ones, in order, and the group in the
            // local database lists it as well.
            Assert.Equal(new[] { "Room 7 parents", "Joined this spring", "Room 7 families" }, names);
            Assert.Contains("Room 7 families", SQLClient.Instance.GetGroupById("2001").DynamicFilterslist.Select(f => f.name));
            Assert.True(filter.IsFinishing);
        }

        [Fact]
        public async Task RecipientFilterRefusesIncompleteRowsAndNamelessFilters()
        {
            await SignInAsTeacher();
            Start("RecipientFilterActivity", ("GroupId", "2001"), ("GroupDisplayname", "Room 7"));
            // Earlier toasts are cleared, so Contains sees only toasts raised by this test.
            Phone.Toasts.Clear();

            // Applying with the single blank row gives a toast and puts the alert icon in the
            // screen dump.
            var screen = Phone.Command("tap btnApply");
            Assert.Contains("Please complete every filter row.", Phone.Toasts);
            Assert.Contains("#imgAlert", screen);

            Phone.Command("tap tvAddFilters");
            PickRole("Teacher");
            // After one more row is added there are two rows, and while one is still incomplete,
            // Done is refused too.
            Assert.Equal(2, View(() => ((ViewGroup)Phone.Find("llsubGroupView")).ChildCount));
            Phone.Toasts.Clear();
            Phone.Command("tap txt_done");
            Assert.Contains("Please complete every filter row.", Phone.Toasts);

            // Removing the second row through its cancel button lets Done reach the naming step,
            // where saving without a name is refused.
            Do(() => ((ViewGroup)Phone.Find("llsubGroupView")).GetChildAt(1).FindViewById(Resource.Id.rlcancel).PerformClick());
            Phone.Command("tap txt_done");
            Phone.Command("tap btnShareTemplateSave");
            Assert.Contains("Please enter a name for the filter.", Phone.Toasts);
            // Nothing was saved: 2001 still has exactly its two seeded filters. The filter that
            // the save test may have added is not counted.
            Assert.Equal(2, Rows("groupFilters").Count(f => (string)f["groupId"] == "2001" && (string)f["name"] != "Room 7 families"));
        }

        [Fact]
        public async Task EditingAFilterStartsFromItsCriteriaAndKeepsItsFirstRow()
        {
            await SignInAsTeacher();
            // With IsFromEditFilter and a filter name, the screen starts from that filter's saved
            // criteria instead of a blank row.
            var screen = Start("RecipientFilterActivity", ("GroupId", "2001"), ("GroupDisplayname", "Room 7"), ("IsFromEditFilter", true),
                ("SelectedFilterName", "Joined this spring"), ("lstFilterData", FiltersJson("2001")));

            Assert.Contains("Edit Filter(Room 7)", screen);
            Assert.Equal(2, View(() => ((ViewGroup)Phone.Find("llsubGroupView")).ChildCount));
            // The first row of an edited filter hides its cancel button, so it cannot be removed,
            // and the second row is filled from the saved start date.
            Assert.Equal(ViewStates.Gone, View(() => ((ViewGroup)Phone.Find("llsubGroupView")).GetChildAt(0).FindViewById(Resource.Id.rlcancel).Visibility));
            Assert.Equal("2024-03-01", View(() => ((ViewGroup)Phone.Find("llsubGroupView")).GetChildAt(1).FindViewById<EditText>(Resource.Id.edtFilterStartDate).Text));

            screen = Phone.Command("tap btnApply");
            // Applying the loaded criteria unchanged must match six recipients.
            Assert.Contains("6 matching recipients", screen);
        }

        [Fact]
        public async Task DashboardFilterSendsTheFilledRowsAndGoesBack()
        {
            await SignInAsTeacher();
            JObject page = null;
            // The handler keeps only the last page the client raises. It is removed in finally, so
            // later tests never write into this local.
            Action<JObject, bool, Util.DashboardType> onPage = (data, more, type) => page = data;
            APIClient.Instance.DashBoardMessageData += onPage;
            try
            {
                // Properties come in the shape the dashboard passes: a text property with Contains
                // and a date property with After. offset and nextPage are passed as strings, since
                // Start keeps only bool and int typed.
                var properties = "[{\"label\":\"Subject\",\"type\":\"text\",\"operators\":[\"Contains\"]},{\"label\":\"Sent\",\"type\":\"date\",\"operators\":[\"After\"]}]";
                var screen = Start("RecipientFilterActivity", ("GroupId", "2001"), ("IsFromDashbordMessage", true), ("lstDashboardFilter", properties), ("offset", "0"), ("nextPage", "10"));
                Assert.Contains("Message Filter", screen);
                // In dashboard mode there is no Done button; Apply alone sends the filter.
                Assert.DoesNotContain("#txt_done", screen);
                var filter = Phone.Top;

                Phone.Command("row spnFilterOperator 1");
                Phone.Command("type edtFilterValue field trip");
                Phone.Command("tap btnApply");

                // The raised page must hold the matching messages in this order. The screen must
                // also set IsNotLoadAllTab and finish.
                Assert.Equal(new[] { "6504", "6501" }, page["collection"].Select(m => (string)m["id"]));
                Assert.True(Comman.IsNotLoadAllTab);
                Assert.True(filter.IsFinishing);
            }
            finally
            {
                APIClient.Instance.DashBoardMessageData -= onPage;
            }
        }

        [Fact]
        public async Task RecipientPickerPicksGroupsRolesAndPeopleAndLoadsMoreContacts()
        {
            await SignInAsTeacher();
            // Contacts are fetched first, so the count taken below is the local contact count
            // before the picker loads more.
            await APIClient.Instance.GetContactsAsync("showall", "1002", false, string.Empty, false);
            var screen = Start<RecipientPickerActivity>(("GroupId", "2001"), ("PostType", "Post"));
            Assert.Contains("No recipients picked", screen);
            var contacts = SQLClient.Instance.GetAllContactsAsDict(false).Count;

            // Rows are tapped by their text rather than by fixed position, and each pick adds an
            // entry to Util._postGroupList.
            Phone.Command("row suggestedListView " + RowIndex("suggestedListView", "Lincoln PTA"));
            Assert.Contains(Util._postGroupList, x => x.contextId == "2002");
            screen = Phone.Command("row suggestedListView " + RowIndex("suggestedListView", "Ana Lopez"));
            Assert.Contains("2 recipients", screen);
            Assert.Contains(Util._postGroupList, x => x.contextId == "6001" && x.contextType == "contact");

            // Scrolling the suggestions loads another contacts page, which brings in 6108 and
            // raises the local count above the earlier one.
            Phone.Command("scroll suggestedListView");
            Assert.True(SQLClient.Instance.GetAllContactsAsDict(false).ContainsKey("6108"));
            Assert.True(SQLClient.Instance.GetAllContactsAsDict(false).Count > contacts);

            Do(() => ((Google.Android.Material.Tabs.TabLayout)Phone.Find("recipientTabs")).GetChildAt(1).PerformClick());
            Phone.Command("row ParentLst " + RowIndex("ParentLst", "Room 7"));
            // Picking the group under the parents tab adds it once, with the Parent role and a
            // name listing its roles. Picking it again under the students tab updates that same
            // entry instead of adding a second one, as Single checks.
            var room = Util._postGroupList.Single(x => x.contextId == "2001");
            Assert.Equal("Room 7 - Parents", room.name);
            Assert.Equal(new[] { "Parent" }, room.RTypelst.Select(r => r.id));

            Do(() => ((Google.Android.Material.Tabs.TabLayout)Phone.Find("recipientTabs")).GetChildAt(2).PerformClick());
            Phone.Command("row StudentsLst " + RowIndex("StudentsLst", "Room 7"));
            Assert.Equal("Room 7 - Parents, Students", Util._postGroupList.Single(x => x.contextId == "2001").name);

            Phone.Command("tap txt_done");
            // Done closes the picker, so it is no longer the top activity.
            Assert.IsNotType<RecipientPickerActivity>(Phone.Top);
        }

        [Fact]
        public async Task ClassStudentsAreSearchedSelectedAndDeselected()
        {
            await SignInAsTeacher();
            // RPActivity opens the screen for picking: the header shows the student count and each
            // row shows its parents.
            var screen = Start<ClassStudentActivity>(("GroupId", "2001"), ("GroupName", "Room 7"), ("RPActivity", true));
            Assert.Contains("Room 7", screen);
            Assert.Contains("9 students", screen);
            Assert.Contains("Parents: Lucia Lopez", screen);

            Phone.Command("tap txtSelectDeselect");
            // Select all adds all nine students as Student entries tied to 2001 and switches the
            // label to Deselect all. A second tap empties the list again.
            Assert.Equal(9, Util._postGroupList.Count(x => x.contextType == "Student" && x.mainGroupId == "2001"));
            Assert.Contains("Deselect all", Phone.Command("screen"));
            Phone.Command("tap txtSelectDeselect");
            Assert.Empty(Util._postGroupList);

            Phone.Command("tap rlSearchText");
            Phone.Command("type searchtext in");
            // Only rows with a parents line are counted, so rows without one are left out; the
            // search must leave exactly two.
            var rows = RowTexts("SerachListView").Where(t => t != null && t.Contains("Parents:")).ToList();
            Assert.Equal(2, rows.Count);
            Assert.Contains(rows, r => r.StartsWith("Chloe Martin"));
            Assert.Contains(rows, r => r.StartsWith("Finn Ortiz"));
            // Tapping the first result picks just that one student.
            Phone.Command("row SerachListView 0");
            Assert.Single(Util._postGroupList);

            // A query with no match shows the empty-search message.
            screen = Phone.Command("type searchtext zzz");
            Assert.Contains("No students match your search", screen);
        }

        [Fact]
        public async Task ClassStudentOpensAStudentsWorkFromAnAssignment()
        {
            await SignInAsTeacher();
            // Opened from an assignment, tapping a student opens that student's work instead of
            // picking them.
            Start<ClassStudentActivity>(("GroupId", "2001"), ("GroupName", "Room 7"), ("IsFromAssignment", true), ("assignmentId", "a-1"), ("assignedBy", "1002"));

            Phone.Command("row SerachListView " + RowIndex("SerachListView", "Ben Kim"));

            var work = Assert.IsType<PostYourWorkActivity>(Phone.Top);
            // The intent carries the tapped student's id and the assignment id, and nothing is
            // added to the picked list.
            Assert.Equal("6002", work.Intent.GetStringExtra("studentId"));
            Assert.Equal("a-1", work.Intent.GetStringExtra("assignmentId"));
            Assert.Empty(Util._postGroupList);
        }

        [Fact]
        public async Task AttendanceMarksOneStudentThenEveryoneAndSwitchesToTheGrid()
        {
            _device.SignOut();
            await SignInAsTeacher();
            // List layout is forced so tapping a row marks one student. The test sets it back at
            // its end, because Settings outlives the test.
            Settings.Instance.AttendanceUIState = "list";
            // Attendance rows in the store are matched on the local date in yyyy-MM-dd form.
            var today = DateTime.Now.ToString("yyyy-MM-dd");
            var screen = Start("GroupMainActivity", ("GroupId", "2001"));
            Assert.Contains("ALL PRESENT", screen);

            // In list mode, tapping a student stores "a" for them today, and their row then shows
            // Absent.
            Phone.Command("row mainToDo " + RowIndex("mainToDo", "Chloe Martin"));
            Assert.Equal("a", (string)Rows("attendance").Single(a => (string)a["studentId"] == "6003" && (string)a["date"] == today)["atd"]);
            Assert.Contains("Absent", RowTexts("mainToDo")[RowIndex("mainToDo", "Chloe Martin")]);

            // All present writes "p" for every student of 2001 today, nine rows in all, and
            // replaces the earlier absence.
            Phone.Command("tap lnrAllPresent");
            Assert.All(Rows("attendance").Where(a => (string)a["groupId"] == "2001" && (string)a["date"] == today), a => Assert.Equal("p", (string)a["atd"]));
            Assert.Equal(9, Rows("attendance").Count(a => (string)a["groupId"] == "2001" && (string)a["date"] == today));

            // The options entry switches to grid and saves that in settings. The grid ends with an
            // Add tile that opens AddStudentsActivity.
            Phone.Command("tap txtAttandanceOpt");
            Phone.Command("tap txtChooseFromLibrary");
            Assert.Equal("grid", Settings.Instance.AttendanceUIState);
            Phone.Command("row mainToDo " + RowIndex("mainToDo", "Add"));
            Assert.IsType<AddStudentsActivity>(Phone.Top);
            Settings.Instance.AttendanceUIState = "list";
        }

        [Fact]
        public async Task BehaviourGridShowsTilesFlagsSummaryAndTheAbsentBlur()
        {
            await SignInAsTeacher();
            // One student is marked absent for today before the grid opens, so that student's tile
            // shows the blur overlay.
            await APIClient.Instance.StudentAttendanceAsyc("2001", JObject.Parse("{\"date\":\"" + DateTime.Now.ToString("yyyy-MM-dd") + "\",\"students\":[{\"id\":\"6005\",\"atd\":\"a\"}]}"));
            var screen = Start<EditStudentClassActivity>(("GroupId", "2001"));

            // The summary shows class totals; the negative total keeps its minus sign.
            Assert.Contains("Positive: 29", screen);
            Assert.Contains("Negative: -7", screen);
            Assert.Contains("\"Whole\"", screen);
            var tiles = View(() =>
            {
                var grid = (RecyclerView)Phone.Find("studentsGrid");
                return Enumerable.Range(0, grid.ChildCount).Select(i => grid.GetChildAt(i)).ToList();
            });
            // Each tile's text is read on the UI loop, and the match for a first name must be
            // unique, as Single requires.
            var ella = tiles.Single(t => View(() => Screen.TextOf(t)).Contains("Ella"));
            Assert.Equal(ViewStates.Visible, View(() => ella.FindViewById(Resource.Id.viewBlur).Visibility));
            var chloe = tiles.Single(t => View(() => Screen.TextOf(t)).Contains("Chloe"));
            // The tile's whole text is compared, so any extra label fails it; its flag view must
            // hold one flag.
            Assert.Equal("6 Chloe Martin", View(() => Screen.TextOf(chloe)));
            Assert.Equal(1, View(() => ((ViewGroup)((ViewGroup)chloe.FindViewById(Resource.Id.lnrFlagView)).GetChildAt(0)).ChildCount));

            Phone.Command("row studentsGrid " + RowIndex("studentsGrid", "Add"));
            Assert.IsType<AddStudentsActivity>(Phone.Top);
        }

        [Fact]
        public async Task TemplatesAreSearchedDeletedAndShared()
        {
            await SignInAsTeacher();
            Start<PostYourWorkActivity>(("GroupId", "2001"), ("PostType", "Post"), ("NormalPost", "true"));
            // Shows the template list fragment over the post screen as one of its pages.
            Show(TemplateListFragment.newInstance(0));

            var rows = RowTexts("templateListView");
            // One row is the header. Each template row gives its attachment summary and a creator
            // line.
            Assert.Contains(rows, r => r.StartsWith("Templates"));
            Assert.Contains(rows, r => r.Contains("Field trip reminder") && r.Contains("2 images and 1 file") && r.Contains("Created by Omar Haddad on 09/12/2024"));
            Assert.Contains(rows, r => r.Contains("Science fair") && r.Contains("1 video"));

            // Typing a query cuts the rows down to three and drops templates that don't match.
            // Typing with no text clears the search again.
            Phone.Command("type edtTemplateSearch trip");
            rows = RowTexts("templateListView");
            Assert.Equal(3, rows.Count);
            Assert.DoesNotContain(rows, r => r.Contains("Class party"));
            Phone.Command("type edtTemplateSearch");

            // Clicking a row's imgdeleteclass image selects that template, and the menu actions
            // that follow apply to it.
            Do(() => ((ViewGroup)Phone.Find("templateListView")).GetChildAt(RowIndex("templateListView", "Field trip reminder")).FindViewById(Resource.Id.imgdeleteclass).PerformClick());
            Phone.Command("menu actionshare");
            Phone.Command("tap btnShareTemplateSave");
            // Sharing ends in an ACTION_SEND intent to another app, with the template's share link
            // as its text.
            var shared = Phone.ExternalIntents.Last();
            Assert.Equal(Intent.ActionSend, shared.Action);
            Assert.Equal("https://solderel.example/t/6401", shared.GetStringExtra(Intent.ExtraText));

            // Deleting after confirming with the dialog's positive button removes the template
            // from the server store and from the list.
            Do(() => ((ViewGroup)Phone.Find("templateListView")).GetChildAt(RowIndex("templateListView", "Science fair")).FindViewById(Resource.Id.imgdeleteclass).PerformClick());
            Phone.Command("menu actiondelete");
            Phone.Command("tap android:button1");
            Assert.Contains("Draft deleted", Phone.Toasts);
            Assert.Null(_device.Start.Store.Find("templates", "6403"));
            Assert.DoesNotContain(RowTexts("templateListView"), r => r.Contains("Science fair"));
        }

        [Fact]
        public void TheOwnProfileListsItsTemplatesAndSearchesThem()
        {
            // The profile's Templates tab is reached through the drawer, and its search narrows
            // the list to the matching template.
            _device.SignIn("1101");
            Phone.Command("network on");
            Phone.Command("start MainActivity");
            Phone.Command("tap imgDrawerProfile");
            Phone.Command("tap txtMyProfile");

            var screen = Phone.Command("tap \"Templates\"");
            Assert.Contains("\"Book report outline\"", screen);
            screen = Phone.Command("type edtTemplateSearch log");
            Assert.Contains("\"Reading log\"", screen);
            Assert.DoesNotContain("Book report outline", screen);
        }

        [Fact]
        public async Task TemplateActionsFollowOwnershipAndTheNetwork()
        {
            await SignInAsTeacher();
            Start<PostYourWorkActivity>(("GroupId", "2001"), ("PostType", "Post"));
            Show(TemplateListFragment.newInstance(0));

            // For this template the share and edit menu items are absent, so both commands throw.
            Do(() => ((ViewGroup)Phone.Find("templateListView")).GetChildAt(RowIndex("templateListView", "Class party snacks")).FindViewById(Resource.Id.imgdeleteclass).PerformClick());
            Assert.Throws<InvalidOperationException>(() => Phone.Command("menu actionshare"));
            Assert.Throws<InvalidOperationException>(() => Phone.Command("menu actionedit"));

            // With the network off, delete is refused with a toast and the server keeps the
            // template. The network is turned back on before the asserts, so a failure can't leave
            // it off.
            Phone.Command("network off");
            Phone.Toasts.Clear();
            Phone.Command("menu actiondelete");
            Phone.Command("tap android:button1");
            Phone.Command("network on");
            Assert.Contains("No internet connection. Please try again later.", Phone.Toasts);
            Assert.NotNull(_device.Start.Store.Find("templates", "6402"));

            Do(() => ((ViewGroup)Phone.Find("templateListView")).GetChildAt(RowIndex("templateListView", "Field trip reminder")).FindViewById(Resource.Id.imgdeleteclass).PerformClick());
            // Edit opens the post editor with the template's id and its post type in the intent.
            Phone.Command("menu actionedit");
            var editor = Assert.IsType<PostTypeSelectActivity>(Phone.Top);
            Assert.Equal("6401", editor.Intent.GetStringExtra("DraftOrTempID"));
            Assert.Equal("Announcement", editor.Intent.GetStringExtra("PostType"));
        }

        [Fact]
        public async Task AddedStudentsJoinTheClassAndAnEmptyRowIsLeftOut()
        {
            await SignInAsTeacher();
            // Grid mode gives group 9001 an Add tile in mainToDo, which leads to the add-students
            // screen.
            Settings.Instance.AttendanceUIState = "grid";
            Start("GroupMainActivity", ("GroupId", "9001"));
            Phone.Command("row mainToDo " + RowIndex("mainToDo", "Add"));

            // The second typing ends in a comma, which gives an empty name; saving leaves it out,
            // so the class gets just the two names, in order.
            Phone.Command("type addwithout_edtstudentname Ann Lee,Ben Cruz");
            Phone.Command("type addwithout_edtstudentname Ann Lee,");
            var screen = Phone.Command("tap btnSaveStudents");
            // Settings are reset straight after saving and before the asserts, so a failing assert
            // can't leave grid mode behind.
            Settings.Instance.AttendanceUIState = "list";

            Assert.IsType<GroupMainActivity>(Phone.Top);
            Assert.Contains("#txtAttendanceStudentName \"Ben Cruz\"", screen);
            Assert.Equal(new[] { "Ann Lee", "Ben Cruz" }, SQLClient.Instance.GetClassStudent("9001").Select(s => s.DisplayName));
        }

        [Fact]
        public async Task PastedNamesFillRowsWelcomesShowAndClassesArePicked()
        {
            await SignInAsTeacher();
            Start<PostYourWorkActivity>(("GroupId", "2001"));
            // The list starts with one empty row, and pasting names fills rows starting from it.
            var names = new List<Addparentsitem> { new Addparentsitem() };
            var members = new List<PostsRecentlyJoinedGroupMembers>
            {
                new PostsRecentlyJoinedGroupMembers { Welcomed = true, Profile = new PostHeader { DisplayTitle1 = "Lucia Lopez" } },
                new PostsRecentlyJoinedGroupMembers { Welcomed = false, ShowNewFlag = true, CommonCount = 3, Profile = new PostHeader { DisplayTitle1 = "Raj Patel" } },
            };
            var clicks = new List<(int, int, bool)>();
            var classes = new List<StudentClassListItems>
            {
                new StudentClassListItems { ClassId = "2001", ClassName = "Room 7", ClassMemberCount = 1 },
                new StudentClassListItems { ClassId = "2002", ClassName = "Lincoln PTA", ClassMemberCount = 2 },
            };
            // Lincoln PTA is picked beforehand, so its row in the class list must show as checked.
            Util._postGroupList.Add(new PostGroupList { contextId = "2002", contextType = "group", name = "Lincoln PTA" });
            // Builds a page of the three adapters under the ids the commands look up, and replaces
            // the activity's content with it.
            Do(() =>
            {
                var activity = Phone.Top;
                var page = new LinearLayout(activity) { Orientation = Orientation.Vertical };
                var namesList = new RecyclerView(activity) { Id = Resource.Id.mainToDo };
                namesList.SetLayoutManager(new LinearLayoutManager(activity));
                namesList.SetAdapter(new AddWithoutChildParentAdapter(activity, names));
                var welcomes = new RecyclerView(activity) { Id = Resource.Id.studentsGrid };
                welcomes.SetLayoutManager(new LinearLayoutManager(activity, LinearLayoutManager.Horizontal, false));
                welcomes.SetAdapter(new NewGroupMemberNotificationListAdapter(activity, 4, members, "class", new ClickRecorder(clicks)));
                var classList = new ListView(activity) { Id = Resource.Id.SerachListView, Adapter = new StudentSelectClassesAdapter(activity, classes) };
                page.AddView(namesList);
                page.AddView(welcomes);
                page.AddView(classList);
                activity.SetContentView(page);
            });

            // Names split on both commas and semicolons fill the first three rows, and the list
            // then holds thirteen rows in all.
            Phone.Command("type addwithout_edtstudentname Ann,Ben;Cal");
            Assert.Equal(new[] { "Ann", "Ben", "Cal" }, names.Take(3).Select(n => n.ChildName));
            Assert.Equal(13, names.Count);

            var screen = Phone.Command("screen");
            Assert.Contains("Welcomed", screen);
            Assert.Contains("Welcome Raj Patel", screen);
            Assert.Contains("3 connections in common", screen);
            // Clicking welcome on the second member reports the position given to the adapter, 4,
            // then inner position 1 and false.
            Do(() => ((ViewGroup)Phone.Find("studentsGrid")).GetChildAt(1).FindViewById(Resource.Id.llWelcome).PerformClick());
            Assert.Equal((4, 1, false), clicks.Single());

            // The member count reads singular for one member and plural for two.
            Assert.Contains("1 member", screen);
            Assert.Contains("2 members", screen);
            var pta = View(() => ((ViewGroup)Phone.Find("SerachListView")).GetChildAt(1));
            Assert.Equal(ViewStates.Visible, View(() => pta.FindViewById(Resource.Id.migration_community_activity_list_checked).Visibility));
            // The static picked list is cleared, so this test's pick doesn't carry into later
            // tests.
            Util._postGroupList.Clear();
        }

        /// <summary>
        /// Records each item click into the test's list so the callback's three arguments can be
        /// asserted.
        /// </summary>
        class ClickRecorder : Java.Lang.Object, IGetItemClickInterface
        {
            readonly List<(int, int, bool)> _clicks;
            public ClickRecorder(List<(int, int, bool)> clicks) { _clicks = clicks; }
            public void onItemClick(int itemPostion, int InnerPosition, bool isViewItemClick) => _clicks.Add((itemPostion, InnerPosition, isViewItemClick));
        }
    }
}
