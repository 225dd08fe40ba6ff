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
    /// <summary>
    /// The test binary's folder relative to tests is reused under each launched project, so those
    /// projects must be built to the matching output subfolder.
    /// </summary>
    static readonly string Build = Path.GetRelativePath(Path.Combine(Root, "tests"), AppContext.BaseDirectory);

    static string FindRoot()
    {
        DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory);
        // Walks up from the test binary until a folder holds ARColor.slnx; that file must exist in
        // some ancestor.
        while (!File.Exists(Path.Combine(d.FullName, "ARColor.slnx")))
            d = d.Parent;
        return d.FullName;
    }

    public static int FreePort()
    {
        // Port 0 lets the OS choose a free loopback port, which is released again so a child
        // process can bind it.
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
        // The DLL is named after the project's last path segment: "stubs/server" runs
        // Root/stubs/server/<Build>/server.dll.
        ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(Root, project, Build, project.Substring(project.LastIndexOf('/') + 1) + ".dll") + " " + args);
        info.WorkingDirectory = workDir;
        info.RedirectStandardInput = true;
        info.RedirectStandardOutput = true;
        info.RedirectStandardError = true;
        // Given entries override the inherited environment of the same name.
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

    public Server(int codeSeconds = 300, int port = 0)
    {
        if (port == 0)
            port = Harness.FreePort();
        Proxy = "http://127.0.0.1:" + port;
        // The server project folder is the working directory, which ASP.NET Core uses as its
        // default content root.
        process = Harness.Start("stubs/server", "--urls " + Proxy, Path.Combine(Harness.Root, "stubs/server"),
            new Dictionary<string, string> { { "SMS_CODE_TTL_SECONDS", codeSeconds.ToString() } });
        // Standard error is read and dropped so the child never blocks on a full pipe.
        process.ErrorDataReceived += (s, e) => { };
        process.BeginErrorReadLine();
        // Output arrives on another thread, so the list is locked here and in Wait; the null that
        // ends the stream is stored as "".
        process.OutputDataReceived += (s, e) => { lock (lines) lines.Add(e.Data ?? ""); };
        process.BeginOutputReadLine();
        Wait(() => lines.Exists(l => l.Contains("Now listening")));
    }

    void Wait(Func<bool> done)
    {
        // Polls 600 times at 50 ms, about 30 seconds, then throws.
        for (int i = 0; i < 600; i++)
        {
            lock (lines)
                if (done())
                    return;
            Thread.Sleep(50);
        }
        throw new TimeoutException("server");
    }

    // The code of the count-th SMS the server sent to that number.
    public string Code(string number, int count = 1)
    {
        List<string> codes = new List<string>();
        Wait(() =>
        {
            // The list is rebuilt on each poll; with count 2 it waits until two codes for that
            // number have been printed and returns the second.
            codes.Clear();
            foreach (string l in lines)
            {
                Match m = Regex.Match(l, "SMS to " + number + ": (\\d{4})");
                if (m.Success)
                    codes.Add(m.Groups[1].Value);
            }
            return codes.Count >= count;
        });
        return codes[count - 1];
    }

    public void Dispose()
    {
        // Kills the whole process tree, not just the dotnet host.
        process.Kill(true);
        process.WaitForExit();
    }
}

// The player in its own process, driven through its console: Do sends one command and returns what
// the player printed for it.
sealed class Player : IDisposable
{
    readonly Process process;
    /// <summary>
    /// Waits up to 15 seconds and is false if the player is still running.
    /// </summary>
    public bool Exited { get { return process.WaitForExit(15000); } }

    public Player(string data, Server server)
    {
        // Without a server the proxy points at a closed port, so the app's host is unreachable.
        string proxy = server != null ? server.Proxy : "http://127.0.0.1:" + Harness.FreePort();
        process = Harness.Start("player", "--data " + data, Harness.Root, new Dictionary<string, string> { { "http_proxy", proxy } });
        process.ErrorDataReceived += (s, e) => { };
        process.BeginErrorReadLine();
    }

    public string Do(string command)
    {
        // "wait 0" only marks the end of the command's output.
        process.StandardInput.WriteLine(command);
        process.StandardInput.WriteLine("wait 0");
        string output = "", line;
        // Lines starting with "> " are command echoes and are dropped; reading stops at the
        // marker's echo or at end of stream.
        while ((line = process.StandardOutput.ReadLine()) != null && line != "> wait 0")
            if (!line.StartsWith("> "))
                output += line + "\n";
        // Skips one more line after the marker so it is not read as part of the next command's
        // output.
        process.StandardOutput.ReadLine();
        return output;
    }

    public void Dispose()
    {
        // Kill is only called while the process runs; WaitForExit then waits until it has fully
        // exited.
        if (!process.HasExited)
            process.Kill(true);
        process.WaitForExit();
    }
}
