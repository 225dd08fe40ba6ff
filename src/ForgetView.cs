/*
 * Password reset by SMS code, which also logs the user in. Get-code posts the phone number to the
 * SMS endpoint; once that answers, a 60-step countdown runs on the button label through GameTimer.
 * The login button posts number, new password and code, and a state 1 reply fills UserInfo and
 * calls LoginManager.onLoginSuccess. setLoginManager must be called before a reply arrives, since
 * the success path uses loginManager.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class ForgetView : MonoBehaviour
{
    /// <summary>
    /// Countdown steps left; CheckLost decrements it and sets it back to 60 when it reaches zero.
    /// </summary>
    int countNum = 60;
    public GameObject ForgetGroup;
    public UIInput phoneNumTxt;
    public UIInput codeTxt;
    public UIInput passwordTxt;
    public Button getCodeBtn;
    public Button loginBtn;
    private Text getCodeBtnTxt;
    private LoginManager loginManager;
    /// <summary>
    /// Number captured when the reset was sent; the reply is applied to this, not to whatever the
    /// field holds by then.
    /// </summary>
    private string sentPhoneNum;
    public Text TipsTxt;

    void Start()
    {
        TipsTxt.text = string.Empty;
        phoneNumTxt.contentType = InputField.ContentType.DecimalNumber;
        passwordTxt.contentType = InputField.ContentType.Password;
        codeTxt.contentType = InputField.ContentType.DecimalNumber;
        loginBtn.onClick.AddListener(onLogin);
        getCodeBtn.onClick.AddListener(onGetCodeBtn);
        getCodeBtnTxt = getCodeBtn.transform.GetComponentInChildren<Text>();


        phoneNumTxt.onEndEdit.AddListener(onEditEnd);
        codeTxt.onEndEdit.AddListener(onEditEnd);
        passwordTxt.onEndEdit.AddListener(onEditEnd);

        phoneNumTxt.m_onSubmit = onEditEnd;
        codeTxt.m_onSubmit = onEditEnd;
        passwordTxt.m_onSubmit = onEditEnd;
    }

    void onEditEnd(string str)
    {
        loginBtn.interactable = phoneNumTxt.text != string.Empty &&
        passwordTxt.text != string.Empty &&
        codeTxt.text != string.Empty;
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
            TipsTxt.text = "密码设置不符要求";
            return;
        }

        // Exactly four characters are required, so for example a three-digit code is refused
        // before any request.
        if (codeTxt.text.Length != 4)
        {
            TipsTxt.text = "验证码错误，请重新获取验证码";
            return;
        }

        JsonData data = new JsonData();
        data["mobile"] = phoneNumTxt.text;
        data["password"] = passwordTxt.text;
        data["check"] = codeTxt.text;
        sentPhoneNum = phoneNumTxt.text;
        string str = JsonMapper.ToJson(data);
        HttpUtil.instance.post(PathConfig.findPasswordUrl, str, LoginBack, LoginError);

    }

    private void LoginBack(WWW w)
    {
        JsonData rev = JsonMapper.ToObject(w.text);
        int state = (int)rev["state"];
        switch (state)
        {
            case 1:
                // The stored user switches to the number the reset was sent with, so a later token
                // check uses it.
                UserInfo.UserID = sentPhoneNum;
                UserInfo.Token = (string)rev["token"];
                UserInfo.nickname = ((string)rev["nickname"]).Replace("\\", "/");
                loginManager.onLoginSuccess();
                NetConnectEntity.instance.Toast.creatToast("修改成功");
                break;
            case 2:
                TipsTxt.text = "手机号或验证码错误";
                break;
            case 3:
                TipsTxt.text = "验证码输入超时，请重新获取";
                break;
            case 4:
                TipsTxt.text = "验证码错误，请重新获取验证码";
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

    void onGetCodeBtn()
    {
        if (PhoneNumUtil.isPhoneNumCorrect(phoneNumTxt.text))
        {
            // Disabled before the send so repeated clicks cannot start a second request. It stays
            // disabled through the countdown and is re-enabled only by callbackCodeError or the
            // countdown's end.
            getCodeBtn.interactable = false;
            // The body is the bare number text, not JSON like the other requests.
            HttpUtil.instance.post(PathConfig.sendMessageUrl, phoneNumTxt.text, callbackCode, callbackCodeError);
        }
        else
        {
            TipsTxt.text = "请输入有效手机号";
        }
    }

    /// <summary>
    /// Timer tick handler. With countNum at 60 the first tick shows "59s". The sixtieth tick shows
    /// "0s" and then at once removes the GameTimer, re-enables the button, restores its label and
    /// resets the count.
    /// </summary>
    void CheckLost(GameObject go)
    {
        countNum--;
        getCodeBtnTxt.text = countNum.ToString() + "s";
        if (countNum == 0)
        {
            Destroy(go.GetComponent<GameTimer>());
            getCodeBtn.interactable = true;
            getCodeBtnTxt.text = "获取验证码";
            countNum = 60;
        }
    }

    private void callbackCode(WWW www)
    {
        // The countdown starts only after the SMS request succeeds.
        GameTimer.AddGameTime(getCodeBtnTxt.gameObject, 1, false, 60, CheckLost);
    }

    private void callbackCodeError(WWW www)
    {
        getCodeBtn.interactable = true;
    }

    /// <summary>
    /// Clears all inputs and the tip. Unlike LoginView.reset, the phone field is emptied rather
    /// than refilled from UserInfo.
    /// </summary>
    public void reset()
    {
        phoneNumTxt.text = string.Empty;
        codeTxt.text = string.Empty;
        passwordTxt.text = string.Empty;
        TipsTxt.text = string.Empty;
    }

}
