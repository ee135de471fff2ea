// Stand-in for Google AdMob: ads load at once (or fail at once when MobileAds.noFill),
// and showing one reports it on standard output; a rewarded video is watched to the end.
using System;

namespace GoogleMobileAds.Api {
    public static class MobileAds {
        public static bool noFill;

        public static void Initialize(string appId) { Console.WriteLine("[AdMob] initialized " + appId); }
        public static void SetApplicationVolume(float volume) { Console.WriteLine("[AdMob] volume " + volume); }
    }

    public class AdRequest {
        public const string TestDeviceSimulator = "SIMULATOR";

        public class Builder {
            public Builder AddTestDevice(string deviceId) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public enum AdSize { Banner }
    public enum AdPosition { Bottom }

    public class AdFailedToLoadEventArgs : EventArgs {
        public string Message { get; set; }
    }

    public class Reward : EventArgs {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class BannerView {
        private readonly AdPosition position;
        private bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize size, AdPosition position) { this.position = position; }

        /// <summary>
        /// The load events are raised before LoadAd returns; in the AdMob plugin they come later,
        /// when the ad request is answered.
        /// </summary>
        public void LoadAd(AdRequest request) {
            loaded = !MobileAds.noFill;
            if (loaded) OnAdLoaded?.Invoke(this, EventArgs.Empty);
            else OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
        }

        public void Show() { if (loaded) Console.WriteLine("[AdMob] banner shown at the " + position.ToString().ToLower()); }
        public void Hide() { Console.WriteLine("[AdMob] banner hidden"); }
    }

    public class InterstitialAd {
        private bool loaded;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { loaded = !MobileAds.noFill; }
        public bool IsLoaded() { return loaded; }

        public void Show() {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[AdMob] interstitial shown");
        }

        public void Destroy() { loaded = false; }
    }

    public class RewardBasedVideoAd {
        private static RewardBasedVideoAd instance = new RewardBasedVideoAd();
        private bool loaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        private RewardBasedVideoAd() { }

        public static RewardBasedVideoAd Instance { get { return instance; } }
        internal static void unload() { instance = new RewardBasedVideoAd(); }

        /// <summary>
        /// Only a failed load raises an event here; the AdMob plugin also raises OnAdLoaded when
        /// the video has loaded.
        /// </summary>
        public void LoadAd(AdRequest request, string adUnitId) {
            loaded = !MobileAds.noFill;
            if (!loaded) OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
        }

        public bool IsLoaded() { return loaded; }

        public void Show() {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[AdMob] rewarded video shown");
            // Type and amount are fixed here; in AdMob they come from the ad unit's reward
            // settings.
            OnAdRewarded?.Invoke(this, new Reward { Type = "reward", Amount = 1 });
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
