// Stand-in for Unity's Material: a name and the textures and matrices set on it (nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Matrix4x4> matrices = new Dictionary<string, Matrix4x4>();

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			textures = new Dictionary<string, Texture>(source.textures);
			matrices = new Dictionary<string, Matrix4x4>(source.matrices);
		}

		public void SetTexture(string name, Texture value)
		{
			textures[name] = value;
		}

		public void SetMatrix(string name, Matrix4x4 value)
		{
			matrices[name] = value;
		}
	}
}
