// Part of the server stand-in: calendar events, their sign-up tasks and parent-teacher
// conference slots, RSVPs, reminders, the event posts' comments and the message thread a user
// opens with an event's owner. Each event is stored once (table calendarEntries) with its
// RSVPs, reminders and sign-ups; every answer is built for the signed-in viewer from that row.
// A group's calendar is its calendarId; {id}/calendars lists those of the caller's groups,
// editable where the caller is an admin.
// Seed events give their start as days from today (startInDays, startTime), so they stay
// upcoming; the dates are fixed when the store is loaded.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace StubServer
{
    public static class Calendar
    {
        const string DateFormat = "yyyy-MM-dd'T'HH:mm:ss.fff'Z'";

        /// <summary>How many days that hold events one page of the calendar feed gives.</summary>
        const int FeedDaysPerPage = 3;

        public static void Map(WebApplication app, Store store)
        {
            lock (store.Lock)
            {
                foreach (var entry in store.Table("calendarEntries").OfType<JsonObject>())
                {
                    PlaceSeedDates(entry);
                }
            }

            app.MapGet("/api/{profileId}/calendarEntryFeed", (HttpContext context, string profileId) =>
            {
                var caller = Api.Caller(context, store);
                if (caller == null)
                {
                    return Api.Unauthorized(context);
                }
                var from = FromMilliseconds(context.Request.Query["startDate"]) ?? DateTime.UtcNow.Date;
                lock (store.Lock)
                {
                    var days = EntriesByDay(store, caller, null, from, e => true)
                        .Take(FeedDaysPerPage)
                        .Select(d => new JsonObject
                        {
                            ["day"] = d.Key.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                            ["collection"] = new JsonArray(d.Select(e => (JsonNode)View(store, e.entry, caller, e.date)).ToArray()),
                        });
                    return Api.Success(context, new JsonObject { ["collection"] = new JsonArray(days.ToArray()) });
                }
            });

            app.MapGet("/api/{profileId}/calendars", (HttpContext context, string profileId) =>
            {
                var caller = Api.Caller(context, store);
                if (caller == null)
                {
                    return Api.Unauthorized(context);
                }
                lock (store.Lock)
                {
                    var groups = store.Table("groups").OfType<JsonObject>()
                        .Where(g => g["calendarId"] != null && new[] { "memberIds", "adminIds" }.Any(k => (g[k] as JsonArray)?.Any(m => (string)m == caller) == true))
                        .ToList();
                    return Api.Success(context, new JsonObject
                    {
                        ["collection"] = new JsonArray(groups.Select(g => (JsonNode)new JsonObject { ["id"] = (string)g["calendarId"] }).ToArray()),
                        ["all"] = new JsonArray(groups.Select(g => (JsonNode)new JsonObject
                        {
                            ["id"] = (string)g["calendarId"],
                            ["name"] = (string)g["name"],
                            ["ownerId"] = (string)g["id"],
                            ["isEditable"] = (g["adminIds"] as JsonArray)?.Any(m => (string)m == caller) == true,
                        }).ToArray()),
                    });
                }
            });

            app.MapGet("/api/{profileId}/myTaskFeed", (HttpContext context, string profileId) =>
            {
                var caller = Api.Caller(context, store);
                if (caller == null)
                {
                    return Api.Unauthorized(context);
                }
                var from = FromMilliseconds(context.Request.Query["startDate"]) ?? DateTime.UtcNow.Date;
                string calendarIds = context.Request.Query["calendarIds"];
                lock (store.Lock)
                {
                    var days = EntriesByDay(store, caller, calendarIds, from, e => Signups(e.entry).Any(s => (string)s["assignedto"]?["id"] == caller && OccurrenceOf(e.entry, (string)s["taskId"]) == e.date))
                        .Select(d => new JsonObject
                        {
                            ["day"] = d.Key.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                            ["collection"] = new JsonArray(d.Select(e => (JsonNode)View(store, e.entry, caller, e.date)).ToArray()),
                        });
                    return Api.Success(context, new JsonObject { ["myCollection"] = new JsonArray(days.ToArray()) });
                }
            });

            app.MapGet("/api/{profileId}/volunteerEntryFeed", (HttpContext context, string profileId) =>
            {
                var caller = Api.Caller(context, store);
                if (caller == null)
                {
                    return Api.Unauthorized(context);
                }
                string calendarIds = context.Request.Query["calendarIds"];
                lock (store.Lock)
                {
                    var now = DateTime.UtcNow;
                    var list = new JsonArray();
                    var upcoming = store.Table("calendarEntries").OfType<JsonObject>()
                        .Where(e => (bool?)e["hasVolunteerTasks"] == true && Visible(store, e, caller) && InCalendars(e, calendarIds))
                        .Select(e => (entry: e, next: Occurrences(e).FirstOrDefault(d => d.AddMinutes(Minutes(e)) >= now)))
                        .Where(e => e.next != default)
                        .OrderBy(e => e.next);
                    foreach (var (entry, next) in upcoming)
                    {
                        var view = View(store, entry, caller, next);
                        view["nextOccurrence"] = next.ToString(DateFormat, CultureInfo.InvariantCulture);
                        list.Add(view);
                    }
                    return Api.Success(context, new JsonObject { ["collection"] = list });
                }
            });

            app.MapGet("/api/calendarentry/{id}", (HttpContext context, string id) =>
            {
                var caller = Api.Caller(context, store);
                if (caller == null)
                {
                    return Api.Unauthorized(context);
                }
                lock (store.Lock)
                {
                    var entry = store.Find("calendarEntries", id);
                    if (entry == null || !Visible(store, entry, caller))
                    {
                        return Api.Failed(context, "no such event", StatusCodes.Status404NotFound);
                    }
                    return Api.Success(context, View(store, entry, caller, Instance(entry, FromMilliseconds(context.Request.Query["instanceDate"]))));
                }
            });

            // The occurrences of a repeating event from the given day on, each with its own tasks.
            app.MapGet("/api/calendarrecurentry/{id}", (HttpContext context, string id) =>
            {
                var caller = Api.Caller(context, store);
                if (caller == null)
                {
                    return Api.Unauthorized(context);
                }
                var from = FromMilliseconds(context.Request.Query["instanceDate"]) ?? DateTime.UtcNow.Date;
                lock (store.Lock)
                {
                    var entry = store.Find("calendarEntries", id);
                    if (entry == null || !Visible(store, entry, caller))
                    {
                        return Api.Failed(context, "no such event", StatusCodes.Status404NotFound);
                    }
                    var days = Occurrences(entry).Where(d => d.Date >= from.Date).Select(d => (JsonNode)new JsonObject
                    {
                        ["Day"] = d.ToString(DateFormat, CultureInfo.InvariantCulture),
                        ["Collection"] = new JsonArray(new JsonObject { ["Tasks"] = Tasks(entry, d, caller) }),
                    });
                    return Api.Json(context, new JsonArray(days.ToArray()));
                }
            });

            app.MapPost("/api/v2/calendarentry/{id}", async (HttpContext context, string id) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                lock (store.Lock)
                {
                    var action = (string)body["action"];
                    var entry = store.Find("calendarEntries", id);
                    if (entry == null)
                    {
                        return TaskAction(context, store, caller, id, action);
                    }
                    if (!Visible(store, entry, caller))
                    {
                        return Api.Failed(context, "no such event", StatusCodes.Status404NotFound);
                    }
                    var isOwner = (string)entry["owner"]?["id"] == caller;
                    var failures = new JsonArray();
                    switch (action)
                    {
                        case "updateRSVP":
                            var response = (string)body["responseType"];
                            if (response != "accept" && response != "decline" && response != "tentative")
                            {
                                return Api.Failed(context, "unknown response");
                            }
                            Child(entry, "rsvps")[caller] = response;
                            break;
                        case "updateReminder":
                            Child(entry, "reminders")[caller] = body["reminders"]?.DeepClone() ?? new JsonArray();
                            break;
                        case "signUp":
                            foreach (var request in (body["tasks"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
                            {
                                var failure = SignUp(store, entry, caller, request);
                                if (failure != null)
                                {
                                    failures.Add(failure);
                                }
                            }
                            break;
                        case "updateSignUp":
                            var signup = Signups(entry).FirstOrDefault(s => (string)s["id"] == (string)body["signupId"]);
                            if (signup == null || ((string)signup["assignedto"]?["id"] != caller && !isOwner))
                            {
                                return Api.Failed(context, "no such sign-up");
                            }
                            signup["count"] = (int?)body["count"] ?? (int?)signup["count"] ?? 1;
                            signup["comment"] = (string)body["comment"];
                            signup["reminders"] = body["reminders"]?.DeepClone() ?? new JsonArray();
                            break;
                        case "updateDetails":
                            if (!isOwner)
                            {
                                return Api.Failed(context, "only the organizer can edit this event", StatusCodes.Status403Forbidden);
                            }
                            foreach (var field in new[] { "title", "location", "notes", "keepSignupsPrivate" })
                            {
                                if (body[field] != null)
                                {
                                    entry[field] = body[field].DeepClone();
                                }
                            }
                            entry["notifiedOnUpdate"] = (bool?)body["notifyOnUpdate"] == true;
                            break;
                        case "updatePTSlots":
                            if (!isOwner)
                            {
                                return Api.Failed(context, "only the organizer can edit this event", StatusCodes.Status403Forbidden);
                            }
                            UpdateSlots(store, entry, body["tasks"] as JsonArray ?? new JsonArray());
                            entry["notifiedOnUpdate"] = (bool?)body["notifyOnUpdate"] == true;
                            break;
                        case "deleteEvent":
                        case "deleteFuture":
                        case "deleteInstance":
                            if (!isOwner)
                            {
                                return Api.Failed(context, "only the organizer can delete this event", StatusCodes.Status403Forbidden);
                            }
                            store.Table("calendarEntries").Remove(entry);
                            return Api.Success(context, new JsonObject { ["calendarEntryId"] = id });
                        default:
                            return Api.Failed(context, "unknown action");
                    }
                    var view = View(store, entry, caller, Instance(entry, null));
                    if (failures.Count > 0)
                    {
                        view["failures"] = failures;
                    }
                    return Api.Success(context, view);
                }
            });

            app.MapPost("/api/calendarentry/{id}", async (HttpContext context, string id) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                lock (store.Lock)
                {
                    var entry = store.Find("calendarEntries", id);
                    if (entry == null || (string)entry["owner"]?["id"] != caller)
                    {
                        return Api.Failed(context, "no such event", StatusCodes.Status404NotFound);
                    }
                    if ((string)body["action"] != "sendReminder")
                    {
                        return Api.Failed(context, "unknown action");
                    }
                    Child(entry, "remindersSent")[DateTime.UtcNow.ToString(DateFormat, CultureInfo.InvariantCulture)] = caller;
                    return Api.Success(context, new JsonObject());
                }
            });

            // An event's post and its comments (the event posts' ids only; other posts are the feed's).
            app.MapGet("/api/v4/post/{postId:range(5530,5549)}", (HttpContext context, string postId) =>
            {
                var caller = Api.Caller(context, store);
                if (caller == null)
                {
                    return Api.Unauthorized(context);
                }
                lock (store.Lock)
                {
                    var entry = EntryOfPost(store, postId);
                    if (entry == null || !Visible(store, entry, caller))
                    {
                        return Api.Failed(context, "no such post", StatusCodes.Status404NotFound);
                    }
                    var comments = new JsonArray();
                    foreach (var comment in Comments(entry).Where(c => (bool?)c["hidden"] != true || (string)c["by"]?["id"] == caller))
                    {
                        var shown = (JsonObject)comment.DeepClone();
                        shown.Remove("translation");
                        shown.Remove("hidden");
                        shown["canDelete"] = (string)comment["by"]?["id"] == caller || (string)entry["owner"]?["id"] == caller;
                        shown["showTranslateLink"] = comment["translation"] != null;
                        comments.Add(shown);
                    }
                    return Api.Success(context, new JsonObject
                    {
                        ["id"] = postId,
                        ["type"] = "calendarentry",
                        ["calendarEntryId"] = (string)entry["id"],
                        ["comments"] = comments,
                        ["likes"] = new JsonArray(),
                        ["recipients"] = new JsonArray(),
                    });
                }
            });

            app.MapPost("/api/v4/post/{postId:range(5530,5549)}/comments", async (HttpContext context, string postId) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                var message = ((string)body["message"] ?? string.Empty).Trim();
                lock (store.Lock)
                {
                    var entry = EntryOfPost(store, postId);
                    if (entry == null || !Visible(store, entry, caller))
                    {
                        return Api.Failed(context, "no such post", StatusCodes.Status404NotFound);
                    }
                    if (message.Length == 0)
                    {
                        return Api.Failed(context, "empty comment");
                    }
                    var profile = store.Find("profiles", caller);
                    var comment = new JsonObject
                    {
                        ["id"] = store.NewId(),
                        ["message"] = message,
                        ["by"] = new JsonObject { ["id"] = caller, ["name"] = (string)profile?["displayName"], ["type"] = (string)profile?["role"] },
                        ["createddatetime"] = DateTime.UtcNow.ToString(DateFormat, CultureInfo.InvariantCulture),
                    };
                    Comments(entry).Add(comment);
                    return Api.Success(context, new JsonObject { ["comment"] = comment.DeepClone() });
                }
            });

            app.MapPost("/api/v4/post/{postId:range(5530,5549)}/comments/{commentId}", async (HttpContext context, string postId, string commentId) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                lock (store.Lock)
                {
                    var entry = EntryOfPost(store, postId);
                    var comment = entry == null ? null : Comments(entry).OfType<JsonObject>().FirstOrDefault(c => (string)c["id"] == commentId);
                    if (comment == null)
                    {
                        return Api.Failed(context, "no such comment", StatusCodes.Status404NotFound);
                    }
                    var isOwner = (string)entry["owner"]?["id"] == caller;
                    switch ((string)body["action"])
                    {
                        case "hideComment":
                            if (!isOwner)
                            {
                                return Api.Failed(context, "only the organizer can hide comments", StatusCodes.Status403Forbidden);
                            }
                            comment["hidden"] = true;
                            break;
                        case "deleteComment":
                            if (!isOwner && (string)comment["by"]?["id"] != caller)
                            {
                                return Api.Failed(context, "not your comment", StatusCodes.Status403Forbidden);
                            }
                            Comments(entry).Remove(comment);
                            break;
                        default:
                            return Api.Failed(context, "unknown action");
                    }
                    return Api.Success(context, new JsonObject());
                }
            });

            // Translations: the feed's posts and captions (Feed.Translate), and comments on events.
            app.MapPost("/api/v1/translate", async (HttpContext context) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                lock (store.Lock)
                {
                    var feedTranslation = Feed.Translate(context, store, caller, body);
                    if (feedTranslation != null)
                    {
                        return feedTranslation;
                    }
                    var id = (string)body["id"];
                    var comment = (string)body["type"] != "comment" ? null : store.Table("calendarEntries").OfType<JsonObject>()
                        .Where(e => Visible(store, e, caller))
                        .SelectMany(e => Comments(e).OfType<JsonObject>())
                        .FirstOrDefault(c => (string)c["id"] == id);
                    if (comment == null)
                    {
                        return Api.Failed(context, "nothing to translate", StatusCodes.Status404NotFound);
                    }
                    if (comment["translation"] == null)
                    {
                        return Api.Json(context, new JsonObject { ["status"] = "noTranslationNeeded" });
                    }
                    return Api.Success(context, new JsonObject { ["translated"] = new JsonObject { ["message"] = (string)comment["translation"] } });
                }
            }).WithOrder(1);

            // The thread between the given people, made when they have none yet.
            app.MapPost("/api/v3/user/messagethread", async (HttpContext context) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                if ((string)body["action"] != "findThread")
                {
                    return Api.Failed(context, "unknown action");
                }
                var people = (body["recipientIds"] as JsonArray ?? new JsonArray()).Select(p => (string)p).Append(caller).Where(p => !string.IsNullOrEmpty(p)).Distinct().OrderBy(p => p).ToList();
                lock (store.Lock)
                {
                    if (people.Count < 2 || people.Any(p => store.Find("profiles", p) == null))
                    {
                        return Api.Failed(context, "unknown recipient");
                    }
                    var thread = store.Table("messageThreads").OfType<JsonObject>()
                        .FirstOrDefault(t => (t["allUsers"] as JsonArray).Select(p => (string)p["id"]).OrderBy(p => p).SequenceEqual(people));
                    if (thread == null)
                    {
                        thread = new JsonObject
                        {
                            ["id"] = store.NewId(),
                            ["by"] = caller,
                            ["threadTitle"] = string.Join(", ", people.Where(p => p != caller).Select(p => (string)store.Find("profiles", p)["displayName"])),
                            ["allUsers"] = new JsonArray(people.Select(p => (JsonNode)new JsonObject { ["id"] = p, ["name"] = (string)store.Find("profiles", p)["displayName"] }).ToArray()),
                            ["cmds"] = new JsonObject { ["sendMsg"] = true, ["viewMembers"] = true },
                        };
                        store.Table("messageThreads").Add(thread);
                    }
                    return Api.Success(context, new JsonObject { ["messageThread"] = thread.DeepClone() });
                }
            });
        }

        /// <summary>A sign-up, or a parent-teacher slot, named by its own id.</summary>
        static IResult TaskAction(HttpContext context, Store store, string caller, string id, string action)
        {
            foreach (var entry in store.Table("calendarEntries").OfType<JsonObject>().Where(e => Visible(store, e, caller)))
            {
                var isOwner = (string)entry["owner"]?["id"] == caller;
                var signup = Signups(entry).FirstOrDefault(s => (string)s["id"] == id);
                if (signup != null && action == "deleteEvent")
                {
                    if (!isOwner && (string)signup["assignedto"]?["id"] != caller)
                    {
                        return Api.Failed(context, "not your sign-up", StatusCodes.Status403Forbidden);
                    }
                    Signups(entry).Remove(signup);
                    return Api.Success(context, new JsonObject());
                }
                var task = (entry["tasks"] as JsonArray)?.OfType<JsonObject>().FirstOrDefault(t => (string)t["id"] == id);
                if (task != null && action == "deleteSlot")
                {
                    if (!isOwner)
                    {
                        return Api.Failed(context, "only the organizer can remove a slot", StatusCodes.Status403Forbidden);
                    }
                    if (Signups(entry).Any(s => (string)s["taskId"] == id))
                    {
                        return Api.Failed(context, "this slot has sign-ups");
                    }
                    ((JsonArray)entry["tasks"]).Remove(task);
                    return Api.Success(context, new JsonObject());
                }
            }
            return Api.Failed(context, "no such event", StatusCodes.Status404NotFound);
        }

        /// <summary>Signs someone up for a task occurrence; the reason when it can't be done.</summary>
        static string SignUp(Store store, JsonObject entry, string caller, JsonObject request)
        {
            var taskId = (string)request["taskId"];
            var date = OccurrenceOf(entry, taskId);
            var task = date == default ? null : Tasks(entry, date, caller).OfType<JsonObject>().FirstOrDefault(t => (string)t["id"] == taskId);
            if (task == null)
            {
                return "No such task";
            }
            var assignee = (string)request["assignedTo"];
            if (string.IsNullOrEmpty(assignee))
            {
                assignee = caller;
            }
            if (assignee != caller && (string)entry["owner"]?["id"] != caller)
            {
                return "Only the organizer can sign up someone else";
            }
            var person = store.Find("profiles", assignee);
            if (person == null)
            {
                return "No such person";
            }
            var count = Math.Max(1, (int?)request["count"] ?? 1);
            if ((int)task["remaining"] < count)
            {
                return string.Format("Only {0} left for {1}", (int)task["remaining"], (string)task["title"]);
            }
            Signups(entry).Add(new JsonObject
            {
                ["id"] = store.NewId(),
                ["taskId"] = taskId,
                ["assignedto"] = new JsonObject { ["id"] = assignee, ["name"] = (string)person["displayName"], ["firstName"] = (string)person["firstName"] },
                ["count"] = count,
                ["comment"] = (string)request["comment"],
                ["reminders"] = request["reminders"]?.DeepClone() ?? new JsonArray(),
            });
            return null;
        }

        /// <summary>
        /// The conference's slots as the organizer left them: a listed slot keeps its id and gets
        /// the new count and times, a slot not listed goes (with its sign-ups), a slot without an
        /// id is new.
        /// </summary>
        static void UpdateSlots(Store store, JsonObject entry, JsonArray requested)
        {
            var tasks = entry["tasks"] as JsonArray ?? new JsonArray();
            var kept = new JsonArray();
            foreach (var slot in requested.OfType<JsonObject>())
            {
                var id = (string)slot["taskId"];
                var task = tasks.OfType<JsonObject>().FirstOrDefault(t => (string)t["id"] == id) ?? new JsonObject { ["id"] = store.NewId(), ["type"] = "help" };
                task["title"] = (string)slot["title"] ?? (string)task["title"];
                task["count"] = (int?)slot["count"] ?? (int?)task["count"] ?? 1;
                var start = FromMilliseconds((string)slot["schedule"]?["startDateTime"]?.ToString());
                var end = FromMilliseconds((string)slot["schedule"]?["endDateTime"]?.ToString());
                if (start != null)
                {
                    var length = Date((string)task["endTime"]) is DateTime oldEnd && Date((string)task["startTime"]) is DateTime oldStart && oldEnd > oldStart ? oldEnd - oldStart : TimeSpan.FromMinutes(15);
                    task["startTime"] = start.Value.ToString(DateFormat, CultureInfo.InvariantCulture);
                    task["endTime"] = (end != null && end > start ? end.Value : start.Value + length).ToString(DateFormat, CultureInfo.InvariantCulture);
                }
                tasks.Remove(task);
                kept.Add(task);
            }
            var keptIds = kept.Select(t => (string)t["id"]).ToHashSet();
            foreach (var signup in Signups(entry).Where(s => !keptIds.Contains((string)s["taskId"])).ToList())
            {
                Signups(entry).Remove(signup);
            }
            entry["tasks"] = kept;
        }

        /// <summary>The entry as the viewer sees it on the given occurrence.</summary>
        static JsonObject View(Store store, JsonObject entry, string viewer, DateTime occurrence)
        {
            var view = new JsonObject();
            foreach (var field in entry)
            {
                switch (field.Key)
                {
                    case "rsvps":
                    case "reminders":
                    case "signups":
                    case "comments":
                    case "remindersSent":
                    case "startInDays":
                    case "startTime":
                    case "tasks":
                        break;
                    default:
                        view[field.Key] = field.Value?.DeepClone();
                        break;
                }
            }
            var minutes = Minutes(entry);
            var schedule = (JsonObject)(entry["schedule"]?.DeepClone() ?? new JsonObject());
            schedule["start"] = new JsonObject { ["date"] = occurrence.ToString(DateFormat, CultureInfo.InvariantCulture) };
            schedule["end"] = new JsonObject { ["date"] = occurrence.AddMinutes(minutes).ToString(DateFormat, CultureInfo.InvariantCulture) };
            view["schedule"] = schedule;

            var isOwner = (string)entry["owner"]?["id"] == viewer;
            var rsvps = entry["rsvps"] as JsonObject ?? new JsonObject();
            var mine = (string)rsvps[viewer];
            view["eventOverallStatus"] = isOwner ? "eventOwner" : mine == "accept" ? "eventAccepted" : mine == "decline" ? "eventDeclined" : mine == "tentative" ? "eventTentative" : "eventReceived";
            view["subscribed"] = true;
            var responses = new JsonObject();
            foreach (var kind in new[] { "accept", "tentative", "decline" })
            {
                responses[kind] = new JsonArray(rsvps.Where(r => (string)r.Value == kind)
                    .Select(r => (JsonNode)new JsonObject { ["id"] = r.Key, ["name"] = (string)store.Find("profiles", r.Key)?["displayName"] }).ToArray());
            }
            view["responses"] = responses;
            view["totalAcceptedCount"] = ((JsonArray)responses["accept"]).Count;
            view["recentAcceptedUsers"] = responses["accept"].DeepClone();
            view["reminder"] = (entry["reminders"] as JsonObject)?[viewer]?.DeepClone() ?? new JsonArray();

            var tasks = Tasks(entry, occurrence, viewer);
            var hasTasks = entry["tasks"] is JsonArray defined && defined.Count > 0;
            view["tasks"] = hasTasks ? tasks : null;
            var open = tasks.OfType<JsonObject>().ToList();
            if ((bool?)entry["IsParentTeacherConf"] == true)
            {
                view["helpCount"] = open.Count(t => (int)t["remaining"] > 0);
                view["itemCount"] = 0;
            }
            else
            {
                view["helpCount"] = open.Where(t => (string)t["type"] != "item").Sum(t => (int)t["remaining"]);
                view["itemCount"] = open.Where(t => (string)t["type"] == "item").Sum(t => (int)t["remaining"]);
            }
            var upcoming = Occurrences(entry).Where(d => d.AddMinutes(minutes) >= DateTime.UtcNow).ToList();
            view["totalInstances"] = upcoming.Count;
            view["filledInstances"] = upcoming.Count(d => Tasks(entry, d, viewer).OfType<JsonObject>().All(t => (int)t["remaining"] == 0));
            return view;
        }

        /// <summary>
        /// The tasks of one occurrence. A repeating event's occurrence has its own task ids
        /// (rootTaskId-yyyyMMdd); a slot's times keep their offset from the event's start.
        /// </summary>
        static JsonArray Tasks(JsonObject entry, DateTime occurrence, string viewer)
        {
            var result = new JsonArray();
            var repeats = Occurrences(entry).Count() > 1;
            var start = EntryStart(entry);
            var isOwner = (string)entry["owner"]?["id"] == viewer;
            var isPrivate = (bool?)entry["keepSignupsPrivate"] == true;
            foreach (var task in (entry["tasks"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
            {
                var rootId = (string)task["id"];
                var id = repeats ? rootId + "-" + occurrence.ToString("yyyyMMdd", CultureInfo.InvariantCulture) : rootId;
                var offset = Date((string)task["startTime"]) is DateTime taskStart ? taskStart - start : TimeSpan.Zero;
                var length = Date((string)task["endTime"]) is DateTime taskEnd && Date((string)task["startTime"]) is DateTime s ? taskEnd - s : TimeSpan.FromMinutes(Minutes(entry));
                var signups = Signups(entry).Where(x => (string)x["taskId"] == id).ToList();
                var count = (int?)task["count"] ?? 1;
                var shown = new JsonObject
                {
                    ["id"] = id,
                    ["rootTaskId"] = rootId,
                    ["eventId"] = (string)entry["id"],
                    ["title"] = (string)task["title"],
                    ["type"] = (string)task["type"] ?? "help",
                    ["count"] = count,
                    ["remaining"] = Math.Max(0, count - signups.Sum(x => (int?)x["count"] ?? 1)),
                    ["startTime"] = (occurrence + offset).ToString(DateFormat, CultureInfo.InvariantCulture),
                    ["endTime"] = (occurrence + offset + length).ToString(DateFormat, CultureInfo.InvariantCulture),
                };
                var visible = signups.Where(x => !isPrivate || isOwner || (string)x["assignedto"]?["id"] == viewer).ToList();
                if (visible.Count > 0)
                {
                    shown["tasks"] = new JsonArray(visible.Select(x =>
                    {
                        var signup = (JsonObject)x.DeepClone();
                        signup.Remove("taskId");
                        signup["title"] = (string)task["title"];
                        signup["type"] = (string)task["type"] ?? "help";
                        signup["startTime"] = shown["startTime"]?.DeepClone();
                        signup["endTime"] = shown["endTime"]?.DeepClone();
                        return (JsonNode)signup;
                    }).ToArray());
                }
                result.Add(shown);
            }
            return result;
        }

        /// <summary>The start of every occurrence: one for a one-off event, up to occurrences (or until endDate) for a repeating one.</summary>
        static IEnumerable<DateTime> Occurrences(JsonObject entry)
        {
            var start = EntryStart(entry);
            var schedule = entry["schedule"] as JsonObject ?? new JsonObject();
            var step = (string)schedule["frequency"] switch
            {
                "daily" => TimeSpan.FromDays(Math.Max(1, (int?)schedule["interval"] ?? 1)),
                "weekly" => TimeSpan.FromDays(7 * Math.Max(1, (int?)schedule["interval"] ?? 1)),
                _ => TimeSpan.Zero,
            };
            yield return start;
            if (step == TimeSpan.Zero)
            {
                yield break;
            }
            var times = (int?)schedule["endType"] == 1 ? Math.Max(1, (int?)schedule["occurrences"] ?? 1) : 52;
            var until = (int?)schedule["endType"] == 2 ? Date((string)schedule["endDate"]) : null;
            for (var i = 1; i < times; i++)
            {
                var next = start + TimeSpan.FromTicks(step.Ticks * i);
                if (until != null && next.Date > until.Value.Date)
                {
                    yield break;
                }
                yield return next;
            }
        }

        /// <summary>The occurrence a task id belongs to (default when the id is none of the event's).</summary>
        static DateTime OccurrenceOf(JsonObject entry, string taskId)
        {
            foreach (var date in Occurrences(entry))
            {
                if (Tasks(entry, date, null).OfType<JsonObject>().Any(t => (string)t["id"] == taskId))
                {
                    return date;
                }
            }
            return default;
        }

        /// <summary>The occurrence on the asked day, or the next one still to come (the last one once all are past).</summary>
        static DateTime Instance(JsonObject entry, DateTime? day)
        {
            var all = Occurrences(entry).ToList();
            if (day != null)
            {
                var onDay = all.FirstOrDefault(d => d.Date == day.Value.Date);
                if (onDay != default)
                {
                    return onDay;
                }
            }
            return all.FirstOrDefault(d => d.AddMinutes(Minutes(entry)) >= DateTime.UtcNow) is var next && next != default ? next : all.Last();
        }

        /// <summary>The viewer's occurrences from a day on, grouped by day, in order.</summary>
        static IEnumerable<IGrouping<DateTime, (JsonObject entry, DateTime date)>> EntriesByDay(Store store, string viewer, string calendarIds, DateTime from, Func<(JsonObject entry, DateTime date), bool> keep)
        {
            return store.Table("calendarEntries").OfType<JsonObject>()
                .Where(e => Visible(store, e, viewer) && InCalendars(e, calendarIds))
                .SelectMany(e => Occurrences(e).Select(d => (entry: e, date: d)))
                .Where(e => e.date.Date >= from.Date && keep(e))
                .OrderBy(e => e.date)
                .GroupBy(e => e.date.Date);
        }

        static bool InCalendars(JsonObject entry, string calendarIds)
        {
            return string.IsNullOrEmpty(calendarIds) || calendarIds.Split(',').Contains((string)entry["calendarId"]);
        }

        /// <summary>The organizer, the members of the event's group, and the people it was sent to see it.</summary>
        static bool Visible(Store store, JsonObject entry, string viewer)
        {
            if (viewer == null)
            {
                return false;
            }
            if ((string)entry["owner"]?["id"] == viewer)
            {
                return true;
            }
            var group = store.Find("groups", (string)entry["groupId"]);
            if (group != null && new[] { "memberIds", "adminIds" }.Any(k => (group[k] as JsonArray)?.Any(m => (string)m == viewer) == true))
            {
                return true;
            }
            return (entry["recipients"] as JsonArray)?.Any(r => (string)r?["id"] == viewer) == true;
        }

        static JsonObject EntryOfPost(Store store, string postId)
        {
            return store.Table("calendarEntries").OfType<JsonObject>().FirstOrDefault(e => (string)e["postId"] == postId);
        }

        static JsonArray Signups(JsonObject entry) => entry["signups"] as JsonArray ?? (JsonArray)(entry["signups"] = new JsonArray());

        static JsonArray Comments(JsonObject entry) => entry["comments"] as JsonArray ?? (JsonArray)(entry["comments"] = new JsonArray());

        static JsonObject Child(JsonObject entry, string name) => entry[name] as JsonObject ?? (JsonObject)(entry[name] = new JsonObject());

        static int Minutes(JsonObject node) => (int?)node["durationMinutes"] ?? 60;

        static DateTime EntryStart(JsonObject entry) => Date((string)entry["schedule"]?["start"]?["date"]) ?? DateTime.UtcNow.Date;

        static DateTime? Date(string text)
        {
            return DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var date) ? date : null;
        }

        /// <summary>A time sent as milliseconds since 1970 (UTC).</summary>
        static DateTime? FromMilliseconds(string text)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var ms) ? DateTime.UnixEpoch.AddMilliseconds(ms) : null;
        }

        /// <summary>
        /// A seed event's start is days from today at a UTC time (a weekly one repeats on that
        /// weekday); its tasks' startTime and endTime are minutes from the event's start ("+0",
        /// "+15", "+1d0").
        /// </summary>
        static void PlaceSeedDates(JsonObject entry)
        {
            if (entry["startInDays"] == null)
            {
                return;
            }
            var time = TimeSpan.Parse((string)entry["startTime"] ?? "09:00", CultureInfo.InvariantCulture);
            var start = DateTime.UtcNow.Date.AddDays((int)entry["startInDays"]) + time;
            var schedule = entry["schedule"] as JsonObject ?? (JsonObject)(entry["schedule"] = new JsonObject());
            schedule["start"] = new JsonObject { ["date"] = start.ToString(DateFormat, CultureInfo.InvariantCulture) };
            schedule["end"] = new JsonObject { ["date"] = start.AddMinutes(Minutes(entry)).ToString(DateFormat, CultureInfo.InvariantCulture) };
            if ((string)schedule["frequency"] == "weekly" && schedule["daysOfTheWeek"] == null)
            {
                schedule["daysOfTheWeek"] = new JsonArray((int)start.DayOfWeek);
            }
            if (schedule["endDays"] != null)
            {
                schedule["endDate"] = start.Date.AddDays((int)schedule["endDays"]).ToString(DateFormat, CultureInfo.InvariantCulture);
                schedule.Remove("endDays");
            }
            foreach (var task in (entry["tasks"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
            {
                foreach (var field in new[] { "startTime", "endTime" })
                {
                    var text = (string)task[field];
                    if (text != null && text.StartsWith("+"))
                    {
                        var parts = text.Substring(1).Split('d');
                        var days = parts.Length > 1 ? int.Parse(parts[0], CultureInfo.InvariantCulture) : 0;
                        var minutes = int.Parse(parts[parts.Length - 1], CultureInfo.InvariantCulture);
                        task[field] = start.AddDays(days).AddMinutes(minutes).ToString(DateFormat, CultureInfo.InvariantCulture);
                    }
                }
            }
        }
    }
}
