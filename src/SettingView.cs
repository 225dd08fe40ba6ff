/*
 * Initialises the settings panel from the UserInfo flags and wires its buttons. Eye protection,
 * background music and sound effects each have an On button with an image, shown when the flag is
 * true, and an Off button, shown when it is false. Clicking On clears the flag and clicking Off
 * sets it. The music pair also stops or starts Global.bgMusicManager. Visibility is set once here
 * in Start; the click handlers change only the flags and the music.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingView : MonoBehaviour
{
    public GameObject settingGroup;

    public Button cancelBtn;

    public Button eyeProtectOn;   //护眼开
    public GameObject eyeProtectOnImage;
    public Button eyeProtectOff;  //护眼关

    public Button bgMusicOn;  //背景音乐开
    public GameObject bgMusicOnImage;
    public Button bgMusicOff;  //背景音乐关

    public Button soundEffectOn;  //音效开
    public GameObject soundEffectOnImage;
    public Button soundEffectOff;  //音效关

    public Button helpBtn;
    public GameObject helpGroup;

    public Button aboutUsBtn;
    public GameObject aboutUsGroup;

	// Use this for initialization
	void Start ()
    {
        //退出设置界面
        cancelBtn.onClick.AddListener(delegate()
        {
            settingGroup.SetActive(false);
        });

        //护眼
        eyeProtectOn.gameObject.SetActive(UserInfo.isEyeProtectOn);
        eyeProtectOnImage.gameObject.SetActive(UserInfo.isEyeProtectOn);
        // The On button turns the setting off: its handler sets the flag to false.
        eyeProtectOn.onClick.AddListener(delegate()
        {
            UserInfo.isEyeProtectOn = false;
        });
        eyeProtectOff.gameObject.SetActive(!UserInfo.isEyeProtectOn);
        // The Off button turns the setting on by setting the flag to true.
        eyeProtectOff.onClick.AddListener(delegate()
        {
            UserInfo.isEyeProtectOn = true;
        });

        //背景音乐
        bgMusicOn.gameObject.SetActive(UserInfo.isbgOn);
        bgMusicOnImage.gameObject.SetActive(UserInfo.isbgOn);
        bgMusicOn.onClick.AddListener(delegate()
        {
            UserInfo.isbgOn = false;
            // Besides clearing the flag, music stops right away.
            Global.bgMusicManager.stop();
        });
        bgMusicOff.gameObject.SetActive(!UserInfo.isbgOn);
        bgMusicOff.onClick.AddListener(delegate()
        {
            UserInfo.isbgOn = true;
            // Music starts right away along with setting the flag.
            Global.bgMusicManager.play();
        });

        //音效
        soundEffectOn.gameObject.SetActive(UserInfo.isSoundEffectOn);
        soundEffectOnImage.gameObject.SetActive(UserInfo.isSoundEffectOn);
        soundEffectOn.onClick.AddListener(delegate()
        {
            UserInfo.isSoundEffectOn = false;
        });
        soundEffectOff.gameObject.SetActive(!UserInfo.isSoundEffectOn);
        soundEffectOff.onClick.AddListener(delegate()
        {
            UserInfo.isSoundEffectOn = true;
        });

        //帮助
        helpBtn.onClick.AddListener(delegate()
        {
            helpGroup.SetActive(true);
        });

        //关于我们
        aboutUsBtn.onClick.AddListener(delegate()
        {
            aboutUsGroup.SetActive(true);
        });
	}
}
