using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Components.Entities;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Hum = GameServerStandIn.Hum;
using ServerWorld = GameServerStandIn.World;

// Guild and team jobs (C18-C24, C26's bids): the player acts through the client; the other player's
// part (a second character founding a guild, applying, leading a team) is done on the server's world.
public class GuildTeamTests : ClientHarness
{

    // A new character in the main screen; its name is returned.
    static string Enter()
    {
        string name = NewName("gt");
        EnterMainScreen(name);
        return name;
    }

    // The other player's character, made on the server.
    static Hum Other()
    {
        lock (W)
        {
            string name = NewName("go");
            int idx = W.NewHumId();
            Hum hum = new Hum { Info = new HumInfo { nIndx = idx, sChrName = name, nAccount = name }, Data = Catalogue.NewHumData(W, idx, name, 0) };
            W.Hums[idx] = hum;
            return hum;
        }
    }

    static Guild GuildOf(string name)
    {
        lock (W) return W.GuildOf(W.FindHumByName(name));
    }

    // How many times the text floated up (FlotingTextPanel.Emit).
    static int FloatedCount(string text)
    {
        return EngineHost.AllObjects().Count(o => o.transform.parent != null && o.transform.parent.GetComponent<FlotingTextPanel>() != null && o.GetComponent<Text>().text == text);
    }

    static bool Floated(string text)
    {
        return FloatedCount(text) > 0;
    }

    // The row prefab's children that the list's callback fills (the prefab is not written).
    static void RowChildren(Func<GameMainControl, GameObject> prefab, params string[] children)
    {
        GameObject row = prefab(Obj("GameLogic").GetComponent<GameMainControl>());
        foreach (string child in children.Where(c => !row.transform.Cast<Transform>().Any(t => t.name == c)))
        {
            new GameObject(child).transform.parent = row.transform;
        }
    }

    static List<GameObject> Rows(string list)
    {
        GameObject lv = Obj(list);
        return lv == null ? new List<GameObject>() : lv.transform.Cast<Transform>().Select(t => t.gameObject).ToList();
    }

    static GameObject Child(GameObject row, string name)
    {
        return row.transform.Cast<Transform>().Select(t => t.gameObject).First(o => o.name == name);
    }

    // A row's text, by the row child's name.
    static List<string> Column(string list, string child)
    {
        return Rows(list).Select(r => Child(r, child).GetComponent<Text>().text).ToList();
    }

    static void PointerClick(GameObject go)
    {
        foreach (ItemClickCtrl ctrl in go.GetComponents<ItemClickCtrl>())
        {
            ctrl.OnPointerClick(new PointerEventData());
        }
    }

    static GameObject RowWith(string list, string child, string text)
    {
        return Rows(list).FirstOrDefault(r => Child(r, child).GetComponent<Text>().text == text);
    }

    [Fact]
    public void CreateGuildThenTheListShowsIt()
    {
        string me = Enter();
        RowChildren(m => m.guildItemSources, "GuildName", "GuildMaster", "btnApply");
        Click("btnGuild");
        Type("txtGuildName", me + "团");
        Click("btnCreateGuild");
        Assert.True(StepUntil(() => Floated("创建军团成功！")));
        Assert.True(StepUntil(() => RowWith("PanelGuildItemList", "GuildName", me + "团") != null));
        Assert.Equal("团长：" + me, Child(RowWith("PanelGuildItemList", "GuildName", me + "团"), "GuildMaster").GetComponent<Text>().text);
        Assert.True(HumOf(me).Data.IsGuildMaster);
    }

    [Fact]
    public void CreateGuildWithAnEmptyOrTakenNameFails()
    {
        Hum other = Other();
        lock (W) W.CreateGuild(other.Info.sChrName + "团", other);
        string me = Enter();
        Type("txtGuildName", "");
        Click("btnCreateGuild");
        Assert.True(StepUntil(() => Floated("请输入军团名称！")));
        Type("txtGuildName", other.Info.sChrName + "团");
        Click("btnCreateGuild");
        Assert.True(StepUntil(() => Floated("创建军团失败！")));
        Assert.Null(GuildOf(me));
    }

    [Fact]
    public void ApplyToJoinAGuildOnceOnly()
    {
        Hum other = Other();
        lock (W) W.CreateGuild(other.Info.sChrName + "团", other);
        string me = Enter();
        RowChildren(m => m.guildItemSources, "GuildName", "btnApply");
        Click("btnGuildList");
        Assert.True(StepUntil(() => RowWith("PanelGuildItemList", "GuildName", other.Info.sChrName + "团") != null));
        PointerClick(Child(RowWith("PanelGuildItemList", "GuildName", other.Info.sChrName + "团"), "btnApply"));
        Assert.True(StepUntil(() => Floated("申请加入军团成功！")));
        lock (W) Assert.Single(W.GuildApplications, x => x.PersonName == me);

        Click("btnGuildList");
        StepUntil(() => false, 1);
        PointerClick(Child(RowWith("PanelGuildItemList", "GuildName", other.Info.sChrName + "团"), "btnApply"));
        Assert.True(StepUntil(() => Floated("申请加入军团失败！每个军团只能申请一次，如果已经是军团成员不能再申请！")));
    }

    [Fact]
    public void MasterApprovesAnApplicationAndTheApplicantBecomesAMember()
    {
        string me = Enter();
        Hum other = Other();
        lock (W) W.AddGuildApplication(W.CreateGuild(me + "团", HumOf(me)), other);
        RowChildren(m => m.guildApplyItemSources, "PersonName", "State", "btnApplyOperation");
        Click("btnGuildApplyList");
        Assert.True(StepUntil(() => RowWith("PanelGuildApplyItemList", "PersonName", other.Info.sChrName) != null));
        Assert.Equal("申请中", Child(RowWith("PanelGuildApplyItemList", "PersonName", other.Info.sChrName), "State").GetComponent<Text>().text);
        PointerClick(Child(RowWith("PanelGuildApplyItemList", "PersonName", other.Info.sChrName), "btnApplyOperation"));
        Assert.True(StepUntil(() => Floated("申请通过成功！")));
        Assert.True(StepUntil(() => Column("PanelGuildApplyItemList", "State").SequenceEqual(new[] { "申请通过" })));
        Assert.Equal(me + "团", GuildOf(other.Info.sChrName).GuildName);
        Assert.Equal(me + "团", other.Data.GuildName);
    }

    [Fact]
    public void MasterRemovesAMemberAndTheListComesAgain()
    {
        string me = Enter();
        Hum other = Other();
        lock (W) W.AddGuildMember(W.CreateGuild(me + "团", HumOf(me)), other, ServerWorld.GuildMemberTitle);
        RowChildren(m => m.guildPersonItemSources, "PersonName", "Title", "btnPersonOperation");
        Click("btnGuildListByPersonName");
        Assert.True(StepUntil(() => Column("PanelGuildPersonItemList", "Title").SequenceEqual(new[] { "团长", "团员" })));
        PointerClick(Child(Rows("PanelGuildPersonItemList")[1], "btnPersonOperation"));
        Assert.True(StepUntil(() => Floated("成员删除成功！")));
        Assert.True(StepUntil(() => Column("PanelGuildPersonItemList", "PersonName").SequenceEqual(new[] { me })));
        Assert.Null(GuildOf(other.Info.sChrName));
    }

    [Fact]
    public void AGuildsMembersFromItsRowAndViewingOneFillsTheOtherPlayerPanel()
    {
        string me = Enter();
        Hum other = Other();
        lock (W) W.AddGuildMember(W.CreateGuild(me + "团", HumOf(me)), other, ServerWorld.GuildMemberTitle);
        RowChildren(m => m.guildItemSources, "GuildName", "btnShowGuildPersons");
        RowChildren(m => m.guildPersonItemSources, "Title", "btnPersonShow");
        Click("btnGuildList");
        Assert.True(StepUntil(() => RowWith("PanelGuildItemList", "GuildName", me + "团") != null));
        PointerClick(Child(RowWith("PanelGuildItemList", "GuildName", me + "团"), "btnShowGuildPersons"));
        Assert.True(StepUntil(() => Rows("PanelGuildPersonItemList").Count == 2));
        PointerClick(Child(Rows("PanelGuildPersonItemList")[1], "btnPersonShow"));
        Assert.True(StepUntil(() => TextOf("lblOtherCharName") == other.Info.sChrName));
    }

    [Fact]
    public void AMemberLeavesButCannotRemoveAnother()
    {
        Hum master = Other();
        Hum third = Other();
        string me = Enter();
        lock (W)
        {
            Guild guild = W.CreateGuild(master.Info.sChrName + "团", master);
            W.AddGuildMember(guild, HumOf(me), ServerWorld.GuildMemberTitle);
            W.AddGuildMember(guild, third, ServerWorld.GuildMemberTitle);
        }
        RowChildren(m => m.guildPersonItemSources, "PersonName", "btnPersonOperation");
        Click("btnGuildListByPersonName");
        Assert.True(StepUntil(() => RowWith("PanelGuildPersonItemList", "PersonName", me) != null));
        Assert.False(Child(RowWith("PanelGuildPersonItemList", "PersonName", "<color=grey>" + third.Info.sChrName + " </color>"), "btnPersonOperation").activeSelf);

        Game.SendMessage(Operations.GuildPersonDelete(new GuildPerson { PersonName = third.Info.sChrName, GuildId = GameSettings.GuildId }));
        Assert.True(StepUntil(() => Floated("成员删除失败！")));
        GameObject leave = Child(RowWith("PanelGuildPersonItemList", "PersonName", me), "btnPersonOperation");
        Assert.Equal("退会", leave.GetComponentInChildren<Text>().text);
        PointerClick(leave);
        Assert.True(StepUntil(() => Floated("成员删除成功！")));
        Assert.Null(GuildOf(me));
        Assert.NotNull(GuildOf(third.Info.sChrName));
    }

    [Fact]
    public void MasterDisbandsTheGuildAndItLeavesTheList()
    {
        string me = Enter();
        Hum other = Other();
        lock (W) W.AddGuildMember(W.CreateGuild(me + "团", HumOf(me)), other, ServerWorld.GuildMemberTitle);
        RowChildren(m => m.guildItemSources, "GuildName", "btnApply");
        Click("btnGuildList");
        Assert.True(StepUntil(() => RowWith("PanelGuildItemList", "GuildName", me + "团") != null));
        GameObject release = Child(RowWith("PanelGuildItemList", "GuildName", me + "团"), "btnApply");
        Assert.Equal("解散军团", release.GetComponentInChildren<Text>().text);
        PointerClick(release);
        PointerClick(Obj("btnConfirm"));
        Assert.True(StepUntil(() => RowWith("PanelGuildItemList", "GuildName", me + "团") == null));
        Assert.Null(GuildOf(me));
        Assert.Null(other.Data.GuildName);
    }

    [Fact]
    public void DonatingGoldPaysIntoTheGuildsResources()
    {
        string me = Enter();
        lock (W) W.CreateGuild(me + "团", HumOf(me));
        Type("txtGuildResNum", "300");
        Click("btnDotationGuildByGold");
        Assert.True(StepUntil(() => Floated("捐赠成功！")));
        Assert.Equal(Catalogue.StartGold - 300, HumOf(me).Data.nGold);
        Assert.Equal(300, GuildOf(me).GuildRes);
    }

    [Fact]
    public void DonatingMoreThanThePlayerHasFails()
    {
        string me = Enter();
        lock (W) W.CreateGuild(me + "团", HumOf(me));
        Type("txtGuildResNum", (Catalogue.StartGold + 1).ToString());
        Click("btnDotationGuildByGold");
        Assert.True(StepUntil(() => Floated("捐赠失败！")));
        Type("txtGuildResNum", "1");
        Click("btnDotationGuildByDiamond");
        Assert.True(StepUntil(() => FloatedCount("捐赠失败！") == 2));
        Assert.Equal(Catalogue.StartGold, HumOf(me).Data.nGold);
        Assert.Equal(0, GuildOf(me).GuildRes);
    }

    [Fact]
    public void MasterBidsGuildResourcesForTheSiegeAndTheSignListShowsIt()
    {
        string me = Enter();
        lock (W) W.CreateGuild(me + "团", HumOf(me)).GuildRes = 500;
        // The bid names the guild from the client's character data, fetched again as after a fight.
        typeof(GameMainControl).GetMethod("FreshHumData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Obj("GameLogic").GetComponent<GameMainControl>(), null);
        Assert.True(StepUntil(() => GameSettings.humData.GuildName == me + "团"));
        RowChildren(m => m.shabakeSignItemSources, "GuildName", "GuildRes");
        Click("btnShowShabakeSign");
        Type("txtShabakeSignResNum", "200");
        Click("btnDotationGuildRes");
        if (DateTime.Now.DayOfWeek == DayOfWeek.Sunday && DateTime.Now.TimeOfDay >= new TimeSpan(19, 30, 0))
        {
            Assert.True(StepUntil(() => Floated("竞标时间已过！")));
            return;
        }
        Assert.True(StepUntil(() => RowWith("PanelShabakeSignItemList", "GuildName", me + "团") != null));
        Assert.Equal("军团资源：200", Child(RowWith("PanelShabakeSignItemList", "GuildName", me + "团"), "GuildRes").GetComponent<Text>().text);
        Assert.Equal(300, GuildOf(me).GuildRes);
    }

    [Fact]
    public void CreateTeamShowsIt()
    {
        string me = Enter();
        Click("btnTeam");
        Type("txtTeamName", me + "队");
        Type("txtTeamPsd", "");
        Click("btnCreateTeam");
        Assert.True(StepUntil(() => TextOf("lblTeamName") == me + "队"));
        lock (W) Assert.Equal(me, W.TeamOf(HumOf(me)).TeamLeader);
    }

    [Fact]
    public void CreateTeamWithAnEmptyNameOrWhileInATeamFails()
    {
        string me = Enter();
        Type("txtTeamName", "");
        Click("btnCreateTeam");
        Assert.True(StepUntil(() => Floated("请输入队伍名称！")));
        lock (W) W.CreateTeam(me + "队", "", HumOf(me));
        Type("txtTeamName", me + "二队");
        Click("btnCreateTeam");
        Assert.True(StepUntil(() => Floated("组队失败！")));
        lock (W) Assert.Equal(me + "队", W.TeamOf(HumOf(me)).TeamName);
    }

    [Fact]
    public void JoinATeamWithItsPassword()
    {
        Hum leader = Other();
        lock (W) W.CreateTeam(leader.Info.sChrName + "队", "123", leader);
        string me = Enter();
        RowChildren(m => m.teamItemSources, "TeamName", "TeamPsd", "btnApply");
        Click("btnTeam");
        Assert.True(StepUntil(() => RowWith("PanelTeamItemList", "TeamName", leader.Info.sChrName + "队") != null));
        GameObject row = RowWith("PanelTeamItemList", "TeamName", leader.Info.sChrName + "队");
        Assert.Equal("需要密码", Child(row, "TeamPsd").GetComponent<Text>().text);
        PointerClick(Child(row, "btnApply"));
        Type("txtTeamConfirmPwd", "12");
        Click("btnConfirmPwd");
        Assert.True(StepUntil(() => Floated("组队密码不正确！")));
        Type("txtTeamConfirmPwd", "123");
        Click("btnConfirmPwd");
        Assert.True(StepUntil(() => TextOf("lblTeamName") == leader.Info.sChrName + "队"));
        lock (W) Assert.Equal(2, W.TeamOf(leader).TeamMemberIdx.Count);
    }

    [Fact]
    public void AFullTeamCannotBeJoined()
    {
        Hum leader = Other();
        Team team;
        lock (W)
        {
            team = W.CreateTeam(leader.Info.sChrName + "队", "", leader);
            W.AddTeamMember(team, Other());
            W.AddTeamMember(team, Other());
        }
        string me = Enter();
        Game.SendMessage(Operations.JoinTeam(new Team { Id = team.Id, TeamName = team.TeamName, TeamPsd = "", TeamLeader = me }));
        Assert.True(StepUntil(() => Floated("组队失败！")));
        lock (W) Assert.Null(W.TeamOf(HumOf(me)));
    }

    [Fact]
    public void OpeningTheMapsShowsThePlayersTeamAndLeavingEmptiesIt()
    {
        Hum leader = Other();
        string me = Enter();
        lock (W) W.AddTeamMember(W.CreateTeam(leader.Info.sChrName + "队", "", leader), HumOf(me));
        RowChildren(m => m.teamMemberItemSources, "TeamMemberName", "btnLeave");
        Click("btnEnterSecen");
        Assert.True(StepUntil(() => TextOf("lblTeamName") == leader.Info.sChrName + "队"));
        Assert.Equal(new[] { leader.Info.sChrName, me }, Column("PanelTeamMemberItemList", "TeamMemberName").Select(t => t.Replace("<color=grey>", "").Replace("</color>", "")));
        PointerClick(Child(Rows("PanelTeamMemberItemList")[1], "btnLeave"));
        Assert.True(StepUntil(() => TextOf("lblTeamName") == "无队伍"));
        lock (W) Assert.Equal(new[] { leader.Info.sChrName }, W.TeamOf(leader).TeamMemberIdx.Select(x => x.sChrName));
    }
}
