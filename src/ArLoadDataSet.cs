/*
 * Loads the current model's image-tracking data set and wires up its image targets. Each frame it
 * retries until the load succeeds. The tracking XML path is built from DataManager's model and
 * file dictionaries. If that file is absent from the download folder, the path falls back to the
 * base path on mobile and to the stream path elsewhere. After activation, every
 * ImageTargetBehaviour in the scene gets an ArHandler sharing trackerManger and a child prefab
 * instance, and is moved under imageTargetGroup. It then requests the model's AR asset bundle, and
 * callback passes the bundle's first GameObject to trackerManger.
 */
using UnityEngine;
using System.Collections.Generic;
using Vuforia;
using UnityEngine.UI;
using System.IO;
public class ArLoadDataSet : MonoBehaviour
{
    ObjectTracker tracker;
    public static string loadName;
    DataSet mDataset = null;
    public TrackerManger trackerManger;
    public GameObject imageTargetGroup;
    List<GameObject> objects = new List<GameObject>();
    /// <summary>
    /// Becomes true only after a successful load, so the setup below runs once, while failed loads
    /// are retried on every following frame.
    /// </summary>
    bool init = false;
    public Text debugText;
    public GameObject imgTrackerPrefab;

    public Text targetName;
    void Update()
    {
        if (init)
            return;
        if (!VuforiaRuntimeUtilities.IsVuforiaEnabled())
            return;

        // The "1" fallback must be a key in modelDictionary, or the lookup on the next line
        // throws.
        if (Global.modelIndex == null)
        {
            Global.modelIndex = "1";
        }

        targetName.text = DataManager.instance.modelDictionary[Global.modelIndex].cnName;
        
       
        // Two-step lookup: the model's QCARXmlFileName is a key into fileDictionary, and that
        // entry's HttpName is appended to the download folder.
        string path = PathConfig.downloadPath + DataManager.instance.fileDictionary[DataManager.instance.modelDictionary[Global.modelIndex].QCARXmlFileName].HttpName;
        if (!File.Exists(path))
        {

            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
                path = PathConfig.basePath + DataManager.instance.fileDictionary[DataManager.instance.modelDictionary[Global.modelIndex].QCARXmlFileName].HttpName;
                Debug.Log("externalPath: " + path);
            }
            else
            {
                path = PathConfig.streamPath.Replace("file:///", string.Empty) + DataManager.instance.fileDictionary[DataManager.instance.modelDictionary[Global.modelIndex].QCARXmlFileName].HttpName;
            }
        }


        // The tracker can be null before Vuforia is ready; returning here makes the next frame try
        // again.
        tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
        if (tracker == null)
            return;

        // The DataSet is created once; attempts after a failed load reuse it.
        if (mDataset == null)
            mDataset = tracker.CreateDataSet();
        if (mDataset.Load(path, VuforiaUnity.StorageType.STORAGE_ABSOLUTE))
        {
            tracker.ActivateDataSet(mDataset);
            // Picks up every ImageTargetBehaviour present in the scene at this moment, not only
            // those of the data set just loaded.
            ImageTargetBehaviour[] imgTargets = GameObject.FindObjectsOfType<ImageTargetBehaviour>();
            foreach (ImageTargetBehaviour img in imgTargets)
            {
                img.gameObject.AddComponent<ArHandler>().trackerManger = trackerManger;
                 img.name = img.ImageTarget.Name;
                 img.SetWidth(10);
                img.SetHeight(10);
                GameObject instance =(GameObject) Instantiate(imgTrackerPrefab, Vector3.zero, Quaternion.identity);
                instance.transform.parent = img.transform;
                img.transform.parent = imageTargetGroup.transform;
                // Scale is set after parenting, so the 50x is relative to the image target's
                // transform.
                instance.transform.localScale = Vector3.one * 50;
                objects.Add(img.gameObject);
            }

            init = true;
            BackObj back = new BackObj(callback);
            AssetFactory.instance.getAsset("file:///" + PathConfig.downloadPath + DataManager.instance.fileDictionary[DataManager.instance.modelDictionary[Global.modelIndex].ArPrefabFileName].HttpName, back);

            debugText.text = path;

        }
        else
        {
            Debug.LogError("加载AR识别数据失败，请检查当前路径是否正确。\n" + path + "\n");
            debugText.text = "加载AR识别数据失败，请检查当前路径是否正确。" + path+"";
        }
    }

    private void callback( BackObj backobj)
    {
        // Takes index 0 of the bundle's GameObjects, so a bundle without any GameObject throws
        // here.
        trackerManger.arModelPrefab = backobj.www.assetBundle.LoadAllAssets<GameObject>()[0];
        if (Global.isARPreviewMode)
        {
            trackerManger.changeToPreViewMode();
        }
    }
}
