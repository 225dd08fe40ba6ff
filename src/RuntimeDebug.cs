/*
 * Shows logged text on screen. Log adds a line, creating the component if needed, and enables it.
 * OnGUI draws up to the 21 newest lines with a close button, and disables itself when nothing is
 * logged.
 */
using UnityEngine;
using System.Collections.Generic;

public class RuntimeDebug : MonoBehaviour {

	static RuntimeDebug sole;
	
	List<string> explain=new List<string>();
	
	void Awake()
	{
		// Only one instance stays; later ones remove themselves.
		if(sole==null)
		{
			sole=this;
		}
		else
		{
			Destroy(this);
		}
	}
	
	void OnGUI () {
		if(explain.Count==0)
		{
			enabled=false;
			return;
		}
		// Drops the oldest lines so at most 21 are shown.
		while(explain.Count>21)
		{
			explain.RemoveAt(0);
		}
		string t_text=string.Empty;
		foreach(string str in explain)
		{
			t_text+=str+"\n";
		}
		GUI.TextField(new Rect(0,0,512,256),t_text);
		// Closing clears the log, so a later Log shows only new lines.
		if(GUI.Button(new Rect(0,270,256,46),"关闭输出窗口"))
		{
			enabled=false;
			explain.Clear();
		}
	}
	
	static public void Log(object obj)
	{
		if(sole==null)
		{
			sole=new GameObject().AddComponent<RuntimeDebug>();
		}
		sole.explain.Add(obj.ToString());
		sole.enabled=true;
	}
}
