/*
 * Registration form with SMS code. The get-code request and its 60-step countdown work the same
 * way as in the reset form. Registering posts a fixed nickname literal with the number, code and
 * password. A state 1 reply stores that nickname, the sent number and the returned token before
 * calling LoginManager.onLoginSuccess. Replies 2 to 4 and network errors only set the tip text, so
 * the user stays on the form.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class RegisterView : MonoBehaviour
{
    /// <summary>
    /// Countdown steps left, used by CheckLost; it starts at 60 and is reset to 60.
    /// </summary>
    int countNum = 60;
    public GameObject registerGroup;
    public UIInput phoneNumTxt;
    public UIInput passwordTxt;
    public UIInput codeTxt;
    public Button registerBtn;
    public Button getCodeBtn;
    private Text getCodeBtnTxt;
    public Toggle toggle;
    private LoginManager loginManager;
    public Text TipsTxt;
    /// <summary>
    /// Number taken when the registration was sent; the success reply stores this as the user ID.
    /// </summary>
    private string sentPhoneNum;

    void Start()
    {
        TipsTxt.text = string.Empty;
        phoneNumTxt.contentType = InputField.ContentType.DecimalNumber;
        passwordTxt.contentType = InputField.ContentType.Password;
        // The code field accepts letters and digits here, while the reset form limits it to
        // numbers; both require exactly four characters.
        codeTxt.contentType = InputField.ContentType.Alphanumeric;

        getCodeBtnTxt = getCodeBtn.transform.GetComponentInChildren<Text>();

        phoneNumTxt.m_onSubmit = onEditEnd;
        passwordTxt.m_onSubmit = onEditEnd;
        codeTxt.m_onSubmit = onEditEnd;


        phoneNumTxt.onEndEdit.AddListener(onEditEnd);
        passwordTxt.onEndEdit.AddListener(onEditEnd);
        codeTxt.onEndEdit.AddListener(onEditEnd);

        registerBtn.onClick.AddListener(onRegisterBtn);
        getCodeBtn.onClick.AddListener(onGetCodeBtn);

        // Starts disabled; onEditEnd enables it only once all three fields are non-empty.
        registerBtn.interactable = false;
    }

    void onEditEnd(string str)
    {
        registerBtn.interactable = phoneNumTxt.text != string.Empty &&
            passwordTxt.text != string.Empty &&
            codeTxt.text != string.Empty;
    }
    public void setLoginManager(LoginManager manager)
    {
        loginManager = manager;
    }

    void onLogin()
    {
        loginManager.changeStatus(LoginManager.ViewStatus.login);
    }

    void onRegisterBtn()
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

        if (codeTxt.text.Length != 4)
        {
            TipsTxt.text = "验证码错误，请重新获取验证码";
            return;
        }

        JsonData data = new JsonData();
        // The same literal is stored locally by registBack on success, so the sent and stored
        // nicknames match.
        data["nickname"] = "新用户";
        data["mobile"] = phoneNumTxt.text;
        data["check"] = codeTxt.text;
        data["password"] = passwordTxt.text;
        sentPhoneNum = phoneNumTxt.text;

        string str = JsonMapper.ToJson(data);
        HttpUtil.instance.post(PathConfig.registerUrl, str, registBack, registBackError);
    }



    private void onGetCodeBtn()
    {
        if (PhoneNumUtil.isPhoneNumCorrect(phoneNumTxt.text))
        {
            // Disabled before the send so a double click cannot post twice. callbackCodeError
            // re-enables it, while a success keeps it off until the countdown ends.
            getCodeBtn.interactable = false;
            HttpUtil.instance.post(PathConfig.sendMessageUrl, phoneNumTxt.text, callbackCode, callbackCodeError);
        }
        else
        {
            TipsTxt.text = "请输入有效手机号";
            Debug.Log("PhoneNumNotCorrect");
        }
    }

    private void registBackError(WWW www)
    {
        TipsTxt.text = "网络连接失败，请重试";
    }

    private void registBack(WWW www)
    {
        JsonData rev = JsonMapper.ToObject(www.text);
        int state = (int)rev["state"];
        switch (state)
        {
            case 1:
                UserInfo.nickname = "新用户";
                UserInfo.UserID = sentPhoneNum;
                UserInfo.Token = (string)rev["token"];
                TipsTxt.text = string.Empty;
                loginManager.onLoginSuccess();
                NetConnectEntity.instance.Toast.creatToast("注册成功");
                break;
            case 2:
                TipsTxt.text = "该手机号已注册，请直接登录";
                break;
            case 3:
                TipsTxt.text = "验证码错误，请重新获取验证码";
                break;
            case 4:
                TipsTxt.text = "验证码输入超时，请重新获取";
                break;
            default:
                Debug.Log(www.text);
                break;
        }
    }

    /// <summary>
    /// Per tick, 60 becomes 59 and the label reads "59s". On the tick that reaches 0, the GameTimer
    /// on the given object is destroyed, the button re-enabled, its label restored and the count
    /// set back to 60 for the next request.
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
        GameTimer.AddGameTime(getCodeBtnTxt.gameObject, 1, false, 60, CheckLost);
    }

    private void callbackCodeError(WWW www)
    {
        getCodeBtn.interactable = true;
    }

    /// <summary>
    /// Empties every field and the tip, including the phone number.
    /// </summary>
    public void reset()
    {
        phoneNumTxt.text = string.Empty;
        passwordTxt.text = string.Empty;
        codeTxt.text = string.Empty;
        TipsTxt.text = string.Empty;
    }
}
