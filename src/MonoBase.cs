/*
 * Base behaviour giving subclasses asset loading and child helpers. LoadFromPersistent calls back
 * at once with a cached object, or starts a coroutine that reads the file from persistent data and
 * calls back with its WWW and bundle. LoadObjectFromAssetBundle passes the first loaded GameObject
 * to a callback, then unloads the bundle.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson;

public class MonoBase : MonoBehaviour {

	/// <summary>
	/// Generic callback payload; which slots are filled depends on the caller.
	/// </summary>
	public class BackObject {
		public AssetBundle mBundle;
		public WWW w;
		public GameObject mSource;
		public Vector3 mVector3;
		public Vector2 mVector2;
		public float mFloat;
		public int mInt;
		public bool mBool;
		public string mString;
		public Action <BackObject> callBack;
		
		public BackObject() { }
		public BackObject(Action <BackObject> back) { callBack = back; }
		public BackObject(Action <BackObject> back, GameObject s) { callBack = back; mSource = s; }
		public BackObject(Action <BackObject> back, GameObject s, bool b) { callBack = back; mSource = s; mBool = b; }
	}


#region Load -----------------------------------------------
	protected void LoadFromPersistent(string AssetName, BackObject bo) {
		object o = AssetManage._sole.GetAsset(AssetName);
		//未加载过，则开始加载一次
		if (o == null) {
			StartCoroutine(loadFromPersistent(AssetName, bo));
		}
		//否则，加载完成过，则直接回调
		else {
			if (o.GetType() == typeof(AssetBundle)) {
				bo.mBundle = o as AssetBundle;
			}
			// A cached object that is not a bundle is not stored in bo, so the callback sees only
			// what the caller set.
			bo.callBack(bo);
		}
	}

	IEnumerator loadFromPersistent(string AssetName, BackObject bo) {
		WWW w = new WWW("file:///" + Application.persistentDataPath + "/" + AssetName);
		yield return w;

		if (w.error != null) { RuntimeDebug.Log(w.error); }

		bo.w = w;
		bo.mBundle = w.assetBundle;
		bo.callBack(bo);
	}

	protected IEnumerator LoadObjectFromAssetBundle(AssetBundle ab,Action<GameObject> callback) 
	{
		AssetBundleRequest abr = ab.LoadAllAssetsAsync<GameObject>();
		yield return abr;
		callback(abr.allAssets[0] as GameObject);
		// Unload(false) frees the bundle but keeps objects already loaded from it.
		ab.Unload(false);
	}

	#endregion

	#region Child----------------------------------------

	protected void DestroyChild(GameObject parent){
		// Detaching first drops the child from childCount at once, because Destroy is deferred to
		// frame end; without it this loop would never end.
		while(parent.transform.childCount>0){
			GameObject child = parent.transform.GetChild(0).gameObject;
			child.transform.SetParent(null);
			GameObject.Destroy(child);
		}
	}

	protected GameObject CreateChild(GameObject parent,Vector3 position,string name="",int fit=0){
		GameObject child=new GameObject(name);
		child.layer=parent.layer;
		child.transform.SetParent(parent.transform);
		child.transform.localPosition=position;
		child.transform.localScale=Vector3.one;
		child.transform.localRotation=Quaternion.identity;

		return child;
	}


	#endregion
	
}
