using UnityEngine;

/// <summary>
/// The scene's entity registers itself in Awake and is kept across scenes; only without one is an
/// empty entity created on first use.
/// </summary>
public class NetConnectEntity : MonoBehaviour {
	static NetConnectEntity _instance;
	public static NetConnectEntity instance{
		get{
			if(_instance==null){
				GameObject obj = new GameObject("NetConnectEntity");
				_instance = obj.AddComponent<NetConnectEntity>();
				DontDestroyOnLoad(obj);
			}
			return _instance;
		}
	}

	void Awake(){
		if(_instance==null){
			_instance=this;
			DontDestroyOnLoad(gameObject);
		}
		else{
			Destroy(gameObject);
		}
	}

	public GameObject connectCircle;
	public ToastEntity Toast;
}
