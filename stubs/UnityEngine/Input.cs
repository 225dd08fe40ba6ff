// Stand-in for Unity's engine: Input, fed by the host (the console) instead of a device.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static bool[] held = new bool[3], down = new bool[3], up = new bool[3];
		static Touch[] m_touches = new Touch[0];

		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButton(int button) { return held[button]; }
		public static bool GetMouseButtonDown(int button) { return down[button]; }
		public static bool GetMouseButtonUp(int button) { return up[button]; }
		// A phone has no scroll wheel or other axis.
		public static float GetAxis(string axisName) { return 0; }
		public static int touchCount { get { return m_touches.Length; } }
		public static Touch[] touches { get { return (Touch[])m_touches.Clone(); } }

		// Host: moves the mouse and sets a button; a change of the button is "down" or "up" for one frame.
		public static void SetMouse(Vector3 position, int button, bool pressed)
		{
			mousePosition = position;
			if (pressed != held[button])
			{
				down[button] |= pressed;
				up[button] |= !pressed;
			}
			held[button] = pressed;
		}

		// Host: the touches of the next frame. As on a phone, the first touch also drives the mouse
		// (position, button 0 down on Began, up on Ended). After the frame, ended touches are gone and the
		// others become Stationary until set again.
		public static void SetTouches(params Touch[] touches)
		{
			m_touches = touches;
			if (touches.Length > 0)
			{
				Touch t = touches[0];
				bool pressed = t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled;
				SetMouse(t.position, 0, pressed);
			}
		}

		internal static void EndFrame()
		{
			for (int i = 0; i < 3; i++)
				down[i] = up[i] = false;
			List<Touch> rest = new List<Touch>();
			foreach (Touch t in m_touches)
				if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
				{
					Touch s = t;
					s.phase = TouchPhase.Stationary;
					s.deltaPosition = Vector2.zero;
					rest.Add(s);
				}
			m_touches = rest.ToArray();
		}
	}
}
