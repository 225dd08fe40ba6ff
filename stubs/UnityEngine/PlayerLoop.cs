// Stand-in for Unity's engine: the player loop the host calls once per frame (lifecycle, coroutines, invokes, destruction, scene loads).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		public const float FrameStep = 1f / 30f;

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		internal static bool building;
		static string pendingScene;
		static AsyncOperation pendingOp;
		// A scene load requested and not yet run (the console waits for it).
		internal static bool ScenePending { get { return pendingScene != null; } }

		// Name of the scene that is open.
		public static string SceneName { get; private set; }

		// What OnGUI drew in the last frame, one entry a control.
		public static List<string> GuiDrawn = new List<string>();

		// Root objects of the open scene (not kept), in creation order.
		public static GameObject[] SceneRoots() { return Roots().Where(g => !g.kept).ToArray(); }

		// Root objects kept across scenes by DontDestroyOnLoad.
		public static GameObject[] KeptRoots() { return Roots().Where(g => g.kept).ToArray(); }

		static IEnumerable<GameObject> Roots()
		{
			return objects.Where(g => !g.isAsset && !g.destroyed && g.transform.parent == null);
		}

		// Objects of a hierarchy depth first, parents before children.
		static List<GameObject> Tree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform c in go.transform.children)
				Tree(c.gameObject, list);
			return list;
		}

		// Enabled behaviours on objects active in hierarchy, in hierarchy order.
		static List<MonoBehaviour> Live()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject root in Roots().ToArray())
				foreach (GameObject go in Tree(root, new List<GameObject>()))
					if (go.activeInHierarchy)
						foreach (Component c in go.components)
							if (c is MonoBehaviour && ((MonoBehaviour)c).enabled)
								list.Add((MonoBehaviour)c);
			return list;
		}

		static bool Alive(MonoBehaviour b) { return !b.destroyed && b.enabled && !b.gameObject.destroyed && b.gameObject.activeInHierarchy; }

		internal static void Call(Action a)
		{
			try
			{
				a();
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		static Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		// A parameterless instance method of that name (private too), declared below MonoBehaviour.
		internal static MethodInfo Find(Type type, string method)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, method);
			MethodInfo m;
			if (methods.TryGetValue(key, out m))
				return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			methods[key] = m;
			return m;
		}

		// Calls a lifecycle method if the behaviour's class has one.
		internal static void Message(MonoBehaviour b, string method)
		{
			MethodInfo m = Find(b.GetType(), method);
			if (m != null)
				Call(() => m.Invoke(b, null));
		}

		internal static void Awake(MonoBehaviour b)
		{
			if (b.awoken)
				return;
			b.awoken = true;
			Message(b, "Awake");
		}

		// Awakes every behaviour not yet awoken in an active hierarchy.
		internal static void AwakeTree(GameObject root)
		{
			if (building || root.isAsset || !root.activeInHierarchy)
				return;
			foreach (GameObject go in Tree(root, new List<GameObject>()))
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour)
							Awake((MonoBehaviour)c);
		}

		// Clicks and typing the console hands in; they run inside the next frame, before Update, as
		// Unity's EventSystem handles them during the frame.
		internal static readonly Queue<Action> UiEvents = new Queue<Action>();

		// Registers scene builders: Application.LoadLevel/LoadLevelAsync run them by name.
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		internal static AsyncOperation RequestScene(string name)
		{
			pendingScene = name;
			pendingOp = new AsyncOperation();
			return pendingOp;
		}

		// Destroys every root not kept, then builds the scene; Awake runs after the whole scene exists.
		public static void LoadScene(string name)
		{
			if (!scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' is not registered");
				return;
			}
			foreach (GameObject go in SceneRoots())
				go.DestroyNow();
			SceneName = name;
			building = true;
			try
			{
				scenes[name]();
			}
			finally
			{
				building = false;
			}
			foreach (GameObject root in Roots().ToArray())
				AwakeTree(root);
		}

		// Runs one frame and advances simulated time by FrameStep.
		public static void RunFrame()
		{
			Time.frameCount++;
			Time.deltaTime = FrameStep;
			Time.time = (float)(Time.frameCount * (double)FrameStep);
			if (pendingScene != null)
			{
				string s = pendingScene;
				AsyncOperation op = pendingOp;
				pendingScene = null;
				LoadScene(s);
				op.done = true;
			}
			List<MonoBehaviour> live = Live();
			foreach (MonoBehaviour b in live)
				if (!b.started && Alive(b))
				{
					b.started = true;
					Message(b, "Start");
				}
			while (UiEvents.Count > 0)
				Call(UiEvents.Dequeue());
			foreach (MonoBehaviour b in live)
				if (b.started && Alive(b))
					Message(b, "Update");
			RunInvokes();
			RunRoutines(false);
			foreach (MonoBehaviour b in live)
				if (b.started && Alive(b))
					Message(b, "LateUpdate");
			GuiDrawn.Clear();
			foreach (MonoBehaviour b in live)
				if (b.started && Alive(b))
					Message(b, "OnGUI");
			RunRoutines(true);
			foreach (KeyValuePair<Object, float> d in pendingDestroy.ToArray())
				if (d.Value <= Time.time + 1e-4f)
				{
					pendingDestroy.Remove(d);
					if (!d.Key.destroyed)
						d.Key.DestroyNow();
				}
			Input.EndFrame();
		}

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.owner.destroyed || i.owner.gameObject.destroyed)
				{
					invokes.Remove(i);
					continue;
				}
				if (i.time > Time.time + 1e-4f || !invokes.Contains(i))
					continue;
				invokes.Remove(i);
				MethodInfo m = Find(i.owner.GetType(), i.method);
				if (m == null)
					Debug.LogError("Invoke: no method " + i.method);
				else
					Call(() => m.Invoke(i.owner, null));
			}
		}

		// Coroutines die with their object or when it is inactive.
		static void RunRoutines(bool endOfFrame)
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (!c.done && (c.owner.destroyed || c.owner.gameObject.destroyed || !c.owner.gameObject.activeInHierarchy))
					c.done = true;
				if (c.Ready(endOfFrame))
					c.Step();
			}
			routines.RemoveAll(c => c.done);
		}
	}
}
