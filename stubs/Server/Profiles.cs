// Part of the server stand-in: the signed-in user's profile (v8/{id}/profile).
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace StubServer
{
    public static class Profiles
    {
        public static void Map(WebApplication app, Store store)
        {
            app.MapGet("/api/v8/{id}/profile", (HttpContext context, string id) =>
            {
                var caller = Api.Caller(context, store);
                if (caller == null)
                {
                    return Api.Unauthorized(context);
                }
                lock (store.Lock)
                {
                    var profile = store.Find("profiles", id);
                    return profile == null ? Api.Failed(context, "no such profile", StatusCodes.Status404NotFound) : Api.Success(context, (JsonObject)profile.DeepClone());
                }
            });

            app.MapPost("/api/v8/{id}/profile", async (HttpContext context, string id) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                if (caller != id)
                {
                    return Api.Failed(context, "not your profile", StatusCodes.Status403Forbidden);
                }
                lock (store.Lock)
                {
                    var profile = store.Find("profiles", id);
                    switch ((string)body["action"])
                    {
                        case "updateProfile":
                            foreach (var field in body["text"] as JsonObject ?? new JsonObject())
                            {
                                profile[field.Key] = field.Value?.DeepClone();
                            }
                            if ((body["text"] as JsonObject)?.ContainsKey("photoid") == true)
                            {
                                var photoId = (string)body["text"]["photoid"];
                                profile["photo"] = photoId == null ? "/images/person-placeholder.png" : (string)store.Find("files", photoId)?["url"];
                            }
                            break;
                        case "hideCalendarTooltip":
                            profile["hideCalendarToolTip"] = true;
                            break;
                        default:
                            return Api.Failed(context, "unknown action");
                    }
                    return Api.Success(context, new JsonObject { ["profile"] = profile.DeepClone() });
                }
            });
        }
    }
}
