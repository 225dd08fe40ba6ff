/*
 * Runs the account panel with three views (login, register and forgotten password) and an ask
 * panel offering to register now or later. Start shows the stored nickname when already logged in.
 * Otherwise it opens the panel in register mode when no UserID is stored, or in login mode when
 * one is. Toggles and buttons all route through changeStatus, which shows one view group and keeps
 * the two toggles in step. Each view gets this manager and reports back through onLoginSuccess or
 * reLogin.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginManager : MonoBehaviour {
    public enum ViewStatus
    {
        none,
        login,
        register,
        forget,
        beginOrNext
    }

    public GameObject loginPanel;
    public GameObject askPanel;
    public Button registerNow;
    public Button registerNextTime;
    public Button cancelBtn;

    public LoginView loginView;
    public RegisterView registerView;
    public ForgetView forgetView;
    public Text nicknameTxt;

    public Toggle registerToggle;
    public Toggle loginToggle;
    public Button forgetButton;

    /// <summary>
    /// Starts as none, the enum's default, so the first changeStatus call always takes effect.
    /// </summary>
    ViewStatus currentStatus;
    // Use this for initialization
    void Start () {
        if (Global.isLogin)
        {
            nicknameTxt.text = UserInfo.nickname;
        }
        else
        {
            loginPanel.SetActive(true);
            if (string.IsNullOrEmpty(UserInfo.UserID))
            {
                changeStatus(ViewStatus.register);
            }
            else
            {
                changeStatus(ViewStatus.login);
            }
        }
        cancelBtn.onClick.AddListener(() =>
        {
            showAskPanel();
        });
        registerNow.onClick.AddListener(() =>
        {
            showRegistPanel();
        });
        registerNextTime.onClick.AddListener(() =>
        {
            loginPanel.SetActive(false);
            askPanel.SetActive(false);
        });
        registerToggle.onValueChanged.AddListener(onRegisterClick);
        loginToggle.onValueChanged.AddListener(onLoginClick);
        forgetButton.onClick.AddListener(onForgetClick);

        loginView.setLoginManager(this);
        registerView.setLoginManager(this);
        forgetView.setLoginManager(this);
    }

    void onForgetClick()
    {
        changeStatus(ViewStatus.forget);
        Global.soundEffectManager.playClick();
    }

    void onRegisterClick(bool isOn)
    {
        // Events that turn the toggle off, or that re-select the current mode, are ignored; this
        // stops the isOn writes in changeStatus from looping back.
        if (isOn && currentStatus != ViewStatus.register)
        {
            changeStatus(ViewStatus.register);
            Global.soundEffectManager.playClick();
        }
    }

    void onLoginClick(bool isOn)
    {
        if (isOn && currentStatus != ViewStatus.login)
        {
            changeStatus(ViewStatus.login);
            Global.soundEffectManager.playClick();
        }
    }

    public void changeStatus(ViewStatus status)
    {
        // The panel is shown before the same-status check, so a repeated call still reopens it.
        if (!loginPanel.activeSelf)
            loginPanel.SetActive(true);
        // Re-entering the current mode keeps the view's contents, since reset is skipped.
        if (currentStatus == status)
            return;


        currentStatus = status;
        switch (status)
        {
            case ViewStatus.login:
                loginView.reset();
                loginView.LoginGroup.SetActive(true);
                registerView.registerGroup.SetActive(false);
                forgetView.ForgetGroup.SetActive(false);
                loginToggle.Select();
                registerToggle.isOn = false;
                loginToggle.isOn = true;
                break;
            case ViewStatus.register:
                askPanel.SetActive(false);
                loginPanel.SetActive(true);

                registerView.reset();
                loginView.LoginGroup.SetActive(false);
                registerView.registerGroup.SetActive(true);
                forgetView.ForgetGroup.SetActive(false);
                registerToggle.Select();
                registerToggle.isOn = true;
                loginToggle.isOn = false;
                break;
            // Forgotten-password mode keeps the login toggle selected and on.
            case ViewStatus.forget:
                forgetView.reset();
                loginView.LoginGroup.SetActive(false);
                registerView.registerGroup.SetActive(false);
                forgetView.ForgetGroup.SetActive(true);
                loginToggle.Select();
                registerToggle.isOn = false;
                loginToggle.isOn = true;
                break;
            case ViewStatus.beginOrNext:
                // The panel switched on at the top is hidden again by showAskPanel.
                showAskPanel();
                break;
        }
    }

    void showAskPanel()
    {
        askPanel.SetActive(true);
        loginPanel.SetActive(false);
    }

    void showRegistPanel()
    {
        askPanel.SetActive(false);
        loginPanel.SetActive(true);
        changeStatus(ViewStatus.register);
    }

    public void onLoginSuccess()
    {
        // Global.isLogin makes a later Start show the nickname instead of opening the panel.
        Global.isLogin = true;
        loginPanel.SetActive(false);
        nicknameTxt.text = UserInfo.nickname;
    }

    public void reLogin(string tips)
    {
        changeStatus(ViewStatus.login);
        // The tip is written after the switch, so the login view's reset runs first; if login is
        // already the current mode, no reset happens.
        loginView.TipsTxt.text = tips;
    }
}
