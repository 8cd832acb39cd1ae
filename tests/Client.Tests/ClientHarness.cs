using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Components.Entities;
using Components.Enumerations;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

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

    // The client closes the siege bids on Sundays from 19:30 by the local clock (DateTime.Now): the
    // run takes a zone where that is hours away, so the bid takes one path whatever the day.
    static ClientHarness()
    {
        DateTime utc = DateTime.UtcNow;
        Environment.SetEnvironmentVariable("TZ", utc.DayOfWeek == DayOfWeek.Sunday && utc.Hour >= 16 ? "Etc/GMT+12" : "Etc/UTC");
        TimeZoneInfo.ClearCachedData();
    }

    protected ClientHarness()
    {
        Console.SetOut(screen);
        AppConst.ServerAddress = "127.0.0.1:" + Port;
        NewDevice();
    }

    // The client started anew on another device: no peer, listeners or saved settings left.
    protected static void NewDevice()
    {
        if (Game.peer != null) Game.peer.Disconnect();
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "client-tests-" + Path.GetRandomFileName()));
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
        SelectAndEnter(name);
    }

    // Logs in to the account made by EnterMainScreen and enters the main screen with its character.
    protected static void EnterAgain(string name)
    {
        OpenLoginScreen();
        LogIn(name + "_acc", "pw");
        SelectAndEnter(name);
    }

    protected static void SelectAndEnter(string name)
    {
        Xunit.Assert.True(StepUntil(() => Obj("lblCharName1") != null && TextOf("lblCharName1") == name));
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

    // Another player's character and its account, made on the server.
    protected static GameServerStandIn.Hum Other()
    {
        lock (W)
        {
            string name = NewName("o");
            int idx = W.NewHumId();
            W.Accounts[name] = new Users { Userid = W.NewUserId(), Uemail = name, Upwd = "pw" };
            GameServerStandIn.Hum hum = new GameServerStandIn.Hum { Info = new HumInfo { nIndx = idx, sChrName = name, nAccount = name }, Data = GameServerStandIn.Catalogue.NewHumData(W, idx, name, 0) };
            W.Hums[idx] = hum;
            return hum;
        }
    }

    protected static GameMainControl Main
    {
        get { return UnityEngine.Object.FindObjectOfType<GameMainControl>(); }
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

    protected static void Click(GameObject go)
    {
        Xunit.Assert.True(EngineHost.Click(go), "not clickable " + go.name);
    }

    // How many times the text floated up (FlotingTextPanel.Emit).
    protected static int FloatedCount(string text)
    {
        return EngineHost.AllObjects().Count(o => o.transform.parent != null && o.transform.parent.GetComponent<FlotingTextPanel>() != null && o.GetComponent<Text>().text == text);
    }

    protected static bool Floated(string text)
    {
        return FloatedCount(text) > 0;
    }

    // The list's rows, none while the list is not there yet.
    protected static List<GameObject> Rows(string list)
    {
        GameObject lv = Obj(list);
        return lv == null ? new List<GameObject>() : lv.transform.Cast<Transform>().Select(t => t.gameObject).ToList();
    }

    protected static GameObject Child(GameObject row, string name)
    {
        return row.transform.Cast<Transform>().Select(t => t.gameObject).First(o => o.name == name);
    }

    protected static string TextIn(GameObject row, string child)
    {
        return Child(row, child).GetComponentInChildren<Text>().text;
    }

    // The row prefab's children that the list's callback fills (the prefab is not written).
    protected static void RowChildren(GameObject prefab, params string[] children)
    {
        foreach (string child in children.Where(c => !prefab.transform.Cast<Transform>().Any(t => t.name == c)))
        {
            new GameObject(child).transform.parent = prefab.transform;
        }
    }

    // A second player's device: its own connection, logged in to the character's account and in the
    // game with it, driven with the client's Operations.
    protected sealed class Peer : IPhotonPeerListener
    {
        readonly PhotonPeer peer;
        readonly List<OperationResponse> got = new List<OperationResponse>();
        public readonly GameServerStandIn.Hum Hum;

        public Peer(GameServerStandIn.Hum hum)
        {
            Hum = hum;
            Users user;
            lock (W) user = W.Accounts[hum.Info.nAccount];
            peer = new PhotonPeer(this, ConnectionProtocol.Udp);
            peer.Connect("127.0.0.1:" + Port, GameServerStandIn.Catalogue.AppName);
            Xunit.Assert.True(StepUntil(() => { peer.Service(); return peer.PeerState == PeerStateValue.Connected; }));
            Send(Operations.UserLogin(new Users { Uemail = user.Uemail, Upwd = user.Upwd }));
            Wait<Users>(GameCmdResult.LoginTrue);
            Dictionary<byte, object> p = new Dictionary<byte, object>();
            p[(byte)GameCmdEnums.GetUserLoginHumData] = Operations.Serialize(new HumInfo { nIndx = hum.Info.nIndx });
            p[(byte)ParameterKeyEnum.UserID] = user.Userid;
            Send(new OperationRequest { OperationCode = (byte)GameCmdEnums.GetUserLoginHumData, Parameters = p });
            Wait<HumData>(GameCmdResult.returnHumData);
        }

        public void Send(OperationRequest op)
        {
            peer.OpCustom(op.OperationCode, op.Parameters, true, 1, true);
            peer.Service();
        }

        public T Wait<T>(GameCmdResult code)
        {
            Xunit.Assert.True(StepUntil(() => { peer.Service(); return got.Any(r => r.OperationCode == (byte)code); }), "no " + code);
            OperationResponse response = got.First(r => r.OperationCode == (byte)code);
            got.Remove(response);
            return Operations.Deserialize<T>(response.Parameters[(byte)code] as byte[]);
        }

        public void Close()
        {
            peer.Disconnect();
        }

        public void DebugReturn(DebugLevel level, string message) { }
        public void OnOperationResponse(OperationResponse operationResponse) { got.Add(operationResponse); }
        public void OnStatusChanged(StatusCode statusCode) { }
        public void OnEvent(EventData eventData) { }
    }
}
