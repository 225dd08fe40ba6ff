// The start program: what Unity's player does for this app. It sets the paths, registers the
// scene builders, opens Startup, runs frames until the start has settled in the next scene, then
// reads console commands from standard input (see InputConsole in the engine stand-in).
using System;
using System.IO;
using UnityEngine;
using Vuforia;

static class Program
{
	static void Main(string[] args)
	{
		string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".arcolor");
		for (int i = 0; i + 1 < args.Length; i++)
			if (args[i] == "--data")
				data = args[i + 1];
		Directory.CreateDirectory(data);
		Application.persistentDataPath = Path.GetFullPath(data).TrimEnd('/');
		Application.dataPath = Path.Combine(Root(AppContext.BaseDirectory) ?? Root(Directory.GetCurrentDirectory()) ?? ".", "Assets");
		Scenes.Register();
		InputConsole.Commands["track"] = a => Track(a[0], TrackableBehaviour.Status.TRACKED);
		InputConsole.Commands["lose"] = a => Track(a[0], TrackableBehaviour.Status.NOT_FOUND);
		PlayerLoop.LoadScene("Startup");
		for (int i = 0; i < 30 * 120 && PlayerLoop.SceneName == "Startup" && !Application.quitRequested; i++)
		{
			PlayerLoop.RunFrame();
			if (WWW.InFlight > 0)
				System.Threading.Thread.Sleep(1);
		}
		InputConsole.Settle();
		InputConsole.Run(Console.In, Console.Out);
	}

	// The folder holding ARColor.slnx, from dir upwards.
	static string Root(string dir)
	{
		for (DirectoryInfo d = new DirectoryInfo(dir); d != null; d = d.Parent)
			if (File.Exists(Path.Combine(d.FullName, "ARColor.slnx")))
				return d.FullName;
		return null;
	}

	// The camera sees (or loses) the printed page of that image target.
	static string Track(string name, TrackableBehaviour.Status status)
	{
		foreach (ImageTargetBehaviour t in UnityEngine.Object.FindObjectsOfType<ImageTargetBehaviour>())
			if (t.TrackableName == name)
			{
				t.ChangeStatus(status);
				return null;
			}
		return "no image target " + name;
	}
}
