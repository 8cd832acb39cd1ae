using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine rules the screens rest on, and the boot scene with no server running.
public class EngineTests : ClientHarness
{
    class Probe : MonoBehaviour
    {
        public List<string> calls = new List<string>();
        void Awake() { calls.Add("Awake"); }
        void OnEnable() { calls.Add("OnEnable"); }
        void Start() { calls.Add("Start"); }
        void Update() { calls.Add("Update"); }
        void Later() { calls.Add("Later"); }
        public IEnumerator Tick()
        {
            while (true)
            {
                calls.Add("tick");
                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    [Fact]
    public void MessagesComeInOrderAndInvokeWaitsItsDelay()
    {
        Probe p = new GameObject("probe").AddComponent<Probe>();
        p.Invoke("Later", 0.5f);
        EngineHost.Step(0.25f);
        Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update" }, p.calls);
        EngineHost.Step(0.3f);
        Assert.Contains("Later", p.calls);
    }

    [Fact]
    public void CoroutineStopsWhenItsObjectIsDeactivated()
    {
        Probe p = new GameObject("probe").AddComponent<Probe>();
        p.StartCoroutine(p.Tick());
        EngineHost.Step(0.1f);
        p.gameObject.SetActive(false);
        int ticks = p.calls.FindAll(c => c == "tick").Count;
        EngineHost.Step(0.2f);
        EngineHost.Step(0.2f);
        Assert.Equal(ticks, p.calls.FindAll(c => c == "tick").Count);
    }

    [Fact]
    public void FindKeepsOneObjectAndInstantiateNamesTheClone()
    {
        Assert.Same(GameObject.Find("panelX"), GameObject.Find("panelX"));
        GameObject clone = Object.Instantiate(GameObject.Find("panelX"));
        Assert.Equal("panelX(Clone)", clone.name);
    }

    [Fact]
    public void SceneLoadKeepsOnlyDontDestroyOnLoadObjects()
    {
        EngineHost.DefineScene(5, "empty", () => { });
        GameObject kept = new GameObject("kept");
        Object.DontDestroyOnLoad(kept);
        GameObject dropped = new GameObject("dropped");
        EngineHost.LoadScene("empty");
        Assert.True(kept != null);
        Assert.True(dropped == null);
    }

    [Fact]
    public void BootSceneWithNoServerShowsTheNoticeAndNoLoginButton()
    {
        AppConst.ServerAddress = "127.0.0.1:1";
        EngineHost.LoadScene(0);
        StepUntil(() => false, 1.5);
        Assert.StartsWith("1.游戏需要网络环境", TextOf("lblSystemMessage"));
        Assert.NotNull(Obj("SocketClient(Clone)").GetComponent<Game>());
        Assert.False(Obj("loginSubmit").activeSelf);
    }
}
