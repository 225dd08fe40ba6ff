/*
 * Loads a file through Unity's WWW on a coroutine and hands the result to the callback held in a
 * BackObj. A singleton hosts the coroutines on a GameObject that survives scene loads. getAsset
 * tries three locations in order. First it tries the path as given. Next it tries the same path
 * with PathConfig.downloadPath swapped for PathConfig.basePath. Last it rewrites the path to
 * PathConfig.streamPath. loadAsset then fills the BackObj, runs its callback and unloads the
 * bundle.
 */
using UnityEngine;   
using System.IO;
using System.Collections;

public class AssetFactory : MonoBehaviour   
{
    private static AssetFactory _instance;

    public static AssetFactory instance
    {
        get
        {

            // Created on first access, so any caller can use the instance without placing the
            // component in a scene.
            if (_instance == null)
            {
                GameObject AssetFactoryContainer = new GameObject("AssetFactory");
                _instance = AssetFactoryContainer.AddComponent<AssetFactory>();
                // DontDestroyOnLoad keeps the host alive, so coroutines it starts are not cut off
                // by a scene change.
                DontDestroyOnLoad(AssetFactoryContainer);
            }
            return _instance;
        }
    }

    public void getAsset(string fullpath, BackObj backobj, GameObject callbackObj = null)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (File.Exists(fullpath.Replace("file:///", string.Empty)))//先在download路径获取
            {
                StartCoroutine(loadAsset(fullpath, backobj, callbackObj));
            }
            else if (File.Exists(fullpath.Replace(PathConfig.downloadPath, PathConfig.basePath).Replace("file:///", string.Empty)))//之后在编辑器
            {
                StartCoroutine(loadAsset(fullpath.Replace(PathConfig.downloadPath, PathConfig.basePath), backobj, callbackObj));
            }
            else//如果都没有的话，就在stream路径读取
            {
                StartCoroutine(loadAsset(fullpath.Replace("file:///" + PathConfig.downloadPath, PathConfig.streamPath), backobj, callbackObj));
            }
        }
        else
        {
            if (File.Exists(fullpath.Replace("file:///", string.Empty)))
            {
                StartCoroutine(loadAsset(fullpath, backobj, callbackObj));
            }
            else if (File.Exists(fullpath.Replace("file:///" + PathConfig.downloadPath, PathConfig.basePath)))
            {
                StartCoroutine(loadAsset(fullpath.Replace(PathConfig.downloadPath, PathConfig.basePath), backobj, callbackObj));
            }
            else//都没有的话，就在stream路径读取
            {
                StartCoroutine(loadAsset(fullpath.Replace("file:///" + PathConfig.downloadPath, PathConfig.streamPath), backobj, callbackObj));
            }
        }
    }

    /// <summary>
    /// On error the failure is only logged and the BackObj callback is not invoked, so callers get
    /// no notice.
    /// </summary>
    IEnumerator loadAsset(string fullpath, BackObj backobj, GameObject callbackObj)
    {
        WWW www = new WWW(fullpath);
        yield return www;

        if (www.error == null)
        {
            backobj.www = www;
            backobj.callbackObj = callbackObj;
            if (backobj.callback != null)
            {
                backobj.callback(backobj);
            }
            // Unload(false) runs right after the callback, so the callback must take what it needs
            // from the bundle at once; objects already loaded from it stay alive.
            if (www.assetBundle != null)
            {
                www.assetBundle.Unload(false);
            }
        }
        else
        {
            Debug.Log("www.error: " + www.error);
            Debug.Log("fullpath: " + fullpath);
        }
    }
}

/// <summary>
/// Carrier passed to the callback; loadAsset sets www and callbackObj just before invoking
/// callback.
/// </summary>
public class BackObj
{
    public WWW www;
    public GameObject callbackObj;

    public Texture2D texture2D;
    public AssetBundle assetBundle;

    public System.Action<BackObj> callback;


    public BackObj()
    {

    }

    public BackObj(System.Action<BackObj> backObj)
    {
        callback = backObj;
    }
}
