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
    static readonly GameServerStandIn.Server server = new GameServerStandIn.Server();
    protected static readonly int Port = server.Start(0);

    protected ClientHarness()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "client-tests-" + Path.GetRandomFileName()));
        AppConst.ServerAddress = "127.0.0.1:" + Port;
        EngineHost.Reset();
        // A new process would start with no peer and no listeners left from an earlier run.
        Game.peer = null;
        typeof(EventDispatcher).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Program.DefineScenes();
    }

    public void Dispose()
    {
        if (Game.peer != null) Game.peer.Disconnect();
        Game.peer = null;
        EngineHost.Reset();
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
        Obj(name).GetComponent<Button>().onClick.Invoke();
    }
}
