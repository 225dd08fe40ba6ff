/*
 * Registers CheckOver with the shared FileManage. CheckOver takes the manager's queue, and
 * DownAsset removes one entry from it; an empty queue does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FileUpdate;

public class Mono_Access : MonoBehaviour
{
    ///当前需加载的文件队列
    Queue<FileUpdate.FileData> m_files;
    FileUpdate.FileData m_select;

	void Start ()
    {
        FileManage._sole.CheckFiles(CheckOver);
	}
	
    private void CheckOver()
    {
        m_files = FileManage._sole.m_loadFiles;
        DownAsset();
    }

    void DownAsset()
    {
        if (m_files.Count > 0)
        {
            // m_files refers to the manager's own queue, so this dequeue removes the entry there
            // too.
            FileUpdate.FileData file = m_files.Dequeue();
        }
        else
        {

        }
    }
}
