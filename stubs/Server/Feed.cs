// Part of the server stand-in: the home feed (v4/{id}/posts, apart from the review lists that
// Groups answers), likes and deletions (v4/post/{id}), comments on feed posts, a moderator's
// answer to a flagged post (v4/post/{id}/flag), translations of posts and photo captions
// (v1/translate, through Calendar's route), a child's profile (child/{id}/profile), the
// notification centre (v2/{id}/notifications), a class's award categories ({groupId}/skills)
// and giving their behaviours (skill/{id}; Groups' undoLastAward takes the last one back).
// Posts are stored once (table posts) and every answer is built for the signed-in viewer: who
// posted it, whether they like it, what they may do with it. Seed posts give their age in
// minutes (ageMinutes), so they stay recent; the times are fixed when the store is loaded.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace StubServer
{
    /// <summary>
    /// Map first turns each seed post's ageMinutes into createddatetime, counted back from the
    /// start time. The feed sorts posts newest first, limits them to one group when asked, and
    /// keeps those the caller may see, or only the caller's scheduled ones. It pages eight at a
    /// time after the given postid, and an unknown postid gives an empty page. View deep-copies
    /// each post, strips the stored fields and adds viewer-specific author, like and command data.
    /// Giving a behaviour adds one award per student under a shared batch id and updates their
    /// points, which UndoLastAward reverses for the caller's latest batch.
    /// </summary>
    public static class Feed
    {
        /// <summary>How many posts one page of the feed gives.</summary>
        const int PageSize = 8;

        public static void Map(WebApplication app, Store store)
        {
            lock (store.Lock)
            {
                var now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                foreach (var post in store.Table("posts").OfType<JsonObject>().Where(p => p["ageMinutes"] != null))
                {
                    post["createddatetime"] = now - (long)post["ageMinutes"] * 60000;
                    post.Remove("ageMinutes");
                }
            }

            app.MapGet("/api/v4/{id}/posts", (HttpContext context, string id) =>
            {
                var caller = Api.Caller(context, store);
                if (caller == null)
                {
                    return Api.Unauthorized(context);
                }
                bool scheduled = context.Request.Query["scheduledPosts"] == "true";
                string groupIds = context.Request.Query["groupIds"];
                string after = context.Request.Query["postid"];
                lock (store.Lock)
                {
                    var feedGroup = groupIds ?? (id == caller ? null : id);
                    if (feedGroup != null && !(store.Find("groups", feedGroup) is JsonObject g && Sees(store, g, caller)))
                    {
                        return Api.Failed(context, "not a member", StatusCodes.Status403Forbidden);
                    }
                    var all = store.Table("posts").OfType<JsonObject>()
                        .Where(p => feedGroup == null || (string)p["groupId"] == feedGroup)
                        .OrderByDescending(p => (long?)p["createddatetime"] ?? 0).ThenByDescending(p => (string)p["id"])
                        .ToList();
                    var mineScheduled = all.Where(p => (string)p["status"] == "scheduled" && (string)p["byId"] == caller).ToList();
                    var posts = scheduled ? mineScheduled : all.Where(p => Visible(store, p, caller)).ToList();
                    if (!string.IsNullOrEmpty(after))
                    {
                        var index = posts.FindIndex(p => (string)p["id"] == after);
                        posts = index == -1 ? new List<JsonObject>() : posts.Skip(index + 1).ToList();
                    }
                    return Api.Success(context, new JsonObject
                    {
                        ["scheduledPostsCount"] = mineScheduled.Count,
                        ["collection"] = new JsonArray(posts.Take(PageSize).Select(p => (JsonNode)View(store, p, caller)).ToArray()),
                    });
                }
            });

            app.MapPost("/api/v4/post/{postId:range(4000,4999)}", async (HttpContext context, string postId) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                lock (store.Lock)
                {
                    var post = store.Find("posts", postId);
                    if (post == null || !(Visible(store, post, caller) || (string)post["byId"] == caller))
                    {
                        return Api.Failed(context, "no such post", StatusCodes.Status404NotFound);
                    }
                    var likes = Ids(post, "likes");
                    switch ((string)body["action"])
                    {
                        case "like":
                            if (!likes.Any(x => (string)x == caller))
                            {
                                likes.Add(caller);
                            }
                            break;
                        case "unlike":
                            foreach (var like in likes.Where(x => (string)x == caller).ToList())
                            {
                                likes.Remove(like);
                            }
                            break;
                        case "delete":
                            if (!CanDelete(store, post, caller))
                            {
                                return Api.Failed(context, "not allowed to delete this post", StatusCodes.Status403Forbidden);
                            }
                            store.Table("posts").Remove(post);
                            break;
                        default:
                            return Api.Failed(context, "unknown action");
                    }
                    return Api.Success(context, new JsonObject { ["likecount"] = likes.Count });
                }
            });

            // A comment on a feed post (event posts' comments are Calendar's).
            app.MapPost("/api/v4/post/{postId:range(4000,4999)}/comments", async (HttpContext context, string postId) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                var message = ((string)body["message"] ?? string.Empty).Trim();
                lock (store.Lock)
                {
                    var post = store.Find("posts", postId);
                    if (post == null || !Visible(store, post, caller))
                    {
                        return Api.Failed(context, "no such post", StatusCodes.Status404NotFound);
                    }
                    if (message.Length == 0)
                    {
                        return Api.Failed(context, "empty comment");
                    }
                    var comment = new JsonObject
                    {
                        ["id"] = store.NewId(),
                        ["message"] = message,
                        ["by"] = Person(store, caller),
                        ["createddatetime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                    };
                    Ids(post, "comments").Add(comment);
                    post["commentcount"] = ((int?)post["commentcount"] ?? 0) + 1;
                    return Api.Success(context, new JsonObject { ["comment"] = comment.DeepClone() });
                }
            });

            app.MapPost("/api/v4/post/{postId:range(4000,4999)}/flag", async (HttpContext context, string postId) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                lock (store.Lock)
                {
                    var post = store.Find("posts", postId);
                    if (post == null)
                    {
                        return Api.Failed(context, "no such post", StatusCodes.Status404NotFound);
                    }
                    if (!(store.Find("groups", (string)post["groupId"]) is JsonObject g && IsAdmin(g, caller)))
                    {
                        return Api.Failed(context, "only the group's admins moderate its posts", StatusCodes.Status403Forbidden);
                    }
                    foreach (var flag in store.Table("posts").OfType<JsonObject>().Where(p => (string)p["post"]?["id"] == postId).ToList())
                    {
                        store.Table("posts").Remove(flag);
                    }
                    if ((string)body["action"] == "remove")
                    {
                        store.Table("posts").Remove(post);
                    }
                    if ((bool?)body["block"] == true)
                    {
                        var blocked = store.Find("blockedMembers", caller);
                        if (blocked == null)
                        {
                            blocked = new JsonObject { ["id"] = caller, ["memberIds"] = new JsonArray() };
                            store.Table("blockedMembers").Add(blocked);
                        }
                        Ids(blocked, "memberIds").Add((string)post["byId"]);
                    }
                    return Api.Success(context, new JsonObject());
                }
            });

            app.MapPost("/api/child/{childId}/profile", async (HttpContext context, string childId) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                lock (store.Lock)
                {
                    var child = store.Find("profiles", childId);
                    if (child == null || !ChildIds(store, caller).Contains(childId))
                    {
                        return Api.Failed(context, "not your child", StatusCodes.Status403Forbidden);
                    }
                    if (body["photoId"] != null)
                    {
                        child["photoid"] = (string)body["photoId"];
                    }
                    if ((bool?)body["skipProfilePicturePost"] == true)
                    {
                        child["skipProfilePicturePost"] = true;
                    }
                    return Api.Success(context, new JsonObject { ["profile"] = child.DeepClone() });
                }
            });

            app.MapGet("/api/v2/{id}/notifications", (HttpContext context, string id) =>
            {
                var caller = Api.Caller(context, store);
                if (caller == null || caller != id)
                {
                    return Api.Unauthorized(context);
                }
                lock (store.Lock)
                {
                    var mine = store.Table("notifications").OfType<JsonObject>().Where(n => (string)n["profileId"] == caller).ToList();
                    var tabs = store.Table("notificationTabs").OfType<JsonObject>().Select(t => (JsonNode)new JsonObject
                    {
                        ["id"] = (string)t["id"],
                        ["name"] = (string)t["name"],
                        ["url"] = string.Format("v2/{0}/notifications/{1}", caller, (string)t["id"]),
                        ["count"] = mine.Count(n => (string)n["tab"] == (string)t["id"]),
                    }).ToArray();
                    return Api.Success(context, new JsonObject
                    {
                        ["name"] = "Notifications",
                        ["type"] = "notifications",
                        ["count"] = mine.Count,
                        ["tabs"] = new JsonArray(tabs),
                        ["collection"] = new JsonArray(),
                    });
                }
            });

            app.MapGet("/api/v2/{id}/notifications/{tab}", (HttpContext context, string id, string tab) =>
            {
                var caller = Api.Caller(context, store);
                if (caller == null || caller != id)
                {
                    return Api.Unauthorized(context);
                }
                lock (store.Lock)
                {
                    var items = store.Table("notifications").OfType<JsonObject>()
                        .Where(n => (string)n["profileId"] == caller && (string)n["tab"] == tab)
                        .Select(n => (JsonNode)new JsonObject { ["id"] = (string)n["id"], ["title"] = (string)n["title"], ["message"] = (string)n["message"] })
                        .ToArray();
                    var name = (string)store.Find("notificationTabs", tab)?["name"];
                    return Api.Success(context, new JsonObject { ["name"] = name, ["type"] = tab, ["count"] = items.Length, ["collection"] = new JsonArray(items) });
                }
            });

            app.MapGet("/api/{groupId}/skills", (HttpContext context, string groupId) =>
            {
                var caller = Api.Caller(context, store);
                if (caller == null)
                {
                    return Api.Unauthorized(context);
                }
                lock (store.Lock)
                {
                    if (!(store.Find("groups", groupId) is JsonObject g && Sees(store, g, caller)))
                    {
                        return Api.Failed(context, "not a member", StatusCodes.Status403Forbidden);
                    }
                    var skills = store.Table("skills").OfType<JsonObject>().Where(s => (string)s["groupId"] == groupId)
                        .Select(s => (JsonNode)new JsonObject { ["id"] = (string)s["id"], ["name"] = (string)s["name"], ["sortPosition"] = (double?)s["sortPosition"] ?? 0, ["awards"] = s["awards"]?.DeepClone() ?? new JsonArray() })
                        .ToArray();
                    return Api.Success(context, new JsonObject { ["data"] = new JsonObject { ["collection"] = new JsonArray(skills) } });
                }
            });

            // A class's teacher gives one of its behaviours to students (studentIds): an award
            // each, and its points on their class record.
            app.MapPost("/api/skill/{skillId}", async (HttpContext context, string skillId) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                lock (store.Lock)
                {
                    var category = store.Table("skills").OfType<JsonObject>().FirstOrDefault(s => (s["awards"] as JsonArray)?.Any(a => (string)a["id"] == skillId) == true);
                    var group = category == null ? null : store.Find("groups", (string)category["groupId"]);
                    if (group == null)
                    {
                        return Api.Failed(context, "no such behaviour", StatusCodes.Status404NotFound);
                    }
                    if (!IsAdmin(group, caller))
                    {
                        return Api.Failed(context, "only the class's teachers give awards", StatusCodes.Status403Forbidden);
                    }
                    var award = ((JsonArray)category["awards"]).OfType<JsonObject>().First(a => (string)a["id"] == skillId);
                    var studentIds = (body["studentIds"] as JsonArray ?? new JsonArray()).Select(x => (string)x).ToList();
                    var roster = Recipients.StudentIds(store, group);
                    if (studentIds.Count == 0 || studentIds.Any(id => !roster.Contains(id)))
                    {
                        return Api.Failed(context, "unknown student");
                    }
                    var batch = store.NewId();
                    var points = (double?)award["points"] ?? 0;
                    foreach (var studentId in studentIds)
                    {
                        store.Table("awards").Add(new JsonObject
                        {
                            ["id"] = store.NewId(),
                            ["studentId"] = studentId,
                            ["groupId"] = (string)group["id"],
                            ["awardName"] = (string)award["name"],
                            ["points"] = points,
                            ["type"] = points < 0 ? "negative" : "positive",
                            ["message"] = (string)body["message"] ?? string.Empty,
                            ["by"] = (string)store.Find("profiles", caller)?["displayName"],
                            ["byId"] = caller,
                            ["batch"] = batch,
                            ["ats"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                        });
                        AddPoints(store, (string)group["id"], studentId, points, 1);
                    }
                    return Api.Success(context, new JsonObject());
                }
            });
        }

        /// <summary>
        /// Takes back the caller's last award in the group from every student it went to; what was
        /// taken back, or null when the caller gave none there.
        /// </summary>
        public static string UndoLastAward(Store store, JsonObject group, string caller)
        {
            var given = store.Table("awards").OfType<JsonObject>().Where(a => (string)a["groupId"] == (string)group["id"] && (string)a["byId"] == caller).ToList();
            if (given.Count == 0)
            {
                return null;
            }
            var last = given.Where(a => (string)a["batch"] == (string)given.Last()["batch"]).ToList();
            foreach (var award in last)
            {
                store.Table("awards").Remove(award);
                AddPoints(store, (string)group["id"], (string)award["studentId"], (double)award["points"], -1);
            }
            var names = last.Select(a => (string)store.Find("profiles", (string)a["studentId"])?["displayName"]);
            return string.Format("{0} taken back from {1}", (string)last[0]["awardName"], string.Join(", ", names));
        }

        /// <summary>
        /// Adds (times 1) or takes off (times -1) an award's points on the student's class record:
        /// the point balance, the positive or negative score and the total.
        /// </summary>
        static void AddPoints(Store store, string groupId, string studentId, double points, int times)
        {
            var kept = store.Table("classStudents").OfType<JsonObject>().FirstOrDefault(s => (string)s["id"] == studentId && (string)s["groupId"] == groupId);
            if (kept == null)
            {
                kept = new JsonObject { ["id"] = studentId, ["groupId"] = groupId };
                store.Table("classStudents").Add(kept);
            }
            var behavior = kept["behavior"] as JsonObject ?? (JsonObject)(kept["behavior"] = new JsonObject());
            var score = points < 0 ? "currentNegativeScore" : "currentPositiveScore";
            kept["totalPointBalance"] = ((double?)kept["totalPointBalance"] ?? 0) + points * times;
            behavior[score] = ((double?)behavior[score] ?? 0) + points * times;
            behavior["currentTotalScore"] = ((double?)behavior["currentTotalScore"] ?? 0) + points * times;
        }

        /// <summary>
        /// The translation of a post (type "post") or of a photo's caption (type "media") in the
        /// feed, or null when the id is none of the feed's. Translation is a paid feature: a
        /// viewer without it is told where to buy it.
        /// </summary>
        public static IResult Translate(HttpContext context, Store store, string caller, JsonObject body)
        {
            var type = (string)body["type"];
            var id = (string)body["id"];
            JsonObject source = null;
            if (type == "post")
            {
                source = store.Find("posts", id);
            }
            else if (type == "media")
            {
                source = store.Table("posts").OfType<JsonObject>().SelectMany(p => (p["images"] as JsonArray ?? new JsonArray()).OfType<JsonObject>()).FirstOrDefault(i => (string)i["id"] == id);
            }
            if (source == null)
            {
                return null;
            }
            if (store.Find("translationSubscribers", caller) == null)
            {
                return Api.Json(context, new JsonObject { ["status"] = "failed", ["url"] = "https://solderel.example/upgrade/translation" });
            }
            if (!(source["translation"] is JsonObject translation))
            {
                return Api.Json(context, new JsonObject { ["status"] = "noTranslationNeeded" });
            }
            return Api.Success(context, new JsonObject { ["translated"] = translation.DeepClone() });
        }

        static JsonArray Ids(JsonObject o, string key) => o[key] as JsonArray ?? (JsonArray)(o[key] = new JsonArray());

        static bool Has(JsonObject o, string key, string id) => (o[key] as JsonArray)?.Any(x => (string)x == id) == true;

        static bool IsAdmin(JsonObject g, string caller) => (string)g["ownerId"] == caller || Has(g, "adminIds", caller);

        static List<string> ChildIds(Store store, string profileId)
        {
            var children = store.Find("profiles", profileId)?["children"]?["collection"] as JsonArray ?? new JsonArray();
            return children.Select(c => (string)c["id"]).ToList();
        }

        static bool Sees(Store store, JsonObject g, string caller)
        {
            return IsAdmin(g, caller) || Has(g, "memberIds", caller) || ChildIds(store, caller).Any(c => Has(g, "studentIds", c));
        }

        static bool CanDelete(Store store, JsonObject post, string caller)
        {
            return (string)post["byId"] == caller || store.Find("groups", (string)post["groupId"]) is JsonObject g && IsAdmin(g, caller);
        }

        /// <summary>
        /// A live post the viewer may see: one addressed to them (audience), or one in a group of
        /// theirs; never one by a member they blocked, nor a profile-picture prompt for someone
        /// who has a picture or said no.
        /// </summary>
        static bool Visible(Store store, JsonObject post, string caller)
        {
            if (((string)post["status"] ?? "live") != "live")
            {
                return false;
            }
            if (store.Find("blockedMembers", caller) is JsonObject blocked && Has(blocked, "memberIds", (string)post["byId"]))
            {
                return false;
            }
            if ((string)post["type"] == "profilePictureUpdatePost")
            {
                var subject = store.Find("profiles", (string)post["profileId"]);
                if (subject == null || !string.IsNullOrEmpty((string)subject["photoid"]) || (bool?)subject["skipProfilePicturePost"] == true)
                {
                    return false;
                }
            }
            if (post["audience"] is JsonArray audience)
            {
                return audience.Any(x => (string)x == caller);
            }
            return store.Find("groups", (string)post["groupId"]) is JsonObject g && Sees(store, g, caller);
        }

        public static JsonObject Person(Store store, string id)
        {
            var profile = store.Find("profiles", id) ?? store.Find("feedAuthors", id);
            var name = (string)profile?["displayName"] ?? (string)profile?["name"];
            return new JsonObject { ["id"] = id, ["name"] = name, ["displayTitle1"] = name, ["photo"] = (string)profile?["photo"] ?? string.Empty, ["type"] = (string)profile?["role"] };
        }

        /// <summary>A post as the viewer sees it.</summary>
        static JsonObject View(Store store, JsonObject post, string caller)
        {
            var view = (JsonObject)post.DeepClone();
            foreach (var key in new[] { "byId", "groupId", "likes", "audience", "status", "translation", "comments" })
            {
                view.Remove(key);
            }
            var group = store.Find("groups", (string)post["groupId"]);
            if (post["byId"] != null)
            {
                view["by"] = Person(store, (string)post["byId"]);
            }
            if (group != null)
            {
                view["group"] = new JsonObject { ["id"] = (string)group["id"], ["name"] = (string)group["displayName"], ["type"] = (string)group["type"] };
            }
            var likes = Ids(post, "likes");
            view["like"] = likes.Any(x => (string)x == caller);
            view["likecount"] = likes.Count;
            view["commentcount"] = (int?)post["commentcount"] ?? 0;
            view["isScheduled"] = (string)post["status"] == "scheduled";
            view["showTranslateLink"] = post["translation"] != null;
            if (post["images"] is JsonArray images)
            {
                foreach (var image in view["images"].AsArray().OfType<JsonObject>())
                {
                    image["showTranslateLink"] = image["translation"] != null;
                    image.Remove("translation");
                }
            }
            if (post["joinedIds"] is JsonArray joined)
            {
                view.Remove("joinedIds");
                view["recentlyJoinedGroupMembers"] = new JsonArray(joined.Select(m => (JsonNode)new JsonObject { ["profile"] = Person(store, (string)m) }).ToArray());
            }
            if (post["post"] is JsonObject flagged && store.Find("posts", (string)flagged["id"]) is JsonObject original)
            {
                view["post"] = View(store, original, caller);
            }
            bool admin = group != null && IsAdmin(group, caller);
            view["commands"] = new JsonObject
            {
                ["canLike"] = true,
                ["canComment"] = true,
                ["canShare"] = true,
                ["canDelete"] = (string)post["byId"] == caller || admin,
                ["showViewedCount"] = (string)post["byId"] == caller,
                ["showIgnore"] = admin,
            };
            return view;
        }
    }
}
