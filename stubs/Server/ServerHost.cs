// The server stand-in: a small ASP.NET Core app on 127.0.0.1 that answers the app's REST calls
// from an in-memory store loaded from seed.json. Endpoints are added with the jobs that call them.
using System;
using System.IO;
using System.Reflection;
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

        static void Map(WebApplication app, Store store)
        {
            app.Use(async (context, next) =>
            {
                if (store.Outage != null && context.Request.Path.StartsWithSegments("/api"))
                {
                    context.Response.StatusCode = StatusCodes.Status503ServiceUnavailable;
                    context.Response.ContentType = "application/json";
                    await context.Response.WriteAsync(new JsonObject { ["status"] = "outage", ["message"] = store.Outage }.ToJsonString());
                    return;
                }
                await next();
            });
            // The stand-in's own controls: a planned outage, and ending a user's sessions.
            app.MapPost("/stub/outage", (string message) => { store.Outage = string.IsNullOrEmpty(message) ? null : message; return Results.Ok(); });
            app.MapPost("/stub/signout/{profileId}", (string profileId) => { store.SignOut(profileId); return Results.Ok(); });

            // Each area's endpoints: every class here with a static Map(WebApplication, Store).
            foreach (var type in typeof(ServerHost).Assembly.GetTypes())
            {
                var map = type.GetMethod("Map", BindingFlags.Public | BindingFlags.Static, null, new[] { typeof(WebApplication), typeof(Store) }, null);
                if (map != null && type != typeof(ServerHost))
                {
                    map.Invoke(null, new object[] { app, store });
                }
            }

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
