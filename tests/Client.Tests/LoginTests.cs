/*
 * Drives the login scene: version check, server list, registering, logging in, guest login,
 * changing a password and closing panels. Most tests start from OpenLoginScreen. Tests about
 * boot-time failures set AppConst fields and load scene 0 themselves. Messages the client shows on
 * its own are asserted at once with Shown, while answers from the server are awaited with
 * StepUntil.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The login screen's jobs, against the game server stand-in.
public class LoginTests : ClientHarness
{
    [Fact]
    public void VersionCheckThenServerListShowsTheLoginButton()
    {
        OpenLoginScreen();
        Dropdown servers = Obj("ddlServerPhonePanel").GetComponent<Dropdown>();
        // One server entry in the dropdown and a visible create-user button mean the version check
        // and server list both succeeded.
        Assert.Single(servers.options);
        Assert.True(Obj("createUser").activeSelf);
    }

    [Fact]
    public void BootSceneWithNoServerShowsTheNoticeAndNoLoginButton()
    {
        // With no server reachable at this address, the system notice shows after stepping 1.5.
        // The socket client object still exists, but the login button stays hidden.
        AppConst.ServerAddress = "127.0.0.1:1";
        EngineHost.LoadScene(0);
        StepUntil(() => false, 1.5);
        Assert.StartsWith("1.游戏需要网络环境", TextOf("lblSystemMessage"));
        Assert.NotNull(Obj("SocketClient(Clone)").GetComponent<Game>());
        Assert.False(Obj("loginSubmit").activeSelf);
    }

    [Fact]
    public void AnotherClientVersionIsRefused()
    {
        // AppConst.Version is static. It is restored in finally so later tests in the same process
        // still pass the version check.
        string accepted = AppConst.Version;
        AppConst.Version = "0.0.1";
        try
        {
            EngineHost.LoadScene(0);
            Assert.True(StepUntil(() => TextOf("lblMessage") == "客户端版本不正确！"));
            Assert.False(Obj("loginSubmit").activeSelf);
        }
        finally
        {
            AppConst.Version = accepted;
        }
    }

    [Fact]
    public void RegisterThenLogInReachesCharacterSelect()
    {
        OpenLoginScreen();
        Register("reg_ok", "secret");
        Assert.True(StepUntil(() => Shown("创建用户成功!")));
        LogIn("reg_ok", "secret");
        Assert.True(StepUntil(() => EngineHost.CurrentSceneName == "GameSelCharactorPhone"));
        Assert.Equal("reg_ok", GameSettings.User.Uemail);
        // The boot scene loaded once more keeps the connection made the first time; once the link
        // drops and is made again, the login button shows and logs in.
        EngineHost.LoadScene(0);
        Game.peer.Disconnect();
        // The message argument is only reported if the button never appears within the limit.
        Assert.True(StepUntil(() => Obj("loginSubmit").activeSelf), "login button never shown");
        LogIn("reg_ok", "secret");
        Assert.True(StepUntil(() => EngineHost.CurrentSceneName == "GameSelCharactorPhone"));
    }

    [Fact]
    public void RegisterChecksFieldsAndRefusesATakenName()
    {
        OpenLoginScreen();
        Register("reg_taken", "pw");
        Assert.True(StepUntil(() => Shown("创建用户成功!")));

        // Each refusal below is asserted without stepping, so all of these checks are client-side.
        // They run in this order: agreement toggle, name, password, matching confirmation.
        Obj("tgXieyi").GetComponent<Toggle>().isOn = false;
        Click("btnUserSubmit");
        Assert.True(Shown("请阅读隐私协议并勾选！"));
        Obj("tgXieyi").GetComponent<Toggle>().isOn = true;
        Type("txtUserName", "");
        Click("btnUserSubmit");
        Assert.True(Shown("账号需要填写！"));
        Type("txtUserName", "reg_taken");
        Type("txtUserPwd", "");
        Click("btnUserSubmit");
        Assert.True(Shown("密码需要填写！"));
        Type("txtUserPwd", "a");
        Type("txtUserConfirmPwd", "b");
        Click("btnUserSubmit");
        Assert.True(Shown("两次密码不一致！"));

        // A name that is already registered is refused only by the server.
        Register("reg_taken", "other");
        Assert.True(StepUntil(() => Shown("创建账号失败，请更换账号名！")));
    }

    [Fact]
    public void WrongPasswordOrEmptyFieldsKeepTheLoginScreen()
    {
        OpenLoginScreen();
        LogIn("", "");
        Assert.True(Shown("账号密码不能为空！"));
        Register("login_wrong", "right");
        Assert.True(StepUntil(() => Shown("创建用户成功!")));
        LogIn("login_wrong", "wrong");
        // Right after a wrong-password login the button is hidden while the request is out. It
        // returns once the login is refused, and the scene never changes.
        Assert.False(Obj("loginSubmit").activeSelf);
        Assert.True(StepUntil(() => Obj("loginSubmit").activeSelf));
        Assert.NotEqual("GameSelCharactorPhone", EngineHost.CurrentSceneName);
    }

    [Fact]
    public void GuestLoginMakesAnAccountAndLogsIn()
    {
        OpenLoginScreen();
        Click("btnGuestLogin");
        // Guest login first shows the remember-password notice and then logs in. The test expects
        // guest account names to start with G.
        Assert.True(Shown("请记住您的密码："));
        Assert.True(StepUntil(() => EngineHost.CurrentSceneName == "GameSelCharactorPhone"));
        Assert.StartsWith("G", GameSettings.User.Uemail);
    }

    [Fact]
    public void ChangedPasswordLogsIn()
    {
        OpenLoginScreen();
        Register("pwd_change", "old");
        Assert.True(StepUntil(() => Shown("创建用户成功!")));
        Click("btnchangePwd");
        Type("txtCUserName", "pwd_change");
        Type("txtCUserPwd", "new");
        Type("txtCUserConfirmPwd", "typo");
        Click("btnCUserSubmit");
        // A confirmation that does not match makes the update fail. After a matching retry, the
        // new password logs in.
        Assert.True(StepUntil(() => Shown("密码更新失败！")));
        Type("txtCUserConfirmPwd", "new");
        Click("btnCUserSubmit");
        Assert.True(StepUntil(() => Shown("密码更新成功！")));
        LogIn("pwd_change", "new");
        Assert.True(StepUntil(() => EngineHost.CurrentSceneName == "GameSelCharactorPhone"));
    }

    [Fact]
    public void AnnouncementAndAgreementPanelsClose()
    {
        OpenLoginScreen();
        Click("btnCloseBroadCast");
        Assert.False(Obj("BroadCastBgUI").activeSelf);
        // The agreement panel is switched on by hand so its close button has something to close.
        Obj("PanelXieyi").SetActive(true);
        Click("btnCloseXieyi");
        Assert.False(Obj("PanelXieyi").activeSelf);
    }
}
