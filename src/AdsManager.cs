/*
 * Shows ads from two networks, Unity Ads and AdMob: a bottom banner, interstitials and rewarded
 * videos. Start stores the instance in the static ins and initializes both SDKs. Unless GameStatic
 * reports ads removed, it also shows the banner and preloads an interstitial and a rewarded video.
 * ShowAds chooses which network to try first and falls back to the other, and a new AdMob
 * interstitial is requested as soon as one is shown. A rewarded view answers once through
 * adsRewardSuccessCb or adsRewardFailCb, which ShowRewardedAd sets and Reward or RewardError
 * clear.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour {
    private const string UNITY_ADS_ID           = "UNITY_ADS_GAME_ID";
    private const string admob_id               = "ca-app-pub-XXXXXXXXXXXXXXXX~XXXXXXXXXX";
    private const string admob_banner_id        = "ca-app-pub-XXXXXXXXXXXXXXXX/BANNER_UNIT_ID";
    private const string admob_full_video_id    = "ca-app-pub-XXXXXXXXXXXXXXXX/INTERSTITIAL_UNIT_ID";
    private const string admob_reward_video_id  = "ca-app-pub-XXXXXXXXXXXXXXXX/REWARDED_UNIT_ID";
    /// <summary>
    /// canShowAdsFullVideo refuses interstitials until GameStatic.getNumberTimePlayGame exceeds
    /// this, so a play count of 5 or less never shows one.
    /// </summary>
    private const int NUMBER_TIME_PLAY_GAME_CAN_SHOW_ADS = 5;
    /// <summary>
    /// Compared with differences of Time.realtimeSinceStartup, so time spent paused still counts
    /// toward the gap.
    /// </summary>
    private const int TIME_BETWEEN_TWO_ADS_VIDEO = 30;  // seconds
    public static AdsManager ins = null;
    // Unity
    public static bool isShowUnityAdsBefore = false;
    // Admob
    public BannerView bannerView;
    /// <summary>
    /// The banner state the caller wants. checkBannerStatus applies it again whenever a load
    /// completes, so a banner hidden before its load ends stays hidden.
    /// </summary>
    public bool isShowBanner;
    private InterstitialAd interstitial;

    //rewarde video
    private RewardBasedVideoAd rewardBasedVideo;

    /// <summary>
    /// The reward events belong to the shared RewardBasedVideoAd.Instance. Adding the handlers on
    /// every request would make each event run them several times.
    /// </summary>
    private bool rewardBasedEventHandlersSet = false;

    /// <summary>
    /// Read only by ShowAds. While both this and show_ads_by_rate are false, AdMob is tried before
    /// Unity.
    /// </summary>
    private bool show_unity_first;

    private bool show_ads_by_rate;

    /// <summary>
    /// Percent chance that ShowAds tries Unity first when show_ads_by_rate is set. Random.Range(0,
    /// 100) returns 0..99, and 50 of those 100 values are below 50.
    /// </summary>
    private int unity_show_rate = 50;

    private float currentTime;

    /// <summary>
    /// Set when a view earns its reward. ShowRewardedAd clears it before each view, and
    /// HandleRewardBasedVideoClosed reads it to choose between Reward and RewardError.
    /// </summary>
    private bool rewardAdsSuccess;

    private bool isRemoveAds;

    /// <summary>
    /// Starts at 0, so the first 30 seconds after launch also count as a cooldown. For example, at
    /// 12 s, 12 - 0 &lt; 30 and the interstitial is refused.
    /// </summary>
    private float lastTimeShowAdsFullVideo;

    public Action adsRewardSuccessCb;

    public Action adsRewardFailCb;
    
    void Start () {
        ins = this;
        Advertisement.Initialize(UNITY_ADS_ID);
        // Read only here, so the value seen at start holds for this component's whole life.
        isRemoveAds = GameStatic.ins.isRemoveAds();
        if (!isRemoveAds) {
            showBannerView();
            requestAdmob();
        }
        MobileAds.Initialize(admob_id);
        MobileAds.SetApplicationVolume(0.5f);
    }

    #region  Banner AD
    /// <summary>
    /// The banner object is created once and then reused, and each call sends only a new load
    /// request. Its handlers are attached at creation, so they are not added again.
    /// </summary>
    private void RequestBanner() {
        if (!isRemoveAds)
        {
            Debug.Log("RequestBanner");
            if (bannerView == null)
            {
                // Create a banner at the bottom of the screen.
                bannerView = new BannerView (admob_banner_id, AdSize.Banner, AdPosition.Bottom);
                bannerView.OnAdLoaded += checkBannerStatus;
                // Register for ad events.
                bannerView.OnAdFailedToLoad += delegate (object sender, AdFailedToLoadEventArgs e) {
                    Debug.Log("Fail to load banner " + e.Message);
                };
            }

            // Only the banner request marks the simulator as a test device; the interstitial and
            // reward requests do not.
            AdRequest request = new AdRequest.Builder().AddTestDevice(AdRequest.TestDeviceSimulator).Build();

            // Load the banner with the request.
            bannerView.LoadAd(request);
        }
    }
    private void checkBannerStatus(object sender, EventArgs args) {
        if (bannerView == null) {
            return;
        }
        if (isShowBanner) {
            bannerView.Show();
        }
        else {
            bannerView.Hide();
        }
    }

    /// <summary>
    /// Does nothing while isShowBanner is already true, so repeated calls don't send repeated
    /// loads. Show is called at once, and checkBannerStatus applies the state again when the load
    /// finishes.
    /// </summary>
    public void showBannerView() {
        Debug.Log("call showBannerView");
        if (!isShowBanner) {
            RequestBanner();
            bannerView.Show();
            isShowBanner = true;
        }
    }
    
    /// <summary>
    /// Keeps the banner object so that showBannerView can load and show it again.
    /// </summary>
    public void hideBannerView() {
        if (bannerView != null) {
            bannerView.Hide();
        }
        isShowBanner = false;
        
    }
    #endregion

    #region full videoAD
    public void requestAdmob() {
        if (!isRemoveAds)
        {
            RequestInterstitial();
            RequestRewardBasedVideo();
        }
    }
    
    public bool isAdmobReady() {
        return interstitial.IsLoaded();
    }

    /// <summary>
    /// Any rewarded caller still waiting gets its fail callback. If none is waiting, the call only
    /// logs.
    /// </summary>
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("Fail to load. Try load again");
        RewardError();
    }

    /// <summary>
    /// The result is decided by rewardAdsSuccess, which OnAdRewarded sets while the video plays.
    /// The next video is requested after it, so a failed reload is not taken for this view's result.
    /// </summary>
    public void HandleRewardBasedVideoClosed(object sender, System.EventArgs args)
    {
        Debug.Log("Done reward video. Try load again");
        if (!rewardAdsSuccess) {
            RewardError();
        } else {
            Reward();
        }
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        string type = args.Type;
        double amount = args.Amount;
        MonoBehaviour.print("User rewarded with: " + amount.ToString() + " " + type);
        rewardAdsSuccess = true;
    }

    /// <summary>
    /// The gated entry for interstitials. The cooldown clock restarts whenever the gate passes,
    /// even if neither network then has an ad ready.
    /// </summary>
    public void showAds() {
        if (canShowAdsFullVideo()) {
            lastTimeShowAdsFullVideo = Time.realtimeSinceStartup;
            ShowAds();
        }
    }

    /// <summary>
    /// Ungated. cb gets true if either network showed an ad and false if neither was ready; it is
    /// not called when ads are removed.
    /// </summary>
    public void ShowAds(Action<bool> cb = null) {
        if (isRemoveAds)
        {
            return;
        }
        if (show_ads_by_rate)
        {
            Debug.Log("Show ads by rate ");
            if (UnityEngine.Random.Range(0, 100) < unity_show_rate)
            {
                _showAdsUnityFirst(cb);
                Debug.Log("Show unity rate win");
            }
            else {
                Debug.Log("Show admob rate win");
                _showAdsAdmobFirst(cb);
            }
        }
        else if (show_unity_first) {
            Debug.Log("Show unity first ");
            _showAdsUnityFirst(cb);
        }
        else {
            Debug.Log("Show unity later ");
            _showAdsAdmobFirst(cb);
        }
        
    }

    private void _showAdsUnityFirst(Action<bool> cb) {
        if (Advertisement.IsReady()){
            Debug.Log("Unity ready, show ads now ");
            Advertisement.Show();
            isShowUnityAdsBefore = true;
            if (cb != null) {
                cb(true);
            }
        }
        else if (interstitial != null && interstitial.IsLoaded()) {
            Debug.Log("Unity not ready, show admob now ");
            interstitial.Show();
            // An AdMob interstitial is shown only once, so a replacement is requested right away.
            // RequestInterstitial destroys the one just shown.
            RequestInterstitial();
            if (cb != null) {
                cb(true);
            }
        }
        else {
            if (cb != null) {
                cb(false);
            }
        }
    }

    private void _showAdsAdmobFirst(Action<bool> cb) {
        if (interstitial != null && interstitial.IsLoaded()) {
            Debug.Log("admob ready, show ads now ");
            interstitial.Show();
            RequestInterstitial();
            if (cb != null) {
                cb(true);
            }
        }
        else if (Advertisement.IsReady()) {
            Debug.Log("admob not ready, show unity now ");
            Advertisement.Show();
            isShowUnityAdsBefore = true;
            if (cb != null) {
                cb(true);
            }
        }
        else {
            Debug.Log("admob not ready, unity neither ");
            if (cb != null) {
                cb(false);
            }
        }
    }

    private void RequestInterstitial()
    {
        string adUnitId = admob_full_video_id;

        // The one replaced is destroyed, so its native ad is released.
        if (interstitial != null) {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(adUnitId);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
    }
    
    #endregion

    #region Rewarde Video

    /// <summary>
    /// RewardBasedVideoAd.Instance is one shared object, so each reload reuses it and the handlers
    /// attached once stay attached.
    /// </summary>
    private void RequestRewardBasedVideo() {
        string adUnitId = admob_reward_video_id;

        rewardBasedVideo = RewardBasedVideoAd.Instance;
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideo.LoadAd(request, adUnitId);
        // Only call one time, don't remove if
        if (!rewardBasedEventHandlersSet)

        {
            rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
            rewardBasedEventHandlersSet = true;
        }
    }

    /// <summary>
    /// Unity's "rewardedVideo" placement is tried first, and its result arrives in
    /// HandleShowResult. The AdMob video reports through HandleRewardBasedVideoClosed. If neither
    /// is ready, failCb is called directly.
    /// </summary>
    public void ShowRewardedAd(Action successCb = null, Action failCb = null)
    {
        adsRewardSuccessCb = successCb;
        adsRewardFailCb = failCb;
        // Cleared before every view so that a reward earned by an earlier view is not counted for
        // this one.
        rewardAdsSuccess = false;
        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;

            Advertisement.Show("rewardedVideo", options);
            isShowUnityAdsBefore = true;
        }
        else if (rewardBasedVideo != null && rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
        else
        {
            if (failCb != null) {
                failCb();
            }
            Debug.Log("No video available");
        }
    }

    /// <summary>
    /// Only Finished rewards the player; Skipped and Failed both go to RewardError.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                Reward();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                RewardError();
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                RewardError();
                break;
        }

    }

    /// <summary>
    /// Each view answers once: its callbacks are dropped after the answer, so a later load failure
    /// calls neither.
    /// </summary>
    public void Reward() {
        if (adsRewardSuccessCb != null) {
            adsRewardSuccessCb();
        }
        rewardAdsSuccess = true;
        adsRewardSuccessCb = adsRewardFailCb = null;
    }

    public void RewardError()
    {
        if (adsRewardFailCb != null) {
            adsRewardFailCb();
        }
        adsRewardSuccessCb = adsRewardFailCb = null;
    }
    #endregion

    /// <summary>
    /// Refused when less than 30 s has passed since the last gated show, or at 5 or fewer plays.
    /// For example, 40 s with 6 plays passes, while 40 s with 5 plays is refused.
    /// </summary>
    private bool canShowAdsFullVideo() {
        if (Time.realtimeSinceStartup - lastTimeShowAdsFullVideo < TIME_BETWEEN_TWO_ADS_VIDEO || GameStatic.getNumberTimePlayGame() <= NUMBER_TIME_PLAY_GAME_CAN_SHOW_ADS) {
            Debug.Log("Can't show ads now time : " + (Time.realtimeSinceStartup - lastTimeShowAdsFullVideo) 
                + " number show " + GameStatic.getNumberTimePlayGame());
            return false;
        }
        return true;
    }
    
}
