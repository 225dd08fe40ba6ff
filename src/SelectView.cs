/*
 * Drives the selection screen for one model. It fills in the model's name and preview image. Its
 * buttons switch to the colouring, AR, choose or main menu scenes, or show and hide the help,
 * share and teaching-print panels. Global.modelIndex falls back to "1" when it is empty or null,
 * so the dictionary lookups below always get a key.
 */
using UnityEngine;
using UnityEngine.UI;

// 选择界面的Model脚本
public class SelectView : MonoBehaviour
{
    public Image image;
    public Button colorFillBtn;     //涂鸦着色
    public Button arBtn;            //AR识别
    public Button backBtn;
    public Button helpBtn;
    public Button homeBtn;
    public Button shareBtn;

    public GameObject shareGroup;

    public Button teachPrintBtn;    //教辅打印
    public Button teachGroup;
    public GameObject help;

    public Text nameText;

	// Use this for initialization
	void Start ()
    {
        if (Global.modelIndex == string.Empty || Global.modelIndex == null)
        {
            Global.modelIndex = "1";
        }
        
        colorFillBtn.onClick.AddListener(colorFillBtnOnclick);
        arBtn.onClick.AddListener(arBtnOnclick);
        backBtn.onClick.AddListener(backBtnOnclick);
        helpBtn.onClick.AddListener(helpBtnOnclick);
        homeBtn.onClick.AddListener(homeBtnOnclick);
        teachPrintBtn.onClick.AddListener(teachPrintBtnOnclick);
        teachGroup.onClick.AddListener(teachGroupOnclick);
        shareBtn.onClick.AddListener(shareBtnOnclick);

        //点击帮助界面关闭帮助
        help.GetComponent<Button>().onClick.AddListener(delegate { help.SetActive(false); });

        nameText.text = DataManager.instance.modelDictionary[Global.modelIndex].cnName;

        BackObj bo = new BackObj(callback);
        // Loads the preview from downloadPath only; SelectShareView, by contrast, falls back to
        // basePath.
        AssetFactory.instance.getAsset("file:///" + PathConfig.downloadPath + DataManager.instance.fileDictionary[DataManager.instance.modelDictionary[Global.modelIndex].showImgFileName].HttpName, bo, image.gameObject);
	}

    void colorFillBtnOnclick()
    {
        SceneUtil.instance.LoadScene("ColorScene");
    }

    void arBtnOnclick()
    {
        // Clears isARPreviewMode before loading ARScene.
        Global.isARPreviewMode = false;
        SceneUtil.instance.LoadScene("ARScene");
    }

    void backBtnOnclick()
    {
        SceneUtil.instance.LoadScene("chooseScene");
    }

    void helpBtnOnclick()
    {
        help.SetActive(true);
    }

    void homeBtnOnclick()
    {
        SceneUtil.instance.LoadScene("MainMenu");
    }

    void teachPrintBtnOnclick()
    {
        // teachGroup is a Button whose own GameObject serves as the panel; showing it here makes
        // it visible.
        teachGroup.gameObject.SetActive(true);
    }

    void shareBtnOnclick()
    {
        shareGroup.SetActive(true);
    }

    void teachGroupOnclick()
    {
        // Clicking the shown teachGroup button hides it again.
        teachGroup.gameObject.SetActive(false);
    }

    private void callback(BackObj backobj)
    {
        // Unlike SelectShareView's callback, this one does not check whether the texture is null.
        backobj.callbackObj.GetComponent<Image>().sprite = Sprite.Create(backobj.www.texture, new Rect(Vector2.zero, new Vector2(backobj.www.texture.width, backobj.www.texture.height)), new Vector2(0.5f, 0.5f));
    }
}
