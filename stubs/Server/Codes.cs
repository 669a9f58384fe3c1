// Part of the server stand-in: access codes (checking a typed or scanned code, joining its
// group), a student's sign-in with their class code, the avatars, and a student's awards.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace StubServer
{
    /// <summary>
    /// Registers five routes that all read or change the shared Store while holding store.Lock. A
    /// typed code is matched case-insensitively and a scanned qrcode exactly. Validation returns
    /// the matched code's group details and a deep copy of the group's students. It refuses a
    /// student-role code once the student count has reached the group's studentLimit. Student
    /// sign-in issues a session only when the student belongs to the code's group and the code
    /// names either no student or that one. Awards are filtered by student and, if groupIds is
    /// given, by that single group id, with their points summed.
    /// </summary>
    public static class Codes
    {
        static JsonObject FindCode(Store store, string code, string qrcode)
        {
            return store.Table("codes").OfType<JsonObject>().FirstOrDefault(c =>
                (!string.IsNullOrEmpty(code) && string.Equals((string)c["code"], code, StringComparison.OrdinalIgnoreCase))
                || (!string.IsNullOrEmpty(qrcode) && (string)c["qrcode"] == qrcode));
        }

        static JsonArray StudentsOf(Store store, string groupId)
        {
            return new JsonArray(store.Table("students").OfType<JsonObject>().Where(s => (string)s["groupId"] == groupId).Select(s => s.DeepClone()).ToArray());
        }

        public static void Map(WebApplication app, Store store)
        {
            app.MapPost("/api/v3/code/validate", async (HttpContext context) =>
            {
                Api.Caller(context, store);
                var body = await Api.Body(context);
                if (body == null)
                {
                    return Api.BadAppToken(context);
                }
                lock (store.Lock)
                {
                    var code = FindCode(store, (string)body["code"], (string)body["qrcode"]);
                    if (code == null)
                    {
                        return Api.Json(context, new JsonObject { ["status"] = "Failure", ["errorCode"] = "InvalidCode", ["error"] = "This code is not valid." });
                    }
                    var group = store.Find("groups", (string)code["groupId"]);
                    var students = StudentsOf(store, (string)code["groupId"]);
                    var limit = (int?)group?["studentLimit"];
                    if ((string)code["role"] == "st" && limit != null && students.Count >= limit)
                    {
                        return Api.Json(context, new JsonObject { ["status"] = "Failure", ["errorCode"] = "StudentLimitReached", ["error"] = (string)group["name"] + " has reached its limit of " + limit + " students. Please ask your teacher." });
                    }
                    return Api.Success(context, new JsonObject
                    {
                        ["data"] = new JsonObject
                        {
                            ["codeType"] = (string)code["codeType"],
                            ["groupId"] = (string)code["groupId"],
                            ["groupName"] = (string)group?["name"],
                            ["role"] = (string)code["role"],
                            ["studentId"] = (string)code["studentId"],
                            ["childId"] = (string)code["childId"],
                            ["email"] = (string)code["email"],
                            ["subType"] = (string)code["subType"] ?? (string)group?["subType"],
                            ["type"] = (string)group?["type"],
                            ["studentAccess"] = (string)group?["studentAccess"],
                            ["teacherProfile"] = new JsonObject { ["id"] = (string)group?["ownerId"] },
                            ["studentList"] = students,
                        },
                    });
                }
            });

            app.MapPost("/api/v3/code/join", async (HttpContext context) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                lock (store.Lock)
                {
                    var group = store.Find("groups", (string)body["groupId"]);
                    if (group == null)
                    {
                        return Api.Failed(context, "no such group", StatusCodes.Status404NotFound);
                    }
                    var members = group["memberIds"] as JsonArray ?? (JsonArray)(group["memberIds"] = new JsonArray());
                    if (!members.Any(m => (string)m == caller))
                    {
                        members.Add(caller);
                    }
                    return Api.Success(context, new JsonObject());
                }
            });

            app.MapPost("/api/v3/student/auth", async (HttpContext context) =>
            {
                var body = await Api.Body(context);
                if (body == null)
                {
                    return Api.BadAppToken(context);
                }
                lock (store.Lock)
                {
                    var code = FindCode(store, (string)body["code"], (string)body["qrcode"]);
                    var studentId = (string)body["studentId"];
                    var student = store.Table("students").OfType<JsonObject>().FirstOrDefault(s => (string)s["id"] == studentId && (string)s["groupId"] == (string)code?["groupId"]);
                    if (code == null || student == null || (code["studentId"] != null && (string)code["studentId"] != studentId))
                    {
                        return Api.Failed(context, "This code is not for this student.");
                    }
                    var token = store.IssueSession(studentId);
                    return Api.Success(context, new JsonObject { ["authToken"] = token, ["profile"] = store.Find("profiles", studentId).DeepClone() });
                }
            });

            app.MapGet("/api/avatars", (HttpContext context) =>
            {
                Api.Caller(context, store);
                lock (store.Lock)
                {
                    return Api.Success(context, new JsonObject { ["data"] = new JsonArray(store.Table("avatars").Select(a => a.DeepClone()).ToArray()) });
                }
            });

            app.MapGet("/api/{studentId}/awards", (HttpContext context, string studentId, string groupIds) =>
            {
                if (Api.Caller(context, store) == null)
                {
                    return Api.Unauthorized(context);
                }
                lock (store.Lock)
                {
                    var awards = store.Table("awards").OfType<JsonObject>().Where(a => (string)a["studentId"] == studentId && (string.IsNullOrEmpty(groupIds) || (string)a["groupId"] == groupIds)).ToList();
                    return Api.Success(context, new JsonObject
                    {
                        ["data"] = new JsonObject
                        {
                            ["collection"] = new JsonArray(awards.Select(a => a.DeepClone()).ToArray()),
                            ["totalSummary"] = new JsonObject { ["points"] = awards.Sum(a => (int?)a["points"] ?? 0) },
                        },
                    });
                }
            });
        }
    }
}
