/*
 * Tests the download utility. Start writes a fixed progress text. back reads Version.xml from the
 * download folder and queues one download for each listed file, from downloadAssetsPath to the
 * same HttpName under downloadPath.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 下载管理测试类
/// </summary>
public class testDownload : MonoBehaviour
{
    public Text process;
    public Text fileNum;

	// Use this for initialization
	void Start ()
    {
        process.text = "process: " + 0.85f * 100;
	}

    void back(DownloadMisson misson)
    {
        List<FileData> fdList = XmlUtil.ReadXml<List<FileData>>(PathConfig.downloadPath + "Version.xml");  //读取Version.xml
        Debug.Log("fdList: " + fdList.Count);

        foreach (FileData fd in fdList)
        {
            DownloadUtil.instance.addDownloadMisson(PathConfig.downloadAssetsPath + fd.HttpName, PathConfig.downloadPath + fd.HttpName);
        }
    }

    void backError(DownloadMisson misson)
    {
        Debug.Log("backError");
    }

	// Update is called once per frame
	void Update ()
    {
	}
}
