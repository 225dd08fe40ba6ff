// Stand-in for the phone's screen and finger: the input console. It reads one command a line,
// turns it into taps, touches, typing or waiting, runs frames until nothing is in flight, and prints
// what the screen shows (`show`) or a one-line ok/error.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class InputConsole
	{
		// Extra commands the host adds (e.g. track/lose): arguments in, null for ok or an error message out.
		public static readonly Dictionary<string, Func<string[], string>> Commands = new Dictionary<string, Func<string[], string>>();

		const int MaxFrames = 30 * 600;

		// Reads commands until `quit`, end of input or Application.Quit.
		public static void Run(TextReader input, TextWriter output)
		{
			bool echo = System.Console.IsInputRedirected;
			string line;
			while (!Application.quitRequested && (line = input.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line[0] == '#')
					continue;
				if (echo)
					output.WriteLine("> " + line);
				if (line == "quit")
					break;
				output.WriteLine(Execute(line));
				output.Flush();
			}
		}

		// Runs frames until no request has been in flight and no scene load pending for 6 frames (0.2 s),
		// so short delays (a toast shown again after 0.1 s) are seen too.
		public static void Settle()
		{
			int quiet = 0;
			for (int i = 0; i < MaxFrames && quiet < 6 && !Application.quitRequested; i++)
			{
				PlayerLoop.RunFrame();
				int n = WWW.InFlight;
				if (n > 0)
					Thread.Sleep(1);
				quiet = n > 0 || PlayerLoop.ScenePending ? 0 : quiet + 1;
			}
		}

		static void Frames(int n)
		{
			for (int i = 0; i < n && !Application.quitRequested; i++)
			{
				PlayerLoop.RunFrame();
				if (WWW.InFlight > 0)
					Thread.Sleep(1);
			}
		}

		public static string Execute(string line)
		{
			string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			string error;
			try
			{
				error = Command(w[0], w.Skip(1).ToArray(), line);
			}
			catch (FormatException)
			{
				error = "bad arguments: " + line;
			}
			catch (IndexOutOfRangeException)
			{
				error = "missing arguments: " + line;
			}
			if (error == "")
				return Show();
			return error == null ? "ok (" + PlayerLoop.SceneName + ")" : "error: " + error;
		}

		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		// Null when done, "" for show, else the error.
		static string Command(string cmd, string[] a, string line)
		{
			GameObject go;
			switch (cmd)
			{
				case "show":
					return "";
				case "click":
					string path = line.Substring(cmd.Length).Trim();
					if (path == "")
						return "missing arguments: " + line;
					go = Find(path);
					if (go == null)
						return "no object " + path;
					Selectable s = (Selectable)go.GetComponent<Button>() ?? go.GetComponent<Toggle>();
					if (s == null)
						return path + " is no button or toggle";
					if (!go.activeInHierarchy || !s.enabled)
						return path + " is not active";
					if (!s.interactable)
						return path + " is not interactable";
					PlayerLoop.UiEvents.Enqueue(s is Button ? (Action)((Button)s).Press : ((Toggle)s).Press);
					break;
				case "type":
					go = Find(a[0]);
					InputField f = go == null ? null : go.GetComponent<InputField>();
					if (f == null)
						return "no input field " + a[0];
					if (!f.IsInteractable())
						return a[0] + " is not active or not interactable";
					int at = line.IndexOf(a[0], line.IndexOf(' ')) + a[0].Length;
					PlayerLoop.UiEvents.Enqueue(() => f.TypeAndSubmit(line.Substring(at).Trim()));
					break;
				case "tap":
					Vector2 p = new Vector2(F(a[0]), F(a[1]));
					Touches(new[] { p }, TouchPhase.Began);
					Touches(new[] { p }, TouchPhase.Ended);
					break;
				case "drag":
					Gesture(new[] { new Vector2(F(a[0]), F(a[1])) }, new[] { new Vector2(F(a[2]), F(a[3])) });
					break;
				case "pinch":
					Vector2 c = new Vector2(Screen.width / 2f, Screen.height / 2f), d1 = new Vector2(F(a[0]) / 2, 0), d2 = new Vector2(F(a[1]) / 2, 0);
					Gesture(new[] { c - d1, c + d1 }, new[] { c - d2, c + d2 });
					break;
				case "wait":
					Frames((int)Math.Round(F(a[0]) / PlayerLoop.FrameStep));
					break;
				case "network":
					if (a[0] != "on" && a[0] != "off")
						return "network on|off";
					Application.internetReachability = a[0] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
					break;
				default:
					Func<string[], string> h;
					if (!Commands.TryGetValue(cmd, out h))
						return "unknown command " + cmd;
					string e = null;
					PlayerLoop.Call(() => e = h(a));
					if (e != null)
						return e;
					break;
			}
			Settle();
			return null;
		}

		// One frame with these fingers (the first drives the mouse).
		static void Touches(Vector2[] at, TouchPhase phase, Vector2[] delta = null)
		{
			Touch[] t = new Touch[at.Length];
			for (int i = 0; i < at.Length; i++)
				t[i] = new Touch { position = at[i], phase = phase, deltaPosition = delta == null ? Vector2.zero : delta[i] };
			Input.SetTouches(t);
			Frames(1);
		}

		// Fingers go down at from, move to to over a few frames, and lift.
		static void Gesture(Vector2[] from, Vector2[] to)
		{
			const int steps = 6;
			Touches(from, TouchPhase.Began);
			for (int k = 1; k <= steps; k++)
			{
				Vector2[] at = new Vector2[from.Length], d = new Vector2[from.Length];
				for (int i = 0; i < from.Length; i++)
				{
					d[i] = (to[i] - from[i]) / steps;
					at[i] = from[i] + d[i] * k;
				}
				Touches(at, TouchPhase.Moved, d);
			}
			Touches(to, TouchPhase.Ended);
		}

		// A path of names from a root (scene first, then kept); "Name[i]" picks the i-th sibling of that name.
		public static GameObject Find(string path)
		{
			IEnumerable<Transform> level = PlayerLoop.SceneRoots().Concat(PlayerLoop.KeptRoots()).Select(g => g.transform);
			Transform t = null;
			foreach (string part in path.Split('/'))
			{
				string name = part;
				int index = 0, open = part.LastIndexOf('[');
				if (part.EndsWith("]") && open > 0 && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out index))
					name = part.Substring(0, open);
				t = level.Where(x => x.name == name).ElementAtOrDefault(index);
				if (t == null)
					return null;
				level = t.children;
			}
			return t == null ? null : t.gameObject;
		}

		// The active objects of the open scene and the kept ones, indented, with their state.
		public static string Show()
		{
			StringBuilder sb = new StringBuilder("scene " + PlayerLoop.SceneName + "\n");
			List<Transform> roots = PlayerLoop.SceneRoots().Concat(PlayerLoop.KeptRoots()).Select(g => g.transform).ToList();
			foreach (Transform r in roots)
				Tree(sb, r, roots, 0);
			foreach (string g in PlayerLoop.GuiDrawn)
				sb.Append("GUI ").Append(g.Replace("\n", "\\n")).Append('\n');
			return sb.ToString().TrimEnd('\n');
		}

		static void Tree(StringBuilder sb, Transform t, List<Transform> siblings, int depth)
		{
			if (!t.gameObject.activeSelf)
				return;
			List<Transform> same = siblings.Where(x => x.name == t.name).ToList();
			sb.Append(new string(' ', depth * 2)).Append(t.name);
			if (same.Count > 1)
				sb.Append('[').Append(same.IndexOf(t)).Append(']');
			List<string> st = State(t);
			if (st.Count > 0)
				sb.Append("  ").Append(string.Join(" | ", st));
			sb.Append('\n');
			foreach (Transform c in t.children.ToArray())
				Tree(sb, c, t.children, depth + 1);
		}

		static string Q(string s) { return "\"" + (s ?? "").Replace("\n", "\\n") + "\""; }

		static List<string> State(Transform t)
		{
			List<string> st = new List<string>();
			if (t.localPosition != Vector3.zero)
				st.Add("pos " + t.localPosition);
			if (t.localRotation.x != 0 || t.localRotation.y != 0 || t.localRotation.z != 0)
				st.Add("rot " + t.localRotation);
			if (t.localScale != Vector3.one)
				st.Add("scale " + t.localScale);
			foreach (Component c in t.gameObject.components)
			{
				if (c is Text)
					st.Add("Text " + Q(((Text)c).text));
				else if (c is Button)
					st.Add(((Button)c).IsInteractable() ? "Button" : "Button (cannot press)");
				else if (c is Toggle)
					st.Add("Toggle " + (((Toggle)c).isOn ? "on" : "off"));
				else if (c is InputField)
					st.Add("Input " + Q(((InputField)c).shownText) + (((InputField)c).IsInteractable() ? "" : " (cannot type)"));
				else if (c is Image)
				{
					Image i = (Image)c;
					st.Add("Image" + (i.sprite == null ? "" : " " + i.sprite.rect.width + "x" + i.sprite.rect.height) + (i.fillAmount != 1 ? " fill " + i.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : ""));
				}
				else if (c is SpriteRenderer)
					st.Add("Sprite " + ((SpriteRenderer)c).color);
				else if (c is Renderer)
					st.Add("Renderer" + (((Renderer)c).material == null ? "" : " " + ((Renderer)c).material.name));
				else if (c is AudioSource)
				{
					AudioSource s = (AudioSource)c;
					st.Add(s.isPlaying ? "Audio playing " + s.clip.name : "Audio stopped");
				}
				else if (c is Animator)
				{
					Animator an = (Animator)c;
					st.Add("Animator " + (an.playedState ?? "-") + string.Concat(an.parameterValues.Select(p => " " + p.Key + "=" + p.Value)));
				}
			}
			return st;
		}
	}
}
