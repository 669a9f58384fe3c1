// Part of the server stand-in: recipients and students. A class's students (v9/{groupId}/students,
// added through Groups' addStudents) and their attendance (v3/{groupId}/attendance), a profile's
// contacts (v3/{id}/contacts), recipient filters (v3/{groupId}/recipientsFilter,
// v3/{groupId}/dynamicFilters), the sent messages of the group dashboard
// (v3/{groupId}/dashboard/messages), and saved templates and drafts (v4/{ownerId}/templates,
// v4/post/{id}).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace StubServer
{
    public static class Recipients
    {
        const int ContactsPageSize = 10;

        static IEnumerable<JsonObject> Rows(Store store, string table) => store.Table(table).OfType<JsonObject>();

        static bool Has(JsonObject o, string key, string id) => (o?[key] as JsonArray)?.Any(x => (string)x == id) == true;

        static bool IsAdmin(JsonObject group, string caller) => (string)group["ownerId"] == caller || Has(group, "adminIds", caller);

        /// <summary>
        /// The group the caller is an admin of; otherwise the refusal (no such group, or the
        /// message for someone who isn't an admin).
        /// </summary>
        static IResult AdminOnly(HttpContext context, Store store, string groupId, string caller, string refusal, out JsonObject group)
        {
            group = store.Find("groups", groupId);
            if (group == null)
            {
                return Api.Failed(context, "no such group", StatusCodes.Status404NotFound);
            }
            return IsAdmin(group, caller) ? null : Api.Failed(context, refusal, StatusCodes.Status403Forbidden);
        }

        static bool IsMember(JsonObject group, string caller) => IsAdmin(group, caller) || Has(group, "memberIds", caller);

        /// <summary>The ids of a class's students: its roster and the class students kept for it.</summary>
        public static List<string> StudentIds(Store store, JsonObject group)
        {
            var ids = (group["studentIds"] as JsonArray ?? new JsonArray()).Select(x => (string)x).ToList();
            ids.AddRange(Rows(store, "classStudents").Where(s => (string)s["groupId"] == (string)group["id"]).Select(s => (string)s["id"]));
            return ids.Distinct().ToList();
        }

        static List<JsonObject> ParentsOf(Store store, string studentId)
        {
            return Rows(store, "profiles").Where(p => (p["children"]?["collection"] as JsonArray)?.Any(c => (string)c["id"] == studentId) == true).ToList();
        }

        static string Today() => DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        /// <summary>A student as the class roster shows it, with today's attendance mark.</summary>
        static JsonObject ClassStudent(Store store, JsonObject group, string studentId)
        {
            var profile = store.Find("profiles", studentId) ?? new JsonObject();
            var kept = Rows(store, "classStudents").FirstOrDefault(s => (string)s["id"] == studentId && (string)s["groupId"] == (string)group["id"]) ?? new JsonObject();
            var mark = Rows(store, "attendance").FirstOrDefault(a => (string)a["groupId"] == (string)group["id"] && (string)a["studentId"] == studentId && (string)a["date"] == Today());
            return new JsonObject
            {
                ["id"] = studentId,
                ["displayName"] = (string)profile["displayName"] ?? string.Empty,
                ["fName"] = (string)profile["firstName"] ?? string.Empty,
                ["lName"] = (string)profile["lastName"] ?? string.Empty,
                ["photoUrl"] = (string)profile["photo"] ?? string.Empty,
                ["atd"] = (string)mark?["atd"] ?? string.Empty,
                ["accessCode"] = (string)kept["accessCode"] ?? string.Empty,
                ["totalPointBalance"] = (double?)kept["totalPointBalance"] ?? 0,
                ["isSuspended"] = false,
                ["registrationStatus"] = "registered",
                ["behavior"] = kept["behavior"]?.DeepClone() ?? new JsonObject(),
                ["flags"] = kept["flags"]?.DeepClone() ?? new JsonArray(),
                ["parents"] = new JsonArray(ParentsOf(store, studentId).Select(p => (JsonNode)new JsonObject
                {
                    ["id"] = (string)p["id"],
                    ["displayName"] = (string)p["displayName"],
                    ["relation"] = "Parent",
                    ["phone"] = (string)p["primaryPhone"] ?? string.Empty,
                }).ToArray()),
            };
        }

        /// <summary>Everyone a group's posts can reach: its members, its students and their parents.</summary>
        static List<JsonObject> RecipientsOf(Store store, JsonObject group)
        {
            var ids = (group["memberIds"] as JsonArray ?? new JsonArray()).Select(x => (string)x).ToList();
            var students = StudentIds(store, group);
            ids.AddRange(students);
            ids.AddRange(students.SelectMany(s => ParentsOf(store, s)).Select(p => (string)p["id"]));
            return ids.Distinct().Select(id => store.Find("profiles", id)).Where(p => p != null).ToList();
        }

        static DateTime? Date(string text)
        {
            var formats = new[] { "yyyy-MM-dd", "MM/dd/yyyy", "M/d/yyyy" };
            return DateTime.TryParseExact(text ?? string.Empty, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d : (DateTime?)null;
        }

        /// <summary>Whether a criterion ({label, selectedFilter, type, value, fromDate, toDate}) holds for a value.</summary>
        static bool Holds(JsonObject criterion, string actual)
        {
            string op = (string)criterion["selectedFilter"] ?? string.Empty;
            string value = (string)criterion["value"] ?? string.Empty;
            actual ??= string.Empty;
            switch ((string)criterion["type"])
            {
                case "date":
                    var when = Date(actual);
                    var from = Date((string)criterion["fromDate"]);
                    var to = Date((string)criterion["toDate"]);
                    if (when == null || from == null)
                    {
                        return false;
                    }
                    return op switch
                    {
                        "Before" => when < from,
                        "After" => when > from,
                        "Between" => to != null && when >= from && when <= to,
                        _ => when == from,
                    };
                case "list":
                    var values = value.Split(',', StringSplitOptions.RemoveEmptyEntries);
                    bool listed = values.Any(v => v.Equals(actual, StringComparison.OrdinalIgnoreCase));
                    return op == "Is not" ? !listed : listed;
                default:
                    return op == "Starts with" ? actual.StartsWith(value, StringComparison.OrdinalIgnoreCase) : actual.IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }

        static string FieldOf(JsonObject profile, string label) => label switch
        {
            "Role" => (string)profile["role"],
            "Joined" => (string)profile["joinedOn"],
            _ => (string)profile["displayName"],
        };

        static string MessageFieldOf(JsonObject message, string label) => label switch
        {
            "Sent" => (string)message["sentOn"],
            "Recipients" => (string)message["recipientRole"],
            _ => (string)message["subject"],
        };

        /// <summary>A group's saved recipient filters, as the group lists them (dynamicFilters).</summary>
        public static JsonArray FiltersOf(Store store, string groupId)
        {
            return new JsonArray(Rows(store, "groupFilters").Where(f => (string)f["groupId"] == groupId)
                .Select(f => (JsonNode)new JsonObject { ["name"] = (string)f["name"], ["criteria"] = f["criteria"]?.DeepClone() ?? new JsonArray() }).ToArray());
        }

        /// <summary>A saved template or draft as a post, with what the caller may do with it.</summary>
        static JsonObject TemplatePost(Store store, JsonObject row, string caller)
        {
            var post = (JsonObject)row.DeepClone();
            var group = store.Find("groups", (string)row["groupId"]);
            bool mine = (string)row["ownerId"] == caller;
            post["type"] = "text";
            post["commands"] = new JsonObject
            {
                ["canEdit"] = mine,
                ["canDelete"] = mine || (group != null && IsAdmin(group, caller)),
                ["canBeFlagged"] = false,
            };
            return post;
        }

        static bool SeesTemplate(Store store, JsonObject row, string caller)
        {
            var group = store.Find("groups", (string)row["groupId"]);
            bool mine = (string)row["ownerId"] == caller;
            return (string)row["kind"] == "draft" ? mine : mine || (group != null && IsMember(group, caller));
        }

        /// <summary>
        /// New students of a class from their names ({firstName, lastName}): a profile each, on
        /// the class's roster. Null when there is no name or a first name is blank.
        /// </summary>
        public static JsonArray AddStudents(Store store, JsonObject group, JsonArray students)
        {
            var names = (students ?? new JsonArray()).OfType<JsonObject>().ToList();
            if (names.Count == 0 || names.Any(s => string.IsNullOrWhiteSpace((string)s["firstName"])))
            {
                return null;
            }
            var roster = group["studentIds"] as JsonArray ?? (JsonArray)(group["studentIds"] = new JsonArray());
            var added = new JsonArray();
            foreach (var name in names)
            {
                var first = ((string)name["firstName"]).Trim();
                var last = ((string)name["lastName"] ?? string.Empty).Trim();
                var id = store.NewId();
                store.Table("profiles").Add(new JsonObject { ["id"] = id, ["firstName"] = first, ["lastName"] = last, ["displayName"] = (first + " " + last).Trim(), ["role"] = "Student", ["joinedOn"] = Today() });
                roster.Add(id);
                added.Add(ClassStudent(store, group, id));
            }
            return added;
        }

        public static void Map(WebApplication app, Store store)
        {
            app.MapGet("/api/v9/{groupId}/students", (HttpContext context, string groupId, string sortBy) =>
            {
                var caller = Api.Caller(context, store);
                if (caller == null)
                {
                    return Api.Unauthorized(context);
                }
                lock (store.Lock)
                {
                    var group = store.Find("groups", groupId);
                    if (group == null)
                    {
                        return Api.Failed(context, "no such group", StatusCodes.Status404NotFound);
                    }
                    if (!IsMember(group, caller) && !StudentIds(store, group).Any(s => ParentsOf(store, s).Any(p => (string)p["id"] == caller)))
                    {
                        return Api.Failed(context, "not a member of this group", StatusCodes.Status403Forbidden);
                    }
                    var students = StudentIds(store, group).Select(id => ClassStudent(store, group, id)).ToList();
                    var key = sortBy == "lName" ? "lName" : "fName";
                    students = students.OrderBy(s => (string)s[key], StringComparer.OrdinalIgnoreCase).ToList();
                    return Api.Success(context, new JsonObject { ["data"] = new JsonObject { ["collection"] = new JsonArray(students.Select(s => (JsonNode)s).ToArray()) } });
                }
            });

            app.MapPost("/api/v3/{groupId}/attendance", async (HttpContext context, string groupId) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                lock (store.Lock)
                {
                    var notAdmin = AdminOnly(context, store, groupId, caller, "only the class's teachers take attendance", out var group);
                    if (notAdmin != null)
                    {
                        return notAdmin;
                    }
                    string date = (string)body["date"];
                    var marks = body["students"] as JsonArray;
                    if (Date(date) == null || marks == null)
                    {
                        return Api.Failed(context, "a date and the students' marks are needed");
                    }
                    var roster = StudentIds(store, group);
                    foreach (var mark in marks.OfType<JsonObject>())
                    {
                        if (!roster.Contains((string)mark["id"]) || !new[] { "p", "a", "t", "", null }.Contains((string)mark["atd"]))
                        {
                            return Api.Failed(context, "unknown student or mark: " + mark.ToJsonString());
                        }
                    }
                    var table = store.Table("attendance");
                    foreach (var mark in marks.OfType<JsonObject>().Where(m => !string.IsNullOrEmpty((string)m["atd"])))
                    {
                        var kept = Rows(store, "attendance").FirstOrDefault(a => (string)a["groupId"] == groupId && (string)a["studentId"] == (string)mark["id"] && (string)a["date"] == date);
                        if (kept == null)
                        {
                            table.Add(new JsonObject { ["id"] = store.NewId(), ["groupId"] = groupId, ["studentId"] = (string)mark["id"], ["date"] = date, ["atd"] = (string)mark["atd"], ["by"] = caller });
                        }
                        else
                        {
                            kept["atd"] = (string)mark["atd"];
                            kept["by"] = caller;
                        }
                    }
                    return Api.Success(context, new JsonObject { ["date"] = date, ["count"] = marks.Count });
                }
            });

            app.MapGet("/api/v3/{id}/contacts", (HttpContext context, string id, string tabType, string lastContactId) =>
            {
                var caller = Api.Caller(context, store);
                if (caller == null)
                {
                    return Api.Unauthorized(context);
                }
                if (caller != id)
                {
                    return Api.Failed(context, "not your contacts", StatusCodes.Status403Forbidden);
                }
                lock (store.Lock)
                {
                    var groups = Rows(store, "groups").Where(g => IsMember(g, caller)).ToList();
                    var contacts = groups.SelectMany(g => RecipientsOf(store, g)).Where(p => (string)p["id"] != caller)
                        .GroupBy(p => (string)p["id"]).Select(p => p.First()).OrderBy(p => (string)p["id"], StringComparer.Ordinal).ToList();
                    var start = string.IsNullOrEmpty(lastContactId) ? 0 : contacts.FindIndex(p => (string)p["id"] == lastContactId) + 1;
                    var page = contacts.Skip(start).Take(ContactsPageSize).Select(p => (JsonNode)new JsonObject
                    {
                        ["id"] = (string)p["id"],
                        ["name"] = (string)p["displayName"],
                        ["firstName"] = (string)p["firstName"],
                        ["lastName"] = (string)p["lastName"],
                        ["type"] = (string)p["role"],
                        ["photoUrl"] = (string)p["photo"] ?? string.Empty,
                        ["signature"] = new JsonArray((JsonNode)(string)p["role"]),
                    }).ToArray();
                    return Api.Success(context, new JsonObject { ["tabType"] = tabType ?? string.Empty, ["all"] = new JsonArray(page), ["grouped"] = new JsonArray() });
                }
            });

            app.MapPost("/api/v3/{groupId}/recipientsFilter", async (HttpContext context, string groupId) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                lock (store.Lock)
                {
                    var notAdmin = AdminOnly(context, store, groupId, caller, "only the group's admins filter its recipients", out var group);
                    if (notAdmin != null)
                    {
                        return notAdmin;
                    }
                    var criteria = (body["filters"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().ToList();
                    var matches = RecipientsOf(store, group).Where(p => criteria.All(c => Holds(c, FieldOf(p, (string)c["label"])))).Count();
                    var properties = new JsonArray(Rows(store, "recipientFilterProperties").Select(p => (JsonNode)new JsonObject
                    {
                        ["label"] = (string)p["label"],
                        ["type"] = (string)p["type"],
                        ["operators"] = p["operators"]?.DeepClone(),
                        ["values"] = p["values"]?.DeepClone(),
                    }).ToArray());
                    return Api.Success(context, new JsonObject { ["data"] = new JsonObject { ["filters"] = properties, ["totalCount"] = matches } });
                }
            });

            app.MapPost("/api/v3/{groupId}/dynamicFilters", async (HttpContext context, string groupId) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                lock (store.Lock)
                {
                    var notAdmin = AdminOnly(context, store, groupId, caller, "only the group's admins save its filters", out var group);
                    if (notAdmin != null)
                    {
                        return notAdmin;
                    }
                    var filters = (body["filters"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().ToList();
                    if (filters.Any(f => string.IsNullOrWhiteSpace((string)f["name"]) || (f["criteria"] as JsonArray)?.Count > 0 != true))
                    {
                        return Api.Failed(context, "every filter needs a name and at least one criterion");
                    }
                    if (filters.GroupBy(f => ((string)f["name"]).Trim(), StringComparer.OrdinalIgnoreCase).Any(n => n.Count() > 1))
                    {
                        return Api.Failed(context, "two filters have the same name");
                    }
                    var table = store.Table("groupFilters");
                    foreach (var old in Rows(store, "groupFilters").Where(f => (string)f["groupId"] == groupId).ToList())
                    {
                        table.Remove(old);
                    }
                    foreach (var filter in filters)
                    {
                        table.Add(new JsonObject { ["id"] = store.NewId(), ["groupId"] = groupId, ["name"] = ((string)filter["name"]).Trim(), ["criteria"] = filter["criteria"].DeepClone() });
                    }
                    return Api.Success(context, new JsonObject { ["dynamicFilters"] = FiltersOf(store, groupId) });
                }
            });

            app.MapPost("/api/v3/{groupId}/dashboard/messages", async (HttpContext context, string groupId) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                lock (store.Lock)
                {
                    var notAdmin = AdminOnly(context, store, groupId, caller, "only the group's admins see its dashboard", out var group);
                    if (notAdmin != null)
                    {
                        return notAdmin;
                    }
                    var criteria = (body["filters"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().ToList();
                    string search = (string)body["search"] ?? string.Empty;
                    int offset = (int?)body["offset"] ?? 0;
                    int pageSize = Math.Max(1, (int?)body["nextPage"] ?? 10);
                    var messages = Rows(store, "dashboardMessages")
                        .Where(m => (string)m["groupId"] == groupId && (string)m["type"] == ((string)body["type"] ?? "sent"))
                        .Where(m => criteria.All(c => Holds(c, MessageFieldOf(m, (string)c["label"]))))
                        .Where(m => search.Length == 0 || ((string)m["subject"] + " " + (string)m["message"]).IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0)
                        .OrderByDescending(m => (string)m["sentOn"], StringComparer.Ordinal).ToList();
                    var page = messages.Skip(offset).Take(pageSize).Select(m => m.DeepClone()).ToArray();
                    return Api.Success(context, new JsonObject
                    {
                        ["data"] = new JsonObject { ["collection"] = new JsonArray(page), ["totalCount"] = messages.Count, ["offset"] = offset + page.Length },
                    });
                }
            });

            app.MapGet("/api/v4/{ownerId}/templates", (HttpContext context, string ownerId) =>
            {
                var caller = Api.Caller(context, store);
                if (caller == null)
                {
                    return Api.Unauthorized(context);
                }
                lock (store.Lock)
                {
                    var rows = Rows(store, "templates")
                        .Where(t => (string)t["groupId"] == ownerId || (string.IsNullOrEmpty((string)t["groupId"]) && (string)t["ownerId"] == ownerId))
                        .Where(t => SeesTemplate(store, t, caller))
                        .OrderByDescending(t => (string)t["createdOn"], StringComparer.Ordinal).ToList();
                    return Api.Success(context, new JsonObject
                    {
                        ["templates"] = new JsonArray(rows.Where(t => (string)t["kind"] == "template").Select(t => (JsonNode)TemplatePost(store, t, caller)).ToArray()),
                        ["drafts"] = new JsonArray(rows.Where(t => (string)t["kind"] == "draft").Select(t => (JsonNode)TemplatePost(store, t, caller)).ToArray()),
                    });
                }
            });

            app.MapGet("/api/v4/post/{id:range(6000,6999)}", (HttpContext context, string id) =>
            {
                var caller = Api.Caller(context, store);
                if (caller == null)
                {
                    return Api.Unauthorized(context);
                }
                lock (store.Lock)
                {
                    var template = store.Find("templates", id);
                    if (template != null && SeesTemplate(store, template, caller))
                    {
                        return Api.Success(context, TemplatePost(store, template, caller));
                    }
                    var post = store.Find("posts", id);
                    return post == null ? Api.Failed(context, "no such post", StatusCodes.Status404NotFound) : Api.Success(context, (JsonObject)post.DeepClone());
                }
            });

            app.MapPost("/api/v4/post/{id:range(6000,6999)}", async (HttpContext context, string id) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                lock (store.Lock)
                {
                    var template = store.Find("templates", id);
                    var post = template ?? store.Find("posts", id);
                    if (post == null || (template != null && !SeesTemplate(store, template, caller)))
                    {
                        return Api.Failed(context, "no such post", StatusCodes.Status404NotFound);
                    }
                    var group = store.Find("groups", (string)post["groupId"]);
                    bool canDelete = (string)post["ownerId"] == caller || (group != null && IsAdmin(group, caller));
                    switch ((string)body["action"])
                    {
                        case "delete":
                            if (!canDelete)
                            {
                                return Api.Failed(context, "you may not delete this post", StatusCodes.Status403Forbidden);
                            }
                            store.Table(template != null ? "templates" : "posts").Remove(post);
                            return Api.Success(context, new JsonObject { ["id"] = id });
                        default:
                            return Api.Failed(context, "unknown action");
                    }
                }
            });
        }
    }
}
