using System;
using System.Collections.Generic;
using System.Linq;
using Components.Entities;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Hum = GameServerStandIn.Hum;
using ServerWorld = GameServerStandIn.World;

// The main screen's jobs C1-C12, C14, C31, C50 and the forced logout (D): entering the game, the
// character, bag, gear, warehouse, shop, skills, settings and leaderboard, against the server stand-in.
public class MainScreenTests : ClientHarness
{
    static readonly ServerWorld W = Server.World;
    static int names;

    static string Enter()
    {
        string name = "ms" + (++names);
        EnterMainScreen(name);
        return name;
    }

    static Hum HumOf(string name)
    {
        lock (W) return W.FindHumByName(name);
    }

    static bool Floated(string text)
    {
        return EngineHost.AllObjects().Any(o => o.transform.parent != null && o.transform.parent.GetComponent<FlotingTextPanel>() != null && o.GetComponent<Text>().text == text);
    }

    [Fact]
    public void EnteringShowsTheCharacterAndTheSystemMessage()
    {
        string me = Enter();
        Assert.True(StepUntil(() => TextOf("lblSystemMessage").Contains("欢迎来到本地服务器")));
        Assert.Equal("1", TextOf("lblLevel"));
        Assert.Equal("职业：战士", TextOf("lblJob"));
        Assert.Equal("攻击：6", TextOf("lblDC"));
        Assert.Equal("1000", TextOf("lblGoldNum"));
        Assert.Equal("0", TextOf("lblDiamondNum"));
        Assert.True(StepUntil(() => GameSettings.humPackageList != null && GameSettings.humPackageList.Count == 3 && GameSettings.humSkillList != null && GameSettings.humSkillList.Count == 1));
    }
}
