// The server stand-in: a small ASP.NET Core app on 127.0.0.1 that answers the app's REST calls
// from an in-memory store loaded from seed.json. Endpoints are added with the jobs that call them.
using System;
using System.IO;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace StubServer
{
    public static class ServerHost
    {
        public static string DefaultSeed => Path.Combine(AppContext.BaseDirectory, "seed.json");

        /// <summary>Starts the server on 127.0.0.1 (port 0 picks a free one) and returns it running.</summary>
        public static WebApplication Start(int port, string seedPath = null)
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls("http://127.0.0.1:" + port);
            var store = new Store(seedPath ?? DefaultSeed);
            builder.Services.AddSingleton(store);
            var app = builder.Build();
            Map(app, store);
            app.StartAsync().GetAwaiter().GetResult();
            return app;
        }

        public static string Url(WebApplication app)
        {
            foreach (var url in app.Urls)
            {
                return url.TrimEnd('/');
            }
            return null;
        }

        /// <summary>The profile that the request's session token (auth query or x-bz-authToken header) names.</summary>
        public static string Caller(HttpContext context, Store store)
        {
            string token = context.Request.Query["auth"];
            if (string.IsNullOrEmpty(token))
            {
                token = context.Request.Headers["x-bz-authToken"];
            }
            return store.ProfileIdOf(token);
        }

        static void Map(WebApplication app, Store store)
        {
            // The sign-in stand-in: issues a session for a seed user.
            app.MapPost("/stub/session/{profileId}", (string profileId) =>
            {
                var token = store.IssueSession(profileId);
                return token == null
                    ? Results.NotFound()
                    : Results.Text(new JsonObject { ["authToken"] = token, ["profile"] = store.Find("profiles", profileId).DeepClone() }.ToJsonString(), "application/json");
            });
        }
    }
}
