// Stand-in for the GameSparks game server: keeps each reported event in memory and
// answers SUBMIT_SCORE with the score's rank on its song's board, computed from the scores reported so far.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using GameSparks.Api.Responses;
using GameSparks.Core;

namespace GameSparks.Core {
    public class GSData {
        private readonly Dictionary<string, object> data;

        public GSData(Dictionary<string, object> data) { this.data = data ?? new Dictionary<string, object>(); }

        public string JSON { get { return JsonSerializer.Serialize(data); } }

        public GSData GetGSData(string key) {
            object value;
            return data.TryGetValue(key, out value) && value is Dictionary<string, object> d ? new GSData(d) : null;
        }

        public int? GetInt(string key) {
            object value;
            return data.TryGetValue(key, out value) && value != null ? Convert.ToInt32(value) : (int?)null;
        }
    }

    public class GSEvent {
        public string key;
        public Dictionary<string, object> attributes;
    }

    public static class GSServer {
        public static readonly List<GSEvent> events = new List<GSEvent>();
    }
}

namespace GameSparks.Api.Responses {
    public class LogEventResponse {
        public bool HasErrors { get; private set; }
        public GSData ScriptData { get; private set; }

        internal LogEventResponse(bool hasErrors, GSData scriptData) { HasErrors = hasErrors; ScriptData = scriptData; }
    }
}

namespace GameSparks.Api.Requests {
    public class LogEventRequest {
        private static readonly Dictionary<string, int> lastRanks = new Dictionary<string, int>();
        private string eventKey;
        private readonly Dictionary<string, object> attributes = new Dictionary<string, object>();

        public LogEventRequest SetEventKey(string key) { eventKey = key; return this; }
        public LogEventRequest SetEventAttribute(string key, string value) { attributes[key] = value; return this; }
        public LogEventRequest SetEventAttribute(string key, long value) { attributes[key] = value; return this; }

        /// <summary>
        /// The callback runs before Send returns, with a response built here from the events kept
        /// in memory; the GameSparks SDK sends the event to the server and calls back only once the
        /// server's reply arrives.
        /// </summary>
        public void Send(Action<LogEventResponse> callback) {
            string attrs = string.Join(" ", attributes.Select(a => a.Key + "=" + a.Value));
            LogEventResponse response;
            if (eventKey == null) {
                Console.WriteLine("[GameSparks] event without key: error " + attrs);
                response = new LogEventResponse(true, null);
            } else if (eventKey == "SUBMIT_SCORE") {
                string song = Convert.ToString(Attr("SONG_ID"));
                long score = Convert.ToInt64(Attr("SCORE"));
                List<long> board = GSServer.events
                    .Where(e => e.key == "SUBMIT_SCORE" && Convert.ToString(e.attributes.GetValueOrDefault("SONG_ID")) == song)
                    .Select(e => Convert.ToInt64(e.attributes.GetValueOrDefault("SCORE"))).ToList();
                // The rank is worked out here from the scores already recorded for the same song,
                // and only strictly higher ones count: with 500 and 300 on the board, a new 400 is
                // rank 2 of 3 and a new 500 is rank 1.
                int rank = 1 + board.Count(s => s > score);
                int lastRank = lastRanks.GetValueOrDefault(song);
                lastRanks[song] = rank;
                Record();
                int total = board.Count + 1;
                Console.WriteLine("[GameSparks] SUBMIT_SCORE " + attrs + ": rank " + rank + " (last " + lastRank + ") of " + total);
                var ranks = new Dictionary<string, object> { { "rank", rank }, { "last_rank", lastRank }, { "total_rank", total } };
                var inner = new Dictionary<string, object> { { "data", ranks } };
                response = new LogEventResponse(false, new GSData(new Dictionary<string, object> { { "data", inner } }));
            } else {
                Record();
                Console.WriteLine("[GameSparks] " + eventKey + " " + attrs);
                response = new LogEventResponse(false, new GSData(new Dictionary<string, object>()));
            }
            if (callback != null) callback(response);
        }

        private object Attr(string key) { return attributes.GetValueOrDefault(key); }

        private void Record() {
            GSServer.events.Add(new GSEvent { key = eventKey, attributes = new Dictionary<string, object>(attributes) });
        }
    }
}
