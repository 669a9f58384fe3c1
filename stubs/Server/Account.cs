// Part of the server stand-in: deleting one's own account (v8/{id}/account, checked against the
// user's password), the AI assistant's suggested prompts (v3/ai/prompts) and chat (v3/ai/chat,
// which drafts a post, alert, event, announcement or conference), link previews (snippet?url=)
// and the products a user may buy (v1/products).
using System;
using System.Linq;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace StubServer
{
    public static class Account
    {
        static readonly string[] ContentTypes = { "post", "alert", "event", "announcement", "cfo" };

        /// <summary>The kind of draft a message asks for: a word of it, or "conference" for a parent-teacher conference.</summary>
        static string ContentTypeOf(string message)
        {
            var words = (message ?? string.Empty).ToLowerInvariant().Split(new[] { ' ', ',', '.', '!', '?' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Contains("conference") || words.Contains("conferences"))
            {
                return "cfo";
            }
            return ContentTypes.FirstOrDefault(t => words.Contains(t) || words.Contains(t + "s"));
        }

        /// <summary>The finished draft in the shape the app reads from data.json.</summary>
        static JsonObject Draft(Store store, JsonObject conversation, string details)
        {
            var type = (string)conversation["contentType"];
            var title = (string)conversation["title"];
            var draft = new JsonObject { ["contentType"] = type };
            switch (type)
            {
                case "event":
                    draft["eventTitle"] = title;
                    break;
                case "cfo":
                    draft["cfoTitle"] = title;
                    break;
                default:
                    draft[type + "Title"] = title;
                    draft[type + "Description"] = details;
                    break;
            }
            var group = store.Find("groups", (string)conversation["groupId"]);
            if (group != null)
            {
                draft["solderelRecipients"] = new JsonArray(new JsonObject { ["id"] = (string)group["id"], ["displayName"] = (string)group["displayName"], ["selected"] = true });
            }
            return draft;
        }

        public static void Map(WebApplication app, Store store)
        {
            app.MapPost("/api/v8/{id}/account", async (HttpContext context, string id) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                if (caller != id)
                {
                    return Api.Failed(context, "not your account", StatusCodes.Status403Forbidden);
                }
                if ((string)body["action"] != "deleteAccount")
                {
                    return Api.Failed(context, "unknown action");
                }
                lock (store.Lock)
                {
                    if (string.IsNullOrWhiteSpace((string)body["reason"]))
                    {
                        return Api.Failed(context, "Please tell us why you are leaving.");
                    }
                    var credentials = store.Find("credentials", id);
                    if (credentials == null || (string)credentials["password"] != (string)body["password"])
                    {
                        return Api.Failed(context, "The password is incorrect.", StatusCodes.Status403Forbidden);
                    }
                    store.Table("profiles").Remove(store.Find("profiles", id));
                    store.Table("credentials").Remove(credentials);
                    store.Table("deletedAccounts").Add(new JsonObject { ["id"] = id, ["reason"] = (string)body["reason"], ["comment"] = (string)body["comment"] ?? string.Empty, ["deletedAt"] = DateTime.UtcNow.ToString("o") });
                }
                store.SignOut(id);
                return Api.Success(context, new JsonObject());
            });

            // One conversation per context: the first message names what to draft (a suggested
            // prompt, or a word such as "alert"), the next one gives the details, and the answer
            // is then the finished draft.
            app.MapPost("/api/v3/ai/chat", async (HttpContext context) =>
            {
                var (caller, body, refused) = await Api.Post(context, store);
                if (refused != null)
                {
                    return refused;
                }
                var message = ((string)body["message"] ?? string.Empty).Trim();
                if (message.Length == 0)
                {
                    return Api.Failed(context, "message is required");
                }
                lock (store.Lock)
                {
                    var conversations = store.Table("aiConversations");
                    var conversation = body["resetContextFlag"]?.GetValue<bool>() == true ? null
                        : conversations.OfType<JsonObject>().FirstOrDefault(c => (string)c["id"] == (string)body["context"] && (string)c["profileId"] == caller);
                    if (conversation == null)
                    {
                        conversation = new JsonObject { ["id"] = store.NewId(), ["profileId"] = caller, ["groupId"] = (string)body["groupId"] };
                        conversations.Add(conversation);
                    }
                    string reply;
                    JsonObject draft = null;
                    if (conversation["contentType"] == null)
                    {
                        var prompt = store.Table("aiPrompts").OfType<JsonObject>().FirstOrDefault(p => string.Equals((string)p["prompt"], message, StringComparison.OrdinalIgnoreCase));
                        var type = prompt != null ? (string)prompt["contentType"] : ContentTypeOf(message);
                        if (type == null)
                        {
                            reply = "I can draft a post, an alert, an event, an announcement or a conference. What would you like to create?";
                        }
                        else
                        {
                            conversation["contentType"] = type;
                            conversation["title"] = prompt != null ? (string)prompt["title"] : message;
                            reply = prompt != null ? (string)prompt["question"] : "What would you like it to say?";
                        }
                    }
                    else
                    {
                        draft = Draft(store, conversation, message);
                        conversations.Remove(conversation);
                        reply = "$CONVERSATION_COMPLETE$";
                    }
                    var data = new JsonObject { ["message"] = reply, ["context"] = (string)conversation["id"] };
                    if (draft != null)
                    {
                        data["json"] = draft;
                    }
                    return Api.Success(context, new JsonObject { ["data"] = data });
                }
            });

            app.MapGet("/api/v3/ai/prompts", (HttpContext context) =>
            {
                if (Api.Caller(context, store) == null)
                {
                    return Api.Unauthorized(context);
                }
                lock (store.Lock)
                {
                    var prompts = store.Table("aiPrompts").OfType<JsonObject>().Select(p => (JsonNode)new JsonObject { ["prompt"] = (string)p["prompt"], ["title"] = (string)p["title"], ["description"] = (string)p["description"] });
                    return Api.Success(context, new JsonObject { ["data"] = new JsonArray(prompts.ToArray()) });
                }
            });

            app.MapGet("/api/v1/products", (HttpContext context, string contextType) =>
            {
                if (Api.Caller(context, store) == null)
                {
                    return Api.Unauthorized(context);
                }
                lock (store.Lock)
                {
                    var products = store.Table("products").OfType<JsonObject>().Where(p => string.IsNullOrEmpty(contextType) || (string)p["contextType"] == contextType);
                    return Api.Success(context, new JsonObject { ["data"] = new JsonObject { ["products"] = new JsonArray(products.Select(p => p.DeepClone()).ToArray()) } });
                }
            });

            app.MapGet("/api/snippet", (HttpContext context, string url) =>
            {
                if (Api.Caller(context, store) == null)
                {
                    return Api.Unauthorized(context);
                }
                lock (store.Lock)
                {
                    var snippet = store.Table("snippets").OfType<JsonObject>().FirstOrDefault(s => (string)s["url"] == url);
                    return snippet == null
                        ? Api.Failed(context, "no preview for this link", StatusCodes.Status404NotFound)
                        : Api.Success(context, new JsonObject { ["snippet"] = new JsonObject { ["url"] = (string)snippet["url"], ["title"] = (string)snippet["title"], ["imgUrl"] = (string)snippet["imgUrl"] } });
                }
            });
        }
    }
}
