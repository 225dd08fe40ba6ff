/*
 * Downloads files one at a time from a queue and writes each to a local path. Every
 * addDownloadMisson overload enqueues a mission and calls startDownload, which begins the next
 * mission only when none is current. The download coroutine fetches the URL, drops the result
 * unless the mission is still current and not stopped, writes the bytes and calls downloadSuccess.
 * That method runs the mission callback and starts the next mission, or fires finishAllCallback
 * when the queue is empty. A failed mission goes to failList and the queue moves on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;  

public class DownloadUtil : MonoBehaviour
{
    private static DownloadUtil _instance;

    public static DownloadUtil instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject DownloadUtilContainer = new GameObject("DownloadUtil");
                _instance = DownloadUtilContainer.AddComponent<DownloadUtil>();
                DontDestroyOnLoad(DownloadUtilContainer);
            }
            return _instance;
        }
    }

    public System.Action finishAllCallback;

    /// <summary>
    /// Missions that returned an error, added by stopAndStartNextMission.
    /// </summary>
    List<DownloadMisson> failList = new List<DownloadMisson>();
    Queue<DownloadMisson> downloadQueue = new Queue<DownloadMisson>();

    bool isStop;

    int reconnectTimes;

    /// <summary>
    /// Two seconds per reconnect attempt, for example three attempts give 6.
    /// </summary>
    float reconnectWaiting
    {
        get { return reconnectTimes * 2; }
    }

    DownloadMisson currentDownloadMisson;

    float processTemp;

    float timeTemp;

    bool isDownloading;

    /// <summary>
    /// True only while downloadAgain is scheduled through Invoke.
    /// </summary>
    public bool isReconnecting
    {
        get { return IsInvoking("downloadAgain"); }
    }

    /// <summary>
    /// 清空任务队列并停止下载
    /// </summary>
    public void stopAndClearMisson()
    {
        // Aborts the current mission: a download already running finishes but its result is
        // discarded, because it is no longer the current mission.
        isStop = true;
        currentDownloadMisson = null;
        downloadQueue.Clear();
    }

    /// <summary>
    /// 立刻重新连接
    /// </summary>
    public void connectNow()
    {
        if (IsInvoking("downloadAgain"))
        {
            CancelInvoke("downloadAgain");
            // Set to -1 so the increment in downloadAgain brings it back to 0.
            reconnectTimes = -1;
            downloadAgain();
        }
    }

    /// <summary>
    /// 获取当前任务的下载进度：0-1f
    /// </summary>
    /// <returns></returns>
    public float getCurrentProcess()
    {
        if (currentDownloadMisson != null)
        {
            return currentDownloadMisson.www.progress;
        }
        else
        {
            // Reports 1 when nothing is running, so an idle queue reads as finished.
            return 1f;
        }
    }

    /// <summary>
    /// 获取当前任务的下载进度：0%-100%
    /// </summary>
    /// <returns></returns>
    public string getCurrentProcessText()
    {
        if (currentDownloadMisson != null)
        {
            // Formats to two decimals, for example a progress of 0.4567 gives "45.67%".
            return "" + (currentDownloadMisson.www.progress * 100).ToString("f2") + "%";
        }
        else
        {
            return "100%";
        }
    }

    public int getDownloadListNum()
    {
        // Counts the queued missions plus the running one.
        return downloadQueue.Count + (currentDownloadMisson == null ? 0 : 1);
    }

    /// <summary>
    /// Every call clears isStop and reconnectTimes, even while a mission is running. A new mission
    /// is dequeued only when none is current. With nothing queued or running it reports completion.
    /// </summary>
    void startDownload()
    {

        isStop = false;
        reconnectTimes = 0;
        if (downloadQueue.Count > 0 && currentDownloadMisson == null)
        {
            currentDownloadMisson = downloadQueue.Dequeue();
            StartCoroutine(download(currentDownloadMisson));
            isDownloading = true;

        }
        else if (downloadQueue.Count == 0 && currentDownloadMisson == null)
        {
            finishDownload();
        }
    }

    /// <summary>
    /// The callback runs before currentDownloadMisson is cleared, so the mission still counts in
    /// getDownloadListNum inside the callback.
    /// </summary>
    void downloadSuccess()
    {
        Debug.Log("downloadSuccess: " + currentDownloadMisson.Url);

        if (currentDownloadMisson.callback != null)
        {
            currentDownloadMisson.callback(currentDownloadMisson);
        }
        currentDownloadMisson = null;

        if (downloadQueue.Count > 0)
        {
            startDownload();
        }
        else
        {
            finishDownload();
        }
    }

    /// <summary>
    /// Reports the mission through callbackError and clears isDownloading and timeTemp, but keeps
    /// currentDownloadMisson set, so downloadAgain retries that same mission.
    /// </summary>
    void stopMission()
    {
        StopCoroutine(download(currentDownloadMisson));
        currentDownloadMisson.callbackError(currentDownloadMisson);
        isDownloading = false;
        timeTemp = 0;
        Debug.Log("stopMission");

    }

    void stopAndStartNextMission()
    {
        Debug.Log("downloadFail: " + currentDownloadMisson.Url);
        StopCoroutine(download(currentDownloadMisson));
        failList.Add(currentDownloadMisson);
        // Cleared before startDownload, which dequeues only when no mission is current.
        currentDownloadMisson = null;
        startDownload();
    }

    void finishDownload()
    {
        if (finishAllCallback != null)
        {
            finishAllCallback();
            // Cleared after firing, so each assigned callback runs at most once.
            finishAllCallback = null;
        }
    }

    void downloadAgain()
    {
        // A retry of the current mission keeps the count. With no mission, startDownload resets it
        // to 0.
        reconnectTimes++;
        if (currentDownloadMisson != null)
        {
            StartCoroutine(download(currentDownloadMisson));
        }
        else
        {
            startDownload();
        }
    }
    #region 添加任务
    /// <summary>
    /// 添加任务
    /// 不乱怎么调用，都可以自动开启任务，然后从任务队列等待
    /// 1  添加任务-->2 检查是否有未完成任务-->开始新任务(任务结束检查任务列表是否为空，
    /// 不为空则开始新的任务，之后重复这一过程)
    /// </summary>
    /// <param name="url">远端或者本地网络url</param>
    /// <param name="savePath">从val开始的全程路径，只能本地路径如：Android,iOS</param>
    public void addDownloadMisson(string url, string savePath)
    {
        // A new mission starts at once when idle; otherwise it waits until the running one
        // finishes.
        downloadQueue.Enqueue(new DownloadMisson(url, savePath));
        startDownload();
    }

    /// <summary>
    /// 添加任务
    /// 不乱怎么调用，都可以自动开启任务，然后从任务队列等待
    /// 1  添加任务-->2 检查是否有未完成任务-->开始新任务(任务结束检查任务列表是否为空，
    /// 不为空则开始新的任务，之后重复这一过程)
    /// </summary>
    /// <param name="httpName">远端的http名称</param>
    public void addDownloadMisson(string httpName)
    {
        //add mission to queue,then start
        downloadQueue.Enqueue(new DownloadMisson(PathConfig.downloadAssetsPath + httpName, PathConfig.downloadPath + httpName));

        startDownload();
    }

    /// <summary>
    /// 添加任务
    /// 不乱怎么调用，都可以自动开启任务，然后从任务队列等待
    /// 1  添加任务-->2 检查是否有未完成任务-->开始新任务(任务结束检查任务列表是否为空，
    /// 不为空则开始新的任务，之后重复这一过程)
    /// </summary>
    /// <param name="httpName">远端的http名称</param>
    /// <param name="back">回调</param>
    /// <param name="error">错误回调</param>
    public void addDownloadMisson(string httpName, System.Action<DownloadMisson> back, System.Action<DownloadMisson> error)
    {
        //add mission to queue,then start
        downloadQueue.Enqueue(new DownloadMisson(PathConfig.downloadAssetsPath + httpName, PathConfig.downloadPath + httpName, back, error));

        startDownload();
    }

    /// <summary>
    /// 添加任务
    /// 不乱怎么调用，都可以自动开启任务，然后从任务队列等待
    /// 1  添加任务-->2 检查是否有未完成任务-->开始新任务(任务结束检查任务列表是否为空，
    /// 不为空则开始新的任务，之后重复这一过程)
    /// </summary>
    /// <param name="url">远端的url</param>
    /// <param name="fullSavePath">从val开始的全程路径，只能本地路径如：Android,iOS</param>
    /// <param name="back">回调</param>
    /// <param name="error">错误回调</param>
    public void addDownloadMisson(string url, string fullSavePath, System.Action<DownloadMisson> back, System.Action<DownloadMisson> error)
    {
        //add mission to queue,then start
        downloadQueue.Enqueue(new DownloadMisson(url, fullSavePath, back, error));

        startDownload();
    }

    #endregion
    IEnumerator download(DownloadMisson misson)
    {
        // Set before the first yield, so www exists as soon as StartCoroutine returns and
        // getCurrentProcess can read it.
        misson.www = new WWW(misson.Url);
        Debug.Log("misson.Url: " + misson.Url);

        yield return misson.www;

        // A result is ignored if stopAndClearMisson ran or another mission became current while
        // this one was loading.
        if (!isStop && misson == currentDownloadMisson)
        {
            if (misson.www.error != null)
            {
                if (misson.callbackError != null)
                {
                    misson.callbackError(misson);
                }
                Debug.Log("Not Found: " + misson.Url);
                stopAndStartNextMission();
            }
            else
            {
                // Removes the file name, the text after the last '/', for example "c.bin" from
                // "a/b/c.bin".
                DataManager.instance.UndownloadFile.Remove(misson.savePath.Substring(misson.savePath.LastIndexOf("/")+1));

                if (misson.savePath != null)
                {

                    // The directory is the text before the last '/', created if missing so
                    // WriteAllBytes can succeed.
                    if (!Directory.Exists(misson.savePath.Remove(misson.savePath.LastIndexOf("/"))))
                    {
                        Directory.CreateDirectory(misson.savePath.Remove(misson.savePath.LastIndexOf("/")));
                    }
                    // Replaces any existing file at savePath.
                    File.WriteAllBytes(misson.savePath, misson.www.bytes);
                }
                downloadSuccess();
            }
        }



    }
}
