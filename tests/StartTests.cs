/*
 * Checks the app's startup flow on a simulated device shared through an xUnit collection fixture.
 * It covers which screen the launcher opens, which requests a start sends, what the welcome-screen
 * buttons do, and how the app reacts to culture, network, version, outage and expired-session
 * conditions. The fixture is shared, so each test first sets a known sign-in state with SignIn or
 * SignOut. Tests that change shared state (console error stream, culture, network, server store
 * tables) restore it in finally blocks. Screens are driven through Phone.Command strings, whose
 * output starts with "== " followed by the activity name.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Solderel.Android;
using Solderel.Core;
using Xunit;

namespace Solderel.Tests
{
    /// <summary>
    /// Every test in the "device" collection gets the same DeviceFixture, and xUnit runs them one
    /// at a time; these tests depend on that because they all change the same phone and server
    /// store.
    /// </summary>
    [Collection("device")]
    public class StartTests
    {
        readonly DeviceFixture _device;

        public StartTests(DeviceFixture device)
        {
            _device = device;
        }

        [Fact]
        public void TheLauncherRoutesBySession()
        {
            _device.SignIn("1001");
            _device.Phone.Restart();
            // Top is captured before signing out because the second Restart replaces it.
            var signedIn = _device.Phone.Top;
            _device.SignOut();
            _device.Phone.Restart();

            Assert.IsType<MainActivity>(signedIn);
            Assert.IsType<StartupScreenActivity>(_device.Phone.Top);
            // Besides the screen type, the launcher must also register the resulting activity as
            // current with the activity-tracking plugin.
            Assert.Same(_device.Phone.Top, Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);
        }

        [Fact]
        public void AStartFindsTheCalendarsAndTheGroupSignatures()
        {
            _device.SignIn("1001");
            var log = new StringWriter();
            var stderr = Console.Error;
            // The request log is read from stderr, and the Synchronized wrapper keeps writes from
            // other threads during Restart from corrupting the captured text.
            Console.SetError(TextWriter.Synchronized(log));
            try
            {
                _device.Phone.Restart();
            }
            finally
            {
                // Restored in finally so a failed restart cannot leave later tests writing into
                // this test's log.
                Console.SetError(stderr);
            }

            Assert.Contains("/api/1001/calendars Response OK", log.ToString());
            Assert.Contains("/api/v2/signatures?groupIds=2002 Response OK", log.ToString());
        }

        [Fact]
        public void TheWelcomeScreenShowsTheRoleMessageAndTheExpiredSessionToast()
        {
            _device.SignOut();

            // The text after the activity name is passed to the screen; with
            // IsFromSessiionExpired=true it must show the expired-session toast checked below.
            var screen = _device.Phone.Command("start StartupScreenActivity IsFromSessiionExpired=true");

            Assert.Contains("every Parent to stay connected", screen);
            Assert.Equal("Your session has expired. Please sign in again.", _device.Phone.Toasts.Last());
        }

        [Theory]
        [InlineData("btnSignIn", "LoginActivity")]
        [InlineData("btnIamNew", "CreateNewAccountActivity")]
        [InlineData("btnIamStudent", "QrCodeEnterCodeActivity")]
        public void TheWelcomeButtonsOpenTheirScreens(string button, string screen)
        {
            _device.SignOut();
            Settings.Instance.lstSwitchProfile = null;
            _device.Phone.Command("start StartupScreenActivity");

            Assert.StartsWith("== " + screen, _device.Phone.Command("tap " + button));
        }

        [Fact]
        public void APhoneInSingaporeChoosesTheServerFirst()
        {
            _device.SignOut();
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            // CurrentCulture is per thread, so the change is made on the phone's loop thread where
            // the screens run, not on the test thread.
            _device.Phone.Loop.Invoke(() => { System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-SG"); culture.ClearCachedData(); });
            try
            {
                _device.Phone.Command("start StartupScreenActivity");

                // Under en-SG, Sign In leads to ChangeCountryUrlActivity rather than
                // LoginActivity.
                Assert.StartsWith("== ChangeCountryUrlActivity", _device.Phone.Command("tap btnSignIn"));
            }
            finally
            {
                _device.Phone.Loop.Invoke(() => { System.Globalization.CultureInfo.CurrentCulture = culture; culture.ClearCachedData(); });
            }
        }

        [Fact]
        public void AScreenWithoutNetworkShowsTheToast()
        {
            _device.SignOut();
            _device.Phone.Command("network off");
            try
            {
                _device.Phone.Command("start StartupScreenActivity");

                Assert.Equal("No internet connection", _device.Phone.Toasts.Last());
            }
            finally
            {
                _device.Phone.Command("network on");
            }
        }

        [Fact]
        public void ANewerVersionOnTheServerPromptsTheUpdate()
        {
            _device.SignIn("1001");
            // Setting curVersion to 2, above the default of 1 restored in finally, makes the
            // server report a newer version.
            _device.Start.Store.Table("appVersion")[0]["curVersion"] = 2;
            try
            {
                var screen = _device.Phone.Command("start LoginActivity");

                Assert.Contains("== dialog DialogForUpadteVersion", screen);
                _device.Phone.Command("tap btnUpdateLater");
                // After btnUpdateLater is tapped, a second start must not show the update dialog
                // again.
                Assert.DoesNotContain("DialogForUpadteVersion", _device.Phone.Command("start LoginActivity"));
            }
            finally
            {
                _device.Start.Store.Table("appVersion")[0]["curVersion"] = 1;
            }
        }

        [Fact]
        public async Task AnOutageShowsTheBannerAndAPostGetsNothing()
        {
            _device.SignOut();
            _device.Start.Store.Outage = "Back at 5";
            try
            {
                var screen = _device.Phone.Command("start StartupScreenActivity");

                Assert.Contains("#txtOutageToolTip \"Back at 5\"", screen);
                // During an outage the POST must return a JObject with no values.
                Assert.False((await APIClient.Instance.ProcessRequestAsync("v8/1001/profile", "application/json", "POST", new JObject { { "action", "updateProfile" } })).HasValues);
            }
            finally
            {
                _device.Start.Store.Outage = null;
                // Clears the notification text the outage left in the app, so later screens show
                // no banner.
                Solderel.Android.Util.SetbloomzNotifications(string.Empty);
            }
        }

        [Fact]
        public void AnExpiredSessionSignsOutToTheWelcomeScreen()
        {
            _device.SignIn("1001");
            // The session ends on the server only, while the app still holds a signed-in state.
            _device.Start.Store.SignOut("1001");

            var screen = _device.Phone.Command("start CreateNewAccountActivity");

            Assert.StartsWith("== StartupScreenActivity", screen);
            // After the redirect, the app must also be signed out locally.
            Assert.True(Comman.IsLogout());
            Assert.Equal("Your session has expired. Please sign in again.", _device.Phone.Toasts.Last());
        }
    }
}
