/*
 * Checks that Settings values persist across an app restart: saved accounts build up rather than
 * replace each other, the drawer string is kept, and the server URL equals the fixture's. Setting
 * Settings.Instance to null after the restart makes the next access give a new instance, which
 * must read the stored values.
 */
using System.Collections.Generic;
using Solderel.Android;
using Xunit;

namespace Solderel.Tests
{
    [Collection("device")]
    public class SettingsTests
    {
        readonly DeviceFixture _device;

        public SettingsTests(DeviceFixture device)
        {
            _device = device;
        }

        static SwitchProfile Account(string id) => new SwitchProfile { ProfileId = id, DisplayName = "Account " + id };

        [Fact]
        public void ValuesAndSavedAccountsSurviveARestartOfTheApp()
        {
            // Assigning null first clears the saved accounts. The two later assignments each add
            // one account, so both ids come back in order.
            Settings.Instance.lstSwitchProfile = null;
            Settings.Instance.lstSwitchProfile = new List<SwitchProfile> { Account("1") };
            Settings.Instance.lstSwitchProfile = new List<SwitchProfile> { Account("2") };
            Settings.Instance.DrawerViewString = "{\"x\":1}";

            _device.Phone.Restart();
            Settings.Instance = null;

            Assert.Equal(new[] { "1", "2" }, Settings.Instance.lstSwitchProfile.ConvertAll(p => p.ProfileId));
            Assert.Equal("{\"x\":1}", Settings.Instance.DrawerViewString);
            Assert.Equal(_device.Start.ServerUrl, Settings.Instance.ServerURL);
        }

    }
}
