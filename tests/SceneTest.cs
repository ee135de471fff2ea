using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh scene built by the start, in a fresh data folder, after its first
// frame, and drives it through the host commands' calls; what the stand-ins report is kept.
public abstract class SceneTest : IDisposable {
    private readonly TextWriter stdout = Console.Out, stderr = Console.Error;
    protected readonly StringWriter reports = new StringWriter(), log = new StringWriter();
    protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());

    protected SceneTest() {
        Host.Unload();
        GameStatic.IsConnectedGooglePlayService = false;
        Application.persistentDataPath = dataFolder;
        Console.SetOut(reports);
        Console.SetError(log);
        GameSparks.Core.GSServer.events.Clear();
        UnityEngine.Advertisements.Advertisement.noFill = false;
        GoogleMobileAds.Api.MobileAds.noFill = false;
        Billing.Store.answerPaid = false;
        Boot.buildScene();
        Host.Frame();
    }

    // The game started again on the same data folder.
    protected static void restart() {
        Host.Unload();
        Boot.buildScene();
        Host.Frame();
    }

    public void Dispose() {
        Host.Unload();
        Console.SetOut(stdout);
        Console.SetError(stderr);
        Directory.Delete(dataFolder, true);
    }

    protected static GameController game { get { return GameStatic.ins.gameController; } }

    protected static GameObject find(string path) {
        return GameObject.Find(path);
    }

    // The tiles coming down, lowest first.
    protected static List<BoxBase> tiles() {
        return game.boxSquarePool.listInUse.Concat(game.boxSquareLongPool.listInUse).Concat(game.boxSquareBonusPool.listInUse)
            .Select(go => go.GetComponent<BoxBase>()).OrderBy(b => b.transform.position.y).ToList();
    }

    // Screen pixels of a point on a tile, dy units above its bottom.
    protected static Vector2 screenOf(BoxBase box, float dy) {
        float h = Camera.main.orthographicSize, w = h * Camera.main.aspect;
        Vector3 p = box.transform.position;
        return new Vector2((p.x + w) / (2 * w) * Screen.width, (p.y + dy + h) / (2 * h) * Screen.height);
    }

    protected static void tapTile(BoxBase box) {
        Vector2 p = screenOf(box, box.sizeY / 2);
        Host.Tap(p.x, p.y);
    }

    // Waits until the lowest untouched tile is in the lower half of the screen, and gives it.
    protected static BoxBase nextTile() {
        for (int i = 0; i < 600; i++) {
            BoxBase box = tiles().FirstOrDefault(b => !b.isTouched && b.gameObject.activeSelf);
            if (box != null && box.transform.position.y < 0) {
                return box;
            }
            Host.Frame();
        }
        return null;
    }

    // Plays the next count tiles as a player would: taps the square ones, holds the long ones.
    protected static void playTiles(int count) {
        for (int i = 0; i < count; i++) {
            BoxBase box = nextTile();
            if (box.num > 1 && box.num != GameController.BOX_SQUARE_BONUS) {
                Vector2 p = screenOf(box, 0.5f);
                Host.Hold(p.x, p.y, 0.3f);
            }
            else {
                tapTile(box);
            }
        }
    }

    protected static bool waitUntil(Func<bool> condition, float seconds = 30) {
        for (int i = 0; i < seconds * 60 && !condition(); i++) {
            Host.Frame();
        }
        return condition();
    }

    protected static bool shown(string path) {
        GameObject go = GameObject.Find(path);
        return go != null;
    }

    protected void playSong(string playButton = "Canvas/MainMenu/SongList/Cell0/Play") {
        click(playButton);
        click("Canvas/GameContainer/ButtonStart");
    }

    protected static string text(string path) {
        return GameObject.Find(path).GetComponent<UnityEngine.UI.Text>().text;
    }

    // The rows of the song list: their number and name, or "notice".
    protected static List<string> songRows() {
        List<string> rows = new List<string>();
        for (GameObject cell; (cell = GameObject.Find("Canvas/MainMenu/SongList/Cell" + rows.Count)) != null; ) {
            Transform name = cell.transform.Find("Name");
            rows.Add(name == null ? "notice" : cell.transform.Find("Index").GetComponent<UnityEngine.UI.Text>().text + " " + name.GetComponent<UnityEngine.UI.Text>().text);
        }
        return rows;
    }

    protected void click(string path) {
        Assert.True(Host.Click(path), "no active button at " + path);
    }
}
