using System;
using System.IO;
using Device;
using Solderel.Core;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Solderel.Tests
{
    /// <summary>
    /// One server stand-in and one device for the whole run, as the app's singletons expect one
    /// process per phone; each test signs in the user it needs.
    /// </summary>
    public sealed class DeviceFixture : IDisposable
    {
        public DeviceFixture()
        {
            DataDir = Path.Combine(Path.GetTempPath(), "solderel-tests-" + Guid.NewGuid().ToString("N"));
            Start = new global::Device.Start(DataDir);
            Start.Phone.Boot();
        }

        public string DataDir { get; }
        public global::Device.Start Start { get; }
        public Phone Phone => Start.Phone;

        public void SignIn(string profileId)
        {
            Start.SignIn(profileId);
            Comman.Profile = null;
        }

        /// <summary>The app holds no session nor stored data, as after a sign-out.</summary>
        public void SignOut()
        {
            SQLClient.Instance.DeleteAllData();
            Phone.Preferences(Phone.PackageName).Edit().Remove("AuthToken").Remove("Profile").Commit();
            Phone.Preferences(Phone.PackageName + "_preferences").Edit().PutBoolean("islogout", true).Commit();
            Comman.Profile = null;
        }

        public void Dispose()
        {
            Start.Dispose();
        }
    }

    [CollectionDefinition("device")]
    public class DeviceCollection : ICollectionFixture<DeviceFixture>
    {
    }
}
