/*
 * Account menu panel. Four of its buttons (nickname, password, switch user, feedback) each store a
 * panel-opening action and then re-check the saved phone number and token against the login
 * endpoint. The sub-panel opens only when the reply has state 1. The exit button skips the check
 * and opens the exit confirmation directly. Any other reply, or a network error, closes the menu
 * and hands control to LoginManager.reLogin.
 */
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AccountView : MonoBehaviour {
    public LoginManager loginManager;

    public GameObject accountGroup;
    public Button bgPanel;
    /// <summary>
    /// 修改昵称
    /// </summary>
    public GameObject nicknameGroup; 
    public Button changeNicknameBtn;
    /// <summary>
    /// 修改密码
    /// </summary>
    public GameObject changePasswordGroup;
    public Button changePasswordBtn;
    /// <summary>
    /// 切换账号
    /// </summary>
    public GameObject changeUserGroup;
    public Button changeUserBtn;

    /// <summary>
    /// 意见反馈
    /// </summary>
    public GameObject feedBackGroup;
    public Button feedBackBtn;

    /// <summary>
    /// 退出游戏
    /// </summary>
    public GameObject exitGroup;
    public Button exitBtn;


    /// <summary>
    /// Pending action for the next successful token check. Each menu button stores its panel opener
    /// here before calling loginByToken, and LoginCallBack runs it and then clears it.
    /// </summary>
    Action loginSuccessCallback;

    void Start()
    {
        bgPanel.onClick.AddListener(bgPanelOnClick);

        changeNicknameBtn.onClick.AddListener(changeNicknameBtnOnClick);
        changePasswordBtn.onClick.AddListener(changePasswordBtnOnClick);
        changeUserBtn.onClick.AddListener(changeUserBtnOnClick);

        feedBackBtn.onClick.AddListener(feedBackBtnOnClick);
        exitBtn.onClick.AddListener(exitBtnOnClick);
    }

    /// <summary>
    /// Clicking the background only hides the menu; no request is made.
    /// </summary>
    void bgPanelOnClick()
    {
        accountGroup.SetActive(false);
    }

    void changeNicknameBtnOnClick()
    {
        // The callback must be stored before the request goes out, because LoginCallBack reads it
        // only when the reply arrives.
        loginSuccessCallback = changeNicknameCallback;
        loginByToken();
    }

    void changePasswordBtnOnClick()
    {
        loginSuccessCallback = changePasswordCallback;
        loginByToken();
    }

    void changeUserBtnOnClick()
    {
        loginSuccessCallback = changeUserGroupCallback;
        loginByToken();
    }

    void feedBackBtnOnClick()
    {
        loginSuccessCallback = feedBackCallback;
        loginByToken();
    }

    void exitBtnOnClick()
    {
        exitGroup.SetActive(true);
        accountGroup.SetActive(false);
    }

    void changeNicknameCallback()
    {
        accountGroup.SetActive(false);
        nicknameGroup.SetActive(true);
    }

    void changePasswordCallback()
    {
        accountGroup.SetActive(false);
        changePasswordGroup.SetActive(true);
    }

    void changeUserGroupCallback()
    {
        accountGroup.SetActive(false);
        changeUserGroup.SetActive(true);
    }

    void feedBackCallback()
    {
        accountGroup.SetActive(false);
        feedBackGroup.SetActive(true);
    }

    /// <summary>
    /// Sends the saved number and token as JSON with keys "mobile" and "token" to the same loginUrl
    /// the password login posts to. A state 1 reply carries a fresh token.
    /// </summary>
    void loginByToken()
    {
        JsonData data = new JsonData();
        data["mobile"] = UserInfo.UserID;
        data["token"] = UserInfo.Token;
        string str = JsonMapper.ToJson(data);

        HttpUtil.instance.post(PathConfig.loginUrl, str, LoginCallBack, LoginError);
    }

    private void LoginCallBack(WWW www)
    {
        JsonData rev = JsonMapper.ToObject(www.text);
        int state = (int)rev["state"];
        switch (state)
        {
            case 1:
                // The reply's token replaces the stored one before the pending action runs.
                UserInfo.Token = (string)rev["token"];
                Global.isOnline = true;
                if (loginSuccessCallback != null)
                {
                    loginSuccessCallback();
                    // Clearing after the call means a later stray success reply opens nothing.
                    loginSuccessCallback = null;
                }
                break;
            // States 2, 3 and any unknown state all end the session the same way; only the unknown
            // case also logs the raw reply.
            case 2:
                loginFail();
                break;
            case 3:
                loginFail();
                break;
            default:
                loginFail();
                Debug.Log(www.text);
                break;
        }
    }

    private void LoginError(WWW www)
    {
        Debug.Log("www.error: " + www.error);
        loginFail();
    }

    /// <summary>
    /// Shared failure path for bad replies and network errors. It hides the menu, asks
    /// LoginManager.reLogin to show login with a prompt, and marks the user as not logged in.
    /// </summary>
    private void loginFail()
    {
        accountGroup.SetActive(false);
        loginManager.reLogin("请重新登录");
        Global.isLogin = false;
    }
  

}
