/*
 * Lazily creates a name-to-value table and, on Start if it is still empty, fills it with each
 * direct child's name mapped to 1.
 */
using System.Collections;
using UnityEngine;

public class ColorPrefabEntity : MonoBehaviour {
	public Hashtable nameColorData{
		get{
			if(_nameColorData==null){
				_nameColorData=new Hashtable();
			}
			return _nameColorData;
		}
	}

	private Hashtable _nameColorData;

	// Use this for initialization
	void Start () {
		if (nameColorData.Count == 0) {
			for(int i=0;i<gameObject.transform.childCount;i++){
				nameColorData.Add(gameObject.transform.GetChild(i).name,1);
			};
		}
	}
	

}
