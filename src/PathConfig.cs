/*
 * Central list of server endpoints and local folders. Server URLs are fixed strings built from one
 * base; local paths are cached on first read and built from persistentDataPath, so the download
 * and base folders sit inside the local folder.
 */
using UnityEngine;

public class PathConfig {

	private static string serverUrl = "http://www.arcolor.example";
	public static string sendMessageUrl = serverUrl + "/sendsms.php";
	public static string loginUrl = serverUrl + "/arapp/appLogin.php";
	public static string registerUrl = serverUrl + "/arapp/appRegister.php";
	public static string findPasswordUrl = serverUrl + "/arapp/findpwd.php";
	public static string changePasswordUrl = serverUrl + "/arapp/changepwd.php";
	public static string changeNicknameUrl = serverUrl + "/arapp/changeNickname.php";

	//分享图片路径
	public static string arShareImgPath = localFilePath + "arShareImgPath.png";
	/// <summary>
	/// Static fields initialise in text order, but this reads localFilePath through its property,
	/// so the value is ready here.
	/// </summary>
	public static string FillingShareImgPath = localFilePath + "FillingShareImgPath.png";

	static string _downloadAssetsPath;
	public static string downloadAssetsPath
	{
		get {
			if( _downloadAssetsPath == null ) {
				//区分平台加载
				if (Application.platform == RuntimePlatform.Android) {
					_downloadAssetsPath = serverUrl + "/arapp/Android/";
				} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
					_downloadAssetsPath = serverUrl + "/arapp/Ios/";
				} else {
					// Platforms other than Android and iOS, such as the editor, fall back to the
					// Android folder.
					_downloadAssetsPath = serverUrl + "/arapp/Android/";
				}

			}
			return _downloadAssetsPath;
		}
	}
	
	static string _localFilePath;
	public static string localFilePath
	{
		get
		{
			if(_localFilePath == null)
			{
				_localFilePath = Application.persistentDataPath+"/";
			}
			return _localFilePath;
		}
	}

	static string _downloadPath;
	public static string downloadPath
	{
		get
		{
			if(_downloadPath == null)
			{
				// e.g. a persistent folder /data/x gives /data/x/Download/.
				_downloadPath = localFilePath+"Download/";
			}
			return _downloadPath;
		}
	}

	static string _basePath;
	public static string basePath
	{
		get
		{
			if(_basePath == null)
			{
				_basePath = localFilePath+"Base/";
			}
			return _basePath;
		}
	}

	static string _streamPath;
	public static string streamPath
	{
		get
		{
			if(_streamPath == null)
			{
				//区分平台加载
				if (Application.platform == RuntimePlatform.IPhonePlayer) {
					_streamPath = Application.streamingAssetsPath+ "/";
				} else if (Application.platform == RuntimePlatform.Android) {
					_streamPath = Application.streamingAssetsPath+ "/";
				} else {
					_streamPath = "file:///" + Application.dataPath+"/StreamingAssets/";
				}
			}
			return _streamPath;
		}
	}
}
