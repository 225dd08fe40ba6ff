/*
 * Password change dialog that authenticates with phone number and current password rather than the
 * stored token. Submit is enabled only when all three fields are non-empty. A click checks the
 * number with PhoneNumUtil and both passwords for length before posting. A state 1 reply stores
 * the returned token and closes the dialog; failures only set the tip text and keep the dialog
 * open, without forcing a re-login.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class ChangePasswordView : MonoBehaviour
{
    public GameObject changePasswordGroup;
    public Button cancel;
    public LoginManager loginManager;
    public UIInput phoneNumTxt;
    public UIInput passwordTxt;
    public UIInput newPasswordTxt;
    public Button submitBtn;
    public Text TipsTxt;

    private void Start()
    {

        TipsTxt.text = string.Empty;
        submitBtn.onClick.AddListener(changePassword);
        // Content types are assigned in Start, so they override whatever these fields were given
        // before.
        phoneNumTxt.contentType = InputField.ContentType.DecimalNumber;
        passwordTxt.contentType = InputField.ContentType.Password;
        newPasswordTxt.contentType = InputField.ContentType.Password;
        phoneNumTxt.m_onSubmit = onEditEnd;
        passwordTxt.m_onSubmit = onEditEnd;
        newPasswordTxt.m_onSubmit = onEditEnd;

        phoneNumTxt.onEndEdit.AddListener(onEditEnd);
        passwordTxt.onEndEdit.AddListener(onEditEnd);
        newPasswordTxt.onEndEdit.AddListener(onEditEnd);

        submitBtn.interactable = false;

        cancel.onClick.AddListener(() => changePasswordGroup.SetActive(false));
    }

    void onEditEnd(string str)
    {
        submitBtn.interactable = phoneNumTxt.text != string.Empty &&
           passwordTxt.text != string.Empty &&
           newPasswordTxt.text != string.Empty;
    }

    /// <summary>
    /// 修改密码
    /// </summary>
    public void changePassword()
    {

        if (!PhoneNumUtil.isPhoneNumCorrect(phoneNumTxt.text))
        {
            TipsTxt.text = "请输入有效手机号";
            return;
        }
        // Both password checks use the same inclusive range: 6 and 16 characters pass, while 5 or
        // 17 fail.
        if (passwordTxt.text.Length < 6 || passwordTxt.text.Length > 16)
        {
            TipsTxt.text = "密码格式不符要求";
            return;
        }

        if (newPasswordTxt.text.Length < 6 || newPasswordTxt.text.Length > 16)
        {
            TipsTxt.text = "新密码格式不符要求";
            return;
        }

        JsonData data = new JsonData();
        data["mobile"] = phoneNumTxt.text;
        data["password"] = passwordTxt.text;
        data["newPassword"] = newPasswordTxt.text;
        string str = JsonMapper.ToJson(data);
        HttpUtil.instance.post(PathConfig.changePasswordUrl, str, submitCallback, submitErrorCallback);
    }

    private void submitCallback(WWW www)
    {
        JsonData rev = JsonMapper.ToObject(www.text);
        int state = (int)rev["state"];
        switch (state)
        {
            case 1:
                // The new token replaces the stored one, so later token checks from the account
                // menu send this one.
                UserInfo.Token = (string)rev["token"];
                changePasswordGroup.SetActive(false);
                TipsTxt.text = string.Empty;
                NetConnectEntity.instance.Toast.creatToast("修改成功");
                break;
            // States 2 and 3 show the same wrong-number-or-password tip; unknown states only log
            // the reply.
            case 2:
                TipsTxt.text = "手机号或密码输入错误";
                break;
            case 3:
                TipsTxt.text = "手机号或密码输入错误";
                break;
            default:
                Debug.Log(www.text);
                break;
        }
    }

    private void submitErrorCallback(WWW www)
    {
        TipsTxt.text = "网络连接失败，请重试";
    }
}
