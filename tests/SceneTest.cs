using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a fresh scene built by the start, in a fresh data folder, after its first
// frame, and drives it through the host commands' calls; what the stand-ins report is kept.
public abstract class SceneTest : IDisposable {
    private readonly TextWriter stdout = Console.Out;
    protected readonly StringWriter reports = new StringWriter();
    protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());

    protected SceneTest() {
        Host.Unload();
        GameStatic.IsConnectedGooglePlayService = false;
        Application.persistentDataPath = dataFolder;
        Console.SetOut(reports);
        Boot.buildScene();
        Host.Frame();
    }

    public void Dispose() {
        Host.Unload();
        Console.SetOut(stdout);
        Directory.Delete(dataFolder, true);
    }

    protected static GameObject find(string path) {
        return GameObject.Find(path);
    }

    protected static string text(string path) {
        return GameObject.Find(path).GetComponent<UnityEngine.UI.Text>().text;
    }

    protected void click(string path) {
        Assert.True(Host.Click(path), "no active button at " + path);
    }
}
