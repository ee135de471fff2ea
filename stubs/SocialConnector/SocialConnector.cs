// Stand-in for SocialConnector, the phone's share sheet: reports the text, url and image path shared.
using System;

namespace SocialConnector {
    public static class SocialConnector {
        public static void Share(string text, string url, string textureUrl) {
            Console.WriteLine("[share] text=" + text + " url=" + url + " image=" + textureUrl);
        }
    }
}
