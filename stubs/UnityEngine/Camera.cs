// Stand-in for Unity's engine: Camera (perspective and orthographic projection math), GL, GeometryUtility.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;

		// First enabled camera tagged MainCamera on an active object.
		public static Camera main
		{
			get
			{
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
					if (c.enabled && c.gameObject.tag == "MainCamera")
						return c;
				return null;
			}
		}

		/// <summary>
		/// Always 1024/768 from the fixed screen; unlike Unity's, this aspect cannot be set.
		/// </summary>
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>
		/// Always computed from the fields; unlike Unity, no custom matrix can be set.
		/// </summary>
		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (orthographic)
					return Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
				return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
			}
		}

		// View space looks down -z (OpenGL convention), from the unscaled camera pose.
		public Matrix4x4 worldToCameraMatrix
		{
			get
			{
				Matrix4x4 flip = Matrix4x4.identity;
				flip.m22 = -1;
				return flip * Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one).inverse;
			}
		}

		Matrix4x4 viewProjection { get { return projectionMatrix * worldToCameraMatrix; } }

		// Screen x,y in pixels and z in world units in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float nx = p.x / Screen.width * 2 - 1, ny = p.y / Screen.height * 2 - 1;
			Vector3 local;
			if (orthographic)
				local = new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, p.z);
			else
			{
				float h = (float)Math.Tan(fieldOfView * Math.PI / 360.0) * p.z;
				local = new Vector3(nx * h * aspect, ny * h, p.z);
			}
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 v = worldToCameraMatrix.MultiplyPoint3x4(w);
			Vector3 n = projectionMatrix.MultiplyPoint(v);
			return new Vector3((n.x + 1) / 2 * Screen.width, (n.y + 1) / 2 * Screen.height, -v.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			Vector3 far = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane + 1));
			return new Ray(near, far - near);
		}

		internal Matrix4x4 ViewProjection() { return viewProjection; }
	}

	public static class GL
	{
		/// <summary>
		/// Returns proj unchanged and ignores renderIntoTexture, unlike Unity, which adapts the
		/// matrix to the graphics API's depth range and texture orientation.
		/// </summary>
		public static Matrix4x4 GetGPUProjectionMatrix(Matrix4x4 proj, bool renderIntoTexture) { return proj; }
	}

	public static class GeometryUtility
	{
		// Left, right, bottom, top, near, far; normals point inward.
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Matrix4x4 m = camera.ViewProjection();
			Plane[] planes = new Plane[6];
			for (int i = 0; i < 6; i++)
			{
				int row = i / 2;
				float s = i % 2 == 0 ? 1 : -1;
				Vector3 n = new Vector3(m[3, 0] + s * m[row, 0], m[3, 1] + s * m[row, 1], m[3, 2] + s * m[row, 2]);
				float d = m[3, 3] + s * m[row, 3];
				float len = n.magnitude;
				planes[i] = new Plane(n / len, d / len);
			}
			return planes;
		}

		// True when the box is not wholly behind any plane.
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (Plane p in planes)
			{
				Vector3 v = bounds.center;
				v.x += p.normal.x >= 0 ? bounds.extents.x : -bounds.extents.x;
				v.y += p.normal.y >= 0 ? bounds.extents.y : -bounds.extents.y;
				v.z += p.normal.z >= 0 ? bounds.extents.z : -bounds.extents.z;
				if (p.GetDistanceToPoint(v) < 0)
					return false;
			}
			return true;
		}
	}
}
