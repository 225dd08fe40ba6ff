// Stand-in for Unity's engine: UnityEngine.Object with Unity's "fake null", Destroy, Instantiate, DontDestroyOnLoad, FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value; } }

		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = Dead(a), bn = Dead(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }
		/// <summary>
		/// Equals compares references only in this stub. Unity's Equals uses the same check as ==,
		/// so a destroyed object equals null there.
		/// </summary>
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		// Destroy happens at the end of the frame, or t seconds later.
		public static void Destroy(Object obj, float t = 0)
		{
			if (!Dead(obj))
				PlayerLoop.pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		internal virtual void DestroyNow() { destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			// When the target sits below a parent, this stub keeps that object's whole root
			// hierarchy. Unity only warns and keeps nothing unless the target is a root or a
			// component on a root.
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null)
				go.transform.root.gameObject.kept = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (GameObject go in PlayerLoop.objects.ToArray())
			{
				if (go.isAsset || go.destroyed || !go.activeInHierarchy)
					continue;
				foreach (Component c in go.components)
					if (c is T)
						list.Add(c as T);
			}
			return list.ToArray();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Copy(original, true, position, rotation);
		}

		public static Object Instantiate(Object original)
		{
			return Copy(original, false, Vector3.zero, Quaternion.identity);
		}

		// Copies the whole hierarchy of a GameObject (or of a component's object) with its components;
		// fields, array and list items that point into the copied hierarchy are pointed at the copies.
		static Object Copy(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> copies = new List<Component>();
			GameObject root = CloneTree(src, null, map, copies);
			root.name = src.name + "(Clone)";
			if (place)
			{
				root.transform.localPosition = position;
				root.transform.localRotation = rotation;
			}
			foreach (Component c in copies)
				Remap(c, map);
			foreach (Component c in copies)
				c.OnCloned();
			PlayerLoop.AwakeTree(root);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> copies)
		{
			GameObject go = new GameObject(src.name);
			map[src] = go;
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelf = src.activeSelf;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			if (parent != null)
				t.SetParent(parent, false);
			t.CopyFrom(st);
			foreach (Component c in src.components)
			{
				if (c is Transform)
					continue;
				Component k = c.Clone();
				k.gameObject = go;
				go.components.Add(k);
				map[c] = k;
				copies.Add(k);
			}
			foreach (Transform child in st.children)
				CloneTree(child.gameObject, t, map, copies);
			return go;
		}

		static object RemapItem(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object, m;
			return o != null && map.TryGetValue(o, out m) ? m : v;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			for (Type ty = c.GetType(); ty != typeof(Component); ty = ty.BaseType)
			{
				foreach (FieldInfo f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Array)
					{
						Array a = (Array)((Array)v).Clone();
						for (int i = 0; i < a.Length; i++)
							a.SetValue(RemapItem(a.GetValue(i), map), i);
						f.SetValue(c, a);
					}
					else if (v is IList && v.GetType().IsGenericType)
					{
						IList l = (IList)Activator.CreateInstance(v.GetType());
						foreach (object item in (IList)v)
							l.Add(RemapItem(item, map));
						f.SetValue(c, l);
					}
					else
						f.SetValue(c, RemapItem(v, map));
				}
			}
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Component : Object
	{
		internal GameObject m_gameObject;
		public GameObject gameObject { get { return m_gameObject; } internal set { m_gameObject = value; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_gameObject.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_gameObject.SendMessage(methodName, null, options); }

		internal Component Clone()
		{
			// MemberwiseClone copies every field, private and unserialized ones too, and leaves
			// nested non-Object instances shared with the original. Unity's Instantiate copies
			// only serialized fields and gives the copy its own serializable nested objects.
			Component c = (Component)MemberwiseClone();
			c.ResetClone();
			return c;
		}

		internal virtual void ResetClone() { }

		// Called on each copy made by Instantiate after its references are remapped.
		protected internal virtual void OnCloned() { }

		internal override void DestroyNow()
		{
			if (m_gameObject != null)
				m_gameObject.components.Remove(this);
			destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}
		internal bool isActiveAndEnabled { get { return m_enabled && gameObject.activeInHierarchy; } }
	}
}
