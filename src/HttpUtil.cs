/*
 * Sends HTTP requests with WWW on coroutines hosted by a singleton that survives scene loads. A
 * request either goes to CallBack on success or to CallError on failure. An optional GameObject
 * set through setConnectObj is shown while a request runs and hidden when it ends.
 */
using UnityEngine;
using System.Collections;


public class HttpUtil : MonoBehaviour
{
    private static HttpUtil _instance;
    
    private GameObject connectCircle;

    public static HttpUtil instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject httpUtilContainer = new GameObject("HttpUtil");
                _instance = httpUtilContainer.AddComponent<HttpUtil>();
                DontDestroyOnLoad(httpUtilContainer);
            }
            return _instance;
        }
    }

    /// <summary>
    /// The object shown during a request; null skips showing and hiding.
    /// </summary>
    public void setConnectObj(GameObject go)
    {
        connectCircle = go;
    }

	/// <summary>
    /// POST到url，字段为data=
	/// </summary>
	/// <param name="url">连接字符串</param>
	/// <param name="data">包含post数据的字符串.</param>
    /// <param name="CallBack">加载完成之后的调用的函数</param>
    public void post(string url, string data, System.Action<WWW> CallBack, System.Action<WWW> CallError)
    {
        // When offline no request is sent and the indicator is not shown. CallError gets a WWW
        // built on an empty string, so error handlers cannot rely on a real response.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            NetConnectEntity.instance.Toast.creatToast("网络未连接，请检查网络设置");
            if (CallError != null)
            {
                CallError(new WWW(string.Empty));
            }
            return;
        }
        if (connectCircle != null)
        {
            connectCircle.SetActive(true);
        }

        WWWForm form = new WWWForm();
       
        // The whole string is sent as one form field named "data".
        form.AddField("data", data);
        StartCoroutine(WWW_Post(url, form, CallBack,CallError));
    }

    /// <summary>
    /// Skips the reachability check and does not show the indicator, though WWW_Post still hides it
    /// when done.
    /// </summary>
    public void post(string Url, WWWForm form, System.Action<WWW> CallBack, System.Action<WWW> CallError)
    {
        StartCoroutine(WWW_Post(Url, form, CallBack, CallError));
    }
    /// <summary>
    /// 协程加载  
    /// </summary>
    /// <param name="Url">Url.</param>
    /// <param name="form">Form.</param>
    /// <param name="CallBack">Call back.</param>
    /// <returns></returns>
    IEnumerator WWW_Post(string Url, WWWForm form, System.Action<WWW> CallBack, System.Action<WWW> CallError)
    {
        WWW www;
        // A null form makes a GET request; otherwise the form is posted.
        if (form == null)
        {
            www = new WWW(Url);
        }
        else
        {
            www = new WWW(Url, form);
        }

        yield return www;

        // Hidden on both success and error, before either callback runs.
        if (connectCircle != null)
        {
            connectCircle.SetActive(false);
        }
        if (www.error != null)
        {
            Debug.Log("www.error: " + www.error);
            if (CallError != null)
            {
                CallError(www);
            }
        }
        else
        {
            Debug.Log("loadSuccess: " + www.url);
            if (CallBack != null)
            {
                CallBack(www);
            }
        }
    }
}
