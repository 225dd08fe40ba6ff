using UnityEngine;

/// <summary>
/// Created by code on first use, so connectCircle and Toast stay null unless something assigns
/// them.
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

	public GameObject connectCircle;
	public ToastEntity Toast;
}
