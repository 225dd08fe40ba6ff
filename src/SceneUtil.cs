using UnityEngine;
using System.Collections;
using System.IO;

/// <summary>
/// Persistent singleton that loads scenes and takes screenshots; a shot is sent back to the given
/// object as getSceneShot(Texture2D).
/// </summary>
public class SceneUtil : MonoBehaviour
{
    private static SceneUtil _instance;

    public static SceneUtil instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject sceneUtilContainer = new GameObject("SceneUtil");
                _instance = sceneUtilContainer.AddComponent<SceneUtil>();
                DontDestroyOnLoad(sceneUtilContainer);
            }
            return _instance;
        }
    }

    public void LoadScene(string name)
    {
        Application.LoadLevelAsync(name);
    }

    /// <summary>
    /// 截取全屏，保存到path
    /// </summary>
    public void sceneShot(string path, GameObject go)
    {
        sceneShot(path, new Rect(0, 0, Screen.width, Screen.height), go);
    }

    /// <summary>
    /// 截取rect范围，保存到path
    /// </summary>
    public void sceneShot(string path, Rect rect, GameObject go)
    {
        StartCoroutine(shot(path, rect, go));
    }

    IEnumerator shot(string path, Rect rect, GameObject go)
    {
        // The screen is read only once the frame has been drawn.
        yield return new WaitForEndOfFrame();
        Texture2D texture = new Texture2D((int)rect.width, (int)rect.height);
        texture.ReadPixels(rect, 0, 0);
        texture.Apply();
        File.WriteAllBytes(path, texture.EncodeToPNG());
        if (go != null)
        {
            go.SendMessage("getSceneShot", texture);
        }
    }
}
