using System;
using System.IO;
using UnityEngine;

// Runs the stand-in engine inside the test process: one data folder for the whole run, because
// PathConfig keeps the first path it reads.
static class Engine
{
    public static readonly string DataPath = Path.Combine(Path.GetTempPath(), "arcolor-unit-" + Environment.ProcessId);
    // WWW's HttpClient reads http_proxy once, so it is set before any WWW exists; a Server started
    // on this port answers the app's host.
    public static readonly int ProxyPort = Harness.FreePort();

    static Engine()
    {
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ProxyPort);
        Directory.CreateDirectory(DataPath);
        Application.persistentDataPath = DataPath;
    }

    public static void Init()
    {
    }

    public static void Frames(float seconds)
    {
        for (float t = 0; t < seconds; t += PlayerLoop.FrameStep)
            PlayerLoop.RunFrame();
    }

    public static void Until(Func<bool> done)
    {
        for (int i = 0; i < 3000 && !done(); i++)
        {
            PlayerLoop.RunFrame();
            if (WWW.InFlight > 0)
                System.Threading.Thread.Sleep(1);
        }
    }
}
