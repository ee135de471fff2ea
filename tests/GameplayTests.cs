/*
 * Plays songs through the scene and checks what the player sees: scoring of tapped and held tiles,
 * stars, bonus time and faster rounds, losing by a missed tile or a wrong tap, revival through
 * rewarded ads at most twice, the results screen with rank, the rate popup, song unlocking and
 * keyboard keys. Each test moves through the UI with SceneTest's helpers (click, playSong,
 * playTiles, tapTile, waitUntil) and Host's taps, holds, keys and waits, then asserts on UI texts,
 * visibility, game state, tile positions and reports.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests : SceneTest {
    /// <summary>
    /// The id of the song in Cell0, Part Of Me, used to read its saved high score and stars.
    /// </summary>
    private const string SONG = "katy-perry_part-of-me";

    // Loses the run: the next tile reaches the bottom untouched.
    private void loseRun() {
        // Nothing is touched here, so this only waits for the next tile to be missed; it fails if
        // neither the revival dialog nor the results appear before waitUntil gives up.
        Assert.True(waitUntil(() => shown("Canvas/GameResult/RevivalDialog") || shown("Canvas/GameResult/ResultScreen")));
    }

    [Fact]
    public void PlayingASongScoresTappedAndHeldTiles() {
        // Opening the song shows its name and high score, but tiles only appear after ButtonStart:
        // four of them, all above y 0.
        click("Canvas/MainMenu/SongList/Cell0/Play");
        Assert.False(shown("Canvas/MainMenu"));
        Assert.Equal("Song: Part Of Me", text("Canvas/GameContainer/BottomInfo/Song"));
        Assert.Equal("HighScore: 0", text("Canvas/GameContainer/BottomInfo/HighScore"));
        click("Canvas/GameContainer/ButtonStart");
        Host.Wait(0.1f);
        Assert.Equal(4, tiles().Count);
        Assert.All(tiles(), b => Assert.True(b.transform.position.y > 0));

        // One tile gives 1 and two more give 3, each playing its note at volume 0.5; the fourth
        // tile is worth 2, so the score goes from 3 to 5 and a +2 score text appears.
        playTiles(1);
        Assert.Equal("1", text("Canvas/GameContainer/Score"));
        playTiles(2);
        Assert.Equal("3", text("Canvas/GameContainer/Score"));
        Assert.Contains("[sound] Note64 pitch 1 volume 0.5", reports.ToString());
        Assert.Contains("[sound] Note67 pitch 1 volume 0.5", reports.ToString());

        playTiles(1);
        Assert.Equal("5", text("Canvas/GameContainer/Score"));
        Assert.Contains("ScoreText(Clone): +2", Host.Show());
    }

    [Fact]
    public void PassingTilesGivesStarsThenBonusTimeThenFasterRounds() {
        // After four tiles the first star comes with one more speed; bonus time then gives the
        // second star, one more speed, a countdown from 3 to Start and the second background.
        playSong();
        float speed = game.boxSpeed;
        playTiles(4);
        Assert.Equal(1, game.currentStar);
        Assert.True(shown("Canvas/GameContainer/Star1"));
        Assert.True(shown("World/EffectBubble"));
        Assert.Equal(speed + 1, game.boxSpeed);
        Assert.True(waitUntil(() => shown("Canvas/GameContainer/Round")));
        Assert.Equal("Bonus Time", text("Canvas/GameContainer/Round"));
        Assert.Equal("3", text("Canvas/GameContainer/StartCountDown"));
        Assert.Equal(2, game.currentStar);
        Assert.True(shown("World/EffectStar"));
        Assert.Equal(speed + 2, game.boxSpeed);
        Assert.True(waitUntil(() => text("Canvas/GameContainer/StartCountDown") == "Start"));
        Assert.Equal("Background2", game.imageBackground.sprite.name);

        // Bonus tiles score 2 and may be missed.
        BoxBase bonus = nextTile();
        // The four tiles before scored 5, so the 2 point bonus tile brings the score to 7.
        Assert.Equal(GameController.BOX_SQUARE_BONUS, bonus.num);
        tapTile(bonus);
        Assert.Equal("7", text("Canvas/GameContainer/Score"));
        Assert.True(waitUntil(() => shown("Canvas/GameContainer/Round") && text("Canvas/GameContainer/Round") == "Round 2"));
        // Each stage adds 1 to boxSpeed: Round 2 is speed + 3, the third star speed + 4, then
        // Round 3 and after it Endless.
        Assert.Equal(speed + 3, game.boxSpeed);

        playTiles(4);
        Assert.True(waitUntil(() => game.currentStar == 3));
        Assert.Equal(speed + 4, game.boxSpeed);
        Assert.True(waitUntil(() => shown("Canvas/GameContainer/Round") && text("Canvas/GameContainer/Round") == "Round 3"));
        playTiles(4);
        Assert.True(waitUntil(() => shown("Canvas/GameContainer/Round") && text("Canvas/GameContainer/Round") == "Endless"));
    }

    [Fact]
    public void AMissedTileEndsTheRunAndOffersRevival() {
        // After one tile nothing is tapped, so the next tile reaches the bottom: the fail marker
        // lands in that untouched tile's lane, Note21 plays at 0.5, and the state goes from
        // PRE_GAME_OVER to GAME_OVER.
        playSong();
        playTiles(1);
        Assert.True(waitUntil(() => shown("World/BoxSelectedFail")));
        Assert.Equal(GameController.GAME_STATE.PRE_GAME_OVER, game.gameState);
        Assert.Contains("[sound] Note21 pitch 1 volume 0.5", reports.ToString());
        Assert.Contains(tiles(), b => !b.isTouched && b.transform.position.x == game.boxSelectedFail.transform.position.x);

        loseRun();
        Assert.Equal(GameController.GAME_STATE.GAME_OVER, game.gameState);
        // The dialog shows score and best of 1, one star and a countdown from 20 that drops by one
        // each second; the high score and its star are saved for the song.
        Assert.Equal("Score: 1", text("Canvas/GameResult/RevivalDialog/Score"));
        Assert.Equal("Best: 1", text("Canvas/GameResult/RevivalDialog/Best"));
        Assert.Equal("20", text("Canvas/GameResult/RevivalDialog/CountDown"));
        Assert.True(shown("Canvas/GameResult/RevivalDialog/Star1"));
        Assert.False(shown("Canvas/GameResult/RevivalDialog/Star2"));
        Assert.Equal(1, GameStatic.getHighScore(SONG));
        Assert.Equal(1, GameStatic.getHighScoreStar(SONG));
        Host.Wait(1);
        Assert.Equal("19", text("Canvas/GameResult/RevivalDialog/CountDown"));
    }

    [Fact]
    public void ATapInAnEmptyLaneBesideATileEndsTheRun() {
        playSong();
        // A tap where no tile is near leaves the game playing.
        Host.Tap(540, 100);
        Assert.Equal(GameController.GAME_STATE.PLAYING, game.gameState);

        BoxBase first = nextTile();
        Vector2 p = screenOf(first, first.sizeY / 2);
        // Moves 270 across from the tile's x, to the right when it is left of 540 and to the left
        // otherwise, so the tap hits the neighbouring lane at the tile's height.
        float lane = p.x < 540 ? p.x + 270 : p.x - 270;
        Host.Tap(lane, p.y);
        Assert.Equal(GameController.GAME_STATE.PRE_GAME_OVER, game.gameState);
        // A wrong tap plays Note21 at volume 1, unlike the 0.5 of a missed tile, and the fail
        // marker sits at the tile's height in the tapped lane.
        Assert.Contains("[sound] Note21 pitch 1 volume 1", reports.ToString());
        Assert.Equal(first.transform.position.y, game.boxSelectedFail.transform.position.y);
        Assert.NotEqual(first.transform.position.x, game.boxSelectedFail.transform.position.x);
        loseRun();
        Assert.True(shown("Canvas/GameResult/RevivalDialog"));
    }

    [Fact]
    public void RevivalWatchesAnAdAndGoesOnTwiceAtMost() {
        playSong();
        playTiles(1);
        loseRun();
        // The container's 2 s ease up at the miss ends first, or its last frames undo the revival's move.
        Host.Wait(1);
        // The first revival uses Unity's rewarded video, closes the dialog, counts one revival and
        // moves the lowest untouched tile back to the first start position; play waits for
        // ButtonStart again.
        click("Canvas/GameResult/RevivalDialog/Revive");
        Assert.Contains("[Unity Ads] rewardedVideo shown", reports.ToString());
        Assert.False(shown("Canvas/GameResult/RevivalDialog"));
        Assert.Equal(1, GameStatic.ins.numberRevival);
        BoxBase lowest = tiles().First(b => !b.isTouched);
        Assert.Equal(game.defaulBoxPos[0].position.y, lowest.transform.position.y, 3);
        click("Canvas/GameContainer/ButtonStart");
        Assert.Equal(GameController.GAME_STATE.PLAYING, game.gameState);

        // Lost by a tap beside the next tile, with the tiles just played still below it.
        playTiles(2);
        Vector2 p = screenOf(nextTile(), 1);
        Host.Tap(p.x < 540 ? p.x + 270 : p.x - 270, p.y);
        loseRun();
        Assert.True(shown("Canvas/GameResult/RevivalDialog"));
        // Through AdMob's video, whose reload then fails: that failure is no second answer.
        UnityEngine.Advertisements.Advertisement.noFill = true;
        GoogleMobileAds.Api.MobileAds.noFill = true;
        click("Canvas/GameResult/RevivalDialog/Revive");
        // AdMob's rewarded video is used when Unity has no fill, and the results screen stays
        // hidden despite the failed reload.
        Assert.Contains("[AdMob] rewarded video shown", reports.ToString());
        Assert.False(shown("Canvas/GameResult/ResultScreen"));
        // After this revival even the first tile in the list is untouched and sits at the first
        // start position.
        lowest = tiles().First();
        Assert.False(lowest.isTouched);
        Assert.Equal(game.defaulBoxPos[0].position.y, lowest.transform.position.y, 3);
        click("Canvas/GameContainer/ButtonStart");
        Assert.Equal(2, GameStatic.ins.numberRevival);
        loseRun();
        // The third loss after two revivals goes straight to the results, with no revival dialog.
        Assert.True(shown("Canvas/GameResult/ResultScreen"));
        Assert.False(shown("Canvas/GameResult/RevivalDialog"));
    }

    [Fact]
    public void WithoutAnAdOrInTimeTheRevivalGivesTheResults() {
        UnityEngine.Advertisements.Advertisement.noFill = true;
        GoogleMobileAds.Api.MobileAds.noFill = true;
        // With neither network able to fill, Revive shows the results at once and no revival is
        // counted.
        restart();
        playSong();
        loseRun();
        click("Canvas/GameResult/RevivalDialog/Revive");
        Assert.True(shown("Canvas/GameResult/ResultScreen"));
        Assert.Equal(0, GameStatic.ins.numberRevival);

        click("Canvas/GameResult/ResultScreen/Replay");
        click("Canvas/GameContainer/ButtonStart");
        loseRun();
        // At 19 s the dialog is still up; 1.1 s later its 20 s countdown has run out and the
        // results replace it.
        Host.Wait(19);
        Assert.True(shown("Canvas/GameResult/RevivalDialog"));
        Host.Wait(1.1f);
        Assert.False(shown("Canvas/GameResult/RevivalDialog"));
        Assert.True(shown("Canvas/GameResult/ResultScreen"));
    }

    [Fact]
    public void ResultsShowTheRunAndItsRankThenHomeOrReplay() {
        playSong();
        playTiles(1);
        loseRun();
        click("Canvas/GameResult/RevivalDialog/NoThanks");
        Assert.Equal("Part Of Me", text("Canvas/GameResult/ResultScreen/Song"));
        Assert.Equal("1", text("Canvas/GameResult/ResultScreen/Score"));
        Assert.Equal("Best 1", text("Canvas/GameResult/ResultScreen/Best"));
        // The results show song, score, best, speed, one star and, after a second, the rank 1/1.
        Assert.Equal("Speed: x1.1", text("Canvas/GameResult/ResultScreen/Speed"));
        Assert.True(shown("Canvas/GameResult/ResultScreen/Star1"));
        Assert.False(shown("Canvas/GameResult/ResultScreen/Star2"));
        Host.Wait(1);
        Assert.Equal("1/1", text("Canvas/GameResult/ResultScreen/Rank"));

        click("Canvas/GameResult/ResultScreen/Home");
        Assert.True(shown("Canvas/MainMenu"));
        Assert.False(shown("Canvas/GameResult/ResultScreen"));
        playSong();
        playTiles(3);
        loseRun();
        click("Canvas/GameResult/RevivalDialog/NoThanks");
        Host.Wait(1);
        // A second run of three tiles raises best to 3 and the rank reads 1/2.
        Assert.Equal("Best 3", text("Canvas/GameResult/ResultScreen/Best"));
        Assert.Equal("1/2", text("Canvas/GameResult/ResultScreen/Rank"));

        // Replay resets the game: start button shown, score 0 and no tiles.
        click("Canvas/GameResult/ResultScreen/Replay");
        Assert.False(shown("Canvas/GameResult/ResultScreen"));
        Assert.True(shown("Canvas/GameContainer/ButtonStart"));
        Assert.Equal("0", text("Canvas/GameContainer/Score"));
        Assert.Empty(tiles());

        // A run lost with a finger still on a tile: that tile counts for nothing in the replay.
        click("Canvas/GameContainer/ButtonStart");
        BoxBase first = nextTile();
        // Waits until the first tile is within 0.2 of the bottom line, then holds the second tile
        // for 0.3 s, so the run is lost with that tile still held.
        Assert.True(waitUntil(() => first.transform.position.y < game.bottom1Transform.position.y + 0.2f));
        Vector2 p = screenOf(tiles()[1], 1);
        Host.Hold(p.x, p.y, 0.3f);
        loseRun();
        click("Canvas/GameResult/RevivalDialog/NoThanks");
        click("Canvas/GameResult/ResultScreen/Replay");
        click("Canvas/GameContainer/ButtonStart");
        playTiles(1);
        // A single tile in the replay scores exactly 1, so the tile held in the lost run adds
        // nothing.
        Assert.Equal("1", text("Canvas/GameContainer/Score"));
    }

    [Fact]
    public void TheRatePopupShowsAtRandomAndOpensTheStorePage() {
        // RandomShow only sometimes shows the popup, so it is called up to 100 times until it
        // does.
        for (int i = 0; i < 100 && !shown("Canvas/RatePopup"); i++) {
            GameStatic.ins.ratePopup.RandomShow();
        }
        click("Canvas/RatePopup/Rate");
        // Rate opens the store page at GAME_URL and closes the popup.
        Assert.Contains("[url] opened " + GameConfig.GAME_URL, reports.ToString());
        Assert.False(shown("Canvas/RatePopup"));
    }

    [Fact]
    public void TwoStarsUnlockTheNextSongAndItsPromptPlaysIt() {
        playSong();
        playTiles(4);
        Assert.True(waitUntil(() => game.currentStar == 2));
        loseRun();
        click("Canvas/GameResult/RevivalDialog/NoThanks");
        // Two stars are enough to unlock the next song as soon as the results open.
        Assert.True(GameStatic.ins.isSongUnlock("katy-perry_the-one-that-got-away"));
        // The unlock prompt is still hidden 0.9 s after the results and shows by 1.1 s.
        Host.Wait(0.9f);
        Assert.False(shown("Canvas/UnlockSong"));
        Host.Wait(0.2f);
        Assert.Equal("The One That Got Away", text("Canvas/UnlockSong/Song"));

        // Play on the prompt closes it and starts the unlocked song.
        click("Canvas/UnlockSong/Play");
        Assert.False(shown("Canvas/UnlockSong"));
        Assert.Equal("Song: The One That Got Away", text("Canvas/GameContainer/BottomInfo/Song"));
    }

    [Fact]
    public void KeysGoBackPlayNotesAndPause() {
        click("Canvas/MainMenu/SongList/Cell0/Play");
        // Escape from the song screen goes back to the main menu without quitting.
        Host.Key(KeyCode.Escape);
        Assert.True(shown("Canvas/MainMenu"));
        Assert.False(Host.quit);

        foreach (KeyCode key in new[] { KeyCode.A, KeyCode.S, KeyCode.D, KeyCode.F, KeyCode.G }) {
            Host.Key(key);
        }
        // The five keys together play three Instrument1 pitches and the Note21 and Note22 samples,
        // each at volume 0.5.
        string sounds = reports.ToString();
        Assert.Contains("[sound] Instrument1 pitch 0.354 volume 0.5", sounds);
        Assert.Contains("[sound] Instrument1 pitch 0.375 volume 0.5", sounds);
        Assert.Contains("[sound] Instrument1 pitch 0.397 volume 0.5", sounds);
        Assert.Contains("[sound] Note21 pitch 1 volume 0.5", sounds);
        Assert.Contains("[sound] Note22 pitch 1 volume 0.5", sounds);

        playSong();
        Host.Wait(0.2f);
        // P freezes the tiles, so after 0.5 s the first tile has not moved; L lets them fall
        // again.
        Host.Key(KeyCode.P);
        float y = tiles()[0].transform.position.y;
        Host.Wait(0.5f);
        Assert.Equal(y, tiles()[0].transform.position.y);
        Host.Key(KeyCode.L);
        Assert.True(tiles()[0].transform.position.y < y);

        loseRun();
        // Escape on the revival dialog goes to the results, and a second Escape goes to the main
        // menu, neither quitting the game.
        Host.Key(KeyCode.Escape);
        Assert.True(shown("Canvas/GameResult/ResultScreen"));
        Assert.False(shown("Canvas/GameResult/RevivalDialog"));
        Host.Key(KeyCode.Escape);
        Assert.True(shown("Canvas/MainMenu"));
        Assert.False(Host.quit);
    }
}
