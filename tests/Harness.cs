using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;

// Starts the server stand-in and the player as the README does (their own processes, a fresh data
// folder, http_proxy pointing at the server), and drives the player through its console.
static class Harness
{
    public static readonly string Root = FindRoot();
    static readonly string Build = Path.GetRelativePath(Path.Combine(Root, "tests"), AppContext.BaseDirectory);

    static string FindRoot()
    {
        DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(d.FullName, "ARColor.slnx")))
            d = d.Parent;
        return d.FullName;
    }

    public static int FreePort()
    {
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    public static string NewData()
    {
        string dir = Path.Combine(Path.GetTempPath(), "arcolor-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static Process Start(string project, string args, string workDir, Dictionary<string, string> env)
    {
        ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(Root, project, Build, project.Substring(project.LastIndexOf('/') + 1) + ".dll") + " " + args);
        info.WorkingDirectory = workDir;
        info.RedirectStandardInput = true;
        info.RedirectStandardOutput = true;
        info.RedirectStandardError = true;
        foreach (KeyValuePair<string, string> e in env)
            info.Environment[e.Key] = e.Value;
        return Process.Start(info);
    }
}

sealed class Server : IDisposable
{
    public readonly string Proxy;
    readonly Process process;
    readonly List<string> lines = new List<string>();

    public Server(int codeSeconds = 300)
    {
        int port = Harness.FreePort();
        Proxy = "http://127.0.0.1:" + port;
        process = Harness.Start("stubs/server", "--urls " + Proxy, Path.Combine(Harness.Root, "stubs/server"),
            new Dictionary<string, string> { { "SMS_CODE_TTL_SECONDS", codeSeconds.ToString() } });
        process.ErrorDataReceived += (s, e) => { };
        process.BeginErrorReadLine();
        process.OutputDataReceived += (s, e) => { lock (lines) lines.Add(e.Data ?? ""); };
        process.BeginOutputReadLine();
        Wait(() => lines.Exists(l => l.Contains("Now listening")));
    }

    void Wait(Func<bool> done)
    {
        for (int i = 0; i < 600; i++)
        {
            lock (lines)
                if (done())
                    return;
            Thread.Sleep(50);
        }
        throw new TimeoutException("server");
    }

    // The last SMS code the server sent to that number.
    public string Code(string number)
    {
        string code = null;
        Wait(() =>
        {
            foreach (string l in lines)
            {
                Match m = Regex.Match(l, "SMS to " + number + ": (\\d{4})");
                if (m.Success)
                    code = m.Groups[1].Value;
            }
            return code != null;
        });
        return code;
    }

    public void Dispose()
    {
        process.Kill(true);
        process.WaitForExit();
    }
}

// One run of the player: the commands go to its standard input; Out[i] is what it printed for
// command i.
sealed class Run
{
    public readonly List<string> Out = new List<string>();
    public readonly bool Exited;
    public string All { get { return string.Join("\n", Out); } }

    public Run(string data, Server server, params string[] commands)
    {
        // Without a server the proxy points at a closed port, so the app's host is unreachable.
        string proxy = server != null ? server.Proxy : "http://127.0.0.1:" + Harness.FreePort();
        Process p = Harness.Start("player", "--data " + data, Harness.Root, new Dictionary<string, string> { { "http_proxy", proxy } });
        p.ErrorDataReceived += (s, e) => { };
        p.BeginErrorReadLine();
        foreach (string c in commands)
            p.StandardInput.WriteLine(c);
        p.StandardInput.Close();
        string current = null;
        foreach (string line in p.StandardOutput.ReadToEnd().Split('\n'))
        {
            if (line.StartsWith("> "))
            {
                if (current != null)
                    Out.Add(current);
                current = "";
            }
            else if (current != null)
                current += line + "\n";
        }
        if (current != null)
            Out.Add(current);
        Exited = p.WaitForExit(60000);
    }
}
