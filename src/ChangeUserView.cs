/*
 * Switch-account confirmation. Confirming closes the dialog, clears the stored token, marks the
 * user logged out and asks LoginManager to show login again; cancelling only closes it.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class ChangeUserView : MonoBehaviour
{
    public GameObject changeAccountGroup;
    public LoginManager loginManager;
    public Button submitBtn;
    public Button cencalBtn;

    void Start()
    {
        submitBtn.onClick.AddListener(() => {
            changeAccountGroup.SetActive(false);
            UserInfo.Token = string.Empty;
            Global.isLogin = false;
            loginManager.reLogin("请重新登录");
        });

        cencalBtn.onClick.AddListener(()=>changeAccountGroup.SetActive(false));
    }
}
