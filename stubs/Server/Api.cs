// Part of the server stand-in: what every API endpoint shares, as the app's server does it:
// the session from the auth query or the x-bz-authToken header (renewed in a response header
// when it is old), the x-bz-appToken check on request bodies, JSONP wrapping, and answers.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace StubServer
{
    public static class Api
    {
        /// <summary>The signed-in profile id of the request, or null; an old session is renewed.</summary>
        public static string Caller(HttpContext context, Store store)
        {
            string token = context.Request.Query["auth"];
            if (string.IsNullOrEmpty(token))
            {
                token = context.Request.Headers["x-bz-authToken"];
            }
            var profileId = store.ProfileIdOf(token);
            if (profileId != null && store.NeedsRenewal(token))
            {
                context.Response.Headers["x-bz-authToken"] = store.Renew(token);
            }
            return profileId;
        }

        /// <summary>True when the request carries a session token, valid or not.</summary>
        public static bool HasToken(HttpContext context)
        {
            return !string.IsNullOrEmpty(context.Request.Query["auth"]) || !string.IsNullOrEmpty(context.Request.Headers["x-bz-authToken"]);
        }

        /// <summary>
        /// The request's JSON body; null when the x-bz-appToken header is not the SHA-256 digest
        /// of the body text.
        /// </summary>
        public static async Task<JsonObject> Body(HttpContext context)
        {
            string text;
            using (var reader = new StreamReader(context.Request.Body, Encoding.UTF8))
            {
                text = await reader.ReadToEndAsync();
            }
            var digest = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
            if (!string.Equals(context.Request.Headers["x-bz-appToken"], digest, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            return string.IsNullOrWhiteSpace(text) ? new JsonObject() : JsonNode.Parse(text) as JsonObject ?? new JsonObject();
        }

        /// <summary>
        /// The caller and body of a signed-in POST, or the answer that refuses it (no session, or
        /// an app token that doesn't match the body).
        /// </summary>
        public static async Task<(string caller, JsonObject body, IResult refused)> Post(HttpContext context, Store store)
        {
            var caller = Caller(context, store);
            if (caller == null)
            {
                return (null, null, Unauthorized(context));
            }
            var body = await Body(context);
            return body == null ? (caller, null, BadAppToken(context)) : (caller, body, null);
        }

        /// <summary>A JSON answer, wrapped as callback(...); when the request names a callback.</summary>
        public static IResult Json(HttpContext context, JsonNode body, int status = 200)
        {
            var text = body.ToJsonString();
            string callback = context.Request.Query["callback"];
            if (!string.IsNullOrEmpty(callback))
            {
                text = callback + "(" + text + ");";
            }
            return Results.Text(text, "application/json", Encoding.UTF8, status);
        }

        public static IResult Success(HttpContext context, JsonObject body)
        {
            body["status"] = "success";
            return Json(context, body);
        }

        public static IResult Failed(HttpContext context, string error, int status = 200)
        {
            return Json(context, new JsonObject { ["status"] = "failed", ["error"] = new JsonObject { ["message"] = error } }, status);
        }

        public static IResult Unauthorized(HttpContext context) => Failed(context, "Unauthorized", StatusCodes.Status401Unauthorized);

        public static IResult BadAppToken(HttpContext context) => Failed(context, "invalid app token", StatusCodes.Status400BadRequest);
    }
}
