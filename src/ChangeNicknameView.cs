/*
 * Nickname change dialog. Submit is enabled only while the input is non-empty, and a click
 * validates the length before sending the new name with the stored number and token. A state 1
 * reply updates UserInfo.nickname and the shown name. Any other reply or a network error closes
 * the dialog and sends the user back to login through LoginManager.reLogin.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class ChangeNicknameView : MonoBehaviour
{
    public GameObject changeNicknameGroup;
    public UIInput newNicknameTxt;
    public Button submitBtn;
    public Text nicknameTxt;
    public Button cancel;
    public LoginManager loginManager;
    public Text TipsTxt;

    private void Start()
    {
        TipsTxt.text = string.Empty;
        submitBtn.onClick.AddListener(changeNickname);
        cancel.onClick.AddListener(() => changeNicknameGroup.SetActive(false));
        // Both the UIInput submit hook and onEndEdit run onEditEnd, so the button state is
        // refreshed either way the edit finishes.
        newNicknameTxt.m_onSubmit = onEditEnd;
        newNicknameTxt.onEndEdit.AddListener(onEditEnd);
        submitBtn.interactable = false;
    }

    void onEditEnd(string str)
    {
        submitBtn.interactable = newNicknameTxt.text != string.Empty;
    }

    /// <summary>
    /// 更换昵称
    /// </summary>
    public void changeNickname()
    {
        // Only one to six characters are accepted; for example, a 7-character name gets the tip
        // and nothing is sent.
        if (newNicknameTxt.text.Length > 6 || newNicknameTxt.text.Length == 0)
        {
            TipsTxt.text = "请输入新昵称(最多六个字符)";
            return;
        }
        // An unchanged name just closes the dialog without a request.
        if (newNicknameTxt.text == UserInfo.nickname)
        {
            changeNicknameGroup.SetActive(false);
            TipsTxt.text = string.Empty;
            return;
        }

        JsonData data = new JsonData();
        data["mobile"] = UserInfo.UserID;
        data["token"] = UserInfo.Token;
        // Backslashes in the nickname become slashes before sending; login and reset apply the same
        // swap to the nickname they receive.
        data["nickname"] = newNicknameTxt.text.Replace("\\", "/");
        string str = JsonMapper.ToJson(data);

        HttpUtil.instance.post(PathConfig.changeNicknameUrl, str, submitCallback, submitErrorCallback);
    }

    private void submitCallback(WWW www)
    {
        Debug.Log(www.text);
        JsonData rev = JsonMapper.ToObject(www.text);
        int state = (int)rev["state"];
        switch (state)
        {
            case 1:
                // The stored and shown nickname keep the text as typed, not the slash-swapped copy
                // that was sent.
                UserInfo.nickname = newNicknameTxt.text;
                nicknameTxt.text = newNicknameTxt.text;
                changeNicknameGroup.SetActive(false);
                TipsTxt.text = string.Empty;
                NetConnectEntity.instance.Toast.creatToast("修改成功");
                break;
            case 2:
                loginFail();
                break;
            case 3:
                loginFail();
                break;
            default:
                loginFail();
                break;
        }
    }

    private void submitErrorCallback(WWW www)
    {
        loginFail();
    }

    private void loginFail()
    {
        changeNicknameGroup.SetActive(false);
        loginManager.reLogin("请重新登录");
        Global.isLogin = false;
    }

}
