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
        readonly ConcurrentDictionary<string, (string profileId, DateTime issued)> _sessions = new ConcurrentDictionary<string, (string, DateTime)>();

        /// <summary>
        /// Loads seed.json and every seed.*.json beside it; their tables are joined.
        /// </summary>
        public Store(string seedPath)
        {
            Data = JsonNode.Parse(File.ReadAllText(seedPath)).AsObject();
            var dir = Path.GetDirectoryName(Path.GetFullPath(seedPath));
            foreach (var part in Directory.GetFiles(dir, Path.GetFileNameWithoutExtension(seedPath) + ".*.json").OrderBy(p => p))
            {
                foreach (var table in JsonNode.Parse(File.ReadAllText(part)).AsObject())
                {
                    foreach (var row in table.Value.AsArray())
                    {
                        Table(table.Key).Add(row.DeepClone());
                    }
                }
            }
        }

        public JsonObject Data { get; }
        public ConcurrentDictionary<string, byte[]> Blobs { get; } = new ConcurrentDictionary<string, byte[]>();
        long _nextId = 100000;

        /// <summary>A fresh id for a record the server creates.</summary>
        public string NewId() => System.Threading.Interlocked.Increment(ref _nextId).ToString();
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
            _sessions[token] = (profileId, DateTime.UtcNow);
            return token;
        }

        public string ProfileIdOf(string token) => token != null && _sessions.TryGetValue(token, out var s) ? s.profileId : null;

        /// <summary>How old a session may get before the server hands out a fresh token for it.</summary>
        public TimeSpan RenewAfter { get; set; } = TimeSpan.FromHours(12);

        public bool NeedsRenewal(string token) => _sessions.TryGetValue(token, out var s) && DateTime.UtcNow - s.issued >= RenewAfter;

        /// <summary>Replaces an old session's token with a new one for the same profile.</summary>
        public string Renew(string token)
        {
            if (!_sessions.TryRemove(token, out var s))
            {
                return null;
            }
            return IssueSession(s.profileId);
        }

        public void SignOut(string profileId)
        {
            foreach (var kv in _sessions)
            {
                if (kv.Value.profileId == profileId)
                {
                    _sessions.TryRemove(kv.Key, out _);
                }
            }
        }

        /// <summary>While set, every API call answers 503 with this text (a planned outage).</summary>
        public string Outage { get; set; }
    }
}
