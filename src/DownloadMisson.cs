/*
 * Carries one download job: source URL, full local save path, the WWW request, and success and
 * error callbacks that receive the job itself.
 */
using UnityEngine;
using System;

public class DownloadMisson {
	//参数
	public WWW www;
	public string Url;
	public string savePath;
	
	public Action<DownloadMisson> callback;
	public Action<DownloadMisson> callbackError;
	
	public DownloadMisson() {}
	public DownloadMisson(string url, string fullSavePath) { Url=url; savePath=fullSavePath;}
	public DownloadMisson(string url, string fullSavePath, Action<DownloadMisson> back, Action<DownloadMisson> error) { Url=url; savePath=fullSavePath; callback=back; callbackError=error;}
}
