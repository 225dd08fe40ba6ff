// Stand-in for Unity's engine: UnityEngine.Events (UnityEvent, UnityAction), UnityEngine.EventSystems, UnityEngine.Serialization, UnityEngine.UI.Extensions.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void Invoke()
		{
			foreach (UnityAction a in calls.ToArray())
				a();
		}
	}

	public class UnityEvent<T0>
	{
		List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> a in calls.ToArray())
				a(arg0);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		static EventSystem s_current;

		// The scene's event system, or a plain one when the scene has none.
		public static EventSystem current
		{
			get { return s_current ? s_current : (s_current = new EventSystem()); }
			set { s_current = value; }
		}

		void Awake() { s_current = this; }

		// No pointer ever rests on UI here: taps go to the 3D world.
		public bool IsPointerOverGameObject() { return false; }
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}
}

namespace UnityEngine.Serialization
{
	// Only makes the namespace exist for `using`; nothing in it is called.
	internal static class Marker
	{
	}
}

namespace UnityEngine.UI.Extensions
{
	// Only makes the namespace exist for `using`; nothing in it is called.
	internal static class Marker
	{
	}
}
