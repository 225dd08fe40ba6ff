// Stand-in for Unity's Renderer and SpriteRenderer: what would be drawn (material, colour, sprite);
// bounds follow the transform (centre at its position, size its absolute world scale).
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material material { get; set; }
		public bool enabled { get; set; } = true;
		public Matrix4x4 localToWorldMatrix { get { return transform.localToWorldMatrix; } }

		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = new Color(1, 1, 1, 1);
		public Sprite sprite { get; set; }
	}
}
