/*
 * Sets up one package button: setPackage looks up the package, loads its cover image from the
 * download folder, and wires a click that records the package id and loads the choose scene. With
 * a loaded texture the callback sets the sprite and widens the scroll panel; otherwise it destroys
 * the button.
 */
using UnityEngine;
using UnityEngine.UI;

//每个游包 包含的数据 
public class PackageEntity : MonoBehaviour{
	Image rawImage;
	public PackageInfo info;
	public Button button;
	public GameObject newIcon;
	public GameObject lockIcon;

	PackageStatusData packageStatusData;
	GameObject packageScrollPanel;
	public void setPackage(string packageId,GameObject panel){
		rawImage = gameObject.GetComponent<Image> ();
		// The Button is fetched from this object, replacing any inspector value.
		button = gameObject.GetComponent<Button> ();
		info = DataManager.instance.packageDictionary [packageId];


		BackObj back = new BackObj (callbackImg);

		AssetFactory.instance.getAsset (@"file:///" + PathConfig.downloadPath + DataManager.instance.fileDictionary[info.fileName].HttpName, back, gameObject);

		packageStatusData = DataManager.instance.getPackageStatusData (info.id);

		packageScrollPanel = panel;

		button.onClick.AddListener (onClick);

	}

	void onClick(){
		Global.packageIndex = info.id;
		Global.soundEffectManager.playClick ();
		nextScene ();
	}

	void callbackImg(BackObj backobj){
		if(backobj.www.texture!=null){
			backobj.callbackObj.GetComponent<Image> ().sprite = Sprite.Create (backobj.www.texture, new Rect (Vector2.zero, new Vector2 (backobj.www.texture.width, backobj.www.texture.height)), new Vector2 (0.5f, 0.5f));

			// Each cover adds its own scaled width, e.g. a 300-pixel image at scale 1.5 adds 450
			// to the panel.
			packageScrollPanel.GetComponent<RectTransform>().sizeDelta += new Vector2(backobj.www.texture.width * Global.scale,0);

		}
		else{
			GameObject.Destroy (gameObject);
		}
	}
	
	void unLock(){
		lockIcon.SetActive (false);
		DataManager.instance.setPackageStatusData(info.id,packageStatusData);
	}
	
	void unNew(){

		newIcon.SetActive (false);
		DataManager.instance.setPackageStatusData(info.id,packageStatusData);
	}

	void nextScene(){
		SceneUtil.instance.LoadScene("chooseScene");
	}
}
