// Stand-in for Unity's AssetBundle: Unity's format is not rebuilt; a bundle is the text format the README
// describes under Data ("#TEXTBUNDLE 1", then one GameObject a line: path, tag, local position,
// components with member values). Its objects are assets, outside every scene, until instantiated.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		const string Marker = "#TEXTBUNDLE 1";
		List<GameObject> objects = new List<GameObject>();
		Dictionary<string, GameObject> byPath = new Dictionary<string, GameObject>();

		// The bundle in these bytes; null when they do not start with the marker.
		internal static AssetBundle Parse(byte[] data)
		{
			string text = Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
			string[] lines = text.Split('\n').Select(l => l.TrimEnd('\r')).ToArray();
			if (lines[0] != Marker)
				return null;
			AssetBundle ab = new AssetBundle();
			List<KeyValuePair<Component, string>> members = new List<KeyValuePair<Component, string>>();
			foreach (string line in lines.Skip(1))
			{
				if (line.Length == 0 || line[0] == '#')
					continue;
				string[] cols = line.Split('\t');
				string path = cols[0];
				int slash = path.LastIndexOf('/');
				GameObject go = new GameObject(path.Substring(slash + 1));
				go.isAsset = true;
				if (slash > 0)
					go.transform.SetParent(ab.byPath[path.Substring(0, slash)].transform, false);
				go.tag = cols[1];
				go.transform.localPosition = (Vector3)Value(cols[2], typeof(Vector3), ab);
				foreach (string spec in cols.Skip(3))
				{
					int open = spec.IndexOf('(');
					string typeName = open < 0 ? spec : spec.Substring(0, open);
					Component c = go.AddComponent(FindType(typeName));
					if (open >= 0)
						members.Add(new KeyValuePair<Component, string>(c, spec.Substring(open + 1, spec.LastIndexOf(')') - open - 1)));
				}
				ab.objects.Add(go);
				ab.byPath[path] = go;
			}
			// Members are set once every object exists, so references may point forward.
			foreach (KeyValuePair<Component, string> m in members)
				foreach (string assign in m.Value.Split(';'))
				{
					if (assign.Length == 0)
						continue;
					int eq = assign.IndexOf('=');
					string member = assign.Substring(0, eq), value = assign.Substring(eq + 1);
					Type t = m.Key.GetType();
					FieldInfo f = t.GetField(member, BindingFlags.Public | BindingFlags.Instance);
					if (f != null)
						f.SetValue(m.Key, Value(value, f.FieldType, ab));
					else
					{
						PropertyInfo p = t.GetProperty(member, BindingFlags.Public | BindingFlags.Instance);
						if (p == null)
							throw new FormatException("Bundle: " + t.Name + " has no member " + member);
						p.SetValue(m.Key, Value(value, p.PropertyType, ab));
					}
				}
			return ab;
		}

		// A component class by simple name: the engine stand-in first, then every loaded assembly.
		static Type FindType(string name)
		{
			IEnumerable<Assembly> assemblies = new[] { typeof(AssetBundle).Assembly }.Concat(AppDomain.CurrentDomain.GetAssemblies());
			foreach (Assembly a in assemblies)
				foreach (Type t in a.GetTypes())
					if (t.Name == name && typeof(Component).IsAssignableFrom(t))
						return t;
			throw new FormatException("Bundle: no component class " + name);
		}

		static float[] Numbers(string s)
		{
			return s.Split(',').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
		}

		// The member value written as text, parsed by the member's type.
		static object Value(string s, Type type, AssetBundle ab)
		{
			if (type.IsArray)
			{
				string[] items = s.Length == 0 ? new string[0] : s.Split('|');
				Array a = Array.CreateInstance(type.GetElementType(), items.Length);
				for (int i = 0; i < items.Length; i++)
					a.SetValue(Value(items[i], type.GetElementType(), ab), i);
				return a;
			}
			if (type == typeof(string))
				return s;
			if (type == typeof(int))
				return int.Parse(s, CultureInfo.InvariantCulture);
			if (type == typeof(float))
				return float.Parse(s, CultureInfo.InvariantCulture);
			if (type == typeof(bool))
				return bool.Parse(s);
			float[] n;
			if (type == typeof(Vector2))
			{
				n = Numbers(s);
				return new Vector2(n[0], n[1]);
			}
			if (type == typeof(Vector3))
			{
				n = Numbers(s);
				return new Vector3(n[0], n[1], n[2]);
			}
			if (type == typeof(Color))
			{
				n = Numbers(s);
				return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
			}
			if (type == typeof(AudioClip))
			{
				int colon = s.LastIndexOf(':');
				const int rate = 44100;
				float seconds = float.Parse(s.Substring(colon + 1), CultureInfo.InvariantCulture);
				return AudioClip.Create(s.Substring(0, colon), (int)Math.Round(seconds * rate), 1, rate, false);
			}
			if (type == typeof(Material))
				return new Material { name = s };
			GameObject go;
			if (!ab.byPath.TryGetValue(s, out go))
				throw new FormatException("Bundle: no object " + s);
			if (type == typeof(GameObject))
				return go;
			if (typeof(Transform).IsAssignableFrom(type))
				return go.transform;
			return go.GetComponent(type);
		}

		// The bundle's GameObjects in file order, or, for a component type, those components.
		public T[] LoadAllAssets<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (GameObject go in objects)
			{
				if (go is T)
					list.Add(go as T);
				else
					list.AddRange(go.GetComponents<T>());
			}
			return list.ToArray();
		}

		public AssetBundleRequest LoadAllAssetsAsync<T>() where T : Object
		{
			return new AssetBundleRequest(LoadAllAssets<T>());
		}

		// Unloads the bundle; with true its objects are destroyed too, with false they stay.
		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				foreach (GameObject go in objects)
					if (go.transform.parent == null)
						Destroy(go);
			objects.Clear();
			byPath.Clear();
		}
	}

	// Stand-in for Unity's AssetBundleRequest: the loading is done at once.
	public class AssetBundleRequest : AsyncOperation
	{
		public Object[] allAssets { get; private set; }

		internal AssetBundleRequest(Object[] assets)
		{
			allAssets = assets;
		}

		public override bool isDone { get { return true; } }
		public override float progress { get { return 1; } }
	}
}
