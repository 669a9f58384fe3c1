/*
 * Tests that typed or scanned join codes lead to the right screen or refusal. Each test drives the
 * shared phone with text commands and checks the screen dump that a command returns, which begins
 * with "== " and the activity's name. The constructor signs out and clears the stored student
 * group id before every test, so each one starts from a phone with no user and no group. EnterCode
 * opens the code-entry activity, types the code and taps Next, returning the screen that results.
 */
using System.Linq;
using Solderel.Android;
using Solderel.Core;
using Xunit;

namespace Solderel.Tests
{
    /// <summary>
    /// Every test class in the "device" collection shares one DeviceFixture, and xUnit runs tests
    /// of one collection one at a time, so phone state carries over from test to test.
    /// </summary>
    [Collection("device")]
    public class CodeTests
    {
        readonly DeviceFixture _device;

        /// <summary>
        /// xUnit builds a new instance for every test, so this reset runs before each test.
        /// </summary>
        public CodeTests(DeviceFixture device)
        {
            _device = device;
            _device.SignOut();
            Settings.Instance.StudentGroupId = string.Empty;
        }

        /// <summary>
        /// Returns the dump of whichever screen the Next tap leads to: a new activity when the code
        /// is accepted, or the entry screen again when it is refused.
        /// </summary>
        string EnterCode(string code)
        {
            _device.Phone.Command("start QrCodeEnterCodeActivity");
            _device.Phone.Command("type editEnterCode " + code);
            return _device.Phone.Command("tap btnNext");
        }

        [Fact]
        public void AClassCodeLeadsToPickingYourName()
        {
            var screen = EnterCode("ROOM7");

            Assert.StartsWith("== StudentNameActivity", screen);
            Assert.Contains("\"Maya Reyes\"", screen);
        }

        /// <summary>
        /// Each row pairs a code with the activity whose dump must come first after the code is
        /// entered.
        /// </summary>
        [Theory]
        [InlineData("MAYA7", "StudentNameActivity")]
        [InlineData("ART9", "CreateNewStudentAccountActivity")]
        [InlineData("ROOM7P", "AccessCodeJoinFreeClassActivity")]
        [InlineData("LEE9", "SignUpActivity")]
        public void EachCodeTypeIsRoutedToItsScreen(string code, string screen)
        {
            Assert.StartsWith("== " + screen, EnterCode(code));
        }

        [Fact]
        public void RefusedCodesShowWhy()
        {
            _device.Phone.Command("start QrCodeEnterCodeActivity");
            // Tapping Next with the field still empty gives the first refusal toast; Toasts.Last
            // is read after each attempt, so every step is checked against the newest toast.
            _device.Phone.Command("tap btnNext");
            var empty = _device.Phone.Toasts.Last();
            EnterCode("NOPE1");
            var invalid = _device.Phone.Toasts.Last();
            // This code is known, but its group is full, so the toast names the group and its
            // limit.
            EnterCode("CHESS9");

            Assert.Equal("Please enter a valid code", empty);
            Assert.Equal("Invalid code. Please check it and try again.", invalid);
            Assert.Equal("Chess Club has reached its limit of 1 students. Please ask your teacher.", _device.Phone.Toasts.Last());
        }

        [Fact]
        public void AScannedStudentCodeListsTheClassesNamesOnAFreshPhone()
        {
            _device.Phone.Command("start QrCodeEnterCodeActivity");
            _device.Phone.Command("tap \"Scan QR Code\"");

            var screen = _device.Phone.Command("camera MAYA7");
            Assert.StartsWith("== StudentNameActivity", screen);
            Assert.Contains("#txtClassname \"Room 7\"", screen);
            Assert.Contains("\"Maya Reyes\"", screen);
        }

        [Fact]
        public void ATeacherScansAStudentBadgeAgainstTheLocalRoster()
        {
            _device.SignIn("1002");
            _device.Phone.Command("start MainActivity");
            _device.Phone.Command("start GroupMainActivity GroupId=2001");
            // With IsFromBarcodeScan=true the scanned value is matched against the roster of group
            // 2001, and an unknown value shows its error on the screen rather than in a toast.
            _device.Phone.Command("start QrCodeEnterCodeActivity GroupId=2001 IsFromBarcodeScan=true");

            var unknown = _device.Phone.Command("camera 9999");
            var known = _device.Phone.Command("camera 1101");

            Assert.Contains("#txterror \"Invalid QR code\"", unknown);
            Assert.StartsWith("== StudentActivitiesActivity", known);
        }

        [Fact]
        public void AStudentSignsInSeesTheirAwardsAndSignsOut()
        {
            EnterCode("ROOM7");

            // Picking the first name signs in as that student and opens the main screen.
            var main = _device.Phone.Command("row studentlstview 0");
            var awards = _device.Phone.Command("tap \"Your Awards\"");
            // Going back from the name-picking screen signs the student out, so the startup screen
            // follows and Comman.IsLogout turns true.
            _device.Phone.Command("start StudentNameActivity GroupId=2001");
            var signedOut = _device.Phone.Command("back");

            Assert.StartsWith("== MainActivity", main);
            Assert.Contains("Helping others (+1)", awards);
            Assert.StartsWith("== StartupScreenActivity", signedOut);
            Assert.True(Comman.IsLogout());
        }
    }
}
