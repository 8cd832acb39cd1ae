using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Components.Entities;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Hum = GameServerStandIn.Hum;
using ServerWorld = GameServerStandIn.World;

// The fight jobs: the server supplies the opponent, the client's own fight code runs the fight on
// the engine stand-in's frame clock, the server judges the result. The fight panels are scene
// objects, so each test builds the panel its handler uses: the FightModule on it, the Rects lists
// and their fighter slots (the labels and sliders come as the scene's references).
public class FightTests : ClientHarness
{

    public FightTests()
    {
        GameSettings.monsterList = null;
        GameSettings.TotalFightCount = 0;
        GameSettings.fightMonsterCount = 0;
        GameSettings.lastMapIndex = GameSettings.lastMapIndex1 = GameSettings.lastMapIndex2 = 0;
        GameSettings.Heros = null;
        GameSettings.Team = null;
        GameSettings.GuildPersons = null;
        GameSettings.shabakeCity = null;
    }

    static string Enter(string job = "btnWarr")
    {
        string name = NewName("ft");
        EnterMainScreen(name, job);
        return name;
    }

    // The character's data fetched again, as the client's FreshHumData does.
    static void Refresh(string me, Func<bool> until)
    {
        Game.SendMessage(Operations.GetUserHumData(new HumInfo { sChrName = me }));
        Assert.True(StepUntil(until), "no fresh character data");
    }

    // Lets the map auto-start (the offline result on entering) run; a map fight it starts on
    // PanelFight is then ended with btnEndFight, leaving the screen to the job under test.
    void Settle()
    {
        Assert.True(Run(() => Shown("【系统】：")), "no offline result");
        FightModule map = Obj("PanelFight").GetComponent<FightModule>();
        if (map != null)
        {
            Assert.True(Run(() => map.running && map.Monsters.Any(m => !m.isDead)), "no map fight");
            Click("btnEndFight");
        }
    }

    // The siege bids' list came (its rows are blank prefab clones).
    static bool SignListShown()
    {
        GameObject list = Obj("PanelShabakeSignItemList");
        return list != null && list.transform.childCount > 0;
    }

    static int Count(string text, string part)
    {
        return text.Split(new[] { part }, StringSplitOptions.None).Length - 1;
    }

    // Runs 0.1 s frames: the fighters' turns, seconds apart on the frame clock, pass quickly, while
    // the network keeps its real-time pace. Bounded by game time and by 12 s of real time.
    static bool Run(Func<bool> condition, double gameSeconds = 120)
    {
        DateTime end = DateTime.Now.AddSeconds(12);
        for (double t = 0; t < gameSeconds && DateTime.Now < end; t += 0.1)
        {
            EngineHost.Step(0.1f);
            if (condition()) return true;
            Thread.Sleep(3);
        }
        return false;
    }

    // The panel's FightModule with its fighter slots: heroes and enemies start hidden (the handlers
    // show the ones they fill), monsters start shown (the handlers only collapse them).
    static FightModule Panel(string panelName, int heroes, int enemies, int monsters)
    {
        GameObject panel = Obj(panelName);
        FightModule module = panel.AddComponent<FightModule>();
        module.HeroRects = Slots<FightHero>(panel, "hero", heroes, (f, i) => f.Position = i.ToString(), false);
        module.EnemyRects = Slots<FightEnemy>(panel, "enemy", enemies, (f, i) => f.Position = i.ToString(), false);
        module.MonsterRects = Slots<FightMonster>(panel, "monster", monsters, (f, i) => f.Position = i, true);
        return module;
    }

    static List<GameObject> Slots<T>(GameObject panel, string name, int count, Action<T, int> place, bool shown) where T : FightPerson
    {
        List<GameObject> rects = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            GameObject rect = new GameObject(name + i);
            rect.transform.parent = panel.transform;
            rect.SetActive(shown);
            T fighter = rect.AddComponent<T>();
            place(fighter, i);
            fighter.BuffIcons = new List<Image>();
            for (int b = 0; b < 2; b++)
            {
                GameObject icon = new GameObject("buff" + b);
                icon.transform.parent = rect.transform;
                fighter.BuffIcons.Add(icon.AddComponent<Image>());
            }
            rects.Add(rect);
        }
        return rects;
    }

    static string FightLog
    {
        get { return TextOf("lblFightMessage"); }
    }

    // A skill in use, as the server keeps it for a character (its cost is Spell).
    static HumMagic Skill(int id, string name, int spell)
    {
        return new HumMagic { MagicID = id, Level = 1, IsInUse = 1, MagicInfo = new Magic { MagicID = id, MagicName = name, Spell = spell, NeedL1 = 1 } };
    }

    [Fact]
    public void MapFightIsJudgedByTheServerAndTheNextFollows()
    {
        string me = Enter();
        FightModule module = Panel("PanelFight", 3, 0, 3);
        // The offline result on entering starts the map fight (map 1, as none was chosen before).
        Assert.True(Run(() => Shown("【系统】：没有离线挂机收益。")), "no offline result");
        Assert.True(Run(() => module.running && module.Monsters.Any(m => !m.isDead && m.HP > 0)), "no fight started");
        Assert.False(Floated("不能频繁切换副本！"));
        Assert.Contains(module.Monsters[0].Monster.Name, new[] { "鸡", "鹿", "稻草人" });
        // No fighter here has the invulnerability skill: the first hit a hero takes does damage.
        Assert.True(Run(() => FightLog.Contains("(无敌)") || module.Heros.Any(h => h.HP < h.MaxHP)), FightLog);
        Assert.DoesNotContain("(无敌)", FightLog);
        Assert.True(Run(() => FightLog.Contains("战斗胜利！击败1只")), FightLog);
        Hum hum = HumOf(me);
        Assert.True(hum.Data.ablility.Exp > 0 || hum.Data.ablility.Level > 1);
        Assert.True(hum.Data.nGold > 1000);
        // The next fights follow; one over a monster other than the first listed is paid too (its own
        // level is reported, not the first listed one's, which the server refuses).
        Assert.True(Run(() => Shown("战斗胜利！击败1只鹿") || Shown("战斗胜利！击败1只稻草人")), "no other monster won");
    }

    [Fact]
    public void OfflineResultOnEnteringPaysTheRecordedMap()
    {
        string me = Enter();
        // The AutoFight kept at the last quit, ten minutes before this login, on map 1.
        lock (W) W.OfflineFights[HumOf(me).Data.nIdx] = new AutoFight { sChrName = me, MapCode = 1, OffLineTime = HumOf(me).Data.LoginTime.AddMinutes(-10) };
        Assert.True(Run(() => Shown("【系统】：离线挂机10分钟，战斗60次，获得经验600，金币240")));
        Hum hum = HumOf(me);
        Assert.Equal(4, hum.Data.ablility.Level);
        Assert.Equal(1240, hum.Data.nGold);
        Assert.Equal(ServerWorld.DailyFights - 60, hum.Data.TotalFightCount);
        Assert.False(W.OfflineFights.ContainsKey(hum.Data.nIdx));
    }

    [Fact]
    public void TimedBuffsShowOnceEachInTheirOwnIcons()
    {
        string me = Enter();
        lock (W)
        {
            HumOf(me).Data.DCTime = DateTime.Now.AddHours(1);
            HumOf(me).Data.ACTime = DateTime.Now.AddHours(1);
        }
        Refresh(me, () => GameSettings.humData.ACTime > DateTime.Now);
        FightModule map = Panel("PanelFight", 3, 0, 3);
        Assert.True(Run(() => map.running && map.Heros.Length == 1));
        FightHero hero = map.Heros[0];
        // Each buff is added once, not every frame, and shows in its own icon.
        Assert.True(Run(() => hero.BuffIcons[1].overrideSprite != null, 10));
        Assert.Equal(new[] { 3, 2 }, hero.BuffList.Select(b => b.Id).ToArray());
        Assert.Same(Resources.Load<Sprite>("Buff/3"), hero.BuffIcons[0].overrideSprite);
        Assert.Same(Resources.Load<Sprite>("Buff/2"), hero.BuffIcons[1].overrideSprite);
        Assert.True(hero.BuffIcons[0].enabled && hero.BuffIcons[1].enabled);
    }

    [Fact]
    public void ArenaNeedsLevelFiftyThenItsFightIsJudgedByTheServer()
    {
        string me = Enter();
        Hum other = Other();
        lock (W)
        {
            other.Data.ablility.Level = 50;
            other.Data.ablility.MaxHp = other.Data.ablility.Hp = 30;
            other.Data.nPKPoint = 1000;
            // A quick rival with a magic shield and the reflect-and-slow skill: it acts first.
            other.Data.ablility.Speed = 200;
            other.Data.ablility.SC = 200;
            other.Data.ablility.MaxMp = other.Data.ablility.Mp = 100;
            other.Data.HumMagics.Add(Skill(16, "魔法盾", 10));
            other.Data.HumMagics.Add(Skill(96, "反伤减速", 5));
        }
        Settle();
        FightModule arena = Panel("PanelJJC", 1, 1, 0);
        RowChildren(Main.JJCItemSources, "HumName", "btnPK");
        Func<GameObject> pkButton = () =>
        {
            Click("btnEnterJJC");
            GameObject row = null;
            Assert.True(StepUntil(() => Obj("PanelJJCItemList") != null && (row = Obj("PanelJJCItemList").transform.Cast<Transform>().Select(t => t.gameObject)
                .FirstOrDefault(r => Child(r, "HumName").GetComponent<Text>().text.StartsWith(other.Data.sChrName + " "))) != null));
            return Child(row, "btnPK");
        };
        GameObject pk = pkButton();
        Click(pk);
        Assert.True(Floated("等级大于50级才可以进入竞技场！"));

        lock (W)
        {
            HumOf(me).Data.ablility.Level = 50;
            HumOf(me).Data.ablility.DC = 300;
        }
        Refresh(me, () => GameSettings.humData.ablility.Level == 50);
        Click(pk);
        Assert.True(Run(() => arena.running && arena.Enemys.Length == 1), "no arena fight");
        Assert.True(Run(() => FightLog.Contains("竞技场挑战" + other.Data.sChrName + "胜利！天梯分+10，当前天梯分10，竞技场次数1")), FightLog);
        Assert.Equal(990, other.Data.nPKPoint);
        // The rival paid its slow spell itself, and its shield took its current MP, not its record.
        Assert.Contains("使对方减速", FightLog);
        Assert.Equal(arena.Heros[0].MaxMP, arena.Heros[0].MP);
        Assert.Equal(100, GameSettings.Enemys[0].ablility.Mp);

        // A second fight, the rival now hard to kill and with a freeze and invulnerability that
        // cost nothing: a landed freeze puts its control on cooldown, and invulnerability is cast
        // again once its three hits are absorbed.
        lock (W)
        {
            other.Data.ablility.MaxHp = other.Data.ablility.Hp = 100000;
            other.Data.HumMagics.Add(Skill(22, "冰冻术", 0));
            other.Data.HumMagics.Add(Skill(44, "无敌术", 0));
        }
        Click(pkButton());
        Assert.True(Run(() => FightLog.Contains("产生了冻结效果")), FightLog);
        Assert.True(arena.Enemys[0].MaBiIsOnCD);
        Assert.True(Run(() => Count(FightLog, "产生无敌效果") >= 2), FightLog);
    }

    [Fact]
    public void TowerFloorIsJudgedByTheServerThenTheNextFloorFollows()
    {
        string me = Enter();
        FightModule map = Panel("PanelFight", 3, 0, 3);
        Settle();
        Click("btnTowerFight");
        Assert.True(Run(() => map.running && map.FightType == 3 && map.Monsters[0].Monster.Name == "通天塔守卫第1层"), "no tower fight");
        Assert.True(Run(() => FightLog.Contains("通天塔第1层挑战成功！获得经验10，金币5")), FightLog);
        Assert.True(Run(() => map.running && map.Monsters[0].Monster.Name == "通天塔守卫第2层"), "no next floor");
        Assert.Equal(1, ServerWorld.Cleared(W.TowerCleared, HumOf(me).Data.nIdx));
    }

    [Fact]
    public void TowerSweepCostsTenDiamonds()
    {
        string me = Enter();
        Settle();
        lock (W)
        {
            HumOf(me).Data.nGameDiamond = 15;
            W.TowerCleared[HumOf(me).Data.nIdx] = 2;
        }
        Refresh(me, () => GameSettings.humData.nGameDiamond == 15);
        Click("btnQuickFight");
        Assert.True(StepUntil(() => FightLog.Contains("扫荡通天塔2层，花费10钻石，获得经验40，金币20")), FightLog);
        Assert.Equal(5, HumOf(me).Data.nGameDiamond);
        // The client still counts 15 diamonds, so it asks: the server refuses.
        Click("btnQuickFight");
        Assert.True(StepUntil(() => Count(FightLog, "扫荡需要花费10钻石！") == 1), FightLog);
        // With its data fresh, the client refuses by itself.
        Refresh(me, () => GameSettings.humData.nGameDiamond == 5);
        Click("btnQuickFight");
        Assert.True(Floated("扫荡需要花费10钻石！"));
        Assert.True(Obj("btnQuickFight").activeSelf);
    }

    [Fact]
    public void LostTowerFightReturnsToTheJobsOwnMap()
    {
        string me = Enter("btnWizard");
        FightModule map = Panel("PanelFight", 3, 0, 3);
        Settle();
        // The auto-start chose map 1 and saved it for job 1 (lastMapIndex1); job 0's stays 0.
        Assert.Equal(1, GameSettings.lastMapIndex1);
        lock (W) W.TowerCleared[HumOf(me).Data.nIdx] = 9;
        Click("btnTowerFight");
        Assert.True(Run(() => map.running && map.FightType == 3), "no tower fight");
        Assert.True(Run(() => Floated("离开【个人副本】，继续普通副本的战斗！")), FightLog);
        Assert.True(StepUntil(() => GameSettings.monsterList != null && GameSettings.monsterList[0].MapCode == "1"));
    }

    [Fact]
    public void TeamTowerFightIsJudgedForTheWholeTeam()
    {
        string me = Enter();
        Hum mate = Other();
        FightModule map = Panel("PanelFight", 3, 0, 3);
        Settle();
        Type("txtTeamName", me + "队");
        Click("btnCreateTeam");
        Assert.True(StepUntil(() => TextOf("lblTeamName") == me + "队"));
        lock (W) W.AddTeamMember(W.TeamOf(HumOf(me)), mate);
        Click("btnTeamFight");
        Assert.True(Run(() => map.running && map.FightType == 2 && map.Heros.Length == 2), "no team fight");
        Assert.Equal(2, GameSettings.Team.TeamMember.Count);
        Assert.True(Run(() => FightLog.Contains("组队副本第1层挑战成功！每位队员获得经验60，金币30")), FightLog);
        Assert.Equal(60UL, mate.Data.ablility.Exp);
        Assert.True(Run(() => map.running && map.Monsters[0].Monster.Name == "组队副本首领第2层"), "no next floor");
    }

    [Fact]
    public void GuildTowerFightIsJudgedForTheWholeGuild()
    {
        string me = Enter();
        Hum member = Other();
        Settle();
        lock (W) W.AddGuildMember(W.CreateGuild(me + "团", HumOf(me)), member, ServerWorld.GuildMemberTitle);
        Refresh(me, () => GameSettings.humData.IsGuildMaster);
        FightModule guild = Panel("PanelGuildFight", 3, 0, 3);
        Click("btnShowGuildTower");
        Assert.True(StepUntil(() => GameSettings.GuildPersons != null && Main.btnGuildTower.activeSelf));
        Click("btnGuildTower");
        Assert.True(Run(() => guild.running && guild.FightType == 4 && guild.Heros.Length == 2), "no guild fight");
        Assert.True(Run(() => FightLog.Contains("军团副本第1层挑战成功！每位成员获得经验60，金币30")), FightLog);
        Assert.Equal(1030, member.Data.nGold);
        Assert.True(Run(() => guild.running && guild.Monsters[0].Monster.Name == "军团副本首领第2层"), "no next floor");
    }

    [Fact]
    public void SiegeFightWonTakesThePositionForATopThreeBidder()
    {
        string me = Enter();
        Hum rival = Other();
        Settle();
        string mine = me + "团", theirs = rival.Data.sChrName + "团";
        lock (W)
        {
            W.ShabakeSignOf(W.CreateGuild(mine, HumOf(me))).Res = 1000000 + names;
            W.CreateGuild(theirs, rival);
            rival.Data.ablility.MaxHp = rival.Data.ablility.Hp = 10;
            W.ShabakeCity.CityCenterOwner = theirs;
        }
        Refresh(me, () => GameSettings.humData.GuildName == mine);
        FightModule arena = Panel("PanelJJC", 1, 1, 0);
        Click("btnShabake");
        Assert.True(StepUntil(() => GameSettings.GuildPersons != null && SignListShown()));
        Click("btnJoinShabakeFight");
        Assert.True(StepUntil(() => Obj("lblhuanggong") != null && TextOf("lblhuanggong") == "皇宫[" + theirs + "]"));
        Click("btnFighHuanggong");
        Assert.True(Run(() => arena.running && arena.FightType == 5 && arena.Enemys.Length == 1), "no siege fight");
        Assert.True(Run(() => TextOf("lblhuanggong") == "皇宫[" + mine + "]"), TextOf("lblhuanggong"));
        Assert.Equal(mine, W.ShabakeCity.CityCenterOwner);
        // That was the rival guild's only member: the battle is over, no next pairing follows.
        Assert.False(Run(() => Floated("开始进行下一组对战......"), 10));
    }

    [Fact]
    public void SiegeIsOnlyForTopThreeBidders()
    {
        string me = Enter();
        Settle();
        Hum bidder = Other();
        lock (W)
        {
            W.CreateGuild(me + "团", HumOf(me));
            W.ShabakeSignOf(W.CreateGuild(bidder.Data.sChrName + "团", bidder)).Res = 1;
        }
        Refresh(me, () => GameSettings.humData.GuildName == me + "团");
        Click("btnShabake");
        Assert.True(StepUntil(() => GameSettings.GuildPersons != null && SignListShown()));
        Click("btnJoinShabakeFight");
        Assert.True(Floated("只有报名竞标前3名的军团才可以参加基地争夺战！"));
    }
}
