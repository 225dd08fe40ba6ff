/*
 * Exercises scene switching with asset preloading, HTTP posts to a local server, the on-screen
 * debug log and touch input sent to InputTrigger callbacks. Each test advances time by running
 * player-loop frames or by waiting with Engine.Until and Engine.Frames. It then checks the
 * recorded callbacks or state and destroys the objects it made.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Http;
using UnityEngine;
using Xunit;

public class LibraryTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so the engine is set up again before every test.
    /// </summary>
    public LibraryTests()
    {
        Engine.Init();
    }

    static void Frame()
    {
        PlayerLoop.RunFrame();
    }

    [Fact]
    public void SceneManagePreloadsTheScenesAssetsWithProgressThenOpensIt()
    {
        string dir = Path.Combine(Engine.DataPath, "lib");
        Directory.CreateDirectory(dir);
        File.Copy(Path.Combine(Harness.Root, "Assets/StreamingAssets/Prefab/bear_ar.bundle"), Path.Combine(dir, "bear_ar.bundle"), true);
        File.Copy(Path.Combine(Harness.Root, "Assets/StreamingAssets/Prefab/bear_fill.bundle"), Path.Combine(dir, "bear_fill.bundle"), true);
        File.Copy(Path.Combine(Harness.Root, "Assets/StreamingAssets/Show/bear_show.png"), Path.Combine(dir, "bear_show.png"), true);
        // The scene description names the three copied files by their paths under the data folder,
        // the same keys GetAsset is asked with below.
        File.WriteAllText(Path.Combine(Engine.DataPath, "LibScene.json"), "{\"m_name\":\"LibScene\",\"m_assets\":[\"lib/bear_ar.bundle\",\"lib/bear_show.png\",\"lib/bear_fill.bundle\"]}");
        PlayerLoop.RegisterScene("Loading", () => new GameObject("LoadingBar"));
        PlayerLoop.RegisterScene("LibScene", () => new GameObject("LibRoot"));
        // The setter queues the assets on AssetManage._sole before it opens Loading, so the
        // AssetManage exists already and is kept across the switch.
        GameObject keep = new GameObject("AssetManage");
        AssetManage assets = keep.AddComponent<AssetManage>();
        Object.DontDestroyOnLoad(keep);
        // Setting the next scene starts the preload, and the check after the loop shows it goes to
        // Loading rather than straight to LibScene.
        SceneManage._sole._nextScene = "LibScene";
        string[] names = { "lib/bear_ar.bundle", "lib/bear_show.png", "lib/bear_fill.bundle" };
        List<float> progress = new List<float>();
        // Runs at most 100 frames, stopping once every listed asset can be fetched, and samples
        // the progress after each frame.
        for (int i = 0; i < 100 && names.Any(n => assets.GetAsset(n) == null); i++)
        {
            Frame();
            // Asked for again while it loads, the last name is not loaded a second time.
            assets.AddAsset(names[2]);
            progress.Add(assets.m_value);
        }
        Assert.Equal("Loading", PlayerLoop.SceneName);
        // The progress reaches 1 only with the last load.
        Assert.Equal(1f, progress.Last());
        Assert.All(progress.Take(progress.Count - 1), v => Assert.True(v < 1));
        // Half a second more shows the repeated request for the last asset does not move the
        // progress away from 1.
        Engine.Frames(0.5f);
        Assert.Equal(1f, assets.m_value);
        Assert.IsType<AssetBundle>(AssetManage._sole.GetAsset("lib/bear_ar.bundle"));
        Assert.IsType<Texture2D>(AssetManage._sole.GetAsset("lib/bear_show.png"));
        // Only this call leaves Loading, and one frame later the registered LibScene is current.
        SceneManage._sole.LoadNextScene();
        Frame();
        Assert.Equal("LibScene", PlayerLoop.SceneName);
        assets.ClearAsset();
        Object.Destroy(keep);
        Object.Destroy(SceneManage._sole.gameObject);
        Frame();
    }

    [Fact]
    public void HttpManagePostCallsBackWithTheFileOrTheErrorForAMissingOne()
    {
        using (Server server = new Server(port: Engine.ProxyPort))
        {
            HttpData found = null, missing = null;
            // The first callback gets the successful response and the second the failed one, as
            // the checks after each post show.
            HttpManage._sole.Post("PackageInfo.xml", "x", new HttpData(d => found = d, d => missing = d));
            Engine.Until(() => found != null || missing != null);
            Assert.Null(missing);
            Assert.Contains("ArrayOfPackageInfo", found.m_www.text);
            // Reset so the next wait ends on the second response and not on the first.
            found = null;
            HttpManage._sole.Post("NoSuchFile.xml", "x", new HttpData(d => found = d, d => missing = d));
            Engine.Until(() => found != null || missing != null);
            Assert.Null(found);
            Assert.NotNull(missing.m_www.error);
            Object.Destroy(HttpManage._sole.gameObject);
            Frame();
        }
    }

    [Fact]
    public void RuntimeDebugShowsTheNewest21LinesOnScreen()
    {
        RuntimeDebug.Log("x");
        Frame();
        Assert.Contains(PlayerLoop.GuiDrawn, g => g.StartsWith("TextField") && g.EndsWith("x\n"));
        for (int i = 0; i < 25; i++)
            RuntimeDebug.Log("<" + i + ">");
        Frame();
        // Twenty-six lines were logged, x and <0> to <24>, and only the newest 21, <4> to <24>,
        // stay on screen after a label ending in a colon and a space.
        string shown = string.Concat(Enumerable.Range(4, 21).Select(i => "<" + i + ">\n"));
        Assert.Contains(PlayerLoop.GuiDrawn, g => g.StartsWith("TextField") && g.EndsWith(": " + shown));
        foreach (RuntimeDebug d in Object.FindObjectsOfType<RuntimeDebug>())
            Object.Destroy(d.gameObject);
        Frame();
    }

    [Fact]
    public void MouseTouchSendsMovesAndPinchScalesToInputTriggers()
    {
        GameObject touch = new GameObject("touch");
        touch.AddComponent<MouseTouch>();
        GameObject target = new GameObject("target");
        InputTrigger trigger = target.AddComponent<InputTrigger>();
        List<Vector2> moves = new List<Vector2>();
        List<float> scales = new List<float>();
        trigger.mMove = d => moves.Add(d.mVector2);
        trigger.mScale = d => scales.Add(d.mFloat);
        // One moving touch is reported as a move carrying its delta position.
        Input.SetTouches(new Touch { position = new Vector2(100, 100), deltaPosition = new Vector2(5, -3), phase = TouchPhase.Moved });
        Frame();
        // With two touches the fingers are 100, 150, 148 and 100 apart: the first frame gives no
        // scale, widening by 50 gives -50, narrowing by 2 gives nothing, narrowing by 48 gives 48,
        // and no moves are sent.
        foreach (float x in new float[] { 200, 250, 248, 200 })
        {
            Input.SetTouches(new Touch { position = new Vector2(100, 100), phase = TouchPhase.Moved }, new Touch { position = new Vector2(x, 100), phase = TouchPhase.Moved });
            Frame();
        }
        Assert.Equal(new[] { new Vector2(5, -3) }, moves);
        Assert.Equal(new[] { -50f, 48f }, scales);
        Input.SetTouches();
        Object.Destroy(touch);
        Object.Destroy(target);
        Frame();
    }
}
