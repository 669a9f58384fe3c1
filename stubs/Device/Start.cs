// The start program's setup, shared with the tests: brings up the server stand-in on
// 127.0.0.1 and a device whose app data points the app's server setting at it.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using StubServer;

namespace Device
{
    public sealed class Start : IDisposable
    {
        public Start(string dataDir, Action<string> print = null)
        {
            Server = ServerHost.Start(0);
            ServerUrl = ServerHost.Url(Server);
            Phone = new Phone(Assembly.Load("Solderel"), dataDir, print);
            Phone.Preferences(Phone.PackageName).Edit().PutString("ServerURL", ServerUrl).Commit();
        }

        public WebApplication Server { get; }
        public string ServerUrl { get; }
        public Phone Phone { get; }
        public Store Store => Server.Services.GetRequiredService<Store>();

        /// <summary>
        /// Signs a seed user in the way a phone that signed in before holds it: the session the
        /// server issued and the user's profile, in the app's preferences, and the account among
        /// the saved ones (switchprofile) as the app's sign-in screen leaves it.
        /// </summary>
        public void SignIn(string profileId)
        {
            var token = Store.IssueSession(profileId);
            var profile = Store.Find("profiles", profileId);
            var preferences = Phone.Preferences(Phone.PackageName);
            var saved = JsonNode.Parse(preferences.GetString("switchprofile", null) ?? "[]").AsArray();
            saved.Remove(saved.FirstOrDefault(a => (string)a["ProfileId"] == profileId));
            saved.Add(new JsonObject
            {
                ["ProfileId"] = profileId,
                ["DisplayName"] = (string)profile["displayName"],
                ["ProfileEmail"] = (string)profile["primaryEmail"],
                ["ProfilePhone"] = (string)profile["primaryPhone"],
                ["ProfileImage"] = (string)profile["photo"],
                ["ProfileRole"] = (string)profile["role"],
                ["ProfileAuthToken"] = token,
            });
            preferences.Edit().PutString("AuthToken", token).PutString("Profile", profile.ToJsonString()).PutString("switchprofile", saved.ToJsonString()).Commit();
            Phone.Preferences(Phone.PackageName + "_preferences").Edit().PutBoolean("islogout", false).Commit();
        }

        public void Dispose()
        {
            Server.StopAsync().GetAwaiter().GetResult();
        }
    }

    /// <summary>
    /// The start program: dotnet run --project stubs/Device -- [--data DIR] [--fresh]
    /// [--as PROFILEID | --signed-out]. A new phone signs in the seed parent (or PROFILEID); a
    /// phone whose app is signed in gets a fresh session from the newly started server.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var dataDir = Path.Combine(Path.GetTempPath(), "solderel-device");
            string profileId = null;
            bool signedOut = false, fresh = false;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--data": dataDir = args[++i]; break;
                    case "--fresh": fresh = true; break;
                    case "--as": profileId = args[++i]; break;
                    case "--signed-out": signedOut = true; break;
                }
            }
            if (fresh && Directory.Exists(dataDir))
            {
                Directory.Delete(dataDir, true);
            }
            bool newPhone = !Directory.Exists(dataDir);
            // What the app writes to the console goes to the log (standard error), as on a phone.
            var screen = Console.Out;
            Console.SetOut(Console.Error);
            using var start = new Start(dataDir, screen.WriteLine);
            var stored = start.Phone.Preferences(start.Phone.PackageName).GetString("Profile", string.Empty);
            if (!signedOut && (profileId != null || newPhone || stored.Length > 0))
            {
                start.SignIn(profileId ?? (stored.Length > 0 ? (string)System.Text.Json.Nodes.JsonNode.Parse(stored)["id"] : "1001"));
            }
            else if (signedOut)
            {
                start.Phone.Preferences(start.Phone.PackageName).Edit().Remove("AuthToken").Remove("Profile").Commit();
                start.Phone.Preferences(start.Phone.PackageName + "_preferences").Edit().PutBoolean("islogout", true).Commit();
            }
            screen.WriteLine("server " + start.ServerUrl + ", app data " + dataDir);
            start.Phone.Boot();
            screen.Write(start.Phone.Command("screen"));
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                try
                {
                    screen.Write(start.Phone.Command(line));
                }
                catch (Exception ex)
                {
                    screen.WriteLine("ERROR " + (ex.InnerException ?? ex).Message);
                }
            }
        }
    }
}
