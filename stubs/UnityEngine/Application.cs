// Stand-in for Unity's engine: Application, Time, Screen, Debug, Resources and the platform enums.
using System;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		static string m_dataPath = "Assets";

		// Set by the host before the first scene.
		public static string persistentDataPath { get; set; } = "";
		public static string dataPath { get { return m_dataPath; } set { m_dataPath = value; } }
		public static string streamingAssetsPath { get { return m_dataPath + "/StreamingAssets"; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		// Switched by the console's `network on|off`.
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		// True once Quit was called; the host loop ends the player.
		public static bool quitRequested { get; private set; }
		public static void Quit() { quitRequested = true; }

		// The scene switch happens at the start of the next frame.
		public static AsyncOperation LoadLevelAsync(string name) { return PlayerLoop.RequestScene(name); }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public static class Resources
	{
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { done = true }; }
	}
}
