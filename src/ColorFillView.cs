/*
 * Runs the colouring screen: Start reads the model's saved record of part name to colour index,
 * asks AssetFactory for the model's filling bundle from the download folder, and wires the
 * buttons, and callback then places the bundle's picture under the manager's target and repaints
 * the recorded parts. fillingRecord is the shared state; save stores it through DataManager before
 * taking the screenshot, and the AR button saves the same way before switching scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 涂色界面：载入模型的填充预制体并还原保存的颜色，保存、分享和AR预览
/// </summary>
public class ColorFillView : MonoBehaviour
{
    public ColorFillManager colorFillManager;
    public ColorListEntity colorListEntity;
    public Share share;

    public Button backBtn;
    public Button saveBtn;
    public Button shareBtn;
    public Button shareWechatBtn;
    public Button shareCloseBtn;
    public Button arBtn;

    public Dictionary<string, int> fillingRecord;

	// Use this for initialization
	void Start ()
    {
        fillingRecord = DataManager.instance.getModelFillingRecord(Global.modelIndex);

        BackObj bo = new BackObj(new System.Action<BackObj>(callback));
        AssetFactory.instance.getAsset("file:///" + PathConfig.downloadPath + DataManager.instance.fileDictionary[DataManager.instance.modelDictionary[Global.modelIndex].fillingPrefabFileName].HttpName, bo, colorFillManager.mTarget);

        backBtn.onClick.AddListener(delegate()
        {
            SceneUtil.instance.LoadScene("SelectScene");
        });
        saveBtn.onClick.AddListener(save);
        shareBtn.onClick.AddListener(delegate()
        {
            colorFillManager.ScreenShotAndShare(true);
        });
        shareWechatBtn.onClick.AddListener(delegate()
        {
            share.TryShareMessage(cn.sharesdk.unity3d.PlatformType.WeChatMoments, " ", PathConfig.FillingShareImgPath);
        });
        shareCloseBtn.onClick.AddListener(delegate()
        {
            colorFillManager.shareGroup.SetActive(false);
        });
        arBtn.onClick.AddListener(delegate()
        {
            save();
            Global.isARPreviewMode = true;
            SceneUtil.instance.LoadScene("ARScene");
        });
	}

    void save()
    {
        DataManager.instance.setModelFillingRecord(Global.modelIndex, fillingRecord);
        colorFillManager.ScreenShotAndShare(false);
    }

    /// <summary>
    /// Puts the picture under mTarget and gives each recorded part its saved colour.
    /// </summary>
    void callback(BackObj backobj)
    {
        GameObject picture = Instantiate(backobj.www.assetBundle.LoadAllAssets<GameObject>()[0], Vector3.zero, Quaternion.identity) as GameObject;
        picture.transform.SetParent(backobj.callbackObj.transform);
        picture.transform.localPosition = Vector3.zero;
        foreach (string part in fillingRecord.Keys)
        {
            // A record key with no matching child under the picture is skipped; each saved index
            // must lie within colorGroup, which holds four colours in the colour scene.
            Transform child = picture.transform.FindChild(part);
            if (child != null)
            {
                child.GetComponent<SpriteRenderer>().color = colorListEntity.colorGroup[fillingRecord[part]];
            }
        }
    }
}
