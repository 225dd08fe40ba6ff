/*
 * Static app-wide state shared between scenes, plus a UI scale factor.
 */
using UnityEngine;

public class Global : MonoBehaviour {

	public static bool isOnline = false;
	public static bool isLogin;
	public static string packageIndex;
	public static string modelIndex;
	public static bool isARPreviewMode;
	public static BgMusicManager bgMusicManager;
	public static SoundEffectManager soundEffectManager;

	static float _scale = 0;
	public static float scale
	{
		// Computed once as the smaller of the width and height ratios against 1024x768, e.g.
		// 2048x1080 gives min(2.0, 1.406) = 1.406, so layouts fit both dimensions.
		get{ if(_scale==0)
			{
				float w = Screen.width/1024.0f;
				float h =Screen.height/768.0f;
				_scale = w>h?h:w;	
			} 
		return _scale;
		}
	}

}
