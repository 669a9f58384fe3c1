// Part of the server stand-in: groups, classes and sub-groups as each member sees them
// (v10/{id}/groups, v9/group/{id}, the archived ones), inviting, leaving and removing, adding a
// class's students, taking back the last award, the demo class, teachers you may know (tymk),
// spouse invitations, children, the posts that wait for review, and the groups' signatures
// (v2/signatures).
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace StubServer
{
    public static class Groups
    {
        /// <summary>Demo sessions: token → profile; their requests see the caller's demo class only.</summary>
        static readonly ConcurrentDictionary<string, string> DemoTokens = new ConcurrentDictionary<string, string>();

        static JsonArray Ids(JsonObject o, string key) => o[key] as JsonArray ?? (JsonArray)(o[key] = new JsonArray());

        static bool Has(JsonObject o, string key, string id) => (o[key] as JsonArray)?.Any(x => (string)x == id) == true;

        static void Remove(JsonObject o, string key, string id)
        {
            var list = Ids(o, key);
            foreach (var x in list.Where(x => (string)x == id).ToList())
            {
                list.Remove(x);
            }
        }

        static JsonArray ChildIdsOf(Store store, string profileId)
        {
            var children = store.Find("profiles", profileId)?["children"]?["collection"] as JsonArray ?? new JsonArray();
            return new JsonArray(children.Select(c => (JsonNode)(string)c["id"]).ToArray());
        }

        static bool IsDemoRequest(HttpContext context)
        {
            string token = context.Request.Headers["x-bz-authToken"];
            return !string.IsNullOrEmpty(token) && DemoTokens.ContainsKey(token);
        }

        /// <summary>A group as the caller sees it: their roles, what they may do, and their children in it.</summary>
        public static JsonObject View(Store store, JsonObject g, string caller)
        {
            var childIds = ChildIdsOf(store, caller);
            bool admin = Has(g, "adminIds", caller) || (string)g["ownerId"] == caller;
            bool member = admin || Has(g, "memberIds", caller);
            bool isClass = (string)g["type"] == "class";
            var mine = childIds.Where(c => Has(g, "studentIds", (string)c)).Select(c => (JsonNode)(string)c).ToArray();
            var roles = new JsonArray(isClass ? new JsonNode[] { "parent", "teacher" } : new JsonNode[] { "member", "admin" });
            var view = new JsonObject
            {
                ["id"] = (string)g["id"],
                ["type"] = (string)g["type"],
                ["subType"] = (string)g["subType"] ?? string.Empty,
                ["displayName"] = (string)g["displayName"],
                ["description"] = (string)g["description"] ?? string.Empty,
                ["isAdmin"] = admin,
                ["isTeacher"] = isClass && admin,
                ["isMember"] = member,
                ["isArchived"] = (bool?)g["archived"] ?? false,
                ["canInvite"] = member,
                ["canEditSettings"] = admin,
                ["canDeleteGroup"] = (string)g["ownerId"] == caller,
                ["canCreateSubgroups"] = admin,
                ["healthCheckEnabled"] = (bool?)g["healthCheckEnabled"] ?? false,
                ["calendarId"] = (string)g["calendarId"] ?? string.Empty,
                ["verified"] = (bool?)g["verified"] ?? false,
                ["behaviorSettings"] = g["behaviorSettings"]?.DeepClone() ?? new JsonObject(),
                ["childIds"] = new JsonArray(mine),
                ["memberCount"] = Ids(g, "memberIds").Count,
                ["adminCount"] = Ids(g, "adminIds").Count,
                ["teacherCount"] = isClass ? Ids(g, "adminIds").Count : 0,
                ["studentCount"] = Ids(g, "studentIds").Count,
                ["subGroupIds"] = new JsonArray(store.Table("groups").OfType<JsonObject>().Where(s => (string)s["mainGroupId"] == (string)g["id"]).Select(s => (JsonNode)(string)s["id"]).ToArray()),
                ["allRoles"] = new JsonArray(roles.Select(r => (JsonNode)new JsonObject { ["role"] = (string)r, ["displayRole"] = char.ToUpper(((string)r)[0]) + ((string)r).Substring(1), ["description"] = (string)r }).ToArray()),
                ["invitableRoles"] = roles.DeepClone(),
                ["theme"] = new JsonObject
                {
                    ["primaryBgColor"] = (string)g["primaryBgColor"] ?? "#2F7FCB",
                    ["mascot"] = (string)g["mascot"] ?? string.Empty,
                    ["coverUrl"] = (string)g["coverUrl"] ?? string.Empty,
                },
            };
            return view;
        }

        /// <summary>The groups a profile takes part in: as owner, admin or member, or as a parent of a student.</summary>
        static bool Sees(Store store, JsonObject g, string caller)
        {
            return (string)g["ownerId"] == caller || Has(g, "adminIds", caller) || Has(g, "memberIds", caller)
                || ChildIdsOf(store, caller).Any(c => Has(g, "studentIds", (string)c));
        }

        static string CollectionOf(JsonObject g) => (string)g["type"] switch
        {
            "class" => "Classes",
            "community" => "Communities",
            _ => "Groups",
        };

        static readonly Regex PostsPath = new Regex("^/api/v4/([^/]+)/posts$");

        public static void Map(WebApplication app, Store store)
        {
            app.MapGet("/api/v10/{id}/groups", (HttpContext context, string id) =>
            {
                var caller = Api.Caller(context, store);
                if (caller == null)
                {
                    return Api.Unauthorized(context);
                }
                bool demo = IsDemoRequest(context);
                lock (store.Lock)
                {
                    var groups = store.Table("groups").OfType<JsonObject>()
                        .Where(g => g["mainGroupId"] == null && !((bool?)g["archived"] ?? false) && ((bool?)g["isDemo"] ?? false) == demo && Sees(store, g, caller))
                        .ToList();
                    var collections = new JsonArray();
                    foreach (var name in new[] { "Classes", "Groups", "Communities" })
                    {
                        var inIt = groups.Where(g => CollectionOf(g) == name).ToList();
                        if (inIt.Count == 0)
                        {
                            continue;
                        }
                        collections.Add(new JsonObject
                        {
                            ["name"] = name,
                            ["collectiontype"] = (string)inIt[0]["type"],
                            ["collection"] = new JsonArray(inIt.Select(g => (JsonNode)View(store, g, caller)).ToArray()),
                        });
                    }
                    return Api.Success(context, new JsonObject { ["collection"] = collections });
                }
            });

            app.MapGet("/api/{id}/archiveGroups", (HttpContext context, string id) =>
            {
                var caller = Api.Caller(context, store);
                if (caller == null)
                {
                    return Api.Unauthorized(context);
                }
                lock (store.Lock)
                {
                    var archived = store.Table("groups").OfType<JsonObject>().Where(g => ((bool?)g["archived"] ?? false) && Sees(store, g, caller)).ToList();
                    var collections = new JsonArray(archived.GroupBy(CollectionOf).Select(c => (JsonNode)new JsonObject
                    {
                        ["name"] = c.Key,
                        ["collectiontype"] = (string)c.First()["type"],
                        ["collection"] = new JsonArray(c.Select(g => (JsonNode)View(store, g, caller)).ToArray()),
                    }).ToArray());
                    return Api.Success(context, new JsonObject { ["collection"] = collections });
                }
            });

            app.MapGet("/api/v9/group/{id}", (HttpContext context, string id) =>
            {
                var caller = Api.Caller(context, store);
                if (caller == null)
                {
                    return Api.Unauthorized(context);
                }
                lock (store.Lock)
                {
                    var g = store.Find("groups", id);
                    return g == null || !Sees(store, g, caller) ? Api.Failed(context, "no such group", StatusCodes.Status404NotFound) : Api.Success(context, new JsonObject { ["data"] = View(store, g, caller) });
                }
            });

            app.MapPost("/api/v9/group/{id}", async (HttpContext context, string id) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                lock (store.Lock)
                {
                    var g = store.Find("groups", id);
                    if (g == null || !Sees(store, g, caller))
                    {
                        return Api.Failed(context, "no such group", StatusCodes.Status404NotFound);
                    }
                    bool admin = Has(g, "adminIds", caller) || (string)g["ownerId"] == caller;
                    switch ((string)body["action"])
                    {
                        case "updateGroupInfo":
                            if (!admin)
                            {
                                return Api.Failed(context, "only an admin can change the group");
                            }
                            var mascotId = (string)body["theme"]?["mascotId"];
                            var photoId = body["theme"] != null ? mascotId : (string)body["coverPhotoId"];
                            var url = string.IsNullOrEmpty(photoId) ? string.Empty : (string)store.Find("files", photoId)?["url"] ?? string.Empty;
                            g[body["theme"] != null ? "mascot" : "coverUrl"] = url;
                            return Api.Success(context, new JsonObject { ["data"] = new JsonObject { ["group"] = new JsonObject { ["data"] = View(store, g, caller) } } });
                        case "deleteGroup":
                            if ((string)g["ownerId"] != caller)
                            {
                                return Api.Failed(context, "only the owner can delete the group");
                            }
                            foreach (var gone in store.Table("groups").OfType<JsonObject>().Where(s => s == g || (string)s["mainGroupId"] == id).ToList())
                            {
                                store.Table("groups").Remove(gone);
                            }
                            return Api.Success(context, new JsonObject());
                        case "deleteSubGroups":
                            if (!admin)
                            {
                                return Api.Failed(context, "only an admin can delete sub-groups");
                            }
                            var ids = (body["groupIds"] as JsonArray ?? new JsonArray()).Select(x => (string)x).ToList();
                            foreach (var gone in store.Table("groups").OfType<JsonObject>().Where(s => (string)s["mainGroupId"] == id && ids.Contains((string)s["id"])).ToList())
                            {
                                store.Table("groups").Remove(gone);
                            }
                            return Api.Success(context, new JsonObject());
                        case "inviteMembers":
                            var role = (string)body["role"];
                            var emails = (body["emails"] as JsonArray ?? new JsonArray()).Select(x => (string)x).ToList();
                            if (!Has(g, "memberIds", caller) && !admin || !(View(store, g, caller)["invitableRoles"] as JsonArray).Any(r => (string)r == role) || emails.Count == 0 || emails.Any(x => x == null || !x.Contains('@')))
                            {
                                return Api.Failed(context, "invalid invitation");
                            }
                            foreach (var email in emails)
                            {
                                store.Table("invitations").Add(new JsonObject { ["id"] = store.NewId(), ["fromId"] = caller, ["type"] = "group", ["groupId"] = id, ["role"] = role, ["email"] = email, ["status"] = "pending" });
                            }
                            return Api.Success(context, new JsonObject());
                        case "addStudents":
                            if (!admin || (string)g["type"] != "class")
                            {
                                return Api.Failed(context, "only the class's teachers add students");
                            }
                            var students = Recipients.AddStudents(store, g, body["students"] as JsonArray);
                            return students == null ? Api.Failed(context, "every student needs a first name") : Api.Success(context, new JsonObject { ["data"] = new JsonObject { ["collection"] = students } });
                        case "undoLastAward":
                            var undone = admin ? Feed.UndoLastAward(store, g, caller) : null;
                            return undone == null ? Api.Failed(context, "no award to take back") : Api.Success(context, new JsonObject { ["data"] = new JsonObject { ["message"] = undone } });
                        case "removeMember":
                            var memberId = (string)body["memberId"];
                            if (memberId != caller && !admin)
                            {
                                return Api.Failed(context, "only an admin can remove other members");
                            }
                            if (memberId == (string)g["ownerId"])
                            {
                                return Api.Failed(context, "The owner can't leave the group. Delete it instead.");
                            }
                            Remove(g, "memberIds", memberId);
                            Remove(g, "adminIds", memberId);
                            return Api.Success(context, new JsonObject());
                        default:
                            return Api.Failed(context, "unknown action");
                    }
                }
            });

            app.MapGet("/api/v2/signatures", (HttpContext context) =>
            {
                var caller = Api.Caller(context, store);
                if (caller == null)
                {
                    return Api.Unauthorized(context);
                }
                lock (store.Lock)
                {
                    var groups = ((string)context.Request.Query["groupIds"] ?? string.Empty).Split(',')
                        .Select(id => store.Find("groups", id)).Where(g => g != null && Sees(store, g, caller));
                    return Api.Success(context, new JsonObject
                    {
                        ["data"] = new JsonArray(groups.Select(g => (JsonNode)new JsonObject { ["signatures"] = g["signatures"]?.DeepClone() ?? new JsonArray() }).ToArray()),
                    });
                }
            });

            app.MapGet("/api/tymk", (HttpContext context) =>
            {
                var caller = Api.Caller(context, store);
                if (caller == null)
                {
                    return Api.Unauthorized(context);
                }
                lock (store.Lock)
                {
                    var rows = store.Table("tymk").OfType<JsonObject>().Where(t => (string)t["profileId"] == caller).ToList();
                    var collection = new JsonArray(rows.GroupBy(t => (string)t["collection"]).Select(c => (JsonNode)new JsonObject
                    {
                        ["name"] = c.Key,
                        ["total"] = c.Count(),
                        ["teachers"] = new JsonArray(c.Select(t => (JsonNode)new JsonObject { ["id"] = (string)t["teacherId"], ["name"] = (string)t["teacherName"] }).ToArray()),
                    }).ToArray());
                    return Api.Success(context, new JsonObject
                    {
                        ["data"] = new JsonObject { ["total"] = rows.Count, ["title"] = "Teachers you may know", ["learnMoreUrl"] = "https://help.example/tymk", ["collection"] = collection },
                    });
                }
            });

            app.MapPost("/api/{id}/invitations/outgoing", async (HttpContext context, string id) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                var invite = body["invite"] as JsonObject;
                var email = (string)invite?["email"];
                if (caller != id || (string)body["action"] != "invite" || (string)invite?["type"] != "spouse" || string.IsNullOrWhiteSpace(email) || !email.Contains('@'))
                {
                    return Api.Failed(context, "invalid invitation");
                }
                lock (store.Lock)
                {
                    var invitation = new JsonObject { ["id"] = store.NewId(), ["fromId"] = caller, ["type"] = "spouse", ["email"] = email, ["status"] = "pending" };
                    store.Table("invitations").Add(invitation);
                    store.Find("profiles", caller)["relationship"] = new JsonObject
                    {
                        ["type"] = "spouse",
                        ["spouse"] = new JsonObject { ["email"] = email },
                        ["spouseRequestId"] = (string)invitation["id"],
                        ["spouseRequestStatus"] = "pending",
                    };
                    return Api.Success(context, new JsonObject { ["data"] = invitation.DeepClone() });
                }
            });

            app.MapPost("/api/invitation/{id}", async (HttpContext context, string id) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                lock (store.Lock)
                {
                    var invitation = store.Find("invitations", id);
                    if (invitation == null || (string)invitation["fromId"] != caller || (string)invitation["status"] != "pending")
                    {
                        return Api.Failed(context, "no such invitation");
                    }
                    if ((string)body["action"] != "CancelInvite")
                    {
                        return Api.Failed(context, "unknown action");
                    }
                    invitation["status"] = "cancelled";
                    store.Find("profiles", caller).Remove("relationship");
                    return Api.Success(context, new JsonObject());
                }
            });

            app.MapPost("/api/child/{childId}", async (HttpContext context, string childId) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                lock (store.Lock)
                {
                    var children = store.Find("profiles", caller)?["children"]?["collection"] as JsonArray;
                    var child = children?.FirstOrDefault(c => (string)c["id"] == childId);
                    if (child == null || (string)body["action"] != "deleteChild")
                    {
                        return Api.Failed(context, "no such child");
                    }
                    children.Remove(child);
                    return Api.Success(context, new JsonObject());
                }
            });

            // The demo: a demo session for the signed-in user, then the user's demo class.
            app.MapGet("/api/demo/profile", (HttpContext context) =>
            {
                var caller = Api.Caller(context, store);
                if (caller == null)
                {
                    return Api.Unauthorized(context);
                }
                var token = store.IssueSession(caller);
                DemoTokens[token] = caller;
                return Api.Success(context, new JsonObject { ["data"] = new JsonObject { ["authToken"] = token } });
            });

            app.MapGet("/api/demo/user/register", (HttpContext context, string userId) =>
            {
                var caller = Api.Caller(context, store);
                if (caller == null || caller != userId)
                {
                    return Api.Unauthorized(context);
                }
                lock (store.Lock)
                {
                    var demo = store.Table("groups").OfType<JsonObject>().FirstOrDefault(g => ((bool?)g["isDemo"] ?? false) && (string)g["ownerId"] == caller);
                    if (demo == null)
                    {
                        var template = store.Table("demoClasses").OfType<JsonObject>().FirstOrDefault();
                        demo = new JsonObject
                        {
                            ["id"] = store.NewId(),
                            ["displayName"] = (string)template?["displayName"] ?? "Demo Class",
                            ["type"] = "class",
                            ["isDemo"] = true,
                            ["ownerId"] = caller,
                            ["adminIds"] = new JsonArray((JsonNode)caller),
                            ["memberIds"] = new JsonArray((JsonNode)caller),
                            ["studentIds"] = new JsonArray(),
                        };
                        store.Table("groups").Add(demo);
                    }
                    return Api.Success(context, new JsonObject { ["data"] = new JsonObject { ["classId"] = (string)demo["id"] } });
                }
            });

            app.MapPost("/api/{id}/quickTour", async (HttpContext context, string id) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                var tour = (string)body["type"];
                if (caller != id || (string)body["action"] != "complete" || string.IsNullOrEmpty(tour))
                {
                    return Api.Failed(context, "invalid quick tour");
                }
                lock (store.Lock)
                {
                    var profile = store.Find("profiles", caller);
                    var status = profile["qtStatus"] as JsonObject ?? (JsonObject)(profile["qtStatus"] = new JsonObject());
                    status[tour] = true;
                    return Api.Success(context, new JsonObject { ["profile"] = profile.DeepClone() });
                }
            });

            // The posts that wait for review, and the submissions deleted in review, of the caller
            // or of one of the caller's groups (groupIds). Other post lists go on to the feed.
            app.Use(async (context, next) =>
            {
                var match = PostsPath.Match(context.Request.Path.Value ?? string.Empty);
                bool review = context.Request.Query["reviewPosts"] == "true", discarded = context.Request.Query["discardedPosts"] == "true";
                if (!HttpMethods.IsGet(context.Request.Method) || !match.Success || (!review && !discarded))
                {
                    await next();
                    return;
                }
                var caller = Api.Caller(context, store);
                if (caller == null)
                {
                    await Api.Unauthorized(context).ExecuteAsync(context);
                    return;
                }
                IResult answer;
                lock (store.Lock)
                {
                    string groupId = context.Request.Query["groupIds"];
                    var pending = store.Table("reviewPosts").OfType<JsonObject>()
                        .Where(p => groupId != null ? (string)p["groupId"] == groupId : store.Find("groups", (string)p["groupId"]) is JsonObject g && (Has(g, "adminIds", caller) || (string)g["ownerId"] == caller))
                        .ToList();
                    var shown = pending.Where(p => ((string)p["status"] == "discarded") == discarded).Select(p =>
                    {
                        var post = (JsonObject)p["post"].DeepClone();
                        post["by"] = Feed.Person(store, (string)p["byId"]);
                        return (JsonNode)post;
                    }).ToArray();
                    answer = Api.Json(context, new JsonObject
                    {
                        ["status"] = "success",
                        ["reviewablePostsCount"] = pending.Count(p => (string)p["status"] == "pending"),
                        ["discardedPostsCount"] = pending.Count(p => (string)p["status"] == "discarded"),
                        ["collection"] = new JsonArray(shown),
                    });
                }
                await answer.ExecuteAsync(context);
            });
        }
    }
}
