/*
 * Sends GET or form POST requests to the server under a platform folder and reports results
 * through callbacks held in an HttpData. Post builds the full URL and starts a coroutine that
 * waits for the WWW, then calls the error or success callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Http{
	public class HttpData {
		public WWW m_www;
		public float m_startTime;
		public Action<HttpData> m_callBack;
		public Action<HttpData> m_callError;
		
		public HttpData(Action<HttpData> callBack, Action<HttpData> callError) {
			m_callBack = callBack;
			m_callError = callError;
		}
	}
	
	public class HttpManage : MonoBehaviour {
		private static HttpManage sole;
		/// <summary>
		/// Creates a host object on first access and keeps it across scenes; Awake runs during
		/// AddComponent, so the platform folder is set before any Post.
		/// </summary>
		public static HttpManage _sole { get{ 
				if(sole ==null){ 
					sole = new GameObject().AddComponent<HttpManage>();
					DontDestroyOnLoad(sole);
				}
				return sole ; }}
		

		private string m_url = "http://www.arcolor.example/arapp";

		private string m_platform = string.Empty;

		private void Awake() {
			if(Application.platform==RuntimePlatform.IPhonePlayer){
				m_platform = "/IOS/";
			}else{
				m_platform = "/Android/";
			}
		}
		
		IEnumerator WWW_Post(string Url, WWWForm form, HttpData data) {
			WWW www;
			if (form == null) {
				www = new WWW(Url);
			} else {
				www = new WWW(Url, form);
			}
			data.m_www = www;
			yield return www;
			// If the request failed but no error callback is set, the success callback runs
			// instead.
			if (www.error != null && data.m_callError !=null) {
				data.m_callError(data);
			} else if(data.m_callBack != null){
				data.m_callBack(data);
			}
		}

		public void Post(string url, string content, HttpData data) {
			url =m_url+m_platform+ url;
			data.m_startTime = Time.time;
			if (content != null) {
				WWWForm form = new WWWForm();
				form.AddField("content", content);
				StartCoroutine(WWW_Post(url, form, data));
			} else {
				StartCoroutine(WWW_Post(url, null, data));
			}
		}
	}
}
