/*
 * Drives the main menu through clicks, scrolls, key presses and waits, then checks the results in
 * UI text, in which objects are shown, in GameStatic and GameSounds state, and in the console
 * output captured in reports. Each test starts from SceneTest's fresh scene and data folder. Saved
 * choices therefore carry over only within one test, including across its restart() calls, which
 * rebuild the scene on the same folder.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest {
    /// <summary>
    /// FIRST is the song in row Cell0 and SECOND the song in Cell2, because on a fresh start Cell1
    /// is the notice row.
    /// </summary>
    private const string FIRST = "katy-perry_part-of-me", SECOND = "katy-perry_the-one-that-got-away";

    /// <summary>
    /// The tests compare this with 0 to check which row the list has been placed on.
    /// </summary>
    private static float cellTop(int row) {
        return find("Canvas/MainMenu/SongList/Cell" + row).transform.localPosition.y;
    }

    [Fact]
    public void SongListTabsShowAllOrLikedSongs() {
        // One row per song plus one notice row; with N songs, songRows walks Cell0 through CellN
        // and stops at the first missing cell.
        Assert.Equal(ListSongController.listSongIds.Length + 1, songRows().Count);
        // On a fresh data folder only the first song is open, so the notice row comes right after
        // it and the second song sits in Cell2.
        Assert.Equal(new[] { "1 Part Of Me", "notice", "2 The One That Got Away" }, songRows().GetRange(0, 3));
        // A locked song starts with three ads to watch, shown as "x3".
        Assert.Equal("x3", text("Canvas/MainMenu/SongList/Cell2/Unlock/AdsLeft"));
        Assert.True(shown("Canvas/MainMenu/SongList/Cell2/Lock"));
        Assert.Equal(0, cellTop(0));

        // Liking the second song makes it the only favourite, so the favourites tab lists it
        // alone, renumbered as 1 and with no notice row.
        click("Canvas/MainMenu/SongList/Cell2/Like");
        click("Canvas/MainMenu/TabFavourites");
        Assert.Equal(new[] { "1 The One That Got Away" }, songRows());
        // The tab scrollbar switches tabs by its value: 0.2 brings back the full list with its
        // notice row, and 0.8 shows favourites again.
        Host.Scroll("Canvas/MainMenu/TabScrollbar", 0.2f);
        Assert.Equal(ListSongController.listSongIds.Length + 1, songRows().Count);
        Host.Scroll("Canvas/MainMenu/TabScrollbar", 0.8f);
        Assert.Single(songRows());
        // Going back to all songs resets the song list scrollbar to its top value of 0.
        click("Canvas/MainMenu/TabAllSongs");
        Assert.Equal(0, GameStatic.ins.mainUI.scrollbar.value);
    }

    [Fact]
    public void TheNoticeRowStandsBeforeTheFirstSongNotOpenedAndTheListJumpsThere() {
        // The range [1..4] takes indexes 1, 2 and 3, so with index 0 already open the first four
        // songs are opened.
        foreach (string id in ListSongController.listSongIds[1..4]) {
            GameStatic.ins.setSongStatus(id, 1);
        }
        // Clicking the tab again rebuilds the rows from the statuses just set.
        click("Canvas/MainMenu/TabAllSongs");
        // The notice now sits in Cell4, after song 4, and cell 3 (the last opened song) is placed
        // at 0.
        Assert.Equal(new[] { "1 Part Of Me", "2 The One That Got Away", "3 California Gurls", "4 Firework", "notice", "5 Et" }, songRows().GetRange(0, 6));
        Assert.Equal(0, cellTop(3));

        // A song after one with 2 stars is opened by them, though still locked.
        GameStatic.saveHighScoreStar(ListSongController.listSongIds[3], 2);
        // Two stars on song 4 (index 3) open song 5, so the notice moves one row further down.
        click("Canvas/MainMenu/TabAllSongs");
        Assert.Equal(new[] { "4 Firework", "5 Et", "notice", "6 Last Friday Night" }, songRows().GetRange(3, 4));
        // Cell4 now holds song 5, which is opened but still shows its lock.
        Assert.True(shown("Canvas/MainMenu/SongList/Cell4/Lock"));
    }

    [Fact]
    public void TheFirstStartUnlocksSongsByTheirOwnOrThePreviousStarsOnce() {
        string[] ids = ListSongController.listSongIds;
        // Clearing all saved preferences makes the next restart behave as a first start.
        PlayerPrefs.DeleteAll();
        GameStatic.saveHighScoreStar(ids[5], 2);
        GameStatic.saveHighScoreStar(ids[9], 1);
        restart();
        // On the first start, ids[5] unlocks by its own two stars and ids[6] by the two stars of
        // the song before it. One star on ids[9] unlocks neither ids[9] nor ids[10], and ids[4]
        // has no stars before or on it.
        Assert.True(GameStatic.ins.isSongUnlock(ids[0]));
        Assert.True(GameStatic.ins.isSongUnlock(ids[5]));
        Assert.True(GameStatic.ins.isSongUnlock(ids[6]));
        Assert.False(GameStatic.ins.isSongUnlock(ids[4]));
        Assert.False(GameStatic.ins.isSongUnlock(ids[9]));
        Assert.False(GameStatic.ins.isSongUnlock(ids[10]));

        // The first-start pass does not run again, so three stars saved later leave ids[9] locked
        // after a restart.
        GameStatic.saveHighScoreStar(ids[9], 3);
        restart();
        Assert.False(GameStatic.ins.isSongUnlock(ids[9]));
    }

    [Fact]
    public void LikeTogglesAFavouriteWithItsToast() {
        // Each click flips the favourite flag and the heart, with a toast naming the change.
        click("Canvas/MainMenu/SongList/Cell0/Like");
        Assert.True(GameStatic.ins.isFavoriteSong(FIRST));
        Assert.Equal("Add to favorite success!", text("Canvas/Toast"));
        Assert.True(shown("Canvas/MainMenu/SongList/Cell0/Like/Liked"));
        click("Canvas/MainMenu/SongList/Cell0/Like");
        Assert.False(GameStatic.ins.isFavoriteSong(FIRST));
        Assert.Equal("Remove from favorite!", text("Canvas/Toast"));
        // After a 2.1 second wait the toast is gone.
        Host.Wait(2.1f);
        Assert.False(shown("Canvas/Toast"));
    }

    [Fact]
    public void ThreeRewardedAdsUnlockASong() {
        // Each click plays one rewarded ad and raises the song's count, so the label goes from x3
        // to x2.
        click("Canvas/MainMenu/SongList/Cell2/Unlock");
        Assert.Equal(1, GameStatic.ins.getNumberAdsOfSong(SECOND));
        Assert.Equal("x2", text("Canvas/MainMenu/SongList/Cell2/Unlock/AdsLeft"));
        click("Canvas/MainMenu/SongList/Cell2/Unlock");
        click("Canvas/MainMenu/SongList/Cell2/Unlock");
        // The third ad unlocks the song and opens a dialog naming it; the notice row then moves
        // behind song 2.
        Assert.True(GameStatic.ins.isSongUnlock(SECOND));
        Assert.Equal("The One That Got Away", text("Canvas/UnlockSong/Song"));
        Assert.Equal(new[] { "1 Part Of Me", "2 The One That Got Away", "notice" }, songRows().GetRange(0, 3));
        click("Canvas/UnlockSong/Close");
        Assert.False(shown("Canvas/UnlockSong"));

        // With both ad networks set to no fill, the restart rebuilds the scene with no ad to show.
        UnityEngine.Advertisements.Advertisement.noFill = true;
        GoogleMobileAds.Api.MobileAds.noFill = true;
        restart();
        // After the restart, Cell3 holds song 3 (index 2), because the notice row now fills Cell2;
        // its ad count stays 0.
        click("Canvas/MainMenu/SongList/Cell3/Unlock");
        Assert.Equal("No ads avaiable now! Please try later!", text("Canvas/Toast"));
        Assert.Equal(0, GameStatic.ins.getNumberAdsOfSong(ListSongController.listSongIds[2]));
    }

    [Fact]
    public void MusicAndSoundSettingsAreSavedAndSetTheVolumes() {
        // Each toggle flips its label and sets its channel volume to 0 or 1; restart shows that
        // both settings were saved.
        click("Canvas/MainMenu/Music");
        Assert.Equal("Music: Off", text("Canvas/MainMenu/Music/Text"));
        Assert.Equal(0, GameSounds.ins.audioMusic.volume);
        click("Canvas/MainMenu/Sound");
        Assert.Equal("Sound: Off", text("Canvas/MainMenu/Sound/Text"));
        restart();
        Assert.Equal(0, GameSounds.ins.audioMusic.volume);
        Assert.Equal(0, GameSounds.ins.audioSound.volume);
        click("Canvas/MainMenu/Music");
        Assert.Equal("Music: On", text("Canvas/MainMenu/Music/Text"));
        Assert.Equal(1, GameSounds.ins.audioMusic.volume);

        // Opening a song stops the menu music, and Escape returns to the menu and starts the
        // MenuMusic clip again.
        Assert.True(GameSounds.ins.audioMusic.isPlaying);
        click("Canvas/MainMenu/SongList/Cell0/Play");
        Assert.False(GameSounds.ins.audioMusic.isPlaying);
        Host.Key(KeyCode.Escape);
        Assert.True(GameSounds.ins.audioMusic.isPlaying);
        Assert.Equal("MenuMusic", GameSounds.ins.audioMusic.clip.name);
    }

    [Fact]
    public void TheStoreSellsAndSelectsBalls() {
        click("Canvas/MainMenu/Store");
        // Ball 0 starts selected with 0 diamonds; ball 1 costs 100 and ball 6 costs 1000.
        Assert.Equal("0", text("Canvas/Store/Diamonds"));
        Assert.Equal("Selected", text("Canvas/Store/Balls/BallSelected0/State"));
        Assert.Equal("Locked", text("Canvas/Store/Balls/BallSelected1/State"));
        Assert.Equal("100", text("Canvas/Store/Balls/BallSelected1/Price/Text"));
        Assert.Equal("1000", text("Canvas/Store/Balls/BallSelected6/Price/Text"));

        // Without enough diamonds, clicking a locked ball changes nothing.
        click("Canvas/Store/Balls/BallSelected1");
        Assert.Equal(0, GameStatic.getBallSelected());
        Assert.Equal("Locked", text("Canvas/Store/Balls/BallSelected1/State"));

        // With 150 diamonds the purchase costs 100, leaving 50. Ball 1 is then unlocked and
        // selected, and ball 0's state text becomes empty.
        GameStatic.addDiamond(150);
        click("Canvas/Store/Balls/BallSelected1");
        Assert.Equal(1, GameStatic.getBallSelected());
        Assert.True(GameStatic.isUnlockBall(1));
        Assert.Equal("50", text("Canvas/Store/Diamonds"));
        Assert.Equal("Selected", text("Canvas/Store/Balls/BallSelected1/State"));
        Assert.Equal("", text("Canvas/Store/Balls/BallSelected0/State"));

        // An owned ball is selected again with no purchase.
        click("Canvas/Store/Balls/BallSelected0");
        Assert.Equal(0, GameStatic.getBallSelected());
        click("Canvas/Store/Close");
        Assert.False(shown("Canvas/Store"));
    }

    [Fact]
    public void TheTutorialStepsThroughAndStartsAgain() {
        Tutorial tutorial = GameStatic.ins.tutorial;
        // Next steps through the three pages by index; the Next click on the last page closes the
        // tutorial, and reopening starts at page 0.
        click("Canvas/MainMenu/Tutorial");
        Assert.Equal(tutorial.descriptions[0], text("Canvas/Tutorial/Description"));
        click("Canvas/Tutorial/Next");
        click("Canvas/Tutorial/Next");
        Assert.Equal(tutorial.descriptions[2], text("Canvas/Tutorial/Description"));
        Assert.Equal(tutorial.sprites[2], tutorial.currentImage.sprite);
        click("Canvas/Tutorial/Next");
        Assert.False(shown("Canvas/Tutorial"));
        click("Canvas/MainMenu/Tutorial");
        Assert.Equal(tutorial.descriptions[0], text("Canvas/Tutorial/Description"));
    }

    [Fact]
    public void TheLeaderboardSignsInFirst() {
        // SceneTest starts each test with Google Play services not connected, so the first click
        // only signs in and the second shows the leaderboard.
        click("Canvas/MainMenu/Leaderboard");
        Assert.Contains("[sign-in] player signed in", reports.ToString());
        Assert.DoesNotContain("[leaderboard] shown", reports.ToString());
        click("Canvas/MainMenu/Leaderboard");
        Assert.Contains("[leaderboard] shown", reports.ToString());
    }

    [Fact]
    public void ShareWritesAScreenshotAndSharesTheText() {
        click("Canvas/MainMenu/Share");
        // The 0.6 second wait lets the screenshot be written. The report then carries the share
        // text, an empty url, and the image path joined to the data folder with "/".
        Host.Wait(0.6f);
        string image = Path.Combine(dataFolder, AppUtil.IMAGE_FILE_NAME_SHARE);
        Assert.Contains("[share] text=" + GameConfig.SHARE_TEXT + " url= image=" + dataFolder + "/" + AppUtil.IMAGE_FILE_NAME_SHARE, reports.ToString());
        Assert.True(File.Exists(image));
    }

    [Fact]
    public void RemoveAdsAnswersUnpaidUnlessPaid() {
        // An unpaid answer leaves the remove-ads button in place.
        click("Canvas/MainMenu/RemoveAds");
        Assert.Contains("[billing] purchase remove_ads: unpaid", reports.ToString());
        Assert.True(shown("Canvas/MainMenu/RemoveAds"));

        // A paid answer hides the button. Reports are cleared before restart, so the banner check
        // looks only at the new start, which shows no banner, loads no rewarded video and keeps
        // the button hidden.
        Billing.Store.answerPaid = true;
        click("Canvas/MainMenu/RemoveAds");
        Assert.False(shown("Canvas/MainMenu/RemoveAds"));
        reports.GetStringBuilder().Clear();
        restart();
        Assert.DoesNotContain("[AdMob] banner shown", reports.ToString());
        Assert.Null(AdsManager.ins.bannerView);
        Assert.False(GoogleMobileAds.Api.RewardBasedVideoAd.Instance.IsLoaded());
        Assert.False(shown("Canvas/MainMenu/RemoveAds"));
    }

    [Fact]
    public void MenuButtonsContinueOpenSpeedUpStepTheTuneAndQuit() {
        // Each Like click plays a note. The pattern expects Note60, Note60, Note67 in that order,
        // with no capital N between them, so the tune steps forward on each click.
        click("Canvas/MainMenu/SongList/Cell0/Like");
        click("Canvas/MainMenu/SongList/Cell0/Like");
        click("Canvas/MainMenu/SongList/Cell0/Like");
        Assert.Matches("Note60[^N]*Note60[^N]*Note67", reports.ToString());

        click("Canvas/MainMenu/MoreGames");
        Assert.Contains("[url] opened " + GameConfig.DEV_URL, reports.ToString());
        // Speed doubles Time.timeScale, and Continue hides the menu and switches to the game
        // screen.
        click("Canvas/MainMenu/Speed");
        Assert.Equal(2, Time.timeScale);
        click("Canvas/MainMenu/Continue");
        Assert.False(shown("Canvas/MainMenu"));
        Assert.Equal(GameStatic.GAME_SCREEN.GAME_SCREEN, GameStatic.ins.currentScreen);

        // Escape on the main menu quits the game.
        GameStatic.ins.mainUI.showMainMenu();
        Host.Key(KeyCode.Escape);
        Assert.True(Host.quit);
    }
}
