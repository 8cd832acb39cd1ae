using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

// Runs the client as Play joins it, against one game server stand-in started in this process.
public abstract class ClientHarness : IDisposable
{
    protected static readonly GameServerStandIn.Server Server = new GameServerStandIn.Server();
    protected static readonly int Port = Server.Start(0);
    protected static readonly GameServerStandIn.World W = Server.World;
    protected static int names;
    // The screen: every Text change is printed to standard output.
    readonly StringWriter screen = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected ClientHarness()
    {
        Console.SetOut(screen);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "client-tests-" + Path.GetRandomFileName()));
        AppConst.ServerAddress = "127.0.0.1:" + Port;
        EngineHost.Reset();
        // A new process would start with no peer and no listeners left from an earlier run.
        Game.peer = null;
        Mir2dClient.Logic.GameLoginControl.IsCreateGame = false;
        GameSettings.User = null;
        GameSettings.humInfoList = null;
        GameSettings.humData = null;
        typeof(EventDispatcher).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Program.DefineScenes();
        // A new device: nothing saved yet, so the register and guest buttons show.
        GameSettings.firstLoad = false;
    }

    public void Dispose()
    {
        if (Game.peer != null) Game.peer.Disconnect();
        Game.peer = null;
        EngineHost.Reset();
        Console.SetOut(console);
    }

    // True once the text has been shown on the screen.
    protected bool Shown(string text)
    {
        return screen.ToString().Contains(text);
    }

    // Runs frames in real time (the client paces its network on the clock) until the condition holds.
    protected static bool StepUntil(Func<bool> condition, double seconds = 10)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (DateTime.Now < end)
        {
            EngineHost.Step(0.025f);
            if (condition()) return true;
            Thread.Sleep(10);
        }
        return false;
    }

    // The boot scene, up to the login button that the server's version and server-list answers show.
    protected static void OpenLoginScreen()
    {
        EngineHost.LoadScene(0);
        Xunit.Assert.True(StepUntil(() => Obj("loginSubmit").activeSelf), "login button never shown");
    }

    protected static void Register(string user, string pwd)
    {
        Click("createUser");
        Type("txtUserName", user);
        Type("txtUserPwd", pwd);
        Type("txtUserConfirmPwd", pwd);
        Obj("tgXieyi").GetComponent<Toggle>().isOn = true;
        Click("btnUserSubmit");
    }

    protected static void LogIn(string user, string pwd)
    {
        Type("userName", user);
        Type("userPwd", pwd);
        Click("loginSubmit");
    }

    protected static void CreateCharacter(string name, string jobButton)
    {
        Click("btnCharCreate");
        Click(jobButton);
        Type("txtCharName", name);
        Click("btnCreateChar");
    }

    // Registers an account and logs in: the character-select screen with its (empty) list.
    protected static void OpenCharacterSelect(string account)
    {
        OpenLoginScreen();
        Register(account, "pw");
        Xunit.Assert.True(StepUntil(() => TextOf("lblMessage") == "注册新用户成功！"));
        LogIn(account, "pw");
        Xunit.Assert.True(StepUntil(() => EngineHost.CurrentSceneName == "GameSelCharactorPhone" && Obj("btnCharCreate").activeSelf));
    }

    // Registers an account, logs in, creates a character and enters the main screen with it.
    protected static void EnterMainScreen(string name, string jobButton = "btnWarr")
    {
        OpenCharacterSelect(name + "_acc");
        CreateCharacter(name, jobButton);
        Xunit.Assert.True(StepUntil(() => TextOf("lblCharName1") == name));
        Click("btnCharSelect");
        Xunit.Assert.True(StepUntil(() => EngineHost.CurrentSceneName == "GameMainPhone" && Obj("lblCharName") != null && TextOf("lblCharName") == name));
    }

    // A name no other test of the run uses (the server's state lasts for the whole run).
    protected static string NewName(string prefix)
    {
        return prefix + (++names);
    }

    protected static GameServerStandIn.Hum HumOf(string name)
    {
        lock (W) return W.FindHumByName(name);
    }

    protected static GameObject Obj(string name)
    {
        return EngineHost.AllObjects().Where(o => o.name == name).OrderByDescending(o => o.activeInHierarchy).FirstOrDefault();
    }

    protected static string TextOf(string name)
    {
        return Obj(name).GetComponent<Text>().text;
    }

    protected static void Type(string name, string text)
    {
        Obj(name).GetComponent<InputField>().text = text;
    }

    protected static void Click(string name)
    {
        Xunit.Assert.True(EngineHost.Click(Obj(name)), "not clickable " + name);
    }
}
