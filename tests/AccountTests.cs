/*
 * Device tests for account deletion, saved accounts, the phone number and credits dialogs, the AI
 * assistant, the drawing tool's script bridge, audio rows, instruction and notice dialogs, camera
 * permission and app logs. Each test signs a seed profile in on the shared fixture, drives the app
 * with Phone.Command strings such as start, tap, type, row, menu, link, slide and js, each of
 * which returns the screen text, and then checks that text, Toasts, ExternalIntents or rows in the
 * server's Store. Views are created and read only inside Phone.Loop.Invoke, through the Show, OnUi
 * and ShowRows helpers. Eventually polls for work the app finishes off that thread. Tests that
 * change shared settings, permissions or the known camera app put them back in finally blocks,
 * because every test in the collection uses the same phone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Android.App;
using Android.Content;
using Android.Widget;
using HelperClasses;
using HelperClasses.Dialog;
using Solderel.Android;
using Solderel.Core;
using Xunit;

namespace Solderel.Tests
{
    /// <summary>
    /// xUnit does not run test classes of one collection in parallel, so these tests never drive
    /// the phone at the same moment as each other.
    /// </summary>
    [Collection("device")]
    public class AccountTests
    {
        readonly DeviceFixture _device;

        public AccountTests(DeviceFixture device)
        {
            _device = device;
        }

        /// <summary>Shows a dialog on the running screen, as its host would, and returns the screen.</summary>
        string Show(Func<Activity, Dialog> dialog)
        {
            // The dialog is built and shown on the loop with the current top activity as its host,
            // and the screen text returned afterwards includes the dialog.
            _device.Phone.Loop.Invoke(() => dialog(_device.Phone.Top).Show());
            return _device.Phone.Command("screen");
        }

        T OnUi<T>(Func<T> read) => _device.Phone.Loop.Invoke(read);

        /// <summary>Waits for work the app does off the UI thread (the page's calls run on workers).</summary>
        void Eventually(Func<bool> done)
        {
            // Gives up after 100 tries 100 ms apart, about ten seconds, without throwing. The
            // assertions that follow report a timeout. Between checks it asks for the screen.
            for (int i = 0; i < 100 && !OnUi(done); i++)
            {
                System.Threading.Thread.Sleep(100);
                _device.Phone.Command("screen");
            }
        }

        static void SaveAccounts(params SwitchProfile[] accounts)
        {
            // The saved list is cleared first, then refilled with exactly the given accounts, in
            // the given order.
            Settings.Instance.lstSwitchProfile = null;
            Settings.Instance.lstSwitchProfile = accounts.ToList();
        }

        // T1 delete the account

        [Fact]
        public void DeletingTheAccountRemovesItAndSignsOut()
        {
            _device.SignIn("8001");
            // Closing every activity first means the only screens present are the ones this test
            // starts.
            _device.Phone.Loop.Invoke(_device.Phone.FinishAll);
            // MainActivity sits under the delete screen so that the last step can show that, after
            // deleting the account, back no longer leads to it.
            _device.Phone.Command("start MainActivity");
            var screen = _device.Phone.Command("start DeleteAccountActivity");
            Assert.Contains("lena.park@example.org", screen);

            _device.Phone.Command("tap lnrReason");
            // Row 1 of the reason list is the reason that the deletedAccounts check below expects.
            _device.Phone.Command("row lstPermission 1");
            _device.Phone.Command("type editComment Moving schools");
            // The server compares this text with the password field of the credentials row whose
            // id is 8001, and answers 403 when they differ.
            _device.Phone.Command("type editPassword lena-8001");
            Assert.Contains("Are you sure you want to delete your account?", _device.Phone.Command("tap llDelete"));
            // In this confirmation dialog, button2 is the one that sends the request: the next
            // screen is the start screen and the profile is gone from the store.
            screen = _device.Phone.Command("tap button2");

            Assert.StartsWith("== StartupScreenActivity", screen);
            // The delete endpoint removes the profiles and credentials rows, then adds a
            // deletedAccounts row with the same id, holding the reason and the comment (an empty
            // string when no comment is sent).
            Assert.Null(_device.Start.Store.Find("profiles", "8001"));
            var deleted = _device.Start.Store.Find("deletedAccounts", "8001");
            Assert.Equal("I no longer use Solderel", (string)deleted["reason"]);
            Assert.Equal("Moving schools", (string)deleted["comment"]);
            // The server also ends every session of the profile, and the app ends up marked as
            // signed out.
            Assert.True(Comman.IsLogout());
            // The email used to sign in is still kept after the account is deleted.
            Assert.Equal("lena.park@example.org", Settings.Instance.LoginEmail);
            Assert.DoesNotContain("== MainActivity", _device.Phone.Command("back"));
        }

        [Fact]
        public void DeletingTheAccountNeedsAReasonAndTheRightPassword()
        {
            _device.SignIn("8002");
            _device.Phone.Command("start DeleteAccountActivity");

            // Both of the first two refusals are toasts shown by the app before any request is
            // made: the first is for a missing reason, the second for a missing password.
            _device.Phone.Command("tap llDelete");
            Assert.Equal("Please select the reason for deleting your account", _device.Phone.Toasts.Last());

            _device.Phone.Command("tap lnrReason");
            // Picking the first reason puts the comment box (llComment) on screen.
            Assert.Contains("#llComment", _device.Phone.Command("row lstPermission 0"));
            _device.Phone.Command("tap llDelete");
            Assert.Equal("Please enter your password", _device.Phone.Toasts.Last());

            _device.Phone.Command("type editPassword wrong");
            _device.Phone.Command("tap llDelete");
            var screen = _device.Phone.Command("tap button2");

            // The toast is the server's own 403 message, and the delete screen stays open with the
            // profile untouched.
            Assert.Equal("The password is incorrect.", _device.Phone.Toasts.Last());
            Assert.StartsWith("== DeleteAccountActivity", screen);
            Assert.NotNull(_device.Start.Store.Find("profiles", "8002"));
        }

        // T2 saved accounts

        [Fact]
        public void SavedAccountsCanBeMailedCalledAndRemoved()
        {
            _device.SignOut();
            // The second saved account has no auth token, so only the first one carries a session
            // token.
            SaveAccounts(
                new SwitchProfile { ProfileId = "1001", DisplayName = "Dana Reyes", ProfileEmail = "dana.reyes@example.org", ProfilePhone = "5550101", ProfileRole = "Parent", ProfileAuthToken = "t" },
                new SwitchProfile { ProfileId = "1002", DisplayName = "Omar Haddad", ProfileEmail = "omar.haddad@example.org", ProfileRole = "Teacher" });
            try
            {
                _device.Phone.Command("start StartupScreenActivity");

                var screen = _device.Phone.Command("tap btnSignIn");
                Assert.Contains("== dialog SwitchProfileDialog", screen);
                Assert.Contains("\"Dana Reyes\"", screen);
                Assert.Contains("\"Omar Haddad\"", screen);
                Assert.Contains("#txtsignout \"Signed out\"", screen);

                _device.Phone.Command("tap txtemail");
                var mail = _device.Phone.ExternalIntents.Last();
                // Tapping the email gives a chooser intent, and the SENDTO intent it offers is
                // carried in the chooser's EXTRA_INTENT extra.
                var mailTo = (Intent)mail.Extras.Get(Intent.ExtraIntent);
                Assert.Equal(Intent.ActionSendto, mailTo.Action);
                Assert.Equal(new[] { "dana.reyes@example.org" }, mailTo.GetStringArrayExtra(Intent.ExtraEmail));

                _device.Phone.Command("tap txtphone");
                // The phone number goes out as a plain ACTION_DIAL intent with a tel: URI, with no
                // chooser around it.
                var dial = _device.Phone.ExternalIntents.Last();
                Assert.Equal(Intent.ActionDial, dial.Action);
                Assert.Equal("tel:5550101", dial.Data.ToString());

                _device.Phone.Command("tap imgDelete");
                // Confirming the removal drops the account both from the dialog and from
                // Settings.Instance.lstSwitchProfile, and leaves the other account in place.
                screen = _device.Phone.Command("tap btnRemoveProfile");

                Assert.DoesNotContain("Dana Reyes", screen);
                Assert.Contains("\"Omar Haddad\"", screen);
                Assert.Equal(new[] { "1002" }, Settings.Instance.lstSwitchProfile.Select(p => p.ProfileId));

                // A second confirmation for an account that is gone already keeps the others.
                _device.Phone.Command("tap imgDelete");
                // At this point the first row is 1002. The saved list is replaced while its
                // confirmation is still open, so 1002 no longer exists when btnRemoveProfile is
                // tapped, and 1005 must be left untouched.
                SaveAccounts(new SwitchProfile { ProfileId = "1005", DisplayName = "Sam Ortiz" });
                _device.Phone.Command("tap btnRemoveProfile");
                Assert.Equal(new[] { "1005" }, Settings.Instance.lstSwitchProfile.Select(p => p.ProfileId));
            }
            finally
            {
                // Other tests on the shared phone must not see these saved accounts.
                Settings.Instance.lstSwitchProfile = null;
            }
        }

        [Fact]
        public void AfterASignOutTheSavedAccountsShowAndOneStillSignedInSwitchesToIt()
        {
            Settings.Instance.lstSwitchProfile = null;
            _device.SignIn("1002");
            // Profile 1001 is signed in last, so it is the one the drawer signs out. Profile 1002
            // keeps a session.
            _device.SignIn("1001");
            try
            {
                _device.Phone.Command("start MainActivity");
                _device.Phone.Command("tap imgDrawerProfile");
                _device.Phone.Command("tap txtSignout");
                _device.Phone.Command("tap \"Yes\"");
                _device.Phone.Command("start StartupScreenActivity");

                var screen = _device.Phone.Command("tap btnSignIn");
                Assert.Contains("== dialog SwitchProfileDialog", screen);
                Assert.Contains("\"Omar Haddad\"", screen);
                Assert.Contains("\"Dana Reyes\"", screen);
                // Exactly one saved row is marked Signed out: the profile that was just signed
                // out.
                Assert.Single(screen.Split('\n'), l => l.Contains("#txtsignout \"Signed out\""));

                // Row 0 belongs to the profile that still has a session, so tapping it opens
                // MainActivity directly, with that profile as the current user.
                screen = _device.Phone.Command("row lstSwitchProfile 0");
                Assert.StartsWith("== MainActivity", screen);
                Assert.Equal("Omar", Comman.Profile.FirstName);
            }
            finally
            {
                Settings.Instance.lstSwitchProfile = null;
            }
        }

        // T3 phone number

        [Fact]
        public void APhoneNumberIsHandedOverOnceValid()
        {
            _device.SignIn("1001");
            _device.Phone.Command("start PostTypeSelectActivity");
            string handed = null;
            Assert.Contains("#edt_phone_number \"5550101\"", Show(a =>
            {
                var dialog = new PhoneNumberDialog(a, "5550101");
                // Dismissed hands over the number as it was typed, punctuation included, and only
                // when the dialog accepts it.
                dialog.Dismissed += (s, e) => handed = e.PhoneNumber;
                return dialog;
            }));

            _device.Phone.Command("type edt_phone_number (555) 010-1234");
            var screen = _device.Phone.Command("tap btn_done");

            Assert.Equal("(555) 010-1234", handed);
            Assert.DoesNotContain("PhoneNumberDialog", screen);
        }

        [Fact]
        public void AnInvalidPhoneNumberIsRefused()
        {
            _device.SignIn("1001");
            _device.Phone.Command("start PostTypeSelectActivity");
            bool handed = false;
            Show(a =>
            {
                var dialog = new PhoneNumberDialog(a, string.Empty);
                dialog.Dismissed += (s, e) => handed = true;
                return dialog;
            });

            // A value with letters in it is refused with a toast, and the dialog stays open.
            _device.Phone.Command("type edt_phone_number 12ab");
            Assert.Contains("== dialog PhoneNumberDialog", _device.Phone.Command("tap btn_done"));
            Assert.Equal("Please enter valid phone number", _device.Phone.Toasts.Last());

            // A blank entry gets a different toast. The field's Error still shows the
            // invalid-number text, and Dismissed never fires.
            _device.Phone.Command("type edt_phone_number  ");
            Assert.Contains("== dialog PhoneNumberDialog", _device.Phone.Command("tap btn_done"));
            Assert.Equal("Please provide valid input for phone number", _device.Phone.Toasts.Last());
            Assert.Equal("Please enter valid phone number", OnUi(() => _device.Phone.Find("edt_phone_number") is EditText e ? e.Error : null));
            Assert.False(handed);
        }

        // T4 download credits

        [Fact]
        public void TheCreditsDialogShowsTheBalanceAndTheUpgradeStaysUnpaid()
        {
            _device.SignIn("8002");
            _device.Phone.Command("start PostTypeSelectActivity");
            // Passing true shows the credit balance version of the dialog. The 3 credits come from
            // profile 8002's seed data.
            var screen = Show(a => new DownloadCreditDialog(a, true));
            Assert.Contains("#txt_credit_value \"You have 3 Download credits available\"", screen);
            Assert.Contains("#txt_credit_detail \"Credits renew on the first day of each month.\"", screen);
            Assert.Contains("#txt_upgrade_text \"Get 25 more credits\"", screen);

            // Following the upgrade link leaves the dialog open and buys nothing.
            screen = _device.Phone.Command("link txt_upgrade_text");

            Assert.Contains("== dialog DownloadCreditDialog", screen);
            // Store.Table creates an empty purchases table when the seed has none, so this check
            // also holds for a store that has never recorded a purchase.
            Assert.Empty(_device.Start.Store.Table("purchases"));
            Assert.Equal(3, Comman.Profile.CreditsData.CreditsBalance);
            Assert.DoesNotContain("DownloadCreditDialog", _device.Phone.Command("tap btn_done"));
        }

        [Fact]
        public void TheUnlimitedDownloadDialogShowsItsDetails()
        {
            _device.SignIn("8002");
            _device.Phone.Command("start PostTypeSelectActivity");

            // Passing false shows the unlimited version, which has its own layout and its own done
            // button, and no balance line.
            var screen = Show(a => new DownloadCreditDialog(a, false));

            Assert.Contains("#txt_download_credit_title \"Credits renew on the first day of each month.\"", screen);
            Assert.DoesNotContain("#txt_credit_value", screen);
            Assert.DoesNotContain("DownloadCreditDialog", _device.Phone.Command("tap btn_unlimited_done"));
        }

        // T5 AI assistant

        [Fact]
        public void TheAssistantDraftsAPostFromASuggestedPrompt()
        {
            _device.SignIn("1002");
            // Emptying the cached prompt list makes the assistant load the suggested prompts again
            // from v3/ai/prompts.
            Comman.aiPromptslst.Clear();
            _device.Phone.Command("start MainActivity");
            var screen = _device.Phone.Command("start AiAssistanceActivity title=Assistant GroupId=2001");
            Assert.Contains("#txtAiHeaderTitle \"Assistant\"", screen);
            Assert.Contains("#txtAiPromptTitle \"Class field trip\"", screen);

            // Row 1 is a suggested prompt. The chat endpoint matches its text against aiPrompts
            // ignoring case, stores the prompt's contentType and title on the conversation, and
            // replies with the prompt's question.
            screen = _device.Phone.Command("row AiChatListview 1");
            Assert.Contains("#txtUserChat \"Write a post about our class field trip\"", screen);
            Assert.Contains("#txtAiChat \"Where are you going, and what should families know?\"", screen);

            _device.Phone.Command("type txtEnterMsg Science museum on Friday, bring a lunch");
            // The second message completes the conversation. The server builds the draft from the
            // stored title plus this message, attaches the recipient group named by GroupId,
            // replies with $CONVERSATION_COMPLETE$ and deletes the conversation.
            screen = _device.Phone.Command("tap sendbtn");
            Assert.Contains("#txtAiCompletionTitle \"Class field trip\"", screen);
            Assert.Contains("#txtAiCompletionDescription \"Science museum on Friday, bring a lunch\"", screen);

            var rows = OnUi(() => ((ListView)_device.Phone.Find("AiChatListview")).Count);
            // The completion card is the last row of the chat list, and tapping it opens the post
            // editor carrying the draft in its extras.
            screen = _device.Phone.Command("row AiChatListview " + (rows - 1));

            Assert.StartsWith("== PostTypeSelectActivity", screen);
            var intent = _device.Phone.Top.Intent;
            Assert.Equal("General Update", intent.GetStringExtra("PostType"));
            Assert.Equal("Class field trip", intent.GetStringExtra("prompttitle"));
            Assert.Equal("Science museum on Friday, bring a lunch", intent.GetStringExtra("promptdescription"));
            Assert.Equal("2001", intent.GetStringExtra("GroupId"));
            // The recipients extra comes from the group 2001 row, whose displayName is included in
            // the draft's solderelRecipients.
            Assert.Contains("Room 7", intent.GetStringExtra("SolderelRecipients"));
        }

        [Fact]
        public void TheAssistantIgnoresABlankMessageAndAsksWhatToCreate()
        {
            _device.SignIn("1002");
            _device.Phone.Command("start AiAssistanceActivity title=Assistant");
            var rows = OnUi(() => ((ListView)_device.Phone.Find("AiChatListview")).Count);

            _device.Phone.Command("type txtEnterMsg    ");
            // A message made only of spaces adds no row to the chat. The server would also refuse
            // it, with "message is required".
            _device.Phone.Command("tap sendbtn");
            Assert.Equal(rows, OnUi(() => ((ListView)_device.Phone.Find("AiChatListview")).Count));

            _device.Phone.Command("type txtEnterMsg hello");
            // None of the words in "hello" names a kind of draft, so ContentTypeOf returns null
            // and the server asks what to create.
            var screen = _device.Phone.Command("tap sendbtn");
            rows = OnUi(() => ((ListView)_device.Phone.Find("AiChatListview")).Count);
            // Leaving for another screen and coming back must neither reset the chat nor repeat
            // it. The next message adds exactly two rows, the user's message and the reply.
            _device.Phone.Command("start QrCodeEnterCodeActivity");
            _device.Phone.Command("back");
            _device.Phone.Command("type txtEnterMsg hello");
            _device.Phone.Command("tap sendbtn");

            Assert.Contains("#txtAiChat \"I can draft a post, an alert, an event, an announcement or a conference. What would you like to create?\"", screen);
            Assert.Equal(rows + 2, OnUi(() => ((ListView)_device.Phone.Find("AiChatListview")).Count));
        }

        // T6 drawing tool bridge

        [Fact]
        public void TheDrawingToolPreviewsLinksAndUploadsMedia()
        {
            _device.SignIn("1001");
            _device.Phone.Command("start DrawingToolActivity");
            var activity = (DrawingToolActivity)_device.Phone.Top;
            var web = OnUi(() => (global::Android.Webkit.WebView)_device.Phone.Find("webViewDrawing"));

            // Calls the page's Android interface method GetSnippet with a link and a node id. The
            // snippet endpoint matches the url to a snippets row by exact string comparison, query
            // string included, and the app then tells the page which image to use for node n1.
            _device.Phone.Command("js webViewDrawing Android.GetSnippet https://example.org/Trips?name=Field-Trip&class=7B n1");
            Eventually(() => web.EvaluatedScripts.Count > 0);
            Assert.Equal(1, activity.count);
            Assert.Contains("replaceNodeUrl(\"n1\",\"https://example.org/images/field-trip.png\")", web.EvaluatedScripts);

            // Counts the files rows owned by 1001, so the upload check measures only what this
            // test adds.
            int Files() => _device.Start.Store.Table("files").OfType<JsonObject>().Count(f => (string)f["ownerId"] == "1001");
            var files = Files();
            var png = "data:image/png;base64," + Convert.ToBase64String(new byte[] { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 });
            // Uploading the data URL stores one new file. The app then hands the file's URL back
            // for node m1, asks the page for its drawing data and snapshots, and closes the
            // activity. Waiting for IsFinishing covers all of these steps.
            _device.Phone.Command("js webViewDrawing Android.UploadMedia " + png + " m1");
            Eventually(() => activity.IsFinishing);

            Assert.Equal(files + 1, Files());
            Assert.Contains(web.EvaluatedScripts, s => s.StartsWith("replaceMediaWithUrl(\"m1\",\"http"));
            Assert.Contains("getDrawingData()", web.EvaluatedScripts);
            Assert.Contains("getSnapshots()", web.EvaluatedScripts);
            Assert.True(activity.IsFinishing);
        }

        [Fact]
        public void AddingSlidesNeedsPremium()
        {
            _device.SignIn("1001");
            // With the premium setting empty, profile 1001 may not add slides.
            Settings.Instance.UserIsPremium = string.Empty;
            _device.Phone.Command("start DrawingToolActivity");
            var web = OnUi(() => (global::Android.Webkit.WebView)_device.Phone.Find("webViewDrawing"));

            Assert.Equal(false, web.CallJavascriptInterface("Android", "CanAddSlides", "2"));

            Settings.Instance.UserIsPremium = "Premium";
            try
            {
                Assert.Equal(true, web.CallJavascriptInterface("Android", "CanAddSlides", "2"));
            }
            finally
            {
                Settings.Instance.UserIsPremium = string.Empty;
            }

            // The same web view now answers true for profile 1101 with the premium setting empty
            // again, so the check uses whoever is signed in at the moment of the call.
            _device.SignIn("1101");
            Assert.Equal(true, web.CallJavascriptInterface("Android", "CanAddSlides", "2"));
        }

        // T7 audio row

        static byte[] Wav(int seconds)
        {
            // The clip is 8 kHz mono 8-bit PCM, so each second takes 8000 bytes. For 2 seconds
            // that is 16000 data bytes, a RIFF size of 36 + 16000 = 16036, and 16044 bytes for the
            // whole file.
            int rate = 8000, bytes = rate * seconds;
            using var data = new MemoryStream();
            using (var w = new BinaryWriter(data))
            {
                w.Write("RIFF".ToCharArray()); w.Write(36 + bytes); w.Write("WAVE".ToCharArray());
                // The fmt chunk is 16 bytes long and holds, in order: format 1 (PCM), 1 channel,
                // the sample rate, a byte rate equal to the rate, a block align of 1 and 8 bits
                // per sample.
                w.Write("fmt ".ToCharArray()); w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(rate); w.Write(rate); w.Write((short)1); w.Write((short)8);
                // The samples are all zero bytes. BinaryWriter writes each four-character tag as
                // four bytes, because the tags are ASCII.
                w.Write("data".ToCharArray()); w.Write(bytes); w.Write(new byte[bytes]);
            }
            // Disposing the writer also closes the MemoryStream, but ToArray still returns the
            // contents after that.
            return data.ToArray();
        }

        /// <summary>A two-second clip the storage stand-in serves, as a post's audio is.</summary>
        string Clip()
        {
            _device.Start.Store.Blobs["clips/8301.wav"] = Wav(2);
            // The blob key and the end of the URL have to be the same text for the server to find
            // the clip.
            return _device.Start.ServerUrl + "/stub/storage/clips/8301.wav";
        }

        /// <summary>The running screen shows one audio row per clip, as a post does.</summary>
        List<MediaPlayerClass> ShowRows(params string[] clips)
        {
            return _device.Phone.Loop.Invoke(() =>
            {
                var activity = _device.Phone.Top;
                var list = new LinearLayout(activity);
                // Each row gets the clip, a 2-second duration, the language en and its own tag
                // (a0, a1 and so on). The rows are returned so the tests can read their players
                // directly.
                var rows = clips.Select((c, i) => new MediaPlayerClass(activity, c, 2, "en", "a" + i)).ToList();
                rows.ForEach(r => list.AddView(r));
                activity.SetContentView(list);
                return rows;
            });
        }

        /// <summary>
        /// Stops every row's player so that no playback carries over into the next test on the
        /// shared phone.
        /// </summary>
        void Stop(List<MediaPlayerClass> rows) => _device.Phone.Loop.Invoke(() => rows.ForEach(r => r.StopPlaying()));

        [Fact]
        public void TheAudioRowPlaysPausesSeeksAndMutes()
        {
            _device.SignIn("1001");
            _device.Phone.Command("start PostTypeSelectActivity");
            var rows = ShowRows(Clip());
            var audio = (global::Android.Media.AudioManager)_device.Phone.Top.GetSystemService(Context.AudioService);
            try
            {
                // The time label starts at 0:00 and shows the 2-second length passed to the row.
                Assert.Contains("#txtAudioTimeVoiceView \"0:00/0:02\"", _device.Phone.Command("screen"));

                _device.Phone.Command("tap ivAudioVoiceview");
                Assert.True(rows[0]._player.IsPlaying);
                // Sliding to 1500 moves the player to at least 1500 ms. Pausing afterwards keeps
                // that point in resumeposition.
                _device.Phone.Command("slide seekBarAudioVoiceView 1500");
                Assert.True(rows[0]._player.CurrentPosition >= 1500);
                _device.Phone.Command("tap ivAudioVoiceview");
                Assert.False(rows[0]._player.IsPlaying);
                Assert.True(rows[0].resumeposition >= 1500);

                // The speaker button toggles mute on the music stream.
                _device.Phone.Command("tap ivSpeacker");
                Assert.True(audio.IsStreamMute(global::Android.Media.Stream.Music));
                _device.Phone.Command("tap ivSpeacker");
                Assert.False(audio.IsStreamMute(global::Android.Media.Stream.Music));
            }
            finally
            {
                Stop(rows);
            }
        }

        [Fact]
        public void OnlyOneAudioRowPlaysAtATime()
        {
            _device.SignIn("1001");
            _device.Phone.Command("start PostTypeSelectActivity");
            var clip = Clip();
            var rows = ShowRows(clip, clip);
            try
            {
                _device.Phone.Command("tap ivAudioVoiceview");
                // Both rows use the same view ids, so the second row's play button is clicked from
                // that row directly.
                _device.Phone.Loop.Invoke(() => rows[1].FindViewById(Resource.Id.ivAudioVoiceview).PerformClick());
                _device.Phone.Command("screen");

                Assert.False(rows[0]._player.IsPlaying);
                Assert.True(rows[1]._player.IsPlaying);
                // Starting the second row pauses the first one. Util.PreviousMediaPlayerClass then
                // points at the row that is playing.
                Assert.Same(rows[1], Solderel.Android.Util.PreviousMediaPlayerClass);
            }
            finally
            {
                Stop(rows);
            }
        }

        [Fact]
        public void TheAudioRowDownloadsTheClipAndOpensTheReRecorder()
        {
            _device.SignIn("1001");
            _device.Phone.Command("start PostTypeSelectActivity");
            var rows = ShowRows(Clip());
            try
            {
                _device.Phone.Command("tap ivOption");
                _device.Phone.Command("menu menu_id_downloadAudio");
                Assert.Equal("Saved to Downloads", _device.Phone.Toasts.Last());
                var downloads = global::Android.OS.Environment.GetExternalStoragePublicDirectory(global::Android.OS.Environment.DirectoryDownloads).AbsolutePath;
                // The saved file has the same length as the served clip (16044 bytes), so the
                // bytes are copied unchanged, even though the file name ends in .mp3.
                Assert.Contains(Directory.GetFiles(downloads, "en_*.mp3"), f => new FileInfo(f).Length == Wav(2).Length);

                _device.Phone.Command("tap ivAudioVoiceview");
                // The delete button on a playing row stops playback and opens the re-record
                // dialog.
                var screen = _device.Phone.Command("tap ivDeleteVoiceView");

                Assert.Contains("== dialog RecordNewAudioDialog", screen);
                Assert.False(rows[0]._player.IsPlaying);
            }
            finally
            {
                Stop(rows);
            }
        }

        // T8 instructions and notice dialogs, permissions and capture, app logs

        [Fact]
        public void TheStudentInstructionsShowTheMessagePictureAndAudio()
        {
            _device.SignIn("1001");
            _device.Phone.Command("start PostStudentWorkActivity");
            var instructions = new StudentInstructions
            {
                message = "Read chapter 3 at https://example.org/ch3",
                imageId = new List<PostMainImages> { new PostMainImages { ImageUrl = "https://example.org/ch3.png" } },
                audioId = new List<PostAudio> { new PostAudio { AudioUrl = Clip(), AudioDuration = 2, Language = "en" } },
            };

            var screen = Show(a => new StudentInstructionsDialog(a, instructions));
            Assert.Contains("#txtStudentInstructionMessage \"Read chapter 3 at https://example.org/ch3\"", screen);
            Assert.Contains("#imgStudentInstruction", screen);
            Assert.Contains("#txtAudioTimeVoiceView \"0:00/0:02\"", screen);

            _device.Phone.Command("tap ivAudioVoiceview");
            // The row is the grandparent of its play button's view.
            var row = OnUi(() => (MediaPlayerClass)((global::Android.Views.View)_device.Phone.Find("ivAudioVoiceview").Parent).Parent);
            Assert.True(row._player.IsPlaying);
            // Cancelling the dialog also stops the audio it started.
            screen = _device.Phone.Command("tap btnCancel");

            Assert.DoesNotContain("StudentInstructionsDialog", screen);
            Assert.False(row._player.IsPlaying);
        }

        [Fact]
        public void TheNoticeDialogClosesWithOk()
        {
            _device.SignIn("1001");
            _device.Phone.Command("start PostTypeSelectActivity");

            Assert.Contains("This is available for classes only.", Show(a => new DialogForNotClass(a)));
            Assert.DoesNotContain("DialogForNotClass", _device.Phone.Command("tap contctOk_btn"));
        }

        [Fact]
        public void TakingAPhotoAsksForTheCameraThenOpensIt()
        {
            _device.SignIn("1001");
            // Clearing the granted permissions makes the camera request happen during this test.
            _device.Phone.GrantedPermissions.Clear();
            _device.Phone.Command("start PostTypeSelectActivity");

            _device.Phone.Loop.Invoke(() => PermissionManager.TakePhoto(_device.Phone.Top));
            _device.Phone.Command("screen");

            Assert.Contains(global::Android.Manifest.Permission.Camera, _device.Phone.GrantedPermissions);
            var capture = _device.Phone.ExternalIntents.Last();
            Assert.Equal(global::Android.Provider.MediaStore.ActionImageCapture, capture.Action);
            // The capture goes to a file named from the date and time, IMG_ followed by eight
            // digits, an underscore, six digits and .png.
            Assert.Matches(@"IMG_\d{8}_\d{6}\.png$", AddPhotoDialog.selectedImageUri.ToString());
        }

        [Fact]
        public void ARefusedOrMissingCameraTakesNoPhoto()
        {
            _device.SignIn("1001");
            _device.Phone.GrantedPermissions.Clear();
            // With the camera denied, no capture intent is sent. Instead, a troubleshooting dialog
            // that names the camera is shown.
            _device.Phone.DeniedPermissions.Add(global::Android.Manifest.Permission.Camera);
            _device.Phone.Command("start PostTypeSelectActivity");
            var intents = _device.Phone.ExternalIntents.Count;
            try
            {
                _device.Phone.Loop.Invoke(() => PermissionManager.TakePhoto(_device.Phone.Top));
                var screen = _device.Phone.Command("screen");
                Assert.Equal(intents, _device.Phone.ExternalIntents.Count);
                Assert.Contains("== dialog NotificationTroubleshootConfirmationDialog", screen);
                Assert.Contains("camera", screen);
            }
            finally
            {
                _device.Phone.DeniedPermissions.Remove(global::Android.Manifest.Permission.Camera);
            }

            // Removing the only app that handles image capture makes the app report that the phone
            // has no camera. The camera app is added back in finally.
            var camera = _device.Phone.OtherApps.First(a => a.Action == global::Android.Provider.MediaStore.ActionImageCapture);
            _device.Phone.OtherApps.Remove(camera);
            try
            {
                _device.Phone.Loop.Invoke(() => PermissionManager.TakePhoto(_device.Phone.Top));
                _device.Phone.Command("screen");
                Assert.Equal("Your Phone not suppoted camera", _device.Phone.Toasts.Last());
            }
            finally
            {
                _device.Phone.OtherApps.Add(camera);
            }
        }

        [Fact]
        public void SendingAppLogsMailsThemWithTheDeviceAndUserDetails()
        {
            _device.SignIn("1001");
            _device.Phone.Command("start PostTypeSelectActivity");
            var log = Path.Combine(_device.Phone.FilesDir, "app.log");
            File.WriteAllText(log, "started");

            _device.Phone.Loop.Invoke(() => PermissionManager.SendApplogs(_device.Phone.Top, new List<string> { log }));
            _device.Phone.Command("screen");

            var chooser = _device.Phone.ExternalIntents.Last();
            var mail = (Intent)chooser.Extras.Get(Intent.ExtraIntent);
            Assert.Equal(Intent.ActionSendMultiple, mail.Action);
            Assert.Equal(new[] { "logs@support.example" }, mail.GetStringArrayExtra(Intent.ExtraEmail));
            Assert.Contains("dana.reyes@example.org", mail.GetStringExtra(Intent.ExtraSubject));
            Assert.Contains("Profile Id:1001", mail.GetStringExtra(Intent.ExtraText));
            // The chooser wraps a SEND_MULTIPLE mail intent whose subject carries the user's
            // email, whose text carries the profile id, and which has exactly one attachment: the
            // log file.
            Assert.Single((System.Collections.IList)mail.Extras.Get(Intent.ExtraStream));
        }
    }
}
