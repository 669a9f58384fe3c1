// Part of the server stand-in: the three-step upload. v3/upload hands out a storage address
// and a state (or the upgrade options once the user's upload limit is reached), the storage
// POST keeps the file, and v2/upload commits it as the user's file or an album photo.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace StubServer
{
    public static class Uploads
    {
        public static void Map(WebApplication app, Store store)
        {
            app.MapPost("/api/v3/upload", async (HttpContext context) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                if ((string)body["action"] != "getUrlForUpload")
                {
                    return Api.Failed(context, "unknown action");
                }
                lock (store.Lock)
                {
                    var profile = store.Find("profiles", caller);
                    var limit = (int?)profile["uploadLimit"];
                    var used = store.Table("files").OfType<JsonObject>().Count(f => (string)f["ownerId"] == caller);
                    if (limit != null && used >= limit)
                    {
                        var baseUrl = context.Request.Scheme + "://" + context.Request.Host;
                        return Api.Json(context, new JsonObject
                        {
                            ["status"] = "error",
                            ["message"] = "You have used all " + limit + " uploads of your plan.",
                            ["options"] = new JsonArray(new JsonObject
                            {
                                ["action"] = "upgrade",
                                ["displayName"] = "Upgrade",
                                ["metadata"] = new JsonObject { ["mailTo"] = "support@example.org", ["upgradeUrl"] = baseUrl + "/upgrade", ["defaultAlbumId"] = (string)profile["defaultAlbumId"] },
                            }),
                            ["metaOptions"] = new JsonArray(new JsonObject { ["type"] = "link", ["url"] = baseUrl + "/upgrade", ["displayName"] = "See plans" }),
                        });
                    }
                    var state = Guid.NewGuid().ToString("N");
                    var key = "uploads/" + state;
                    store.Table("uploads").Add(new JsonObject { ["state"] = state, ["key"] = key, ["ownerId"] = caller, ["type"] = (string)body["type"] });
                    return Api.Success(context, new JsonObject
                    {
                        ["data"] = new JsonObject
                        {
                            ["state"] = state,
                            ["url"] = context.Request.Scheme + "://" + context.Request.Host + "/stub/storage",
                            ["fields"] = new JsonObject { ["key"] = key },
                        },
                    });
                }
            });

            // The storage service: keeps a posted file under the key that v3/upload handed out.
            app.MapPost("/stub/storage", async (HttpContext context) =>
            {
                var form = await context.Request.ReadFormAsync();
                var file = form.Files["file"];
                string key = form["key"];
                lock (store.Lock)
                {
                    var upload = store.Table("uploads").OfType<JsonObject>().FirstOrDefault(u => (string)u["key"] == key);
                    if (upload == null || file == null)
                    {
                        return Results.BadRequest();
                    }
                    using var data = new MemoryStream();
                    file.CopyTo(data);
                    store.Blobs[key] = data.ToArray();
                    upload["fileName"] = file.FileName;
                    return Results.NoContent();
                }
            });

            app.MapGet("/stub/storage/{**key}", (string key) =>
                store.Blobs.TryGetValue(key, out var data) ? Results.Bytes(data) : Results.NotFound());

            app.MapPost("/api/v2/upload", async (HttpContext context) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                lock (store.Lock)
                {
                    var upload = store.Table("uploads").OfType<JsonObject>().FirstOrDefault(u => (string)u["state"] == (string)body["state"] && (string)u["ownerId"] == caller);
                    if ((string)body["action"] != "commitFile" || upload == null || !store.Blobs.ContainsKey((string)upload["key"]))
                    {
                        return Api.Failed(context, "no uploaded file for this state");
                    }
                    var albumId = (string)body["albumId"];
                    if (albumId != null && (store.Find("albums", albumId) is not JsonObject album || !Albums.CanUpload(store, album, caller)))
                    {
                        return Api.Failed(context, "can't add photos to this album");
                    }
                    store.Table("uploads").Remove(upload);
                    var mimeType = (string)body["type"] ?? (string)upload["type"];
                    var file = new JsonObject
                    {
                        ["id"] = store.NewId(),
                        ["ownerId"] = caller,
                        ["name"] = (string)body["name"],
                        ["mimeType"] = mimeType,
                        ["type"] = mimeType != null && mimeType.StartsWith("image/") ? "image" : "file",
                        ["url"] = context.Request.Scheme + "://" + context.Request.Host + "/stub/storage/" + (string)upload["key"],
                        ["albumId"] = (string)body["albumId"],
                    };
                    store.Table("files").Add(file);
                    return Api.Success(context, new JsonObject { ["data"] = file.DeepClone() });
                }
            });
        }
    }
}
