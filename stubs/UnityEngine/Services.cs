// Stand-ins for the phone's services that Unity reaches: the sign-in and leaderboard service
// (Social, it reports what is asked and answers signed in), Analytics (reports each event), and
// UnityWebRequest (a real HTTP GET, done at once).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
    public interface ILocalUser {
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine {
    public static class Social {
        private class LocalUser : ILocalUser {
            /// <summary>
            /// Always succeeds at once, with no dialog.
            /// </summary>
            public void Authenticate(Action<bool> callback) {
                Console.WriteLine("[sign-in] player signed in");
                callback(true);
            }
        }

        public static ILocalUser localUser { get; } = new LocalUser();
        public static void ShowLeaderboardUI() { Console.WriteLine("[leaderboard] shown"); }
        public static void ReportScore(long score, string board, Action<bool> callback) {
            Console.WriteLine("[leaderboard] score " + score + " on " + board);
            callback(true);
        }
    }
}

namespace UnityEngine.Analytics {
    public static class Analytics {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) {
            Console.WriteLine("[analytics] " + customEventName + (eventData == null ? "" : " " + string.Join(", ", eventData.Select(e => e.Key + "=" + e.Value))));
        }
    }
}

namespace UnityEngine.Networking {
    public class DownloadHandler {
        public byte[] data { get; internal set; }
    }

    public class UnityWebRequest {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private string url;
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri }; }

        /// <summary>
        /// Blocks until the response comes, where Unity returns at once and finishes later.
        /// </summary>
        public AsyncOperation SendWebRequest() {
            try {
                using (HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, url))) {
                    if (response.IsSuccessStatusCode) downloadHandler.data = response.Content.ReadAsByteArrayAsync().Result;
                    else error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            } catch (Exception e) {
                error = e.Message;
            }
            return new AsyncOperation { isDone = true };
        }
    }
}
