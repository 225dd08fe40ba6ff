/*
 * Drives the app end to end through its console: each test starts a Player on a fresh or reused
 * data folder, with a Server or with null for offline, sends commands such as type, click, tap,
 * drag, wait and show, and checks the returned text or the files left in the data folder. The show
 * dump is matched as plain text, so the assertions depend on its layout: an indented node name,
 * two spaces, then its components and their state. Two Players on one data folder test what
 * survives a restart. A Player on a fresh folder with the same Server tests what the server keeps.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// One test a job of the app, run as the user runs it: the player and the server stand-in in their
// own processes, commands typed into the player's console.
public class JobTests
{
    /// <summary>
    /// Path prefixes of the three login views; commands join them with a child name, as in Register
    /// + "Phone".
    /// </summary>
    const string Register = "Canvas/Login/RegisterGroup/";
    const string Login = "Canvas/Login/LoginGroup/";
    const string Forget = "Canvas/Login/ForgetGroup/";

    // Registers number through the app's register view; the player stays logged in.
    static string SignUp(Player p, Server server, string number, string password = "secret1")
    {
        // The number is typed before GetCode so the code goes to it, and the server's code is read
        // only afterwards. The result joins the Register click's output with a show, so callers
        // can check both the message and the views left open.
        p.Do("type " + Register + "Phone " + number);
        p.Do("click " + Register + "GetCode");
        p.Do("type " + Register + "Password " + password);
        p.Do("type " + Register + "Code " + server.Code(number));
        return p.Do("click " + Register + "Register") + p.Do("show");
    }

    static string Text(string show, string name)
    {
        // Returns the quoted text of the first node whose line matches name, so "Tips  Text "abc""
        // gives abc. With no match, Groups[1].Value is an empty string, so a missing node makes
        // Assert.Equal fail on the text instead of throwing.
        return Regex.Match(show, name + "  Text \"([^\"]*)\"").Groups[1].Value;
    }

    [Fact]
    public void StartUpdatesFromTheServerOrStartsOnBundledData()
    {
        string data = Harness.NewData();
        using (Server server = new Server())
        using (Player p = new Player(data, server))
        {
            // The start-up update must add the Zoo package next to Forest and download its package
            // and show images and the bear dataset into this data folder.
            string show = p.Do("show");
            Assert.Contains("scene MainMenu", show);
            Assert.Contains("Forest  Image 16x8 | Button", show);
            Assert.Contains("Zoo  Image 16x8 | Button", show);
            Assert.True(File.Exists(Path.Combine(data, "Download/Package/package_2.png")));
            Assert.True(File.Exists(Path.Combine(data, "Download/Show/tiger_show.png")));
            Assert.True(File.Exists(Path.Combine(data, "Base/QCAR/bear.xml")));
        }
        // A second, empty folder with no server: only the bundled Forest package appears, and no
        // Download/Version.xml is written.
        string offline = Harness.NewData();
        using (Player p = new Player(offline, null))
        {
            string show = p.Do("show");
            Assert.Contains("Forest  Image", show);
            Assert.DoesNotContain("Zoo", show);
            Assert.False(File.Exists(Path.Combine(offline, "Download/Version.xml")));
        }
    }

    [Fact]
    public void RegisterWithTheSmsCodeThenLogInAgainWithTheSavedToken()
    {
        string data = Harness.NewData();
        using (Server server = new Server())
        {
            using (Player p = new Player(data, server))
            {
                p.Do("type " + Register + "Phone 13800138000");
                p.Do("click " + Register + "GetCode");
                // Two seconds after GetCode the countdown must read 58s or 59s, which leaves a
                // second of slack for frame timing. The button must stay unpressable while it
                // runs.
                string counting = p.Do("wait 2") + p.Do("show");
                Assert.Contains("GetCode  Image | Button (cannot press)", counting);
                Assert.Matches("Text  Text \"5[89]s\"", counting);
                // SignUp clicks GetCode again for the same number. The server keeps one code per
                // mobile and overwrites the older one, so the code SignUp types must be the one
                // sent last.
                string done = SignUp(p, server, "13800138000");
                Assert.Contains("注册成功", done);
                Assert.Equal("新用户", Text(done, "Nickname"));
                Assert.DoesNotContain("RegisterGroup", done);
                // The saved Token line is what lets the next Player on the same folder skip the
                // login view.
                Assert.Contains("Token=", File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt")));
            }
            // Same data folder: the restart must log in with the saved token. The server's login
            // accepts a matching token when no password is sent, hands out a new token and returns
            // the nickname shown here.
            using (Player p = new Player(data, server))
            {
                string show = p.Do("show");
                Assert.DoesNotContain("LoginGroup", show);
                Assert.DoesNotContain("RegisterGroup", show);
                Assert.Equal("新用户", Text(show, "Nickname"));
            }
        }
    }

    [Fact]
    public void RegisterRefusesAnExpiredCodeAndAnOfflineCodeRequest()
    {
        // A zero-second code lifetime means the code is past its expiry when Register is clicked.
        // The server's check then reports expired, register answers state 4, and the app shows the
        // timeout tip instead of the wrong-code one.
        using (Server server = new Server(codeSeconds: 0))
        using (Player p = new Player(Harness.NewData(), server))
        {
            // With the network off the code request fails in the app. The newline right after
            // "Button" in the GetCode assertion proves no "(cannot press)" follows, so no
            // countdown started.
            p.Do("network off");
            p.Do("type " + Register + "Phone 13800138001");
            p.Do("click " + Register + "GetCode");
            string show = p.Do("show");
            Assert.Contains("网络未连接，请检查网络设置", show);
            Assert.Contains("GetCode  Image | Button\n", show);
            p.Do("network on");
            Assert.Equal("验证码输入超时，请重新获取", Text(SignUp(p, server, "13800138001"), "Tips"));
        }
    }

    [Fact]
    public void LogInChecksTheNumberAndPasswordThenLogsIn()
    {
        using (Server server = new Server())
        {
            // The account is made in one data folder and then used from a fresh one, so no saved
            // token can bypass the login view.
            using (Player p = new Player(Harness.NewData(), server))
                SignUp(p, server, "13800138002");
            using (Player p = new Player(Harness.NewData(), server))
            {
                p.Do("click Canvas/Login/LoginToggle");
                // Each try is "number password". The first four expect the tip at the same index,
                // and the fifth, past the end of tips, must log in. Try 1 fails the number format
                // and try 2 the password format. Try 3 is unknown to the server (login state 2),
                // and try 4 mismatches the stored password (state 3).
                string[] tries = { "123 secret1", "13800138002 123", "13900000000 secret1", "13800138002 wrong12", "13800138002 secret1" };
                string[] tips = { "请输入有效手机号", "密码格式不符要求", "该手机尚未注册", "手机号或密码输入错误" };
                for (int i = 0; i < tries.Length; i++)
                {
                    p.Do("type " + Login + "Phone " + tries[i].Split(' ')[0]);
                    p.Do("type " + Login + "Password " + tries[i].Split(' ')[1]);
                    string show = p.Do("click " + Login + "Login") + p.Do("show");
                    if (i < tips.Length)
                        Assert.Equal(tips[i], Text(show, "Tips"));
                    else
                        Assert.Contains("登录成功", show);
                }
            }
        }
    }

    [Fact]
    public void ForgottenPasswordIsResetWithAnSmsCode()
    {
        using (Server server = new Server())
        {
            using (Player p = new Player(Harness.NewData(), server))
                SignUp(p, server, "13800138003");
            // A fresh folder, so the reset runs from the login view's Forget link rather than from
            // a logged-in state.
            using (Player p = new Player(Harness.NewData(), server))
            {
                p.Do("click Canvas/Login/LoginToggle");
                p.Do("click " + Login + "Forget");
                p.Do("type " + Forget + "Phone 13800138003");
                p.Do("click " + Forget + "GetCode");
                p.Do("type " + Forget + "Password newpass1");
                p.Do("type " + Forget + "Code 0000");
                // 0000 is expected to fail the server's code check as wrong. findpwd turns that
                // into state 4, which the app shows as the wrong-code tip.
                Assert.Equal("验证码错误，请重新获取验证码", Text(p.Do("click " + Forget + "Submit") + p.Do("show"), "Tips"));
                p.Do("type " + Forget + "Code " + server.Code("13800138003", 2));
                // The right code is typed over the wrong one. findpwd then stores the new
                // password, issues a new token and returns the nickname, which the view shows.
                string show = p.Do("click " + Forget + "Submit") + p.Do("show");
                Assert.Contains("修改成功", show);
                Assert.Equal("新用户", Text(show, "Nickname"));
            }
            // A third, fresh Player logging in with newpass1 proves the password changed on the
            // server and not only in the app.
            using (Player p = new Player(Harness.NewData(), server))
            {
                p.Do("click Canvas/Login/LoginToggle");
                p.Do("type " + Login + "Phone 13800138003");
                p.Do("type " + Login + "Password newpass1");
                Assert.Contains("登录成功", p.Do("click " + Login + "Login") + p.Do("show"));
            }
        }
    }

    [Fact]
    public void AccountMenuChangesNicknameAndPasswordTakesFeedbackSwitchesUserAndExits()
    {
        using (Server server = new Server())
        using (Player p = new Player(Harness.NewData(), server))
        {
            // The Player stays logged in after SignUp, so each block below reopens the account
            // menu through AccountButton before picking an item.
            SignUp(p, server, "13800138004");
            p.Do("click Canvas/AccountButton");
            p.Do("click Canvas/AccountMenu/ChangeNickname");
            p.Do("type Canvas/NicknameGroup/NewNickname Bob");
            string show = p.Do("click Canvas/NicknameGroup/Submit") + p.Do("show");
            Assert.Equal("Bob", Text(show, "Nickname"));
            Assert.DoesNotContain("NicknameGroup", show);

            p.Do("click Canvas/AccountButton");
            p.Do("click Canvas/AccountMenu/ChangePassword");
            p.Do("type Canvas/PasswordGroup/Phone 13800138004");
            // wrong12 does not match the password set at sign-up, so changepwd answers state 3 and
            // the app shows the number-or-password tip. The retry with secret1 then succeeds and
            // closes the group.
            p.Do("type Canvas/PasswordGroup/Password wrong12");
            p.Do("type Canvas/PasswordGroup/NewPassword secret2");
            Assert.Equal("手机号或密码输入错误", Text(p.Do("click Canvas/PasswordGroup/Submit") + p.Do("show"), "Tips"));
            p.Do("type Canvas/PasswordGroup/Password secret1");
            show = p.Do("click Canvas/PasswordGroup/Submit") + p.Do("show");
            Assert.Contains("修改成功", show);
            Assert.DoesNotContain("PasswordGroup", show);

            p.Do("click Canvas/AccountButton");
            p.Do("click Canvas/AccountMenu/Feedback");
            p.Do("type Canvas/FeedbackGroup/Text nice");
            Assert.Contains("反馈成功", p.Do("click Canvas/FeedbackGroup/Submit") + p.Do("show"));

            p.Do("click Canvas/AccountButton");
            p.Do("click Canvas/AccountMenu/ChangeUser");
            // Changing user logs out: the login view returns with the relogin tip.
            show = p.Do("click Canvas/ChangeUserGroup/Submit") + p.Do("show");
            Assert.Equal("请重新登录", Text(show, "Tips"));
            Assert.Contains("LoginGroup", show);

            p.Do("click Canvas/AccountButton");
            p.Do("click Canvas/AccountMenu/Exit");
            // p.Exited is checked right after the exit click, so the exit must end the player
            // process.
            p.Do("click Canvas/ExitGroup/Exit");
            Assert.True(p.Exited);
        }
    }

    [Fact]
    public void AccountActionsWithABadTokenSendTheUserToLogInAgain()
    {
        using (Server server = new Server())
        using (Player p = new Player(Harness.NewData(), server))
        {
            SignUp(p, server, "13800138005");
            // A login for the same number from another Player makes the server replace the user's
            // token, so the token p holds is now stale. The inner Player is disposed before p acts
            // again.
            using (Player other = new Player(Harness.NewData(), server))
            {
                other.Do("click Canvas/Login/LoginToggle");
                other.Do("type " + Login + "Phone 13800138005");
                other.Do("type " + Login + "Password secret1");
                other.Do("click " + Login + "Login");
            }
            p.Do("click Canvas/AccountButton");
            // The stale token is refused, so the nickname view never opens and the relogin tip
            // appears instead.
            string show = p.Do("click Canvas/AccountMenu/ChangeNickname") + p.Do("show");
            Assert.DoesNotContain("NicknameGroup", show);
            Assert.Equal("请重新登录", Text(show, "Tips"));

            // With the network off the next account action fails as well, and it too lands on the
            // login view instead of opening feedback.
            p.Do("network off");
            p.Do("click Canvas/AccountButton");
            show = p.Do("click Canvas/AccountMenu/Feedback") + p.Do("show");
            Assert.Contains("网络未连接，请检查网络设置", show);
            Assert.DoesNotContain("FeedbackGroup", show);
            Assert.Contains("LoginGroup", show);
        }
    }

    [Fact]
    public void ParentsCheckOpensSettingsWhichSwitchEyeProtectionMusicSoundHelpAndAbout()
    {
        string data = Harness.NewData();
        using (Player p = new Player(data, null))
        {
            // No server is needed. Cancel and NextTime dismiss the login view and the prompt that
            // follows it before Settings is reached.
            p.Do("click Canvas/Login/Cancel");
            p.Do("click Canvas/Ask/NextTime");
            p.Do("click Canvas/SettingsButton");
            p.Do("type Canvas/Verification/Answer 0");
            string show = p.Do("click Canvas/Verification/Submit") + p.Do("show");
            Assert.Equal("答案错误，请重新答题", Text(show, "Tips"));
            // The two spaces and the newline match only a node named exactly Settings with no
            // components listed, so the settings panel must be absent.
            Assert.DoesNotContain("  Settings\n", show);
            // The right answer is the product of the two numbers left on screen after the failed
            // try, read from Num1 and Num2: 3 and 4 give 12.
            int answer = int.Parse(Text(show, "Num1")) * int.Parse(Text(show, "Num2"));
            p.Do("type Canvas/Verification/Answer " + answer);
            show = p.Do("click Canvas/Verification/Submit") + p.Do("show");
            Assert.Contains("回答正确", show);
            Assert.Contains("  Settings\n", show);

            p.Do("click Canvas/Settings/EyeOn");
            p.Do("click Canvas/Settings/SoundOn");
            // After the three On clicks the music's Audio node is stopped and EyeOff and SoundOff
            // appear.
            show = p.Do("click Canvas/Settings/MusicOn") + p.Do("show");
            Assert.Contains("Audio  Audio stopped", show);
            Assert.Contains("EyeOff", show);
            Assert.Contains("SoundOff", show);
            p.Do("click Canvas/Settings/Help");
            show = p.Do("click Canvas/Settings/HelpGroup/Pages/Next") + p.Do("show");
            Assert.Contains("Page2", show);
            Assert.DoesNotContain("Page1", show);
            show = p.Do("click Canvas/Settings/About") + p.Do("show");
            Assert.Contains("AboutUs", show);
        }
        // Restarting on the same folder checks that the switches were saved: the music starts
        // stopped, and both keys are in PlayerPrefs.txt.
        using (Player p = new Player(data, null))
        {
            Assert.Contains("Audio  Audio stopped", p.Do("show"));
            string prefs = File.ReadAllText(Path.Combine(data, "PlayerPrefs.txt"));
            Assert.Contains("eyeProtect=\n", prefs);
            Assert.Contains("isSoundEffectOn=\n", prefs);
        }
    }

    [Fact]
    public void ChoosingAModelShowsTheLockDownloadsItsFilesOrSaysTheDownloadFailed()
    {
        string data = Harness.NewData();
        using (Server server = new Server())
        using (Player p = new Player(data, server))
        {
            // Before login, the Zoo model shows a Lock and clicking it asks the user to log in
            // instead of opening it.
            p.Do("click Canvas/Packages/Zoo");
            string show = p.Do("show");
            Assert.Contains("Name  Text \"老虎\"", show);
            Assert.Contains("    Lock  Image", show);
            Assert.Contains("请登录解锁", p.Do("click Canvas/Models/Model(Clone)") + p.Do("show"));

            p.Do("click Canvas/Back");
            SignUp(p, server, "13800138006");
            p.Do("click Canvas/Packages/Forest");
            // With the network off, the model indexed [1] cannot download, so the app stays on
            // chooseScene with the failure tip. Once the network is back, the same click downloads
            // its bundle and dataset and opens SelectScene.
            p.Do("network off");
            show = p.Do("click Canvas/Models/Model(Clone)[1]") + p.Do("show");
            Assert.Contains("下载资源失败，请重试", show);
            Assert.Contains("scene chooseScene", show);
            p.Do("network on");
            Assert.Contains("ok (SelectScene)", p.Do("click Canvas/Models/Model(Clone)[1]"));
            Assert.True(File.Exists(Path.Combine(data, "Download/Prefab/rabbit_fill.bundle")));
            Assert.True(File.Exists(Path.Combine(data, "Download/QCAR/rabbit.dat")));
            p.Do("click Canvas/Home");
            // Once logged in, the Zoo models no longer show the Lock.
            p.Do("click Canvas/Packages/Zoo");
            Assert.DoesNotContain("Lock", p.Do("show"));
        }
    }

    [Fact]
    public void ModelPageOpensItsScreensAndThePrintSheetSharesAndSaves()
    {
        // Offline is enough, because the Forest bear's files are bundled.
        using (Player p = new Player(Harness.NewData(), null))
        {
            p.Do("click Canvas/Packages/Forest");
            p.Do("click Canvas/Models/Model(Clone)");
            string show = p.Do("show");
            Assert.Contains("scene SelectScene", show);
            Assert.Contains("\"小熊\"", show);
            p.Do("click Canvas/Help");
            Assert.Contains("HelpGroup", p.Do("show"));
            p.Do("click Canvas/HelpGroup");
            p.Do("click Canvas/PrintGuide");
            Assert.Contains("PrintGuideGroup", p.Do("show"));
            p.Do("click Canvas/PrintGuideGroup");
            p.Do("click Canvas/Print");
            show = p.Do("show");
            Assert.Contains("PrintImage  Image 8x11", show);
            // Sharing the print sheet must pass the bundled bear page image.
            Assert.Matches("SHARE WeChatMoments: \" \" .*Base/QCARImg/bear_page.png", p.Do("click Canvas/PrintGroup/WeChat"));
            Assert.Contains("保存成功", p.Do("click Canvas/PrintGroup/Save") + p.Do("show"));
            Assert.Contains("ok (ColorScene)", p.Do("click Canvas/Color"));
            // Back walks SelectScene, then chooseScene. Home from a reopened model page returns to
            // MainMenu.
            Assert.Contains("ok (SelectScene)", p.Do("click Canvas/Back"));
            Assert.Contains("ok (chooseScene)", p.Do("click Canvas/Back"));
            p.Do("click Canvas/Models/Model(Clone)");
            Assert.Contains("ok (MainMenu)", p.Do("click Canvas/Home"));
        }
    }

    [Fact]
    public void ColouringFillsTappedPartsPansZoomsSavesSharesAndReopensWithTheColours()
    {
        string data = Harness.NewData();
        using (Player p = new Player(data, null))
        {
            p.Do("click Canvas/Packages/Forest");
            p.Do("click Canvas/Models/Model(Clone)");
            p.Do("click Canvas/Color");
            p.Do("click Canvas/Palette/Green/Off");
            // Taps are screen pixels. These three must land on head, body and leg, each filled
            // with the colour picked before it, while tail and bg stay white.
            p.Do("tap 320 384");
            p.Do("tap 448 384");
            p.Do("click Canvas/Palette/Blue/Off");
            p.Do("tap 576 384");
            string show = p.Do("show");
            Assert.Matches("head .*RGBA\\(0.000, 1.000, 0.000", show);
            Assert.Matches("body .*RGBA\\(0.000, 1.000, 0.000", show);
            Assert.Matches("leg .*RGBA\\(0.000, 0.000, 1.000", show);
            Assert.Matches("tail .*RGBA\\(1.000, 1.000, 1.000", show);
            Assert.Matches("bg .*RGBA\\(1.000, 1.000, 1.000", show);
            p.Do("drag 500 384 564 384");
            p.Do("pinch 300 100");
            // The 64-pixel drag and the pinch must leave the picture at x 2.6 and half scale.
            Assert.Contains("Picture  pos (2.6, 0.0, 0.0) | scale (0.5, 0.5, 0.5)", p.Do("show"));
            // Save must write the fills, including leg, to FillingRecordData_1.xml plus a
            // screenshot. Going Back and into Color again must show the same fills without the
            // share view.
            p.Do("click Canvas/Save");
            Assert.Contains("<name>leg</name>", File.ReadAllText(Path.Combine(data, "FillingRecordData_1.xml")));
            Assert.True(File.Exists(Path.Combine(data, "ScreenTemp_1.png")));
            p.Do("click Canvas/Share");
            Assert.Contains("ShareImage  Image", p.Do("show"));
            Assert.Matches("SHARE WeChatMoments: .*FillingShareImgPath.png", p.Do("click Canvas/ShareGroup/WeChat"));
            p.Do("click Canvas/ShareGroup/Close");
            p.Do("click Canvas/Back");
            p.Do("click Canvas/Color");
            show = p.Do("show");
            Assert.Matches("body .*RGBA\\(0.000, 1.000, 0.000", show);
            Assert.Matches("leg .*RGBA\\(0.000, 0.000, 1.000", show);
            Assert.DoesNotContain("ShareGroup", show);
        }
    }

    [Fact]
    public void ArShowsTheColouredModelOnThePageThenOrbitsItWhenThePageIsLost()
    {
        string data = Harness.NewData();
        using (Player p = new Player(data, null))
        {
            p.Do("click Canvas/Packages/Forest");
            p.Do("click Canvas/Models/Model(Clone)");
            p.Do("click Canvas/AR");
            // track and lose change the bear target's status. After a second tracked, the coloured
            // bear sits under the bear target at scale 5, and an AR screenshot file exists.
            p.Do("track bear");
            p.Do("wait 1");
            string show = p.Do("show");
            Assert.Matches("ImageTargets\n  bear\n(.*\n)*    Bear\\(Clone\\)  scale \\(5.0, 5.0, 5.0\\)\n      Body  Renderer colorMix \\| Animator - pose=0", show);
            Assert.True(File.Exists(Path.Combine(data, "ARScreenShot.Png")));
            // Losing the page moves the model under ModelRoot. There, tapping the name plays its
            // sound, dragging rotates ModelRoot, and tapping the model plays Pose2.
            show = p.Do("lose bear") + p.Do("show");
            Assert.Matches("ModelRoot\n  Bear\\(Clone\\)", show);
            show = p.Do("click Canvas/UI/Name") + p.Do("show");
            Assert.Matches("Audio playing bear", show);
            Assert.Matches("ModelRoot  rot", p.Do("drag 400 384 600 384") + p.Do("show"));
            Assert.Contains("Animator Pose2", p.Do("tap 512 384") + p.Do("show"));
        }
    }

    [Fact]
    public void ArPreviewShowsTheSavedColouringOrTheSampleMaterial()
    {
        using (Player p = new Player(Harness.NewData(), null))
        {
            p.Do("click Canvas/Packages/Forest");
            p.Do("click Canvas/Models/Model(Clone)");
            p.Do("click Canvas/AR");
            // With nothing coloured yet, the preview uses the bearSample material. After one fill
            // it uses colorFiller.
            Assert.Contains("Body  Renderer bearSample", p.Do("click Canvas/UI/AR") + p.Do("show"));
            p.Do("click Canvas/UI/Back");
            p.Do("click Canvas/Color");
            p.Do("tap 320 384");
            string show = p.Do("click Canvas/AR") + p.Do("show");
            Assert.Contains("scene ARScene", show);
            Assert.Matches("ModelRoot\n  Bear\\(Clone\\)\n    Body  Renderer colorFiller", show);
        }
    }

    [Fact]
    public void EyeProtectionReminderComesEvery30MinutesAndSkipWaitsForOnePlay()
    {
        using (Player p = new Player(Harness.NewData(), null))
        {
            // After 1797 seconds the reminder audio must be playing without Skip. Skip appears
            // only after 5 more seconds, and clicking it removes the reminder.
            string show = p.Do("wait 1797") + p.Do("show");
            Assert.Contains("EyeProtect  Audio playing eyeProtect", show);
            Assert.DoesNotContain("Skip", show);
            show = p.Do("wait 5") + p.Do("show");
            Assert.Contains("Skip", show);
            show = p.Do("click EyeProtect/Skip") + p.Do("show");
            Assert.DoesNotContain("EyeProtect", show);
        }
    }
}
