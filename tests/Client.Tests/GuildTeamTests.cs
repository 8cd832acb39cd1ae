/*
 * Tests guilds, teams and siege bids. The player under test acts through the client's main screen,
 * while other characters come from Other() and are set up directly on the world W, always under
 * lock (W). Each test enters a fresh character with Enter and prepares the server state. It then
 * calls RowChildren with the child names it will read or click in a list, clicks, and waits with
 * StepUntil for a floating message or for list contents. Results are checked in the UI rows
 * through RowWith and Column, and in the world through GuildOf and HumOf.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Components.Entities;
using GameServerStandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Hum = GameServerStandIn.Hum;
using ServerWorld = GameServerStandIn.World;

// Guild and team jobs and the siege bids: the player acts through the client; the other player's
// part (a second character founding a guild, applying, leading a team) is done on the server's world.
public class GuildTeamTests : ClientHarness
{

    // A new character in the main screen; its name is returned.
    static string Enter()
    {
        // The returned name is what HumOf, GuildOf and RowWith later use to find this character.
        string name = NewName("gt");
        EnterMainScreen(name);
        return name;
    }

    static Guild GuildOf(string name)
    {
        // The character lookup and the guild lookup both happen under the world's lock. A null
        // result means the character is in no guild, and several tests assert exactly that.
        lock (W) return W.GuildOf(W.FindHumByName(name));
    }

    // A row's text, by the row child's name.
    static List<string> Column(string list, string child)
    {
        // Returns one text per row, in row order. The SequenceEqual checks that use it therefore
        // depend on the order the list is drawn in.
        return Rows(list).Select(r => TextIn(r, child)).ToList();
    }

    static GameObject RowWith(string list, string child, string text)
    {
        // Returns null while no row matches yet, which is why tests poll it against null inside
        // StepUntil.
        return Rows(list).FirstOrDefault(r => TextIn(r, child) == text);
    }

    [Fact]
    public void CreateGuildThenTheListShowsIt()
    {
        string me = Enter();
        RowChildren(Main.guildItemSources, "GuildName", "GuildMaster", "btnApply");
        Click("btnGuild");
        Type("txtGuildName", me + "团");
        Click("btnCreateGuild");
        // Success is seen first as a floating message. Then a row with the new name must appear,
        // with the founder's name shown behind the master prefix.
        Assert.True(StepUntil(() => Floated("创建军团成功！")));
        Assert.True(StepUntil(() => RowWith("PanelGuildItemList", "GuildName", me + "团") != null));
        Assert.Equal("团长：" + me, TextIn(RowWith("PanelGuildItemList", "GuildName", me + "团"), "GuildMaster"));
        // The server also marks the founder as guild master.
        Assert.True(HumOf(me).Data.IsGuildMaster);
    }

    [Fact]
    public void CreateGuildWithAnEmptyOrTakenNameFails()
    {
        Hum other = Other();
        // Another character founds a guild first, so the name built from its own name is already
        // taken when the player tries it.
        lock (W) W.CreateGuild(other.Info.sChrName + "团", other);
        string me = Enter();
        // An empty name and then the taken name each produce their own failure message, and the
        // player ends up in no guild.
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
        RowChildren(Main.guildItemSources, "GuildName", "btnApply");
        Click("btnGuildList");
        Assert.True(StepUntil(() => RowWith("PanelGuildItemList", "GuildName", other.Info.sChrName + "团") != null));
        Click(Child(RowWith("PanelGuildItemList", "GuildName", other.Info.sChrName + "团"), "btnApply"));
        Assert.True(StepUntil(() => Floated("申请加入军团成功！")));
        // Exactly one application for this player is recorded in the world.
        lock (W) Assert.Single(W.GuildApplications, x => x.PersonName == me);

        Click("btnGuildList");
        // The list is reloaded and given time to fill before the second apply. The second apply to
        // the same guild is refused with the once-only message.
        StepUntil(() => false, 1);
        Click(Child(RowWith("PanelGuildItemList", "GuildName", other.Info.sChrName + "团"), "btnApply"));
        Assert.True(StepUntil(() => Floated("申请加入军团失败！每个军团只能申请一次，如果已经是军团成员不能再申请！")));
    }

    [Fact]
    public void MasterApprovesAnApplicationAndTheApplicantBecomesAMember()
    {
        string me = Enter();
        Hum other = Other();
        // The player founds the guild and the other character's application is added on the
        // server, so the master's apply list shows it as pending.
        lock (W) W.AddGuildApplication(W.CreateGuild(me + "团", HumOf(me)), other);
        RowChildren(Main.guildApplyItemSources, "PersonName", "State", "btnApplyOperation");
        Click("btnGuildApplyList");
        Assert.True(StepUntil(() => RowWith("PanelGuildApplyItemList", "PersonName", other.Info.sChrName) != null));
        Assert.Equal("申请中", TextIn(RowWith("PanelGuildApplyItemList", "PersonName", other.Info.sChrName), "State"));
        Click(Child(RowWith("PanelGuildApplyItemList", "PersonName", other.Info.sChrName), "btnApplyOperation"));
        Assert.True(StepUntil(() => Floated("申请通过成功！")));
        // After approval the single row's state changes to approved. Both the world's guild and
        // the other character's own data then name the player's guild.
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
        RowChildren(Main.guildPersonItemSources, "PersonName", "Title", "btnPersonOperation");
        Click("btnGuildListByPersonName");
        // Master first, then member: so row 1 in the next step is the other character.
        Assert.True(StepUntil(() => Column("PanelGuildPersonItemList", "Title").SequenceEqual(new[] { "团长", "团员" })));
        Click(Child(Rows("PanelGuildPersonItemList")[1], "btnPersonOperation"));
        Assert.True(StepUntil(() => Floated("成员删除成功！")));
        // After removal the list is fetched again and holds only the master's name.
        Assert.True(StepUntil(() => Column("PanelGuildPersonItemList", "PersonName").SequenceEqual(new[] { me })));
        Assert.Null(GuildOf(other.Info.sChrName));
    }

    [Fact]
    public void AGuildsMembersFromItsRowAndViewingOneFillsTheOtherPlayerPanel()
    {
        string me = Enter();
        Hum other = Other();
        lock (W) W.AddGuildMember(W.CreateGuild(me + "团", HumOf(me)), other, ServerWorld.GuildMemberTitle);
        RowChildren(Main.guildItemSources, "GuildName", "btnShowGuildPersons");
        RowChildren(Main.guildPersonItemSources, "Title", "btnPersonShow");
        Click("btnGuildList");
        Assert.True(StepUntil(() => RowWith("PanelGuildItemList", "GuildName", me + "团") != null));
        // btnShowGuildPersons on a guild row fills the person list with that guild's two members.
        // btnPersonShow on row 1 opens the other-player panel for that member.
        Click(Child(RowWith("PanelGuildItemList", "GuildName", me + "团"), "btnShowGuildPersons"));
        Assert.True(StepUntil(() => Rows("PanelGuildPersonItemList").Count == 2));
        Click(Child(Rows("PanelGuildPersonItemList")[1], "btnPersonShow"));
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
            // Guild founded by another character, with the player and a third character as plain
            // members.
            Guild guild = W.CreateGuild(master.Info.sChrName + "团", master);
            W.AddGuildMember(guild, HumOf(me), ServerWorld.GuildMemberTitle);
            W.AddGuildMember(guild, third, ServerWorld.GuildMemberTitle);
        }
        RowChildren(Main.guildPersonItemSources, "PersonName", "btnPersonOperation");
        Click("btnGuildListByPersonName");
        Assert.True(StepUntil(() => RowWith("PanelGuildPersonItemList", "PersonName", me) != null));
        // The third member's name is expected wrapped in a grey colour tag with a space before the
        // closing tag, while the player's own row matches the bare name. A plain member gets no
        // operation button on someone else's row.
        Assert.False(Child(RowWith("PanelGuildPersonItemList", "PersonName", "<color=grey>" + third.Info.sChrName + " </color>"), "btnPersonOperation").activeSelf);

        // The master deletes its character: the list comes again without a master.
        lock (W) W.Hums.Remove(master.Info.nIndx);
        Click("btnGuildListByPersonName");
        // Two rows remain, the player and the third member, even though the master's character is
        // gone.
        Assert.True(StepUntil(() => Rows("PanelGuildPersonItemList").Count == 2));

        GameObject leave = Child(RowWith("PanelGuildPersonItemList", "PersonName", me), "btnPersonOperation");
        // On the player's own row the operation button reads as leaving. Clicking it removes only
        // the player; the third member keeps the guild.
        Assert.Equal("退会", leave.GetComponentInChildren<Text>().text);
        Click(leave);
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
        RowChildren(Main.guildItemSources, "GuildName", "btnApply");
        Click("btnGuildList");
        Assert.True(StepUntil(() => RowWith("PanelGuildItemList", "GuildName", me + "团") != null));
        GameObject release = Child(RowWith("PanelGuildItemList", "GuildName", me + "团"), "btnApply");
        // For the master, the guild row's btnApply is relabelled as disband. Clicking it only
        // opens a confirmation, so btnConfirm is needed as well.
        Assert.Equal("解散军团", release.GetComponentInChildren<Text>().text);
        Click(release);
        Click("btnConfirm");
        Assert.True(StepUntil(() => RowWith("PanelGuildItemList", "GuildName", me + "团") == null));
        Assert.Null(GuildOf(me));
        // Disbanding also clears the guild name held in the other member's data.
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
        // A 300-gold donation leaves StartGold - 300 on the player and 300 in the guild's
        // resources.
        Assert.Equal(Catalogue.StartGold - 300, HumOf(me).Data.nGold);
        Assert.Equal(300, GuildOf(me).GuildRes);
    }

    [Fact]
    public void DonatingMoreThanThePlayerHasFails()
    {
        string me = Enter();
        lock (W) W.CreateGuild(me + "团", HumOf(me));
        // StartGold + 1 is one more than a new character holds, so the gold donation fails.
        Type("txtGuildResNum", (Catalogue.StartGold + 1).ToString());
        Click("btnDotationGuildByGold");
        Assert.True(StepUntil(() => Floated("捐赠失败！")));
        Type("txtGuildResNum", "1");
        Click("btnDotationGuildByDiamond");
        // A one-unit diamond donation also fails; it is counted as the second failure message.
        // Gold and guild resources stay unchanged.
        Assert.True(StepUntil(() => FloatedCount("捐赠失败！") == 2));
        Assert.Equal(Catalogue.StartGold, HumOf(me).Data.nGold);
        Assert.Equal(0, GuildOf(me).GuildRes);
    }

    [Fact]
    public void MasterBidsGuildResourcesForTheSiegeAndTheSignListShowsIt()
    {
        string me = Enter();
        Click("btnGuild");
        Type("txtGuildName", me + "团");
        Click("btnCreateGuild");
        Assert.True(StepUntil(() => Floated("创建军团成功！")));
        // The bid button shows when the screen starts with a guild master: the master enters again,
        // once the data asked for after founding has come back (at the character list it would enter).
        StepUntil(() => false, 1);
        Main.ReturnHumList();
        SelectAndEnter(me);
        // Resources are set to 500 on the server. A bid of 200 then leaves 300 in the guild, and
        // the sign list row shows the 200 bid.
        lock (W) GuildOf(me).GuildRes = 500;
        RowChildren(Main.shabakeSignItemSources, "GuildName", "GuildRes");
        Click("btnShowShabakeSign");
        Type("txtShabakeSignResNum", "200");
        Click("btnDotationGuildRes");
        Assert.True(StepUntil(() => RowWith("PanelShabakeSignItemList", "GuildName", me + "团") != null));
        Assert.Equal("军团资源：200", TextIn(RowWith("PanelShabakeSignItemList", "GuildName", me + "团"), "GuildRes"));
        Assert.Equal(300, GuildOf(me).GuildRes);
    }

    [Fact]
    public void CreateTeamShowsIt()
    {
        string me = Enter();
        Click("btnTeam");
        Type("txtTeamName", me + "队");
        // An empty password is accepted for a team, and the player becomes its leader.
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
        // The team is made on the server after the empty-name failure. A second create while
        // already in a team then fails, and the first team's name is kept.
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
        RowChildren(Main.teamItemSources, "TeamName", "TeamPsd", "btnApply");
        Click("btnTeam");
        Assert.True(StepUntil(() => RowWith("PanelTeamItemList", "TeamName", leader.Info.sChrName + "队") != null));
        GameObject row = RowWith("PanelTeamItemList", "TeamName", leader.Info.sChrName + "队");
        // A team with password "123" shows the password-needed text in its row.
        Assert.Equal("需要密码", TextIn(row, "TeamPsd"));
        Click(Child(row, "btnApply"));
        Type("txtTeamConfirmPwd", "12");
        Click("btnConfirmPwd");
        // A wrong password, "12", gives the mismatch message. The right one joins, leaving two
        // members: the leader and the player.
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
        lock (W)
        {
            Team team = W.CreateTeam(leader.Info.sChrName + "队", "", leader);
            W.AddTeamMember(team, Other());
            // The leader plus two more members count as full for this test, so the apply button on
            // that team's row is expected to be hidden.
            W.AddTeamMember(team, Other());
        }
        Enter();
        RowChildren(Main.teamItemSources, "TeamName", "btnApply");
        Click("btnTeam");
        Assert.True(StepUntil(() => RowWith("PanelTeamItemList", "TeamName", leader.Info.sChrName + "队") != null));
        Assert.False(Child(RowWith("PanelTeamItemList", "TeamName", leader.Info.sChrName + "队"), "btnApply").activeSelf);
    }

    [Fact]
    public void OpeningTheMapsShowsThePlayersTeamAndLeavingEmptiesIt()
    {
        Hum leader = Other();
        string me = Enter();
        // The player is added to the leader's team on the server. btnEnterSecen opens the maps
        // screen, which shows that team.
        lock (W) W.AddTeamMember(W.CreateTeam(leader.Info.sChrName + "队", "", leader), HumOf(me));
        RowChildren(Main.teamMemberItemSources, "TeamMemberName", "btnLeave");
        Click("btnEnterSecen");
        Assert.True(StepUntil(() => TextOf("lblTeamName") == leader.Info.sChrName + "队"));
        // Grey colour tags are stripped before names are compared, and the order is leader first,
        // then the player.
        Assert.Equal(new[] { leader.Info.sChrName, me }, Column("PanelTeamMemberItemList", "TeamMemberName").Select(t => t.Replace("<color=grey>", "").Replace("</color>", "")));
        Click(Child(Rows("PanelTeamMemberItemList")[1], "btnLeave"));
        // Leaving from row 1 sets the label to the no-team text, and the server's team keeps only
        // the leader.
        Assert.True(StepUntil(() => TextOf("lblTeamName") == "无队伍"));
        lock (W) Assert.Equal(new[] { leader.Info.sChrName }, W.TeamOf(leader).TeamMemberIdx.Select(x => x.sChrName));
    }
}
