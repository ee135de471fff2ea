using System.Linq;
using UnityEngine;
using Xunit;

public class GameplayTests : SceneTest {
    private const string SONG = "katy-perry_part-of-me";

    // Loses the run: the next tile reaches the bottom untouched.
    private void loseRun() {
        Assert.True(waitUntil(() => shown("Canvas/GameResult/RevivalDialog") || shown("Canvas/GameResult/ResultScreen")));
    }

    [Fact]
    public void PlayingASongScoresTappedAndHeldTiles() {
        click("Canvas/MainMenu/SongList/Cell0/Play");
        Assert.False(shown("Canvas/MainMenu"));
        Assert.Equal("Song: Part Of Me", text("Canvas/GameContainer/BottomInfo/Song"));
        Assert.Equal("HighScore: 0", text("Canvas/GameContainer/BottomInfo/HighScore"));
        click("Canvas/GameContainer/ButtonStart");
        Host.Wait(0.1f);
        Assert.Equal(4, tiles().Count);
        Assert.All(tiles(), b => Assert.True(b.transform.position.y > 0));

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
        Assert.Equal(GameController.BOX_SQUARE_BONUS, bonus.num);
        tapTile(bonus);
        Assert.Equal("7", text("Canvas/GameContainer/Score"));
        Assert.True(waitUntil(() => shown("Canvas/GameContainer/Round") && text("Canvas/GameContainer/Round") == "Round 2"));
        Assert.Equal(speed + 3, game.boxSpeed);

        playTiles(4);
        Assert.True(waitUntil(() => game.currentStar == 3));
        Assert.Equal(speed + 4, game.boxSpeed);
        Assert.True(waitUntil(() => shown("Canvas/GameContainer/Round") && text("Canvas/GameContainer/Round") == "Round 3"));
        playTiles(4);
        Assert.True(waitUntil(() => shown("Canvas/GameContainer/Round") && text("Canvas/GameContainer/Round") == "Endless"));
    }
}
