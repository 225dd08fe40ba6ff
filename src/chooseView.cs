/*
 * Fills the choose screen with one inactive button for each model of the current package.
 * Global.packageIndex defaults to "1" when it is empty or null. Each ChooseBtnEntity gets this
 * view. setSize counts its calls and sets the panel width and grid cell size from the reported
 * size.
 */
using UnityEngine;
using UnityEngine.UI;

public class chooseView : MonoBehaviour
{
    public GameObject buttonPrefab;
    public GameObject buttonPanel;
    public Button backBtn;

    private int btnCount;   //记录生成的按钮的数量
    
    private bool hasSetWidth;

    private float widthSpace = 200;
    private float heightSpace = 10;

	// Use this for initialization
	void Start ()
    {
        hasSetWidth = false;

        //退回上一界面
        backBtn.onClick.AddListener(delegate() {
            SceneUtil.instance.LoadScene("MainMenu");
        });

        Debug.Log("Global.packageIndex: " + Global.packageIndex);
        if (Global.packageIndex == string.Empty || Global.packageIndex == null)
        {
            Global.packageIndex = "1";
        }

        btnCount = 0;   //记录生成的按钮数量
        foreach (ModelInfo mi in DataManager.instance.packageModelDictionary[Global.packageIndex])
        {
            GameObject go = Instantiate(buttonPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            // Instances start inactive, and this script does not enable them again.
            go.SetActive(false);
            go.transform.parent = buttonPanel.transform;
            go.GetComponent<ChooseBtnEntity>().setModel(mi, buttonPanel, this);
        }
	}

    /// <summary>
    /// 设置大小
    /// </summary>
    /// <param name="size"></param>
    public void setSize(Vector2 size)
    {
        btnCount++;

        // 手机适配，设置面板大小
        buttonPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(Global.scale * ((btnCount / 2) + 1) * (size.x + widthSpace), buttonPanel.GetComponent<RectTransform>().sizeDelta.y);

        // 手机适配，设置每个Entity的cellSize
        buttonPanel.GetComponent<GridLayoutGroup>().cellSize = new Vector2((size.x + widthSpace) * Global.scale, (size.y + heightSpace) * Global.scale);
    }
}
