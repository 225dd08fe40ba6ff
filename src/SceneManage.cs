/*
 * Switches scenes through a loading scene. Setting _nextScene reads the scene's JSON file,
 * replaces the AssetManage queue with its asset list and loads the "Loading" scene. LoadNextScene
 * then loads the target scene. Start also sets a 10-second repeating timer that unloads unused
 * resources and runs garbage collection.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class SceneManage : MonoBehaviour
{
	private string m_nextScene;
	
	private SceneData m_datas;
	
	private static SceneManage sole;
	
	
	public string _nextScene
	{
		get{return m_nextScene;}
		set
		{
			m_nextScene=value;
			// For example, "Level1" reads persistentDataPath + "/Level1.json"; a missing file
			// throws from ReadAllText.
			m_datas=JsonMapper.ToObject<SceneData>(System.IO.File.ReadAllText(Application.persistentDataPath+"/"+m_nextScene+".json"));
			// Clearing first unloads the old bundles before the new list is queued;
			// AssetManage._sole must already exist.
			AssetManage._sole.ClearAsset();
			foreach(string str in m_datas.m_assets)
			{
				AssetManage._sole.AddAsset(str);
			}
			LoadScene("Loading");
		}
	}
	
	static public SceneManage _sole
	{
		get
		{
			if(sole==null)
			{
				sole=new GameObject().AddComponent<SceneManage>();
				DontDestroyOnLoad(sole);
			}
			return sole;
		}
	}
	
	public SceneManage()
	{
	}
	public void MemoryUnLoad()
	{
		StartCoroutine(Unload());
	}
	
	public void LoadNextScene()
	{
		LoadScene(m_nextScene);
	}
	
	private void LoadScene(string p_name)
	{
		StartCoroutine(Load(p_name));
	}

	// Use this for initialization
	void Start () {
		// loop is true, so loopNumber 0 is ignored and the unload repeats every 10 seconds.
		GameTimer.AddGameTime(gameObject,10.0f,true,0,AutoUnloadMemory);
	}
	
	private void AutoUnloadMemory(GameObject go)
	{
		MemoryUnLoad();
	}
	
	IEnumerator Unload()
	{
		// Waits until after a fixed-update step before unloading unused assets.
		yield return new WaitForFixedUpdate();
		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	IEnumerator Load(string p_name)
	{
		// Unused assets are unloaded only after the new level has finished loading.
		yield return Application.LoadLevelAsync(p_name);
		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
}
