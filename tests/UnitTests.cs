/*
 * Checks one helper at a time: XML reading and writing, per-model data kept by DataManager, the
 * queued downloader, grid sizing in chooseView, phone number checks, GameTimer counts and UIInput
 * submission. File tests write under Engine.DataPath or PathConfig.localFilePath, and timed tests
 * advance with Engine.Frames or Engine.Until.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UnitTests
{
    public UnitTests()
    {
        Engine.Init();
    }

    [Fact]
    public void XmlUtilReadsNullForAMissingOrBrokenFileAndRoundTrips()
    {
        string path = Path.Combine(Engine.DataPath, "x", "list.xml");
        // A file that does not exist reads as null rather than throwing, and so does the
        // unparsable content written below.
        Assert.Null(XmlUtil.ReadXml<List<FileData>>(path));
        XmlUtil.writeXml(new List<FileData> { new FileData { Name = "a.png", HttpName = "Show/a.png", Version = "1" } }, path);
        Assert.Equal("Show/a.png", XmlUtil.ReadXml<List<FileData>>(path)[0].HttpName);
        File.WriteAllText(path, "<broken");
        Assert.Null(XmlUtil.ReadXml<List<FileData>>(path));
    }

    [Fact]
    public void ModelStatusDefaultsToLockedUnlessFreeAndIsWritten()
    {
        // Models are put straight into the dictionary, and unlockTpye 1 gives a locked status
        // while 0 gives an unlocked one.
        DataManager.instance.modelDictionary["u1"] = new ModelInfo { id = "u1", unlockTpye = "1" };
        DataManager.instance.modelDictionary["u0"] = new ModelInfo { id = "u0", unlockTpye = "0" };
        Assert.True(DataManager.instance.getModelStatusData("u1").isLock);
        Assert.False(DataManager.instance.getModelStatusData("u0").isLock);
        // Asking for a status also saves it, one XML file per model id.
        Assert.True(File.Exists(PathConfig.localFilePath + "ModelStatusData_u1.xml"));
    }

    [Fact]
    public void FillingRecordRoundTripsAndAnEmptyOneIsNotWritten()
    {
        // A zero count survives the round trip as well as a non-zero one.
        DataManager.instance.setModelFillingRecord("r1", new Dictionary<string, int> { { "head", 2 }, { "tail", 0 } });
        Dictionary<string, int> record = DataManager.instance.getModelFillingRecord("r1");
        Assert.Equal(2, record["head"]);
        Assert.Equal(0, record["tail"]);
        // An empty record writes no file, and reading it back gives an empty dictionary rather
        // than null.
        DataManager.instance.setModelFillingRecord("r2", new Dictionary<string, int>());
        Assert.False(File.Exists(PathConfig.localFilePath + "FillingRecordData_r2.xml"));
        Assert.Empty(DataManager.instance.getModelFillingRecord("r2"));
    }

    [Fact]
    public void DownloadQueueKeepsOrderMovesOnAfterAFailureAndFinishesOnce()
    {
        string src = Path.Combine(Engine.DataPath, "src");
        Directory.CreateDirectory(src);
        File.WriteAllText(Path.Combine(src, "a.txt"), "A");
        File.WriteAllText(Path.Combine(src, "c.txt"), "C");
        string dst = Path.Combine(Engine.DataPath, "dst") + "/";
        List<string> events = new List<string>();
        int finished = 0;
        // Three missions are queued in order, and of their sources only a and c exist.
        DownloadUtil.instance.addDownloadMisson("file://" + src + "/a.txt", dst + "a.txt", m => events.Add("a"), m => events.Add("a!"));
        // Set after the first mission is already queued, the finish callback still fires.
        DownloadUtil.instance.finishAllCallback = () => finished++;
        DownloadUtil.instance.addDownloadMisson("file://" + src + "/b.txt", dst + "b.txt", m => events.Add("b"), m => events.Add("b!"));
        DownloadUtil.instance.addDownloadMisson("file://" + src + "/c.txt", dst + "c.txt", m => events.Add("c"), m => events.Add("c!"));
        Engine.Until(() => finished > 0);
        // Half a second after the first finish shows the callback fires only once.
        Engine.Frames(0.5f);
        // The missing b reports through its second callback and the queue goes on to c, and b
        // leaves no file behind.
        Assert.Equal(new[] { "a", "b!", "c" }, events);
        Assert.Equal(1, finished);
        Assert.Equal("C", File.ReadAllText(dst + "c.txt"));
        Assert.False(File.Exists(dst + "b.txt"));
    }

    [Fact]
    public void AStoppedDownloadIsDroppedWhenANewMissionStartsBeforeItEnds()
    {
        string src = Path.Combine(Engine.DataPath, "src");
        Directory.CreateDirectory(src);
        File.WriteAllText(Path.Combine(src, "old.txt"), "O");
        File.WriteAllText(Path.Combine(src, "new.txt"), "N");
        string dst = Path.Combine(Engine.DataPath, "stopped") + "/";
        List<string> events = new List<string>();
        DownloadUtil.instance.addDownloadMisson("file://" + src + "/old.txt", dst + "old.txt", m => events.Add("old"), m => events.Add("old!"));
        // Stopping right after queueing drops the old mission: neither of its callbacks runs and
        // its file is never written.
        DownloadUtil.instance.stopAndClearMisson();
        DownloadUtil.instance.addDownloadMisson("file://" + src + "/new.txt", dst + "new.txt", m => events.Add("new"), m => events.Add("new!"));
        Engine.Frames(0.5f);
        Assert.Equal(new[] { "new" }, events);
        Assert.False(File.Exists(dst + "old.txt"));
        Assert.Equal("N", File.ReadAllText(dst + "new.txt"));
    }

    [Fact]
    public void ChooseViewTakesTheGridCellHeightFromTheButtonHeight()
    {
        GameObject panel = new GameObject("panel");
        panel.AddComponent<GridLayoutGroup>();
        GameObject go = new GameObject("choose");
        go.SetActive(false);
        chooseView view = go.AddComponent<chooseView>();
        view.buttonPanel = panel;
        // A 100 by 40 button gives cells 300 wide and 50 high, each multiplied by Global.scale.
        view.setSize(new Vector2(100, 40));
        Assert.Equal(300 * Global.scale, panel.GetComponent<GridLayoutGroup>().cellSize.x);
        Assert.Equal(50 * Global.scale, panel.GetComponent<GridLayoutGroup>().cellSize.y);
        Object.Destroy(panel);
        Object.Destroy(go);
    }

    [Fact]
    public void PhoneNumbersFollowTheCarrierPatterns()
    {
        // Eleven digits beginning 138, 1348 or 151 pass, while 1349, ten digits or a 120 start
        // fail.
        Assert.True(PhoneNumUtil.isPhoneNumCorrect("13800000000"));
        Assert.True(PhoneNumUtil.isPhoneNumCorrect("13480000000"));
        Assert.True(PhoneNumUtil.isPhoneNumCorrect("15100000000"));
        Assert.False(PhoneNumUtil.isPhoneNumCorrect("13490000000"));
        Assert.False(PhoneNumUtil.isPhoneNumCorrect("1380000000"));
        Assert.False(PhoneNumUtil.isPhoneNumCorrect("12000000000"));
    }

    [Fact]
    public void GameTimerFiresItsCountThenRemovesItselfOrLoops()
    {
        GameObject go = new GameObject("timer");
        int once = 0, looped = 0;
        // Both timers fire every second, and the first stops after 3 firings.
        GameTimer counted = GameTimer.AddGameTime(go, 1, false, 3, g => once++);
        GameTimer.AddGameTime(go, 1, true, 1, g => looped++);
        Engine.Frames(5.5f);
        Assert.Equal(3, once);
        // Unity overloads == so a destroyed component equals null, which shows the finished timer
        // removed itself.
        Assert.True(counted == null);
        // At one firing per second, 5.5 seconds give 5 loop firings.
        Assert.Equal(5, looped);
        Object.Destroy(go);
    }

    [Fact]
    public void UIInputSubmitPassesTheFilteredTextAndEndsTheEdit()
    {
        GameObject go = new GameObject("input");
        UIInput input = go.AddComponent<UIInput>();
        input.contentType = InputField.ContentType.IntegerNumber;
        string submitted = null, ended = null;
        input.m_onSubmit = s => submitted = s;
        input.onEndEdit.AddListener(s => ended = s);
        // The integer content type drops the letter, so both the submit callback and onEndEdit get
        // 42.
        input.TypeAndSubmit("4a2");
        Assert.Equal("42", submitted);
        Assert.Equal("42", ended);
        Object.Destroy(go);
    }
}
