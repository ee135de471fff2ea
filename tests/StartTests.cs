/*
 * Checks the first screen shown after start, and the level data that MusicController loads for one
 * song and hands out bar by bar.
 */
using System.Collections;
using UnityEngine;
using Xunit;

public class StartTests : SceneTest {
    [Fact]
    public void StartShowsTheMainMenuWithTheFirstSongUnlocked() {
        // Host.Show returns the shown objects as text lines such as "path: text", "button path" or
        // "path: locked", so each check searches that dump.
        string screen = Host.Show();
        Assert.Contains("Canvas/MainMenu/SongList/Cell0/Name: Part Of Me", screen);
        Assert.Contains("button Canvas/MainMenu/SongList/Cell0/Play", screen);
        Assert.DoesNotContain("Canvas/MainMenu/SongList/Cell0/Lock", screen);
        Assert.Contains("Canvas/MainMenu/SongList/Cell2/Name: The One That Got Away", screen);
        Assert.Contains("Canvas/MainMenu/SongList/Cell2/Lock: locked", screen);
        Assert.Contains("Canvas/MainMenu/SongList/Cell2/Unlock/AdsLeft: x3", screen);
        Assert.DoesNotContain("button Canvas/MainMenu/SongList/Cell2/Play", screen);
        Assert.Contains("[sound] MenuMusic", reports.ToString());
    }

    [Fact]
    public void LevelBarsAreHandedOutInOrderOnce() {
        // The despacito level has 4 notes and star thresholds of 1, 4 and 8.
        MusicController music = new MusicController("despacito", GameStatic.ins.gameController);
        Assert.Equal("Despacito", music.levelData.songName);
        Assert.Equal(4, music.levelData.numNote);
        Assert.Equal(new[] { 1, 4, 8 }, new[] { music.levelData.numberNoteStar1, music.levelData.numberNoteStar2, music.levelData.numberNoteStar3 });
        // Successive calls return the bars in order, with 1 entry and then 2 entries. The third
        // bar begins with a long note holding 3 notes, and the next call returns null at the end.
        Assert.Single(music.getNextNotes());
        Assert.Equal(2, music.getNextNotes().Count);
        Hashtable longNote = (Hashtable)music.getNextNotes()[0];
        Assert.Equal(3, ((ArrayList)longNote["notes"]).Count);
        Assert.Null(music.getNextNotes());
        // resetData starts handing out bars again from the first one.
        music.resetData();
        Assert.Single(music.getNextNotes());
    }
}
