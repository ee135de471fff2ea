/*
 * Runs the game scene in simulated frames and seconds and checks the ad manager, the offer popup,
 * AppUtil's file, capture and share helpers, the back button, number counters, colour configs,
 * shakes, coroutines, sounds and note timing. Each test acts through Host and SceneTest's helpers
 * such as click, playSong, Host.Wait and Host.Key, then reads what came out: lines written to
 * reports, events recorded by GSServer, files under dataFolder, and the text and visibility of
 * objects found by their scene path. The offer test also runs a local HttpListener on its own
 * thread to serve offer images.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using GameSparks.Core;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AdsAndHelpersTests : SceneTest {
    /// <summary>
    /// Copies the matching events into a list in recorded order, so Last() gives the most recent
    /// event with that key.
    /// </summary>
    private static List<GSEvent> events(string key) {
        return GSServer.events.Where(e => e.key == key).ToList();
    }

    [Fact]
    public void AdsStartWithTheBannerAndLoadedVideos() {
        // Taken before anything in the test runs, so it proves the ad networks were set up and the
        // banner shown during scene start.
        string started = reports.ToString();
        Assert.Contains("[Unity Ads] initialized", started);
        Assert.Contains("[AdMob] banner shown at the bottom", started);
        Assert.True(AdsManager.ins.isAdmobReady());
        Assert.True(GoogleMobileAds.Api.RewardBasedVideoAd.Instance.IsLoaded());
        AdsManager.ins.hideBannerView();
        // EndsWith shows the hide report is the newest line, with each report ending in a newline.
        Assert.EndsWith("[AdMob] banner hidden\n", reports.ToString());
        AdsManager.ins.showBannerView();
        Assert.EndsWith("[AdMob] banner shown at the bottom\n", reports.ToString());
    }

    [Fact]
    public void BetweenGamesAdsWaitForFivePlaysAndThirtySeconds() {
        // Five plays and 31 seconds are not enough on their own: the first showAds shows nothing,
        // and only after one more song is played does the next showAds show an interstitial.
        GameStatic.setNumberTimePlayGame(5);
        Host.Wait(31);
        AdsManager.ins.showAds();
        Assert.DoesNotContain("interstitial shown", reports.ToString());

        playSong();
        AdsManager.ins.showAds();
        Assert.Contains("[AdMob] interstitial shown", reports.ToString());
        // Clearing the buffer makes the following DoesNotContain see only reports written after
        // this point.
        reports.GetStringBuilder().Clear();
        // 29 s after the last interstitial nothing shows; 1.1 s more passes the 30 s gap and the
        // next call shows one.
        Host.Wait(29);
        AdsManager.ins.showAds();
        Assert.DoesNotContain("shown", reports.ToString());
        Host.Wait(1.1f);
        AdsManager.ins.showAds();
        Assert.Contains("[AdMob] interstitial shown", reports.ToString());

        // AdMob first, then Unity; the callback says whether one showed.
        List<bool> shows = new List<bool>();
        // With AdMob out of fill the first call still reports a show and no Unity video, so the ad
        // AdMob already had is used; the second falls back to Unity's video; with Unity out of
        // fill too, the third reports false.
        GoogleMobileAds.Api.MobileAds.noFill = true;
        AdsManager.ins.ShowAds(shows.Add);
        Assert.DoesNotContain("[Unity Ads] video shown", reports.ToString());
        AdsManager.ins.ShowAds(shows.Add);
        Assert.Contains("[Unity Ads] video shown", reports.ToString());
        UnityEngine.Advertisements.Advertisement.noFill = true;
        AdsManager.ins.ShowAds(shows.Add);
        Assert.Equal(new[] { true, true, false }, shows);
    }

    [Fact]
    public void OffersAreCachedShownAndClickedOnce() {
        // Every request is answered with this 4 by 4 PNG, which is why the shown sprite is later
        // expected to be 4 pixels wide.
        byte[] png = new Texture2D(4, 4).EncodeToPNG();
        // Derives a port in 20000 to 39999 from the process id; for example process 45123 gives
        // 20000 + 5123 = 25123.
        int port = 20000 + Environment.ProcessId % 20000, requests = 0;
        using HttpListener server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        // Counts each request and answers it with the PNG; once server.Stop runs at the end,
        // GetContext throws and the empty catch lets the thread finish.
        Thread serving = new Thread(() => {
            try {
                while (true) {
                    HttpListenerContext context = server.GetContext();
                    Interlocked.Increment(ref requests);
                    context.Response.OutputStream.Write(png, 0, png.Length);
                    context.Response.Close();
                }
            } catch (Exception) { }
        });
        serving.Start();

        string offer = "{\"id\":ID,\"version\":V,\"img_url\":\"http://127.0.0.1:" + port + "/ID.png\",\"image_id\":\"offerID\",\"url\":\"https://example.org/ID\",\"name\":\"Game ID\",\"description\":\"About ID\"}";
        Func<int, int, string> make = (id, version) => offer.Replace("ID", id.ToString()).Replace("V", version.ToString());
        AdsModule popup = GameStatic.ins.adsPopup;
        popup.loadAds();
        // Before any offer is cached, loadAds shows no popup.
        Assert.False(shown("Canvas/AdsPopup"));

        // Both offers are new, so both images are fetched (two requests) and stored as
        // offer<id>.png under dataFolder.
        popup.cacheAds(JSON.Parse("[" + make(1, 1) + "," + make(2, 1) + "]").AsArray);
        Host.Wait(0.1f);
        Assert.Equal(2, requests);
        Assert.True(File.Exists(Path.Combine(dataFolder, "offer2.png")));
        // Only offer 2's version went up, so only its image is fetched again and the count reaches
        // three.
        popup.cacheAds(JSON.Parse("[" + make(1, 1) + "," + make(2, 2) + "]").AsArray);
        Host.Wait(0.1f);
        Assert.Equal(3, requests);

        // With both cached image files deleted, loadAds still shows an offer with a 4 pixel wide
        // sprite within 0.1 s.
        File.Delete(Path.Combine(dataFolder, "offer1.png"));
        File.Delete(Path.Combine(dataFolder, "offer2.png"));
        popup.loadAds();
        Host.Wait(0.1f);
        Assert.True(shown("Canvas/AdsPopup"));
        // Which offer comes first is not fixed, so the checks below follow whatever id was shown.
        int first = popup.ads_id;
        Assert.Equal("Game " + first, text("Canvas/AdsPopup/Name"));
        Assert.Equal("About " + first, text("Canvas/AdsPopup/Description"));
        Assert.Equal(4, popup.imgAds.sprite.texture.width);
        // Showing an offer records a LOG_ADS event with ACTION view; clicking it records one with
        // ACTION click.
        Assert.Equal("view", events("LOG_ADS").Last().attributes["ACTION"]);

        click("Canvas/AdsPopup/Download");
        Assert.False(shown("Canvas/AdsPopup"));
        Assert.Contains("[url] opened https://example.org/" + first, reports.ToString());
        Assert.Equal("click", events("LOG_ADS").Last().attributes["ACTION"]);
        // After one click one offer is left, and the next loadAds shows the other id: 3 - first,
        // so a first id of 1 gives 2.
        Assert.Equal(1, popup.getListAdsNotClicked().Count);
        popup.loadAds();
        Host.Wait(0.1f);
        Assert.Equal(3 - first, popup.ads_id);
        // Once both offers are clicked, loadAds shows no popup.
        click("Canvas/AdsPopup/Download");
        popup.loadAds();
        Assert.False(shown("Canvas/AdsPopup"));
        server.Stop();
    }

    [Fact]
    public void AppUtilWritesReadsAndSharesImages() {
        // Two captures are started together: index 0 of the whole screen into IMAGE_FILE_NAME and
        // index 1 of a 100 by 50 area into IMAGE_FILE_NAME_2; one frame is enough for both files
        // to be written.
        Coroutiner.StartCoroutine(AppUtil.ScreenCapture(0));
        Coroutiner.StartCoroutine(AppUtil.ScreenCapture(1, new Rect(0, 0, 100, 50)));
        Host.Frame();
        Assert.Equal(Screen.width, AppUtil.LoadTexture2D(AppUtil.IMAGE_FILE_NAME).width);
        Assert.Equal(50, AppUtil.LoadTexture2D(AppUtil.IMAGE_FILE_NAME_2).height);
        // Missing files give null from both loaders instead of an exception.
        Assert.Null(AppUtil.LoadTexture2D("none.png"));
        Assert.Null(AppUtil.LoadBin(Path.Combine(dataFolder, "none")));

        // The scale applies to both sides: 8 by 6 at 0.5 is saved as 4 by 3.
        AppUtil.WritePNG(new Texture2D(8, 6), "half.png", 0.5f);
        Texture2D half = AppUtil.LoadTexture2D("half.png");
        Assert.Equal(new[] { 4, 3 }, new[] { half.width, half.height });
        // The folder is deleted before the loads, so the later reads prove WriteTexture copied the
        // icon into the data folder, as jpg when asked and as png by default.
        string textures = Path.Combine(AppContext.BaseDirectory, "Resources", "Textures");
        Directory.CreateDirectory(textures);
        File.WriteAllBytes(Path.Combine(textures, "icon.png"), new Texture2D(2, 2).EncodeToPNG());
        AppUtil.WriteTexture("icon", "jpg");
        AppUtil.WriteTexture("icon");
        Directory.Delete(textures, true);
        Assert.Equal(2, AppUtil.LoadTexture2D("icon.jpg").width);
        Assert.Equal(2, AppUtil.LoadTexture2D("icon.png").width);

        GameObject panel = find("Canvas/GameResult");
        panel.transform.localPosition = new Vector3(100, -200, 0);
        ((RectTransform)panel.transform).rect = new Rect(0, 0, 200, 100);
        // Expected x 640 and y 760 are the local offsets 100 and -200 added to 540 and 960; width
        // and height pass through unchanged.
        Rect rect = AppUtil.GetRect(panel);
        Assert.Equal(new[] { 640f, 760f, 200f, 100f }, new[] { rect.x, rect.y, rect.width, rect.height });
        // Given a panel, the share captures the panel's area (100 high); given a texture, it saves
        // that texture (3 wide); both write IMAGE_FILE_NAME_SHARE and report an empty url with the
        // image path under dataFolder.
        Coroutiner.StartCoroutine(AppUtil.ShareWithCapture("look", panel));
        Host.Wait(0.1f);
        Assert.Equal(100, AppUtil.LoadTexture2D(AppUtil.IMAGE_FILE_NAME_SHARE).height);
        Coroutiner.StartCoroutine(AppUtil.ShareWithCapture("again", new Texture2D(3, 3)));
        Host.Wait(0.1f);
        Assert.Equal(3, AppUtil.LoadTexture2D(AppUtil.IMAGE_FILE_NAME_SHARE).width);
        string shared = " url= image=" + dataFolder + "/" + AppUtil.IMAGE_FILE_NAME_SHARE;
        Assert.Contains("[share] text=look" + shared, reports.ToString());
        Assert.Contains("[share] text=again" + shared, reports.ToString());

        // The report lists the event name followed by each parameter as key=value.
        AppUtil.SendAnalyticsEvent("song_played", new Dictionary<string, object> { { "song", "despacito" } });
        Assert.Contains("[analytics] song_played song=despacito", reports.ToString());
        // The two arrays are paired index by index, so point 1 is (2, 4) and the getters give its
        // x and y back.
        Vector2[] points = AppUtil.GetListVector2FromXY(new[] { 1f, 2f }, new[] { 3f, 4f });
        Assert.Equal(new[] { 2f, 4f }, new[] { AppUtil.GetListXFromVector2(points)[1], AppUtil.GetListYFromVector2(points)[1] });
    }

    /// <summary>
    /// Calls DeviceBackButton on every frame, so an Escape sent with Host.Key reaches it; presses
    /// counts how often the action ran.
    /// </summary>
    private class BackButton : MonoBehaviour {
        public int presses;
        public bool inSpiteOfDialog;
        void Update() {
            AppUtil.DeviceBackButton(() => presses++, inSpiteOfDialog);
        }
    }

    [Fact]
    public void TheBackButtonWaitsForOpenDialogs() {
        GameStatic.ins.mainUI.loadOldGame();
        BackButton back = new GameObject("Back").AddComponent<BackButton>();
        Host.Key(KeyCode.Escape);
        Assert.Equal(1, back.presses);
        // While the tutorial dialog is open the press is ignored, unless inSpiteOfDialog is set.
        GameStatic.ins.tutorial.show();
        Host.Key(KeyCode.Escape);
        Assert.Equal(1, back.presses);
        back.inSpiteOfDialog = true;
        Host.Key(KeyCode.Escape);
        Assert.Equal(2, back.presses);
    }

    [Fact]
    public void NumbersCountUpAndRankRowsShow() {
        GameObject go = new GameObject("Counter");
        NumberRunning counter = go.AddComponent<NumberRunning>();
        counter.text = go.AddComponent<Text>();
        counter.isDotFormat = true;
        counter.setPrefix("#");
        int done = 0;
        // Counts 998 up to 1500 over 0.5 s; halfway the number, with the # prefix and dot
        // separators removed, lies between 1000 and 1499, and at the end it reads exactly #1.500
        // and the callback has run once.
        counter.startRun(998, 1500, 0.5f, () => done++);
        Host.Wait(0.25f);
        Assert.InRange(int.Parse(counter.text.text.Substring(1).Replace(".", "")), 1000, 1499);
        Host.Wait(0.5f);
        Assert.Equal("#1.500", counter.text.text);
        Assert.Equal(1, done);
        // With equal start and end the run completes at once, so the callback runs before any
        // wait.
        counter.startRun(7, 7, 1, () => done++);
        Assert.Equal(2, done);
        // The fraction is dropped, not rounded: 1234567.8 becomes 1.234.567.
        Assert.Equal("1.234.567", CommonFunction.getNumberDot(1234567.8));

        PlayerRankBoard board = go.AddComponent<PlayerRankBoard>();
        board.rankName = new GameObject("Name").AddComponent<Text>();
        board.rankNumber = new GameObject("Rank").AddComponent<Text>();
        board.trophyNumber = new GameObject("Trophies").AddComponent<Text>();
        // A null name leaves the name text empty, while rank and trophies are written as plain
        // numbers.
        board.setPlayerRankInfo(null, 3, 12);
        Assert.Equal(new[] { "", "3", "12" }, new[] { board.rankName.text, board.rankNumber.text, board.trophyNumber.text });
        board.setVisible(false);
        Assert.False(go.activeSelf);
    }

    [Fact]
    public void ColoursFollowTheirCountsAndFlags() {
        // The counts map to palette slots as checked here: 1 to 0, 5 to 4, both 0 and 9 to 5, 12
        // to 6, 99 to 12 and 100 to 13.
        Color[] colors = GameColors.ins.boxColors;
        Assert.Equal(new[] { colors[0], colors[4], colors[5], colors[5], colors[6], colors[12], colors[13] },
            new[] { 1, 5, 0, 9, 12, 99, 100 }.Select(GameColors.ins.getBoxColor));

        // Within one frame the default config paints Image and SpriteRenderer with mainColor,
        // isDarker paints a Text with darkerColor, and isButton together with isDarker gives
        // buttonColor.
        GameObject main = new GameObject("Main");
        Image image = main.AddComponent<Image>();
        SpriteRenderer renderer = main.AddComponent<SpriteRenderer>();
        main.AddComponent<ColorConfig>();
        GameObject darker = new GameObject("Darker");
        Text label = darker.AddComponent<Text>();
        darker.AddComponent<ColorConfig>().isMain = false;
        darker.GetComponent<ColorConfig>().isDarker = true;
        GameObject button = new GameObject("Button");
        SpriteRenderer buttonRenderer = button.AddComponent<SpriteRenderer>();
        ColorConfig buttonConfig = button.AddComponent<ColorConfig>();
        buttonConfig.isMain = false;
        buttonConfig.isButton = true;
        buttonConfig.isDarker = true;
        Host.Frame();
        Assert.Equal(GameConfig.mainColor, image.color);
        Assert.Equal(GameConfig.mainColor, renderer.color);
        Assert.Equal(GameConfig.darkerColor, label.color);
        Assert.Equal(GameConfig.buttonColor, buttonRenderer.color);
    }

    /// <summary>
    /// Adds 0, 1 and 2, one per resumption, so it needs two further frames after it starts.
    /// </summary>
    private static IEnumerator count(List<int> ticks) {
        for (int i = 0; i < 3; i++) {
            ticks.Add(i);
            yield return null;
        }
    }

    [Fact]
    public void ShakesCoroutinesAndDebugRunOverFrames() {
        GameObject bell = new GameObject("Bell");
        ShakeRandom shake = bell.AddComponent<ShakeRandom>();
        // With both times at 0.5, the bell rests at angle 0 on frame 20 but turns at some frame
        // among the first 90 and again among frames 150 to 209.
        shake.minTime = shake.maxTime = 0.5f;
        List<float> angles = new List<float>();
        for (int i = 0; i < 240; i++) {
            Host.Frame();
            angles.Add(bell.transform.localEulerAngles.z);
        }
        Assert.Equal(0, angles[20]);
        Assert.Contains(angles.Take(90), a => a != 0);
        Assert.Contains(angles.Skip(150).Take(60), a => a != 0);
        UnityEngine.Object.Destroy(bell);
        Host.Frame();
        Host.Wait(1);
        // A destroyed object compares equal to null once the destroy has taken effect after the
        // frame.
        Assert.True(bell == null);

        List<int> ticks = new List<int>();
        // The first step runs at once, giving one tick, and a Coroutiner object exists while the
        // coroutine runs and is gone once it ends.
        Coroutiner.StartCoroutine(count(ticks));
        Assert.Single(ticks);
        Assert.True(find("Coroutiner") != null);
        Host.Wait(0.1f);
        Assert.Equal(3, ticks.Count);
        Assert.True(find("Coroutiner") == null);

        CustomDebug.Log("hello");
        // CustomDebug.Log writes the message followed by PikaDebug into the log.
        Assert.Contains("hello PikaDebug", log.ToString());
    }

    [Fact]
    public void SoundsAndCountersAnswerTheirCalls() {
        // A count of 12 plays BoxTrigger7 and 0 plays BoxTrigger6; the pattern checks the four
        // sounds appear in this order with no other bracketed report between them.
        GameSounds.ins.playBoxTriggerSound(12);
        GameSounds.ins.playBoxTriggerSound(0);
        GameSounds.ins.playNewBallAdded();
        GameSounds.ins.playGameOver();
        Assert.Matches("BoxTrigger7[^\\[]*\\[sound\\] BoxTrigger6[^\\[]*\\[sound\\] NewBall[^\\[]*\\[sound\\] GameOver", reports.ToString());

        MainUI mainUI = GameStatic.ins.mainUI;
        // The high score is written as a plain number, balls and diamonds with an x in front.
        mainUI.updateHighScore(42);
        mainUI.updateNumberBall(3, true);
        mainUI.updateNumberDiamond(4);
        Assert.Equal(new[] { "42", "x3", "x4" }, new[] { text("Canvas/MainMenu/HighScore"), text("Canvas/MainMenu/Balls"), text("Canvas/MainMenu/Diamonds") });
    }

    [Fact]
    public void BarsComeByTimeAndSongsKnowTheirNeighboursStars() {
        click("Canvas/MainMenu/SongList/Cell0/Play");
        MusicController music = game.musicController;
        // Reaches the first note of the second bar in segment 0 and moves its start to 500, so the
        // queries trace: 0 gives one note, 400 none, 500 two, 600 one and 700 none.
        Hashtable secondBar = (Hashtable)((ArrayList)((ArrayList)((Hashtable)music.levelData.listSegments[0])["notes"])[1])[0];
        ((MusicNoteData)((ArrayList)secondBar["notes"])[0]).startTime = 500;
        Assert.Single(music.getNextNotes(0f));
        Assert.Null(music.getNextNotes(400f));
        Assert.Equal(2, music.getNextNotes(500f).Count);
        Assert.Single(music.getNextNotes(600f));
        Assert.Null(music.getNextNotes(700f));
        // One frame later the round label already reads Round 2.
        Host.Frame();
        Assert.Equal("Round 2", text("Canvas/GameContainer/Round"));

        string[] ids = ListSongController.listSongIds;
        // The neighbours' stars are read: for ids[1] the previous song has 3 and the next has 1,
        // while the first song has no previous and the last has no next, both giving 0.
        GameStatic.saveHighScoreStar(ids[0], 3);
        GameStatic.saveHighScoreStar(ids[2], 1);
        ListSongController songs = GameStatic.ins.mainUI.listSongController;
        Assert.Equal(new[] { 3, 1, 0, 0 }, new[] { songs.getStarOfLastSong(ids[1]), songs.getStarOfNextSong(ids[1]), songs.getStarOfLastSong(ids[0]), songs.getStarOfNextSong(ids[ids.Length - 1]) });
    }
}
