// Part of the server stand-in: which app version is current (no session needed).
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace StubServer
{
    public static class AppVersion
    {
        public static void Map(WebApplication app, Store store)
        {
            app.MapGet("/api/appversion", (HttpContext context, string platform) =>
            {
                if (Api.Caller(context, store) == null && Api.HasToken(context))
                {
                    return Api.Unauthorized(context);
                }
                lock (store.Lock)
                {
                    var version = store.Table("appVersion").OfType<JsonObject>().FirstOrDefault(v => (string)v["platform"] == platform);
                    return version == null ? Api.Failed(context, "unknown platform", StatusCodes.Status404NotFound) : Api.Success(context, new JsonObject { ["data"] = version.DeepClone() });
                }
            });
        }
    }
}
