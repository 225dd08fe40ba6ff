// The scene files of the Unity project, built in code: each builder makes only the objects and
// fields the scripts look up or bind, and wires the listeners a scene holds in its inspector.
// Templates (prefabs) are objects inside an inactive "Templates" holder. Art is blank.
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
	/// <summary>
	/// Binds each scene name to its builder; the keys are the exact strings the scripts and Program
	/// pass when loading a scene, such as "Startup", "SelectScene" and the lower-case
	/// "chooseScene", so both sides must be changed together.
	/// </summary>
	public static void Register()
	{
		PlayerLoop.RegisterScene("Startup", Startup);
		PlayerLoop.RegisterScene("MainMenu", MainMenu);
		PlayerLoop.RegisterScene("chooseScene", Choose);
		PlayerLoop.RegisterScene("SelectScene", Select);
		PlayerLoop.RegisterScene("ColorScene", ColorScene);
		PlayerLoop.RegisterScene("ARScene", ARScene);
	}

	/// <summary>
	/// Parents with worldPositionStays false, so a local position set later is relative to the
	/// parent, and sets the active flag last; with a null parent the object stays at the scene
	/// root.
	/// </summary>
	static GameObject Go(string name, Transform parent = null, bool active = true)
	{
		GameObject g = new GameObject(name);
		if (parent != null)
			g.transform.SetParent(parent, false);
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// parent.transform throws on null, so root objects go through the Transform overload, which is
	/// why the Templates holders are made with (Transform)null.
	/// </summary>
	static GameObject Go(string name, GameObject parent, bool active = true) { return Go(name, parent.transform, active); }

	static Text Txt(GameObject parent, string name, string text = "")
	{
		Text t = Go(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static Image Img(GameObject parent, string name, bool active = true) { return Go(name, parent, active).AddComponent<Image>(); }

	static Button Btn(GameObject parent, string name, bool active = true)
	{
		GameObject g = Go(name, parent, active);
		g.AddComponent<Image>();
		return g.AddComponent<Button>();
	}

	// A button that shows (or hides) an object, as a listener set in the inspector.
	static Button Btn(GameObject parent, string name, GameObject target, bool show)
	{
		Button b = Btn(parent, name);
		// The lambda captures target and show, so every click sets the same state; the AboutUs
		// Close button uses it with its own group and false.
		b.onClick.AddListener(() => target.SetActive(show));
		return b;
	}

	static UIInput Field(GameObject parent, string name) { return Go(name, parent).AddComponent<UIInput>(); }

	static Toggle Tog(GameObject parent, string name) { return Go(name, parent).AddComponent<Toggle>(); }

	/// <summary>
	/// A silent mono clip at 8000 samples a second, its length truncated to whole samples: 0.2
	/// seconds gives 1600, 120 seconds gives 960000.
	/// </summary>
	static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 8000), 1, 8000, false); }

	static Material Mat(string name) { return new Material { name = name }; }

	// A setting shown as On button + On image, or Off button; each click swaps them.
	static Button[] OnOff(GameObject parent, string name, out GameObject onImage)
	{
		Button on = Btn(parent, name + "On"), off = Btn(parent, name + "Off");
		// img copies the out value because a lambda cannot capture an out parameter; all three
		// objects start active, so this builder does not choose the starting side.
		GameObject img = onImage = Img(parent, name + "OnImage").gameObject;
		on.onClick.AddListener(() => { on.gameObject.SetActive(false); img.SetActive(false); off.gameObject.SetActive(true); });
		off.onClick.AddListener(() => { off.gameObject.SetActive(false); on.gameObject.SetActive(true); img.SetActive(true); });
		return new[] { on, off };
	}

	static void Startup()
	{
		GameObject canvas = Go("Canvas");
		// The view's bar, text and Skip button (hidden at first) are children of Update, and
		// VersionUpdateManager gets both this view and a separate Status text on the canvas.
		UpdataView uv = Go("Update", canvas).AddComponent<UpdataView>();
		uv.processBarBG = Img(uv.gameObject, "ProgressBg");
		uv.processBar = Img(uv.gameObject, "ProgressBar");
		uv.processTxt = Txt(uv.gameObject, "ProgressText");
		uv.skipBtn = Btn(uv.gameObject, "Skip", false);
		GameObject vu = Go("VersionUpdate", canvas);
		VersionUpdateManager vm = vu.AddComponent<VersionUpdateManager>();
		vm.updataView = uv;
		vm.text = Txt(canvas, "Status");
		vm.audioSource = vu.AddComponent<AudioSource>();
		// The clip is set before Play, and Play runs while the scene is being built, before any
		// script in it has started.
		vm.audioSource.clip = Clip("startup", 3);
		vm.audioSource.Play();

		GameObject audio = Go("Audio");
		audio.AddComponent<AudioSource>().clip = Clip("bgMusic", 120);
		audio.AddComponent<BgMusicManager>();
		audio.AddComponent<SoundEffectManager>().clickSound = Clip("click", 0.2f);

		NetConnectEntity net = Go("NetConnectEntity").AddComponent<NetConnectEntity>();
		// The connect circle and the toast panel start hidden; the toast's background and text are
		// children of that panel, so they show and hide with it.
		net.connectCircle = Img(net.gameObject, "ConnectCircle", false).gameObject;
		net.Toast = Go("Toast", net.gameObject).AddComponent<ToastEntity>();
		net.Toast.panel = Go("Panel", net.Toast.gameObject, false);
		net.Toast.textBg = Img(net.Toast.panel, "TextBg");
		net.Toast.text = Txt(net.Toast.panel, "Text");
		net.Toast.text.fontSize = 20;

		GameObject eye = Go("EyeProtect");
		// This AudioSource gets no clip; the voice clip goes into EyeProtectEntity's field, and
		// SoundOff starts hidden while SoundOn shows.
		eye.AddComponent<AudioSource>();
		EyeProtectEntity ep = eye.AddComponent<EyeProtectEntity>();
		ep.audioClip = Clip("eyeProtect", 5);
		ep.skipBtn = Btn(eye, "Skip");
		ep.soundOnBtn = Btn(eye, "SoundOn");
		ep.soundOffBtn = Btn(eye, "SoundOff", false);
	}

	static void MainMenu()
	{
		GameObject c = Go("Canvas");
		MainMenuView mm = c.AddComponent<MainMenuView>();
		mm.packageScrollPanel = Img(c, "Packages");
		mm.packageScrollPanel.rectTransform.sizeDelta = new Vector2(0, 300);
		mm.settingbtn = Btn(c, "SettingsButton");
		mm.userSetting = Btn(c, "AccountButton");
		mm.nickname = Txt(c, "Nickname");

		// Login panel: login, register and forget views, their toggles, and the ask panel.
		LoginManager lm = c.AddComponent<LoginManager>();
		GameObject login = lm.loginPanel = mm.loginPanel = Go("Login", c, false);
		lm.nicknameTxt = mm.nickname;
		lm.loginToggle = Tog(login, "LoginToggle");
		lm.registerToggle = Tog(login, "RegisterToggle");
		lm.cancelBtn = Btn(login, "Cancel");
		// LoginView sits on the canvas, while RegisterView and ForgetView sit on their own groups;
		// each is also handed its group as a field.
		LoginView lv = lm.loginView = c.AddComponent<LoginView>();
		GameObject g = lv.LoginGroup = Go("LoginGroup", login, false);
		lv.phoneNumTxt = Field(g, "Phone");
		lv.passwordTxt = Field(g, "Password");
		lv.loginBtn = Btn(g, "Login");
		// One Forget button is held by both LoginView and LoginManager, so any listeners the two
		// add run together on one click.
		lv.forgetBtn = lm.forgetButton = Btn(g, "Forget");
		lv.TipsTxt = Txt(g, "Tips");
		// The toggles live in the Login panel, outside the groups, so they stay visible when a
		// group is hidden.
		lv.toggle = lm.loginToggle;
		g = Go("RegisterGroup", login, false);
		RegisterView rv = lm.registerView = g.AddComponent<RegisterView>();
		rv.registerGroup = g;
		rv.phoneNumTxt = Field(g, "Phone");
		rv.passwordTxt = Field(g, "Password");
		rv.codeTxt = Field(g, "Code");
		rv.getCodeBtn = Btn(g, "GetCode");
		// A child Text gives GetCode its starting caption; the Register and Forget groups each get
		// their own button and label.
		Txt(rv.getCodeBtn.gameObject, "Text", "获取验证码");
		rv.registerBtn = Btn(g, "Register");
		rv.TipsTxt = Txt(g, "Tips");
		rv.toggle = lm.registerToggle;
		g = Go("ForgetGroup", login, false);
		ForgetView fv = lm.forgetView = g.AddComponent<ForgetView>();
		fv.ForgetGroup = g;
		fv.phoneNumTxt = Field(g, "Phone");
		fv.codeTxt = Field(g, "Code");
		fv.passwordTxt = Field(g, "Password");
		fv.getCodeBtn = Btn(g, "GetCode");
		Txt(fv.getCodeBtn.gameObject, "Text", "获取验证码");
		fv.loginBtn = Btn(g, "Submit");
		fv.TipsTxt = Txt(g, "Tips");
		// The ask panel is a child of the canvas, not of Login, so it can be shown while the login
		// panel is hidden.
		lm.askPanel = Go("Ask", c, false);
		lm.registerNow = Btn(lm.askPanel, "RegisterNow");
		lm.registerNextTime = Btn(lm.askPanel, "NextTime");

		// Parents' check, then settings with help pages and about.
		VerificationView vv = mm.verificationView = c.AddComponent<VerificationView>();
		g = vv.VerificationGroup = mm.VerificationGroup = Go("Verification", c, false);
		vv.NumTxt1 = Txt(g, "Num1");
		vv.NumTxt2 = Txt(g, "Num2");
		vv.answerTxt = Field(g, "Answer");
		vv.submitBtn = Btn(g, "Submit");
		vv.cancelBtn = Btn(g, "Cancel");
		vv.tipsTxt = Txt(g, "Tips");
		SettingView sv = c.AddComponent<SettingView>();
		g = sv.settingGroup = vv.settingGroup = Go("Settings", c, false);
		sv.cancelBtn = Btn(g, "Close");
		// OnOff returns On first and Off second; a field of a class instance can be passed as out,
		// so the On image lands straight in SettingView.
		Button[] b = OnOff(g, "Eye", out sv.eyeProtectOnImage);
		sv.eyeProtectOn = b[0];
		sv.eyeProtectOff = b[1];
		b = OnOff(g, "Music", out sv.bgMusicOnImage);
		sv.bgMusicOn = b[0];
		sv.bgMusicOff = b[1];
		b = OnOff(g, "Sound", out sv.soundEffectOnImage);
		sv.soundEffectOn = b[0];
		sv.soundEffectOff = b[1];
		sv.helpBtn = Btn(g, "Help");
		sv.aboutUsBtn = Btn(g, "About");
		HelpView hv = c.AddComponent<HelpView>();
		// The help group is nested in Settings, so hiding Settings hides it too, and HelpView and
		// SettingView hold the same object.
		hv.helpGroup = sv.helpGroup = Go("HelpGroup", g, false);
		hv.cancelBtn = Btn(hv.helpGroup, "Close");
		PreNextImgEntity pages = Go("Pages", hv.helpGroup).AddComponent<PreNextImgEntity>();
		pages.recycleGroup = new[] { Img(pages.gameObject, "Page1").gameObject, Img(pages.gameObject, "Page2").gameObject, Img(pages.gameObject, "Page3").gameObject };
		pages.preBtn = Btn(pages.gameObject, "Previous");
		pages.nextBtn = Btn(pages.gameObject, "Next");
		sv.aboutUsGroup = Go("AboutUs", g, false);
		Txt(sv.aboutUsGroup, "Text", "ARColor");
		Btn(sv.aboutUsGroup, "Close", sv.aboutUsGroup, false);

		// Account menu and its panels.
		AccountView av = c.AddComponent<AccountView>();
		av.loginManager = lm;
		// The account menu is shared with MainMenuView as userSettingGroup; the panels below are
		// children of the canvas, not of the menu, so they stay visible when the menu is hidden.
		g = av.accountGroup = mm.userSettingGroup = Go("AccountMenu", c, false);
		av.bgPanel = Btn(g, "Background");
		av.changeNicknameBtn = Btn(g, "ChangeNickname");
		av.changePasswordBtn = Btn(g, "ChangePassword");
		av.changeUserBtn = Btn(g, "ChangeUser");
		av.feedBackBtn = Btn(g, "Feedback");
		av.exitBtn = Btn(g, "Exit");
		ChangeNicknameView nv = c.AddComponent<ChangeNicknameView>();
		g = av.nicknameGroup = nv.changeNicknameGroup = Go("NicknameGroup", c, false);
		nv.newNicknameTxt = Field(g, "NewNickname");
		nv.submitBtn = Btn(g, "Submit");
		nv.cancel = Btn(g, "Cancel");
		nv.TipsTxt = Txt(g, "Tips");
		// Nickname is one Text shared by MainMenuView, LoginManager and ChangeNicknameView, so
		// whichever writes it last is what shows.
		nv.nicknameTxt = mm.nickname;
		nv.loginManager = lm;
		ChangePasswordView pv = c.AddComponent<ChangePasswordView>();
		g = av.changePasswordGroup = pv.changePasswordGroup = Go("PasswordGroup", c, false);
		pv.phoneNumTxt = Field(g, "Phone");
		pv.passwordTxt = Field(g, "Password");
		pv.newPasswordTxt = Field(g, "NewPassword");
		pv.submitBtn = Btn(g, "Submit");
		pv.cancel = Btn(g, "Cancel");
		pv.TipsTxt = Txt(g, "Tips");
		pv.loginManager = lm;
		ChangeUserView uv = c.AddComponent<ChangeUserView>();
		g = av.changeUserGroup = uv.changeAccountGroup = Go("ChangeUserGroup", c, false);
		uv.submitBtn = Btn(g, "Submit");
		uv.cencalBtn = Btn(g, "Cancel");
		uv.loginManager = lm;
		FeedbackView fb = c.AddComponent<FeedbackView>();
		g = av.feedBackGroup = fb.feedbackGroup = Go("FeedbackGroup", c, false);
		fb.feedbackText = Field(g, "Text");
		fb.submitBtn = Btn(g, "Submit");
		fb.cencalBtn = Btn(g, "Cancel");
		fb.loginManager = lm;
		ExitView ev = c.AddComponent<ExitView>();
		g = av.exitGroup = ev.exitGroup = Go("ExitGroup", c, false);
		ev.exitBtn = Btn(g, "Exit");
		ev.cancelBtn = Btn(g, "Cancel");

		// The package button template.
		GameObject p = mm.packagePrefab = Go("Package", Go("Templates", (Transform)null, false));
		p.AddComponent<Image>();
		PackageEntity pe = p.AddComponent<PackageEntity>();
		pe.button = p.AddComponent<Button>();
		// The New and Lock icons start hidden on this template, unlike the Choose template, whose
		// icons start shown.
		pe.newIcon = Img(p, "New", false).gameObject;
		pe.lockIcon = Img(p, "Lock", false).gameObject;
	}

	static void Choose()
	{
		GameObject c = Go("Canvas");
		chooseView cv = c.AddComponent<chooseView>();
		cv.backBtn = Btn(c, "Back");
		cv.buttonPanel = Go("Models", c);
		// The Models panel lays out its children in a grid, and the template carries a
		// LayoutElement for that layout.
		cv.buttonPanel.AddComponent<GridLayoutGroup>();
		GameObject m = cv.buttonPrefab = Go("Model", Go("Templates", (Transform)null, false));
		m.AddComponent<Image>();
		m.AddComponent<LayoutElement>();
		ChooseBtnEntity ce = m.AddComponent<ChooseBtnEntity>();
		ce.button = m.AddComponent<Button>();
		ce.newIcon = Img(m, "New").gameObject;
		ce.lockIcon = Img(m, "Lock").gameObject;
		ce.nameTxt = Txt(m, "Name");
	}

	static void Select()
	{
		GameObject c = Go("Canvas");
		SelectView sv = c.AddComponent<SelectView>();
		sv.image = Img(c, "Picture");
		sv.nameText = Txt(c, "Name");
		sv.colorFillBtn = Btn(c, "Color");
		sv.arBtn = Btn(c, "AR");
		sv.backBtn = Btn(c, "Back");
		sv.homeBtn = Btn(c, "Home");
		sv.helpBtn = Btn(c, "Help");
		sv.teachPrintBtn = Btn(c, "PrintGuide");
		sv.shareBtn = Btn(c, "Print");
		// PrintGuideGroup and HelpGroup are hidden buttons; teachGroup keeps the Button itself,
		// while only the help group's GameObject is kept.
		sv.teachGroup = Btn(c, "PrintGuideGroup", false);
		sv.help = Btn(c, "HelpGroup", false).gameObject;
		SelectShareView ss = c.AddComponent<SelectShareView>();
		ss.share = c.AddComponent<Share>();
		// The print group is one object, held as shareGroup by SelectView and as printGroup by
		// SelectShareView, beside the Share component on the canvas.
		GameObject g = sv.shareGroup = ss.printGroup = Go("PrintGroup", c, false);
		ss.printImg = Img(g, "PrintImage");
		ss.shareWechatBtn = Btn(g, "WeChat");
		ss.SaveBtn = Btn(g, "Save");
		ss.cancelBtn = Btn(g, "Cancel");
	}
}
