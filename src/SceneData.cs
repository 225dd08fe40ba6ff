/*
 * Target for LitJson when a scene's JSON file is read, holding the scene name and the asset names
 * to preload.
 */
using UnityEngine;
using System.Collections.Generic;

public class SceneData
{
	public string m_name;
	public List<string> m_assets;
	
	public SceneData()
	{
		
	}
}
