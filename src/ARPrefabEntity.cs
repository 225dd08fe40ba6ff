/*
 * Holds the renderers of an AR prefab and swaps their material: renderSample applies the
 * inspector-assigned sample material, toRender applies a caller's material, and both do nothing
 * when no renderer group is assigned.
 */
using UnityEngine;

public class ARPrefabEntity : MonoBehaviour {

	private Texture2D _filledTexture;//填充完成后的图片
	
	public Texture2D filledTexture {
		get{
			return _filledTexture;
		}
	}
	
	public Vector3 startPos;
	public Vector3 startRotation;
	
	public Renderer[] renderGroup;
	public Material sampleMaterial;
	public AudioClip audioClip;

	public void renderSample(){
		Debug.Log("toRender sample");
		if(renderGroup!=null){
			for (int i = 0; i < renderGroup.Length; i++) {
				renderGroup[i].material=sampleMaterial;
			}
		}
	}
	public void toRender(Material material){
		Debug.Log("toRender Material");
		if(renderGroup!=null){
			for (int i = 0; i < renderGroup.Length; i++) {
				renderGroup[i].material=material;
			}
		}

	}
}
