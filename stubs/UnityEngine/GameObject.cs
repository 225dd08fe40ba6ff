// Stand-in for Unity's engine: GameObject (components, activity, tag, layer, SendMessage).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		Transform m_transform;
		// Set by the asset bundle right after construction: an asset is outside every scene and runs nothing.
		internal bool isAsset;
		// Kept across scene loads (DontDestroyOnLoad, set on the root).
		internal bool kept;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			// Each new object gets a RectTransform here, unlike Unity, where a GameObject made
			// with new gets a plain Transform and only UI objects get a RectTransform.
			m_transform = new RectTransform();
			m_transform.gameObject = this;
			components.Add(m_transform);
			PlayerLoop.objects.Add(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; internal set; } = true;

		public bool activeInHierarchy
		{
			get { return activeSelf && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == activeSelf)
				return;
			activeSelf = value;
			if (value && activeInHierarchy)
				PlayerLoop.AwakeTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !isAsset && activeInHierarchy && !PlayerLoop.building)
				PlayerLoop.Awake(mb);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T)
					return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T)
					list.Add((T)(object)c);
			return list.ToArray();
		}

		// Self first, then children depth first; only objects active in the hierarchy.
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy)
				return default(T);
			T t = GetComponent<T>();
			if (t != null)
				return t;
			foreach (Transform child in m_transform.children)
			{
				t = child.gameObject.GetComponentInChildren<T>();
				if (t != null)
					return t;
			}
			return default(T);
		}

		// Calls every method of that name (private too) on each component of this object.
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool found = false;
			foreach (Component c in activeInHierarchy ? components.ToArray() : new Component[0])
			{
				for (Type ty = c.GetType(); ty != null && ty != typeof(MonoBehaviour); ty = ty.BaseType)
				{
					MethodInfo m = null;
					foreach (MethodInfo mi in ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == methodName && mi.GetParameters().Length <= 1)
							m = mi;
					if (m == null)
						continue;
					found = true;
					PlayerLoop.Call(() => m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value }));
					break;
				}
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		internal override void DestroyNow()
		{
			foreach (Transform child in m_transform.children.ToArray())
				child.gameObject.DestroyNow();
			foreach (Component c in components.ToArray())
				c.DestroyNow();
			m_transform.SetParent(null, false);
			destroyed = true;
			PlayerLoop.objects.Remove(this);
		}
	}
}
