// Part of the server stand-in: the in-memory store, loaded from the seed data file, and the
// sessions it issues (the sign-in stand-in).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace StubServer
{
    public sealed class Store
    {
        readonly ConcurrentDictionary<string, string> _sessions = new ConcurrentDictionary<string, string>();

        public Store(string seedPath)
        {
            Data = JsonNode.Parse(File.ReadAllText(seedPath)).AsObject();
        }

        public JsonObject Data { get; }
        public object Lock { get; } = new object();

        public JsonArray Table(string name) => Data[name] as JsonArray ?? (JsonArray)(Data[name] = new JsonArray());

        public JsonObject Find(string table, string id) => Table(table).OfType<JsonObject>().FirstOrDefault(o => (string)o["id"] == id);

        /// <summary>Signs a seed user in: a new token that names that user's profile.</summary>
        public string IssueSession(string profileId)
        {
            if (Find("profiles", profileId) == null)
            {
                return null;
            }
            var token = Guid.NewGuid().ToString("N");
            _sessions[token] = profileId;
            return token;
        }

        public string ProfileIdOf(string token) => token != null && _sessions.TryGetValue(token, out var id) ? id : null;
    }
}
