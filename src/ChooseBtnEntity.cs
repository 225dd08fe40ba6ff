/*
 * Drives one model-choice button. setModel ties it to a model's status and files, loads its
 * preview image from the download folder, and wires a click that either asks the user to log in or
 * queues the model's missing files before moving on. The image callback shows the button and
 * reports the texture size to the chooser view, or destroys the button when no texture arrives.
 * The scene change goes through nextScene, which runs at once when nothing is pending or is set as
 * the downloader's finish callback otherwise.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class ChooseBtnEntity : MonoBehaviour{
	public Button button;
	public GameObject newIcon;
	public GameObject lockIcon;
	public ModelStatusData modelStatusData;
	public Text nameTxt;

	
	public ModelInfo modelInfo;
	GameObject buttonPanel;
	LayoutElement layoutElement;
	public chooseView cView;
	/// <summary>
	/// Must run before a click or the image callback, since both read the view, model info and
	/// status data stored here.
	/// </summary>
	public void setModel(ModelInfo info,GameObject panel,chooseView view){
		cView=view;
		modelInfo=info;
		buttonPanel=panel;
		layoutElement = GetComponent<LayoutElement>();
		
		modelStatusData = DataManager.instance.getModelStatusData(modelInfo.id);
		
		newIcon.SetActive(!DataManager.instance.isModelFileComplete(info.id));
		// The lock applies only when the user is not logged in and the stored status marks the
		// model locked; the click handler tests this icon's visibility, not the data.
		lockIcon.SetActive(!Global.isLogin && modelStatusData.isLock);
		nameTxt.text = modelInfo.cnName;

		
		button.onClick.AddListener(()=>{
			Global.soundEffectManager.playClick();

			if(!lockIcon.activeSelf){
				downloadNew();
			}
			else{
				NetConnectEntity.instance.Toast.creatToast("请登录解锁");
			}

		});
		
		//加载图片
		BackObj back = new BackObj(callback);
		
		// The local path joins the download folder with the server-side name recorded for the
		// preview file.
		AssetFactory.instance.getAsset(@"file:///" + PathConfig.downloadPath + DataManager.instance.fileDictionary[modelInfo.showImgFileName].HttpName, back, button.gameObject);
		
	}
	
	void callback(BackObj backobj){
		if(backobj.www.texture!=null){
			backobj.callbackObj.GetComponent<Image> ().sprite = Sprite.Create (backobj.www.texture, new Rect (Vector2.zero, new Vector2 (backobj.www.texture.width, backobj.www.texture.height)), new Vector2 (0.5f, 0.5f));

			gameObject.transform.localScale=new Vector3(Global.scale,Global.scale,1f);
			cView.setSize(new Vector2(backobj.www.texture.width,backobj.www.texture.height));
			gameObject.SetActive(true);
		}
		else{
			Debug.Log("Destroy");
			GameObject.Destroy (gameObject);
		}
	}
	
	void downloadNew(){

		Debug.Log ("downloadNew");
		if (!DataManager.instance.isModelFileComplete (modelInfo.id)) {
			if (DataManager.instance.UndownloadFile.Contains (modelInfo.showImgFileName)) {
				Debug.Log ("modelInfo.showImgFileName: "+modelInfo.showImgFileName);
				DownloadUtil.instance.addDownloadMisson (DataManager.instance.fileDictionary [modelInfo.showImgFileName].HttpName);
			}
			if (DataManager.instance.UndownloadFile.Contains (modelInfo.ArPrefabFileName)) {
				Debug.Log ("modelInfo.ArPrefabFileName: "+modelInfo.ArPrefabFileName);
				DownloadUtil.instance.addDownloadMisson (DataManager.instance.fileDictionary [modelInfo.ArPrefabFileName].HttpName);
			}
			if (DataManager.instance.UndownloadFile.Contains (modelInfo.fillingPrefabFileName)) {
				Debug.Log ("modelInfo.fillingPrefabFileName: "+modelInfo.fillingPrefabFileName);
				DownloadUtil.instance.addDownloadMisson (DataManager.instance.fileDictionary [modelInfo.fillingPrefabFileName].HttpName);
			}
			if (DataManager.instance.UndownloadFile.Contains (modelInfo.QCARDatFileName)) {
				Debug.Log ("modelInfo.QCARDatFileName: "+modelInfo.QCARDatFileName);
				DownloadUtil.instance.addDownloadMisson (DataManager.instance.fileDictionary [modelInfo.QCARDatFileName].HttpName);
			}
			if (DataManager.instance.UndownloadFile.Contains (modelInfo.QCARXmlFileName)) {
				Debug.Log ("modelInfo.QCARXmlFileName: "+modelInfo.QCARXmlFileName);
				DownloadUtil.instance.addDownloadMisson (DataManager.instance.fileDictionary [modelInfo.QCARXmlFileName].HttpName);
			}
			if (DataManager.instance.UndownloadFile.Contains (modelInfo.QCARImgFileName)) {
				DownloadUtil.instance.addDownloadMisson (DataManager.instance.fileDictionary [modelInfo.QCARImgFileName].HttpName);
				Debug.Log ("modelInfo.QCARImgFileName: "+modelInfo.QCARImgFileName);
			}
			// An empty download list lets the scene change at once; otherwise the spinner shows
			// until the downloader calls nextScene.
			if(DownloadUtil.instance.getDownloadListNum()==0){

				nextScene();
			}
			else{
				NetConnectEntity.instance.connectCircle.SetActive(true);
				Debug.Log ("DownloadUtil.instance.getDownloadListNum(): "+DownloadUtil.instance.getDownloadListNum());
				DownloadUtil.instance.finishAllCallback=nextScene;
			}
		} else {
			nextScene ();
		}

	}
	
	private void nextScene(){

		NetConnectEntity.instance.connectCircle.SetActive(false);
		// Completeness is checked again because this also runs after downloads finish, which may
		// have failed; only a complete model is marked not new and saved.
		if(DataManager.instance.isModelFileComplete(modelInfo.id)){
			Global.modelIndex=modelInfo.id;
			modelStatusData.isNew=false;
			DataManager.instance.setModelStatusData(Global.modelIndex,modelStatusData);
			SceneUtil.instance.LoadScene("SelectScene");
		}else{
			NetConnectEntity.instance.Toast.creatToast("下载资源失败，请重试");
		}
	}
}
