// Stand-in for Unity's engine: box colliders, Physics.Raycast (ray against boxes) and Physics2D.Raycast (point query).
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
	}

	public class Collider2D : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public Vector2 offset;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		// Nearest box hit along the ray, within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			// Only BoxCollider boxes are tested here. Unity's Raycast tests every collider type.
			foreach (BoxCollider b in Object.FindObjectsOfType<BoxCollider>())
			{
				if (!b.enabled)
					continue;
				Matrix4x4 toLocal = b.transform.worldToLocalMatrix;
				Vector3 o = toLocal.MultiplyPoint3x4(ray.origin), d = toLocal.MultiplyVector(ray.direction);
				Vector3 min = b.center - b.size * 0.5f, max = b.center + b.size * 0.5f;
				// Starting t0 at 0 makes a ray that begins inside a box hit it at distance 0.
				// Unity's Raycast does not detect a collider that contains the ray's origin.
				float t0 = 0, t1 = float.PositiveInfinity;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
					float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
					if (Math.Abs(di) < 1e-9)
					{
						miss = oi < lo || oi > hi;
						continue;
					}
					float a = (lo - oi) / di, c = (hi - oi) / di;
					t0 = Math.Max(t0, Math.Min(a, c));
					t1 = Math.Min(t1, Math.Max(a, c));
					miss = t0 > t1;
				}
				if (miss)
					continue;
				Vector3 p = b.transform.localToWorldMatrix.MultiplyPoint3x4(o + d * t0);
				float dist = (p - ray.origin).magnitude;
				if (dist <= best)
				{
					best = dist;
					hitInfo.collider = b;
					hitInfo.point = p;
					hitInfo.distance = dist;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public static class Physics2D
	{
		// A point query: the 2D box under origin nearest to the camera (smallest z); direction is not used.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			RaycastHit2D hit = new RaycastHit2D();
			float bestZ = float.PositiveInfinity;
			foreach (BoxCollider2D b in Object.FindObjectsOfType<BoxCollider2D>())
			{
				if (!b.enabled)
					continue;
				float z = b.transform.position.z;
				Vector3 p = b.transform.worldToLocalMatrix.MultiplyPoint3x4(new Vector3(origin.x, origin.y, z));
				if (Math.Abs(p.x - b.offset.x) <= b.size.x / 2 && Math.Abs(p.y - b.offset.y) <= b.size.y / 2 && z < bestZ)
				{
					bestZ = z;
					hit.collider = b;
					hit.point = origin;
				}
			}
			return hit;
		}
	}
}
