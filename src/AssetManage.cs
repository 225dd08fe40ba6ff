/*
 * Loads named assets in the background and reports progress between 0 and 1. AddAsset queues a
 * name and wakes the component. Update then starts at most two loads at a time through
 * LoadFromPersistent, with LoadEnd as the callback. LoadEnd stores the bundle or texture and
 * recomputes m_value. Awake must run before _sole is used.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class AssetManage : MonoBase
{
	static private AssetManage sole;
	
	private Dictionary<string,object> m_assets = new Dictionary<string,object>();
	private List<string> m_names=new List<string>();
	private List<string> m_loadingNames=new List<string>();
	
	/// <summary>
	/// Loads in flight, kept at 2 or fewer by Update.
	/// </summary>
	private int m_loadCount;
	
	public float m_value;
	
	public AssetManage()
	{
		
	}
	
	static public AssetManage _sole
	{
		get{return sole;}
	}
	
	public void AddAsset(string name)
	{
		// Names already loaded, queued or loading are ignored, so each name loads at most once.
		if(m_assets.ContainsKey(name) || m_names.Contains(name) || m_loadingNames.Contains(name))
		{
			return;
		}
		m_names.Add(name);
		enabled=true;
	}
	
	public object GetAsset(string name)
	{
		if(m_assets.ContainsKey(name))
		{
			return m_assets[name];
		}
		else
		{
			return null;
		}
	}
	
	public void ClearAsset()
	{
		foreach(string p_name in m_assets.Keys)
		{
			// Only bundles are unloaded with true, which also destroys objects loaded from them;
			// textures are just dropped from the dictionary.
			if(m_assets[p_name].GetType()==typeof(AssetBundle))
			{
				(m_assets[p_name] as AssetBundle).Unload(true);
			}
		}
		m_assets.Clear();
		m_value=0;
	}
	
	void Awake()
	{
		sole=this;
	}
	
	void Update()
	{
		// One queued name is started per frame while fewer than two loads are running.
		if(m_loadCount<2 && m_names.Count>0)
		{
			if(!m_assets.ContainsKey(m_names[0]))
			{
				BackObject bo=new BackObject(LoadEnd);
				bo.mString=m_names[0];
				m_loadingNames.Add(bo.mString);
				m_loadCount++;
				LoadFromPersistent(bo.mString,bo);
			}
			// The name leaves the queue even when it was already loaded, so duplicates are
			// skipped.
			m_names.RemoveAt(0);
		}
		else if(m_value>=1 && m_names.Count==0)
		{
			enabled=false;
		}
	}
	
	void LoadEnd(BackObject bo)
	{
		Debug.Log(bo.mString);
		if(bo.w.assetBundle!=null)
		{
			m_assets.Add(bo.mString,bo.w.assetBundle);
		}
		else if(bo.w.texture!=null)
		{
			m_assets.Add(bo.mString,bo.w.texture);
		}
		m_loadingNames.Remove(bo.mString);
		// Counts loaded assets against loaded plus still-queued and still-loading ones, e.g. 3
		// loaded, 1 queued and 1 loading gives 0.6.
		m_value=(float)m_assets.Count/(m_assets.Count+m_names.Count+m_loadingNames.Count);
		m_loadCount--;
	}
}
