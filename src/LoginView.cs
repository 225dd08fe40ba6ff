/*
 * Phone-and-password login form. The number field is prefilled from UserInfo.UserID in Start and
 * in reset, and the login button is enabled only when both fields are non-empty. A click validates
 * the number and a 6 to 16 character password before posting. A state 1 reply stores user ID,
 * nickname and token, then calls LoginManager.onLoginSuccess; errors only set the tip text.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class LoginView : MonoBehaviour
{
    public GameObject LoginGroup;
    public UIInput phoneNumTxt;
    public UIInput passwordTxt;
    public Button loginBtn;
    public Text TipsTxt;
    public Toggle toggle;
    public Button forgetBtn;
    /// <summary>
    /// Assigned through setLoginManager; the success path calls it, so it must be set before a
    /// login reply arrives.
    /// </summary>
    private LoginManager loginManager;
    // The number the last login was sent with; its reply belongs to this number.
    private string sentPhoneNum;
    void Start()
    {
        phoneNumTxt.contentType = InputField.ContentType.DecimalNumber;
        passwordTxt.contentType = InputField.ContentType.Password;
        TipsTxt.text = string.Empty;
        // Starts disabled even when the number is prefilled, since the password is still empty.
        loginBtn.interactable = false;
        loginBtn.onClick.AddListener(onLogin);

        phoneNumTxt.m_onSubmit = onEditEnd;
        phoneNumTxt.onEndEdit.AddListener(onEditEnd);
        passwordTxt.m_onSubmit = onEditEnd;
        passwordTxt.onEndEdit.AddListener(onEditEnd);
        phoneNumTxt.text = UserInfo.UserID;
    }

    void onEditEnd(string str)
    {
        loginBtn.interactable = phoneNumTxt.text != string.Empty
            && passwordTxt.text != string.Empty;
    }

    public void setLoginManager(LoginManager manager)
    {
        loginManager = manager;
    }

    void onLogin()
    {
        if (!PhoneNumUtil.isPhoneNumCorrect(phoneNumTxt.text))
        {
            TipsTxt.text = "请输入有效手机号";
            return;
        }
        if (passwordTxt.text.Length < 6 || passwordTxt.text.Length > 16)
        {
            TipsTxt.text = "密码格式不符要求";
            return;
        }

        JsonData data = new JsonData();
        data["mobile"] = phoneNumTxt.text;
        data["password"] = passwordTxt.text;
        sentPhoneNum = phoneNumTxt.text;
        string str = JsonMapper.ToJson(data);
        HttpUtil.instance.post(PathConfig.loginUrl, str, LoginBack, LoginError);
    }

    /// <summary>
    /// Refills the number from UserInfo, so the last number stored by a login, reset or
    /// registration reappears.
    /// </summary>
    public void reset()
    {
        phoneNumTxt.text = UserInfo.UserID;
        passwordTxt.text = string.Empty;
        TipsTxt.text = string.Empty;
    }

    private void LoginBack(WWW w)
    {
        JsonData rev = JsonMapper.ToObject(w.text);
        int state = (int)rev["state"];
        switch (state)
        {
            case 1:
                TipsTxt.text = string.Empty;
                // The user ID is the number the login was sent with, even if the field was
                // edited before the reply arrived.
                UserInfo.UserID = sentPhoneNum;
                UserInfo.nickname = ((string)rev["nickname"]).Replace("\\", "/");
                UserInfo.Token = (string)rev["token"];
                loginManager.onLoginSuccess();
                NetConnectEntity.instance.Toast.creatToast("登录成功");
                break;
            // States 2 and 3 get different tips here: an unregistered number versus a wrong number
            // or password.
            case 2:
                TipsTxt.text = "该手机尚未注册";
                break;
            case 3:
                TipsTxt.text = "手机号或密码输入错误";
                break;
            default:
                Debug.Log(w.text);
                break;
        }
    }

    private void LoginError(WWW w)
    {
        Debug.Log(w.error);
        TipsTxt.text = "网络连接失败，请重试";
    }
}
