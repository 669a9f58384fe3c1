/*
 * Exercises the API client against the fixture's server while signed in as 1001, covering token
 * renewal on GET, cancellation, profile POSTs, error statuses and file uploads. Each test checks
 * both the parsed answer and the server's store or the app's static state. Tests that change
 * shared state, such as RenewAfter or the signed-in profile, restore it or rely on the constructor
 * to reset it.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Solderel.Android;
using Solderel.Core;
using Xunit;

namespace Solderel.Tests
{
    [Collection("device")]
    public class PlatformTests
    {
        readonly DeviceFixture _device;

        public PlatformTests(DeviceFixture device)
        {
            _device = device;
            // xUnit builds a new instance for every test, so each test starts signed in as 1001,
            // even after a test that switched to 1005.
            _device.SignIn("1001");
        }

        [Fact]
        public async Task GetRenewsTheTokenFromTheResponseHeaderAndStripsTheCallbackWrapper()
        {
            var oldToken = Comman.AuthToken;
            // A zero renewal interval makes the server issue a new token on this request. The
            // finally block restores twelve hours so later tests keep their token.
            _device.Start.Store.RenewAfter = TimeSpan.Zero;
            try
            {
                // The callback query asks for a wrapped answer, so reading "status" below only
                // works if the client removes the wrapper.
                var answer = await APIClient.Instance.GetDataAsync("v8/1001/profile?callback=mycallback");

                Assert.Equal("success", (string)answer["status"]);
                Assert.NotEqual(oldToken, Comman.AuthToken);
                Assert.Equal("1001", _device.Start.Store.ProfileIdOf(Comman.AuthToken));
            }
            finally
            {
                _device.Start.Store.RenewAfter = TimeSpan.FromHours(12);
            }
        }

        [Fact]
        public async Task ACancelledGetGivesAnEmptyObject()
        {
            // The token is created already cancelled; the call must return an empty JObject rather
            // than throw.
            var cancelled = await APIClient.Instance.GetDataAsync("v8/1001/profile", new CancellationToken(true));

            Assert.False(cancelled.HasValues);
        }

        [Fact]
        public async Task PostUpdatesTheProfileOnTheServerAndInTheApp()
        {
            var saved = await APIClient.Instance.UpdateProfileGenderAsync("female", null);

            Assert.True(saved);
            Assert.Equal("female", Comman.Profile.Gender);
            Assert.Equal("female", (string)_device.Start.Store.Find("profiles", "1001")["gender"]);
        }

        [Fact]
        public async Task PostErrorStatusesComeBackParsed()
        {
            // An error status comes back as a parsed object with "failed" in it, not as an
            // exception.
            var answer = await APIClient.Instance.ProcessRequestAsync("v8/1002/profile", "application/json", "POST", new JObject { { "action", "updateProfile" } });

            Assert.Equal("failed", (string)answer["status"]);
        }

        /// <summary>
        /// The content is the text "picture " plus the name, so a later download can be compared
        /// with it exactly. Each call builds a new stream, so no two uploads share one.
        /// </summary>
        static UploadFileInfo Photo(string name)
        {
            return new UploadFileInfo
            {
                FileName = name,
                MimeType = "image/png",
                FileContent = new StreamContent(new MemoryStream(Encoding.UTF8.GetBytes("picture " + name))),
            };
        }

        [Fact]
        public async Task UploadStoresTheFileInThreeSteps()
        {
            // Both the static UploadManager and the instance-based UploadManagerNew are used.
            // Downloading the first file's Url must return exactly the bytes that were sent.
            var first = await UploadManager.UploadFileAsyc(Photo("a.png"), null);
            var second = await new UploadManagerNew().UploadFileAsyc(Photo("b.png"));

            Assert.Equal("success", first.Status);
            Assert.Equal("b.png", second.Data.Name);
            Assert.Equal("picture a.png", await new HttpClient().GetStringAsync(first.Data.Url));
        }

        [Fact]
        public async Task UploadPastThePlanLimitGivesTheUpgradeOptions()
        {
            // 1005 is signed in only for this test; the next test's constructor signs 1001 back
            // in.
            _device.SignIn("1005");

            var answer = await UploadManager.UploadFileAsyc(Photo("c.png"), null);

            Assert.Equal("error", answer.Status);
            // Single() also requires that exactly one upgrade option comes back.
            Assert.Contains("/upgrade", answer.options.Single().metadata.upgradeUrl);
        }
    }
}
