/*
 * Builds the main menu. It starts background music if it isn't already playing, creates one entry
 * under the scroll panel for each loaded package, and wires the settings and user-setting buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuView : MonoBehaviour
{
    public GameObject packagePrefab;
    public Image packageScrollPanel;
    public GameObject loginPanel;
    public GameObject ChoosingPanel;

    public Button settingbtn;
    public GameObject VerificationGroup;
    public VerificationView verificationView;

    public Button userSetting;
    public GameObject userSettingGroup;
    public Text nickname;

	// Use this for initialization
	void Start ()
    {
        if (!Global.bgMusicManager.isplaying())
        {
            Global.bgMusicManager.play();
        }

        // Sets the panel width to zero and keeps its current height before the entries are
        // parented to it.
        packageScrollPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(0, packageScrollPanel.GetComponent<RectTransform>().sizeDelta.y);

        //初始化packageView
        foreach (PackageInfo pi in DataManager.instance.packageDictionary.Values)
        {
            GameObject go = Instantiate(packagePrefab, Vector3.zero, Quaternion.identity) as GameObject;
            go.transform.parent = packageScrollPanel.transform;
            go.name = pi.packageName;
            // Each entry receives its package id and the scroll panel object.
            go.GetComponent<PackageEntity>().setPackage(pi.id, packageScrollPanel.gameObject);
        }
        settingbtn.onClick.AddListener(settingbtnOnclick);
        userSetting.onClick.AddListener(userSettingOnclick);
	}

    /// <summary>
    /// 进入设置触发
    /// </summary>
    void settingbtnOnclick()
    {
        // Settings do not open directly: the verification group is shown, and markMath sets a
        // fresh question first.
        VerificationGroup.SetActive(true);

        verificationView.markMath();
    }

    void userSettingOnclick()
    {
        userSettingGroup.SetActive(true);
    }
}
