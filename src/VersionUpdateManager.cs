/*
 * Prepares data files before the main menu loads. copyFile reads the bundled Version.xml into
 * baseFileDictionary and loads the bundled package and model lists. It then copies each model's
 * .dat, .xml and image files to basePath when they are absent there. Next, a remote Version.xml is
 * requested, and either outcome builds fileDictionary. compareVersion fills UndownloadFile, stale
 * downloaded files are deleted, and the two info XMLs are queued when out of date. Reading those
 * XMLs fills packageDictionary and modelDictionary and queues their stale files. Once the download
 * queue is empty, a stored token login is tried, then MainMenu loads after the current audio
 * finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using System;

using System.Security.Cryptography;
using UnityEngine.UI;

public class VersionUpdateManager : MonoBehaviour {
	//需要第一时间下载的文件
	List<string> necessaryFile;


	//总下载数量
	int totalDownloadNum;

    public UpdataView updataView;
    public AudioSource audioSource;
    bool isDownloading;
    public Text text;
    /// <summary>
    /// The bundled lists. They are used when no downloaded copy of the info XML exists.
    /// </summary>
    private List<PackageInfo> pibaseList;
    private List<ModelInfo> modelbaseList;
    void Start () {


        // Being offline only shows a toast. The copy and version steps still run.
        if (Application.internetReachability == NetworkReachability.NotReachable)
            NetConnectEntity.instance.Toast.creatToast("网络连接失败，正在进入离线模式");
        StartCoroutine(copyFile());
    }
	IEnumerator copyFile()
	{
		// Each request is yielded until it completes. An error is logged and shown, and the flow
		// continues to the next step.
		WWW www =new WWW(PathConfig.streamPath+"Version.xml");
		yield return www;
		if (www.error != null) {
            Debug.Log("www.error: " + www.error);
            text.text = "www.error: " + www.error;
        }
		else{
            Debug.Log("readVersion");
            text.text = "readVersion";
            makeVersionDictionary(XmlUtil.readXmlFromText<List<FileData>>(www.text), DataManager.instance.baseFileDictionary);
			 
		}
        // The bundled Version.xml must list PackageInfo.xml, because the dictionary indexer throws
        // when the key is absent.
        www = new WWW(PathConfig.streamPath + DataManager.instance.baseFileDictionary["PackageInfo.xml"].HttpName);
		yield return www;
		if (www.error != null) {
            Debug.Log("www.error: " + www.error);
            text.text = "www.error: " + www.error;
        }
		else{
			pibaseList = XmlUtil.readXmlFromText<List<PackageInfo>> (www.text);
		}
		
	    www =new WWW(PathConfig.streamPath+DataManager.instance.baseFileDictionary["ModelInfo.xml"].HttpName);
		yield return www;
		if (www.error != null) {
            Debug.Log("www.error: " + www.error);
            text.text = "www.error: " + www.error;
        }
		else{
			modelbaseList = XmlUtil.readXmlFromText<List<ModelInfo>> (www.text);
		}
        // modelbaseList must have loaded, and each model's three file names must be keys in
        // baseFileDictionary.
        foreach (ModelInfo mi in modelbaseList)
        {
            string pathTemp = DataManager.instance.baseFileDictionary[mi.QCARDatFileName].HttpName;
            if (!File.Exists(PathConfig.basePath + pathTemp))
            {
                www = new WWW(PathConfig.streamPath + pathTemp);
                yield return www;
                // The folder is the part of the path before its last '/'. Example:
                // "models/a/t.dat" creates "models/a". The path must contain a '/' for Remove to
                // succeed.
                if (!Directory.Exists(PathConfig.basePath + pathTemp.Remove(pathTemp.LastIndexOf("/"))))
                {
                    Directory.CreateDirectory(PathConfig.basePath + pathTemp.Remove(pathTemp.LastIndexOf("/")));
                }
                   
                File.WriteAllBytes(PathConfig.basePath + pathTemp, www.bytes);
            }
            pathTemp = DataManager.instance.baseFileDictionary[mi.QCARXmlFileName].HttpName;
            if (!File.Exists(PathConfig.basePath + pathTemp))
            {
                www = new WWW(PathConfig.streamPath + pathTemp);
                yield return www;
                if (!Directory.Exists(PathConfig.basePath + pathTemp.Remove(pathTemp.LastIndexOf("/"))))
                {
                    Directory.CreateDirectory(PathConfig.basePath + pathTemp.Remove(pathTemp.LastIndexOf("/")));
                }

                File.WriteAllBytes(PathConfig.basePath + pathTemp, www.bytes);
            }
            pathTemp = DataManager.instance.baseFileDictionary[mi.QCARImgFileName].HttpName;
            if (!File.Exists(PathConfig.basePath + pathTemp))
            {
                www = new WWW(PathConfig.streamPath + pathTemp);
                yield return www;
                if (!Directory.Exists(PathConfig.basePath + pathTemp.Remove(pathTemp.LastIndexOf("/"))))
                {
                    Directory.CreateDirectory(PathConfig.basePath + pathTemp.Remove(pathTemp.LastIndexOf("/")));
                }
                File.WriteAllBytes(PathConfig.basePath + pathTemp, www.bytes);
            }
        }
        // Runs only after every copy has been written, so later steps see the files at basePath.
        afterCopy();
    }

	void afterCopy(){
		necessaryFile = new List<string> ();
		necessaryFile.Add("PackageInfo.xml");
		necessaryFile.Add("ModelInfo.xml");
        
        downloadVersionFile();
    }

	void downloadVersionFile()
	{
        NetConnectEntity.instance.connectCircle.SetActive(true);
        // Both callbacks lead to afterGetVersion, so a failed request still continues with
        // whatever Version.xml exists locally.
        DownloadUtil.instance.addDownloadMisson("Version.xml",getVersion,getVersionError);
	}
	void getVersion(DownloadMisson misson)
	{
		afterGetVersion ();
	}

    void getVersionError(DownloadMisson misson)
    {
        text.text = "getVersionError: " + misson.www.error;
        afterGetVersion();
		Debug.Log ("www.error: " + misson.www.error);

    }

	void afterGetVersion()
	{
        NetConnectEntity.instance.connectCircle.SetActive(false);
        // A Version.xml left in downloadPath is used even if this run's request failed. Otherwise
        // fileDictionary becomes the same dictionary object as baseFileDictionary, not a copy.
        if(File.Exists(PathConfig.downloadPath + "Version.xml"))
			makeVersionDictionary (XmlUtil.ReadXml<List<FileData>>(PathConfig.downloadPath + "Version.xml"), DataManager.instance.fileDictionary);
		else
			DataManager.instance.fileDictionary =DataManager.instance.baseFileDictionary;

		
		// The order matters. compareVersion fills UndownloadFile, deleteDisableFile checks against
		// fileDictionary, and downloadNecessary reads UndownloadFile.
		compareVersion (DataManager.instance.fileDictionary);
		deleteDisableFile ();

		downloadNecessary ();
	}

	void makeVersionDictionary(List<FileData> fdList,Dictionary<string,FileData> versionDictionary)
	{
		
		for(int i =0;i< fdList.Count;i++)
		{
			// The first entry for a name wins, and later duplicates are logged and skipped. Only
			// added entries have backslashes in HttpName turned into '/'. Example: "img\\a.png"
			// becomes "img/a.png".
			if(versionDictionary.ContainsKey(fdList[i].Name))
			{
				Debug.Log("fileList [i].Name: "+fdList[i].HttpName);
				continue;
			}
            versionDictionary.Add(fdList[i].Name, fdList[i]);
			fdList[i].HttpName =fdList[i].HttpName.Replace("\\","/");
		}
	}

	void compareVersion(Dictionary<string,FileData> fileDictionary)
	{
	
		byte[] verifyByte;
		MD5 md5 = new MD5CryptoServiceProvider ();

		foreach(FileData fd in fileDictionary.Values)
		{
            string path;
            // There are three cases. A downloaded copy is hash-checked below. A name in the bundle
            // with the same version counts as current without hashing. Anything else is marked for
            // download.
            if (File.Exists(PathConfig.downloadPath + fd.HttpName))
                path = PathConfig.downloadPath + fd.HttpName;
            else if (DataManager.instance.baseFileDictionary.ContainsKey(fd.Name) && fd.Version== DataManager.instance.baseFileDictionary[fd.Name].Version)
                path = string.Empty;
            else
            {
                DataManager.instance.UndownloadFile.Add(fd.Name);
                path = string.Empty;
            }
                
            
                
			if(path!=string.Empty)
			{

				verifyByte =File.ReadAllBytes(path);
				byte[] result =md5.ComputeHash (verifyByte);
				string str = "";
				foreach (byte b in result) {
					// Each hash byte is appended in decimal with no padding. Example: bytes 7 and
					// 200 give "7200". The string is compared with fd.Version as is.
					str += Convert.ToString(b);
				}
				if(str!= fd.Version)
				{
					DataManager.instance.UndownloadFile.Add(fd.Name);
				}
			}
		}
	}

	void deleteDisableFile()
	{
		if(Directory.Exists(PathConfig.downloadPath))
		{
			// Only files one level down, inside subfolders of downloadPath, are examined. A file
			// is kept when its bare name is a key in fileDictionary.
			string[] path=Directory.GetDirectories(PathConfig.downloadPath);
			for(int i=0;i<path.Length;i++)
			{
				DirectoryInfo dir = new DirectoryInfo(path[i]);  
				FileInfo[] fileinfo = dir.GetFiles();  //返回目录中所有文件  
				for (int j = 0; j < fileinfo.Length; j++)
				{
					if(!DataManager.instance.fileDictionary.ContainsKey(fileinfo[j].Name))
					{
						File.Delete(fileinfo[j].FullName);
					}

				}
			}
		}
	}

	void downloadNecessary()
    {
        isDownloading = true;
        updataView.beginDownload();
        Debug.Log("downloadNecessary");
        text.text = "downloadNecessary";
        // Only names in necessaryFile are queued here. The remaining entries are queued by
        // afterReadPackage and afterReadModel.
        for (int i=0;i< DataManager.instance.UndownloadFile.Count;i++)
		{
			if(necessaryFile.Contains(DataManager.instance.UndownloadFile[i]))
			{
				DownloadUtil.instance.addDownloadMisson (DataManager.instance.fileDictionary[DataManager.instance.UndownloadFile[i]].HttpName, downloadCallBack, null);
				totalDownloadNum++;
			}
		}

		// An info file that needs no download is read at once. One that does is read in
		// downloadCallBack after its download completes.
		if(!DataManager.instance.UndownloadFile.Contains("PackageInfo.xml"))
		{
            Debug.Log("no needdown PackageInfo");
            addPackageNeed();
		}
		if (!DataManager.instance.UndownloadFile.Contains("ModelInfo.xml"))
		{
            Debug.Log("no needdown ModelInfo");
            addModelNeed();
		}

		// Downloads queued by addPackageNeed and addModelNeed just above are counted here.
		// finishDownload runs immediately only when nothing is queued.
		if (DownloadUtil.instance.getDownloadListNum () == 0)
            finishDownload();
		else
            DownloadUtil.instance.finishAllCallback = finishDownload;


	}

	void downloadCallBack(DownloadMisson misson)
	{
		Debug.Log("downloadCallBack");
		// The downloaded file is matched by a substring of its URL.
		if (misson.Url.Contains("PackageInfo.xml")) {
				addPackageNeed();

			} 
		else if(misson.Url.Contains("ModelInfo.xml"))
		{
				addModelNeed();
		}
	}
	void addPackageNeed()
	{
		// A downloaded copy takes priority over the bundled list.
		if(File.Exists(PathConfig.downloadPath +DataManager.instance.fileDictionary["PackageInfo.xml"].HttpName))
		{
			afterReadPackage(XmlUtil.ReadXml<List<PackageInfo>> (PathConfig.downloadPath +DataManager.instance.fileDictionary["PackageInfo.xml"].HttpName));
			Debug.Log("File.Exists PackageInfo");
		}
		else
			afterReadPackage(pibaseList);
    }
	void afterReadPackage(List<PackageInfo> piList)
	{
		foreach(PackageInfo pi in piList)
		{
			// Duplicates are detected by value. Dictionary.Add still throws if a different entry
			// shares the same id.
			if (!DataManager.instance.packageDictionary.ContainsValue(pi)) {
				DataManager.instance.packageDictionary.Add (pi.id, pi);
			} else
				Debug.LogError ("coutains: " + pi.id);
		}

		for (int i = 0; i < piList.Count; i++) {
			if (DataManager.instance.UndownloadFile.Contains (piList [i].fileName)) {
				// Queued without callbacks. These downloads count only toward the total and the
				// finish callback.
				DownloadUtil.instance.addDownloadMisson (DataManager.instance.fileDictionary [piList [i].fileName].HttpName);
				totalDownloadNum++;
			}

		}
			Debug.Log("DataManager.instance.packageDictionary: "+DataManager.instance.packageDictionary.Count);
		}
	void addModelNeed()
	{
		if(File.Exists(PathConfig.downloadPath +DataManager.instance.fileDictionary["ModelInfo.xml"].HttpName))
			afterReadModel(XmlUtil.ReadXml<List<ModelInfo>> (PathConfig.downloadPath +DataManager.instance.fileDictionary["ModelInfo.xml"].HttpName));
		else
			afterReadModel(modelbaseList);
	}
	void afterReadModel(List<ModelInfo> modelList)
	{
			Debug.Log ("modelList: " + modelList.Count);
			foreach (ModelInfo mi in modelList) {
				if (!DataManager.instance.modelDictionary.ContainsValue(mi)) {
					DataManager.instance.modelDictionary.Add (mi.id, mi);
				} else
					Debug.LogError ("coutains: " + mi.id);
			}

			for (int i = 0; i < modelList.Count; i++) {
				// Only each model's showImgFileName is queued here.
				if (DataManager.instance.UndownloadFile.Contains (modelList [i].showImgFileName)) {
					DownloadUtil.instance.addDownloadMisson (DataManager.instance.fileDictionary [modelList [i].showImgFileName].HttpName);
					totalDownloadNum++;
				}

		}
			Debug.Log("DataManager.instance.modelDictionary: "+DataManager.instance.modelDictionary.Count);

		}

	void finishDownload()
	{
        Debug.Log("finishDownload");
        text.text = "finishDownload";
       isDownloading = false;
        tryLogin();
    }

    void tryLogin()
    {
        text.text = "tryLogin";
        // Login is tried only when both a stored user id and a token exist. The body is JSON with
        // "mobile" and "token" fields.
        if (!string.IsNullOrEmpty(UserInfo.UserID) && !string.IsNullOrEmpty(UserInfo.Token))
        {
            JsonData data = new JsonData();
            data["mobile"] = UserInfo.UserID;
            data["token"] = UserInfo.Token;
            string str = JsonMapper.ToJson(data);
            HttpUtil.instance.post(PathConfig.loginUrl, str, LoginCallBack, loginFail);
        }
        else
            runNextScene();
    }

    void LoginCallBack(WWW www)
    {
        Debug.Log("LoginCallBack");
        JsonData data = JsonMapper.ToObject(www.text);
        // State 1 stores the returned nickname and token and marks the user logged in. States 2
        // and 3 clear the token. Every state ends in runNextScene.
        int state = (int)data["state"];
        switch (state)
        {
            case 1:
                UserInfo.nickname = ((string)data["nickname"]).Replace("\\", "/");
                UserInfo.Token = (string)data["token"];
                loginSuccess();
                break;
            case 2:
                UserInfo.Token = string.Empty;
                runNextScene();
                break;
            case 3:
                UserInfo.Token = string.Empty;
                runNextScene();
                break;
            default:
                runNextScene();
                Debug.Log(www.text);
                break;
        }
    }
    void loginSuccess()
    {
        Debug.Log("loginSuccess");
        Global.isOnline = true;
        Global.isLogin = true;
        runNextScene();
    }

    void loginFail(WWW www)
    {
        Debug.Log("loginFail");
        runNextScene();
    }
    void runNextScene()
    {
        NetConnectEntity.instance.connectCircle.SetActive(false);
        // Any downloads still pending are stopped and cleared before the scene changes.
        DownloadUtil.instance.stopAndClearMisson();
        if (audioSource.isPlaying)
        {
            // Waits for the rest of the current clip. Example: a 10 s clip at time 3.5 delays the
            // scene load by 6.5 s.
            Invoke("nextScene", audioSource.clip.length - audioSource.time);
        }
        else
            nextScene();
    }
    void nextScene()
    {
        SceneUtil.instance.LoadScene("MainMenu");
    }
    // Update is called once per frame
    void Update () {
        if (isDownloading)
        {
            // Progress is pushed to the view every frame until finishDownload clears
            // isDownloading.
            updataView.updataProcess(DownloadUtil.instance.getCurrentProcess(), totalDownloadNum, DownloadUtil.instance.getDownloadListNum());
        }

    }
}
