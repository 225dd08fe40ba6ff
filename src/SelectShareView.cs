/*
 * Sets up the share and print panel for the current model. It resolves the model's image path,
 * wires the cancel, WeChat Moments share and save buttons, and loads the image into printImg
 * through AssetFactory.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class SelectShareView : MonoBehaviour
{
    public Button cancelBtn;

    public GameObject printGroup;
    public Image printImg;

    public Button shareWechatBtn;
    public Button SaveBtn;

    public Share share;

    private string imgPath;

	// Use this for initialization
	void Start () 
    {
        // Looks up the model by Global.modelIndex, then that model's QCAR image entry, and appends
        // the entry's HttpName to the download folder.
        imgPath = PathConfig.downloadPath + DataManager.instance.fileDictionary[DataManager.instance.modelDictionary[Global.modelIndex].QCARImgFileName].HttpName;
        if (!File.Exists(imgPath))
        {
            // When no downloaded copy exists, falls back to the same name under basePath; Replace
            // swaps every occurrence of downloadPath in the string.
            imgPath = imgPath.Replace(PathConfig.downloadPath, PathConfig.basePath);
        }

        cancelBtn.onClick.AddListener(delegate()
        {
            printGroup.SetActive(false);
        });
        shareWechatBtn.onClick.AddListener(delegate()
        {
            share.TryShareMessage(cn.sharesdk.unity3d.PlatformType.WeChatMoments, " ", imgPath);
        });
        SaveBtn.onClick.AddListener(delegate()
        {
            // Only shows a toast with the folder part of the path, the text before the last slash.
            NetConnectEntity.instance.Toast.creatToast("保存成功\n" + imgPath.Remove(imgPath.LastIndexOf("/")));
        });

        BackObj bo = new BackObj(callback);
        AssetFactory.instance.getAsset("file:///" + imgPath, bo, printImg.gameObject);
	}

    void callback(BackObj backobj)
    {
        // The sprite is only replaced when a texture came back.
        if (backobj.www.texture != null)
        {
            backobj.callbackObj.GetComponent<Image>().sprite = Sprite.Create(backobj.www.texture, new Rect(Vector2.zero, new Vector2(backobj.www.texture.width, backobj.www.texture.height)), new Vector2(0.5f, 0.5f));
        }
    }

}
