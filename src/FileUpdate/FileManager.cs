/*
 * Decides which listed files must be fetched again and which local files in the app's persistent
 * data folder can be removed. FileData holds one list entry: name, URL, hash text and size.
 * FileManage is one lazily created shared instance. CheckFiles stores a callback. FilesComparison
 * queues entries whose local copy is missing or whose hash text differs. DeleteUnUsingFiles
 * deletes top-level local files that the list does not name. Other scripts read the queue through
 * m_loadFiles.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

namespace FileUpdate
{
    public class FileData
    {
        ///文件名
        public string m_name;
        ///文件URl
        public string m_url;
        /// 文件MD5特征码
        public string m_MD5;
        /// 文件大小
        public int m_size;
    }

    public class FileManage
    {
        private static FileManage sole;

        ///需要更行加载的文件
        public readonly Queue<FileData> m_loadFiles = new Queue<FileData>();

        /// <summary>
        /// Holds the callback passed to CheckFiles; each call replaces the previous one.
        /// </summary>
        private Action m_callLoad;

        /// <summary>
        /// Creates the instance on the first read and returns that same instance on every later
        /// read.
        /// </summary>
        public static FileManage _sole
        {
            get
            {
                if (sole == null)
                {
                    sole = new FileManage();
                }
                return sole;
            }
        }

        /// <summary>
        /// Only records the callback; no checking or comparison happens here.
        /// </summary>
        public void CheckFiles(Action callLoad)
        {
            m_callLoad = callLoad;
        }

        private void FilesComparison(List<FileData> serverFiles)
        {
            foreach (FileData fdata in serverFiles)
            {
                // Any name containing .assetbundle is skipped, so such entries never enter the
                // download queue here.
                if (fdata.m_name.Contains(".assetbundle"))
                {
                    continue;
                }
                if (File.Exists(Application.persistentDataPath + "/" + fdata.m_name))  //如果文件存在，则比较md5
                {
                    byte[] file = File.ReadAllBytes(Application.persistentDataPath + "/" + fdata.m_name);
                    MD5 md5 = MD5.Create();
                    byte[] result = md5.ComputeHash(file);
                    md5.Clear();
                    // Builds the hash text from each byte's decimal value with no padding or
                    // separator, e.g. bytes 10 and 255 give "10255"; m_MD5 has to be in this same
                    // form for an unchanged file to match.
                    string fileMD5 = string.Empty;
                    foreach (byte b in result)
                    {
                        fileMD5 += Convert.ToString(b);
                    }
                    if (fileMD5 != fdata.m_MD5)  //文件md5不同
                    {
                        m_loadFiles.Enqueue(fdata);  //加入下载队列
                    }
                }
                else  //文件不存在
                {
                    m_loadFiles.Enqueue(fdata);  //加入下载队列
                }
            }
        }

        private void DeleteUnUsingFiles(List<FileData> serverFiles)
        {
            DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath);
            // GetFiles lists only files directly in the folder, so nothing inside subfolders is
            // deleted.
            FileInfo[] fiArr = dir.GetFiles();

            List<string> listServerFiles = new List<string>();
            foreach (FileData fd in serverFiles)   //服务器文件列表
            {
                listServerFiles.Add(fd.m_name);
            }

            foreach (FileInfo f in fiArr)
            {
                // Version.json and Setting.json are kept even when the server list leaves them
                // out.
                if (!listServerFiles.Contains(f.Name) && f.Name != "Version.json" && f.Name != "Setting.json")  //服务器文件列表中不存在，则删除
                {
                    File.Delete(Application.persistentDataPath + "/" + f.Name);
                }
            }
        }
    }

}
