// Part of the server stand-in: photo albums. A profile's albums ({profileId}/albums: its own
// personal albums and those of its groups) or a group's ({groupId}/albums), creating an album in a
// group ({groupId}/albums POST) and adding photos to one (album/{albumId} POST). An album's
// pictures are the photos added to it and the files committed into it by the upload.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace StubServer
{
    public static class Albums
    {
        public static void Map(WebApplication app, Store store)
        {
            app.MapGet("/api/{id}/albums", (HttpContext context, string id) =>
            {
                var caller = Api.Caller(context, store);
                if (caller == null)
                {
                    return Api.Unauthorized(context);
                }
                lock (store.Lock)
                {
                    var groups = GroupsOf(store, caller);
                    IEnumerable<JsonObject> albums;
                    if (id == caller)
                    {
                        albums = store.Table("albums").OfType<JsonObject>().Where(a => (bool?)a["personal"] == true ? (string)a["ownerId"] == caller : groups.Contains((string)a["contextGroupId"]) || SharedWith(a).Any(groups.Contains));
                    }
                    else if (groups.Contains(id))
                    {
                        albums = store.Table("albums").OfType<JsonObject>().Where(a => (bool?)a["personal"] != true && ((string)a["contextGroupId"] == id || SharedWith(a).Contains(id)));
                    }
                    else
                    {
                        return Refused(context, store.Find("groups", id) == null ? "no such group" : "not a member of this group");
                    }
                    var baseUrl = context.Request.Scheme + "://" + context.Request.Host;
                    var collection = new JsonArray();
                    foreach (var album in albums)
                    {
                        collection.Add(Describe(store, album, caller, id, groups, baseUrl));
                    }
                    return Api.Success(context, new JsonObject { ["data"] = new JsonObject { ["canAddPhotos"] = true, ["collection"] = collection } });
                }
            });

            app.MapPost("/api/{groupId}/albums", async (HttpContext context, string groupId) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                lock (store.Lock)
                {
                    var groups = GroupsOf(store, caller);
                    if (!groups.Contains(groupId))
                    {
                        return Refused(context, store.Find("groups", groupId) == null ? "no such group" : "not a member of this group");
                    }
                    var allowed = (body["allowedGroups"] as JsonArray ?? new JsonArray()).Select(g => (string)g).Distinct().ToList();
                    if (allowed.Count == 0)
                    {
                        allowed.Add(groupId);
                    }
                    var foreign = allowed.FirstOrDefault(g => !groups.Contains(g));
                    if (foreign != null)
                    {
                        return Refused(context, "can't share with group " + foreign);
                    }
                    var photoIds = (body["photoIds"] as JsonArray ?? new JsonArray()).Select(p => (string)p).Distinct().ToList();
                    var missing = photoIds.FirstOrDefault(p => store.Find("files", p) == null);
                    if (missing != null)
                    {
                        return Refused(context, "no such photo " + missing);
                    }
                    var title = ((string)body["title"])?.Trim();
                    var album = new JsonObject
                    {
                        ["id"] = store.NewId(),
                        ["title"] = string.IsNullOrEmpty(title) ? "Untitled Album" : title,
                        ["ownerId"] = caller,
                        ["contextGroupId"] = groupId,
                        ["contributeAllowed"] = (bool?)body["canContribute"] ?? false,
                        ["sharedWithGroupsList"] = new JsonArray(allowed.Select(g => (JsonNode)g).ToArray()),
                        ["photoIds"] = new JsonArray(photoIds.Select(p => (JsonNode)p).ToArray()),
                    };
                    store.Table("albums").Add(album);
                    return Api.Success(context, new JsonObject { ["data"] = new JsonObject { ["id"] = (string)album["id"], ["title"] = (string)album["title"] } });
                }
            });

            app.MapPost("/api/album/{albumId}", async (HttpContext context, string albumId) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                lock (store.Lock)
                {
                    var album = store.Find("albums", albumId);
                    if (album == null)
                    {
                        return Refused(context, "no such album");
                    }
                    if (!CanUpload(store, album, caller))
                    {
                        return Refused(context, "can't add photos to this album");
                    }
                    var photoIds = (body["photoIds"] as JsonArray ?? new JsonArray()).Select(p => (string)p).ToList();
                    if (photoIds.Count == 0)
                    {
                        return Refused(context, "no photos to add");
                    }
                    var missing = photoIds.FirstOrDefault(p => store.Find("files", p) == null);
                    if (missing != null)
                    {
                        return Refused(context, "no such photo " + missing);
                    }
                    var photos = album["photoIds"] as JsonArray ?? (JsonArray)(album["photoIds"] = new JsonArray());
                    foreach (var photoId in photoIds.Where(p => !photos.Any(q => (string)q == p)).Distinct())
                    {
                        photos.Add(photoId);
                    }
                    return Api.Success(context, new JsonObject { ["data"] = new JsonObject { ["id"] = albumId, ["numPictures"] = Pictures(store, album).Count } });
                }
            });
        }

        /// <summary>
        /// The owner adds to an album; so do the admins of its group and, when it allows
        /// contributions, the members of the groups it is shared with.
        /// </summary>
        public static bool CanUpload(Store store, JsonObject album, string profileId)
        {
            if ((string)album["ownerId"] == profileId)
            {
                return true;
            }
            if ((bool?)album["personal"] == true)
            {
                return false;
            }
            return IsAdmin(store.Find("groups", (string)album["contextGroupId"]), profileId)
                || ((bool?)album["contributeAllowed"] == true && SharedWith(album).Any(GroupsOf(store, profileId).Contains));
        }

        static JsonObject Describe(Store store, JsonObject album, string caller, string requestedId, HashSet<string> groups, string baseUrl)
        {
            var personal = (bool?)album["personal"] == true;
            var context = store.Find("groups", (string)album["contextGroupId"]);
            var category = personal ? null : groups.Contains((string)album["contextGroupId"]) ? context : store.Find("groups", SharedWith(album).First(groups.Contains));
            var pictures = Pictures(store, album);
            var cover = (string)pictures.LastOrDefault(p => p["url"] != null)?["url"];
            var manage = (string)album["ownerId"] == caller || IsAdmin(context, caller);
            return new JsonObject
            {
                ["id"] = (string)album["id"],
                ["title"] = (string)album["title"],
                ["coverUrl"] = cover != null && cover.StartsWith("/") ? baseUrl + cover : cover,
                ["contextGroupId"] = personal ? caller : (string)category["id"],
                ["albumGroupCategory"] = personal ? "Personal" : (string)category["displayName"],
                ["numPictures"] = pictures.Count,
                ["contributeAllowed"] = (bool?)album["contributeAllowed"] ?? false,
                ["sharedWithGroupsList"] = new JsonArray(SharedWith(album).Select(g => (JsonNode)g).ToArray()),
                ["commands"] = new JsonObject
                {
                    ["canUploadToAlbum"] = CanUpload(store, album, caller),
                    ["canDeleteAlbum"] = manage,
                    ["canEditAlbum"] = manage,
                    ["canRemoveAlbumFromGroup"] = requestedId != caller && IsAdmin(store.Find("groups", requestedId), caller),
                },
            };
        }

        /// <summary>The album's pictures: the photos added to it, then the files uploaded into it.</summary>
        static List<JsonObject> Pictures(Store store, JsonObject album)
        {
            var added = (album["photoIds"] as JsonArray ?? new JsonArray()).Select(p => store.Find("files", (string)p)).Where(f => f != null);
            var uploaded = store.Table("files").OfType<JsonObject>().Where(f => (string)f["albumId"] == (string)album["id"]);
            return added.Concat(uploaded).Distinct().ToList();
        }

        static IEnumerable<string> SharedWith(JsonObject album) =>
            (album["sharedWithGroupsList"] as JsonArray ?? new JsonArray()).Select(g => (string)g);

        /// <summary>The groups the profile owns, administers or is a member of.</summary>
        static HashSet<string> GroupsOf(Store store, string profileId) =>
            store.Table("groups").OfType<JsonObject>().Where(g => (string)g["ownerId"] == profileId || Holds(g["memberIds"], profileId) || Holds(g["adminIds"], profileId))
                .Select(g => (string)g["id"]).ToHashSet();

        static bool IsAdmin(JsonObject group, string profileId) =>
            group != null && ((string)group["ownerId"] == profileId || Holds(group["adminIds"], profileId));

        static bool Holds(JsonNode ids, string profileId) => ids is JsonArray list && list.Any(i => (string)i == profileId);

        /// <summary>The album calls read a refusal's error as text.</summary>
        static IResult Refused(HttpContext context, string error) =>
            Api.Json(context, new JsonObject { ["status"] = "failed", ["error"] = error });
    }
}
