// Part of the game server stand-in (stubs/GameServer): the fight requests. Every fight is
// simulated on the client; the server supplies the opponent before (a monster of the map or tower
// floor, another character, a guild's members) and judges the result after, from what it gave and
// its own monster data, paying exp and gold on a win. This file owns the maps: GetMapList and
// GetMonsterInMap answer from Catalogue.Maps.cs. Teams and guilds are read through World.Teams.cs
// and World.Guilds.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using Components.Entities;
using Components.Enumerations;
using static GameServerStandIn.MainHandlers;

namespace GameServerStandIn
{
    static class FightHandlers
    {
        // ---- maps and monsters ----

        [Handles(GameCmdEnums.GetMapList)]
        static void GetMapList(Session session, Request request)
        {
            session.Send(GameCmdResult.ReturnMapList, Catalogue.Maps);
        }

        // The map's monsters; the map becomes the one this connection fights on, and the
        // character's AveExp / AveCoin show what it pays (base exp a minute, gold an hour).
        [Handles(GameCmdEnums.GetMonsterInMap)]
        static void GetMonsterInMap(Session session, Request request)
        {
            MonsterInMap asked = request.Payload<MonsterInMap>();
            Hum hum = session.Hum;
            if (asked == null || hum == null)
            {
                return;
            }
            session.World.FillDailyFights(hum);
            List<Catalogue.MapMonster> monsters = Catalogue.MonstersOn(asked.MapCode);
            session.FightMap = asked.MapCode;
            List<MonsterInMap> list = new List<MonsterInMap>();
            for (int i = 0; i < monsters.Count; i++)
            {
                Monster monster = monsters[i].Monster;
                list.Add(new MonsterInMap { MIMID = i + 1, MonsterName = monster.Name, MapCode = asked.MapCode, MonsterLevel = monster.Lvl, Exp = monster.Exp });
            }
            if (monsters.Count > 0)
            {
                Map map = Catalogue.Maps.Find(x => x.MapCode == asked.MapCode);
                hum.Data.sCurMap = map.MapName;
                hum.Data.AveExp = (int)monsters.Average(x => x.Monster.Exp) * 60 / World.FightSeconds;
                hum.Data.AveCoin = (int)monsters.Average(x => x.Gold) * 3600 / World.FightSeconds;
            }
            session.Send(GameCmdResult.ReturnMonsterInMapList, list);
        }

        // A monster of the map this connection fights on, by name.
        [Handles(GameCmdEnums.FightWithMonsterIOS)]
        static void FightWithMonsterIOS(Session session, Request request)
        {
            HumFightMonster asked = request.Payload<HumFightMonster>();
            if (asked == null || PlayingNamed(session, asked.HumName) == null)
            {
                return;
            }
            Catalogue.MapMonster found = Catalogue.MonstersOn(session.FightMap).Find(x => x.Monster.Name == asked.MonsterName);
            session.FightMonster = found;
            session.Send(GameCmdResult.ReturnMonsterInfo, found == null ? null : found.Monster);
        }

        // MonsterName is "NAME+TURNS+COUNT" (FightModule.OnWin): the monster given, fought COUNT
        // times (1 to 3) at level MonsterLvl in TURNS hero attacks. A win over what was given pays
        // the monster's exp and gold per monster, once, out of the day's fight budget.
        [Handles(GameCmdEnums.CheckFightResult)]
        static void CheckFightResult(Session session, Request request)
        {
            HumFightMonster asked = request.Payload<HumFightMonster>();
            Hum hum = asked == null ? null : PlayingNamed(session, asked.HumName);
            if (hum == null)
            {
                return;
            }
            string[] parts = Parts(asked.MonsterName, 3);
            Catalogue.MapMonster given = session.FightMonster;
            session.FightMonster = null;
            FightMessage result = new FightMessage { AttackerName = hum.Data.sChrName, DefenserName = parts[0] };
            int count = Math.Min(3, Math.Max(1, Number(parts[2])));
            if (given == null || given.Monster.Name != parts[0] || given.Monster.Lvl != asked.MonsterLvl || Number(parts[1]) < 1)
            {
                result.Message = "战斗结果校验失败，本次战斗没有奖励！";
            }
            else
            {
                session.World.FillDailyFights(hum);
                if (hum.Data.TotalFightCount <= 0)
                {
                    result.Message = "今天战斗次数已用完，战斗不再获得经验和金币！";
                }
                else
                {
                    hum.Data.TotalFightCount--;
                    bool levelUp;
                    int gold = given.Gold * count;
                    result.Exp = World.PayFight(hum, given.Monster.Exp * count, gold, out levelUp);
                    result.IsLevelUp = levelUp;
                    result.Message = "战斗胜利！击败" + count + "只" + given.Monster.Name + "，获得经验" + result.Exp + "，金币" + gold + LevelText(hum, levelUp);
                }
            }
            session.Send(GameCmdResult.ReturnCheckFightResult, result);
        }

        // The offline result on entering: the AutoFight recorded at a quit before this login
        // (World.OfflineFights) pays one fight of the map's average monster every FightSeconds
        // from the quit to the login, out of the day's fight budget. Always answered: the client's
        // map auto-start waits for it.
        [Handles(GameCmdEnums.GetAutoFightResult)]
        static void GetAutoFightResult(Session session, Request request)
        {
            Hum hum = PlayingNamed(session, request.Payload<string>());
            if (hum == null)
            {
                return;
            }
            World world = session.World;
            world.FillDailyFights(hum);
            AutoFight offline;
            if (!world.OfflineFights.TryGetValue(hum.Data.nIdx, out offline) || offline.OffLineTime >= hum.Data.LoginTime)
            {
                session.Send(GameCmdResult.ReturnAutoFightResult, "没有离线挂机收益。");
                return;
            }
            world.OfflineFights.Remove(hum.Data.nIdx);
            TimeSpan away = hum.Data.LoginTime - offline.OffLineTime;
            List<Catalogue.MapMonster> monsters = Catalogue.MonstersOn(offline.MapCode.ToString());
            int fights = monsters.Count == 0 ? 0 : Math.Max(0, Math.Min((int)(away.TotalSeconds / World.FightSeconds), hum.Data.TotalFightCount));
            int exp = 0;
            int gold = 0;
            bool levelUp = false;
            if (fights > 0)
            {
                hum.Data.TotalFightCount -= fights;
                gold = (int)monsters.Average(x => x.Gold) * fights;
                exp = World.PayFight(hum, (int)monsters.Average(x => x.Monster.Exp) * fights, gold, out levelUp);
            }
            session.Send(GameCmdResult.ReturnAutoFightResult, "离线挂机" + (int)away.TotalMinutes + "分钟，战斗" + fights + "次，获得经验" + exp + "，金币" + gold + LevelText(hum, levelUp));
        }

        // ---- the arena ----

        // The ten best by PK points (then level).
        [Handles(GameCmdEnums.GetTopJJCHumData)]
        static void GetTopJJCHumData(Session session, Request request)
        {
            List<HumData> list = new List<HumData>();
            foreach (Hum hum in session.World.Hums.Values.OrderByDescending(x => x.Data.nPKPoint).ThenByDescending(x => x.Data.ablility.Level).ThenBy(x => x.Data.nIdx).Take(10))
            {
                list.Add(MainHandlers.Outline(hum.Data));
            }
            session.Send(GameCmdResult.ReturnTopJJCHumData, list);
        }

        // The opponent as it fights: its data with only its worn items and the skills in use. It
        // becomes this connection's arena opponent.
        [Handles(GameCmdEnums.GetJJCOtherHumDataInfo)]
        static void GetJJCOtherHumDataInfo(Session session, Request request)
        {
            Hum other = session.World.FindHumByName(request.Payload<string>());
            if (other == null || session.Hum == null)
            {
                return;
            }
            HumData data = World.Copy(other.Data);
            data.HumItemList = Worn(other);
            data.HumMagics = InUse(other);
            session.JjcOpponent = other.Data.sChrName;
            session.Send(GameCmdResult.ReturnJJCOtherHumDataInfo, data);
        }

        [Handles(GameCmdEnums.GetOtherMagicListInUse)]
        static void GetOtherMagicListInUse(Session session, Request request)
        {
            HumDataIndex asked = request.Payload<HumDataIndex>();
            Hum other = asked == null ? null : session.World.FindHum(asked.nIdx);
            if (other != null)
            {
                session.Send(GameCmdResult.ReturnOtherMagicListInUse, InUse(other));
            }
        }

        // OtherHumName is "NAME+true" or "NAME+false" (FightModule.OnWin / OnLose), NAME the
        // opponent given. The winner takes 10 PK points from the loser (as many as it has).
        [Handles(GameCmdEnums.CheckJJCFightResult)]
        static void CheckJJCFightResult(Session session, Request request)
        {
            HumFightHum asked = request.Payload<HumFightHum>();
            Hum hum = asked == null ? null : PlayingNamed(session, asked.HumName);
            if (hum == null)
            {
                return;
            }
            string[] parts = Parts(asked.OtherHumName, 2);
            Hum other = session.World.FindHumByName(parts[0]);
            FightMessage result = new FightMessage { AttackerName = hum.Data.sChrName, DefenserName = parts[0] };
            if (other == null || session.JjcOpponent != parts[0] || (parts[1] != "true" && parts[1] != "false"))
            {
                result.Message = "竞技场战斗结果校验失败！";
            }
            else
            {
                bool won = parts[1] == "true";
                Hum winner = won ? hum : other;
                Hum loser = won ? other : hum;
                int points = Math.Min(10, loser.Data.nPKPoint);
                loser.Data.nPKPoint -= points;
                winner.Data.nPKPoint += 10;
                hum.Data.JjcFightCount++;
                result.Message = "竞技场挑战" + other.Data.sChrName + (won ? "胜利！天梯分+10" : "失败！天梯分-" + points) + "，当前天梯分" + hum.Data.nPKPoint + "，竞技场次数" + hum.Data.JjcFightCount;
            }
            session.JjcOpponent = null;
            session.Send(GameCmdResult.ReturnCheckJJCFightResult, result);
        }

        // ---- the personal tower and its sweep ----

        // The floor after the last one cleared (the server's record, not the client's count); past
        // the top floor there is no monster.
        [Handles(GameCmdEnums.EnterTower)]
        static void EnterTower(Session session, Request request)
        {
            Tower asked = request.Payload<Tower>();
            Hum hum = asked == null ? null : PlayingNamed(session, asked.HumName);
            if (hum == null)
            {
                return;
            }
            session.TowerFloor = Catalogue.FloorOf(Catalogue.TowerFloors, World.Cleared(session.World.TowerCleared, hum.Data.nIdx) + 1);
            session.Send(GameCmdResult.ReturnLastTowerMonsterName, session.TowerFloor == null ? null : session.TowerFloor.Monster);
        }

        // MonsterName is "NAME+TURNS+1": a win over the floor given pays it and clears it.
        [Handles(GameCmdEnums.CheckTowerFightResult)]
        static void CheckTowerFightResult(Session session, Request request)
        {
            HumFightMonster asked = request.Payload<HumFightMonster>();
            Hum hum = asked == null ? null : PlayingNamed(session, asked.HumName);
            if (hum == null)
            {
                return;
            }
            string[] parts = Parts(asked.MonsterName, 2);
            Catalogue.Floor floor = session.TowerFloor;
            session.TowerFloor = null;
            FightMessage result = new FightMessage { AttackerName = hum.Data.sChrName, DefenserName = parts[0] };
            if (floor == null || floor.Monster.Name != parts[0] || Number(parts[1]) < 1)
            {
                result.Message = "个人副本战斗结果校验失败！";
            }
            else
            {
                session.World.TowerCleared[hum.Data.nIdx] = floor.Id;
                bool levelUp;
                result.Exp = World.PayFight(hum, floor.Exp, floor.Gold, out levelUp);
                result.IsLevelUp = levelUp;
                result.Message = "通天塔第" + floor.Id + "层挑战成功！获得经验" + result.Exp + "，金币" + floor.Gold + LevelText(hum, levelUp);
                if (floor.Id == Catalogue.TowerFloors.Count)
                {
                    result.Message += "\n恭喜你已通关通天塔！";
                }
            }
            session.Send(GameCmdResult.ReturnCheckTowerFightResult, result);
        }

        // The sweep: for 10 diamonds, every floor already cleared pays again at once.
        [Handles(GameCmdEnums.QuickTowerFight)]
        static void QuickTowerFight(Session session, Request request)
        {
            HumFightMonster asked = request.Payload<HumFightMonster>();
            Hum hum = asked == null ? null : PlayingNamed(session, asked.HumName);
            if (hum == null)
            {
                return;
            }
            int cleared = World.Cleared(session.World.TowerCleared, hum.Data.nIdx);
            FightMessage result = new FightMessage { AttackerName = hum.Data.sChrName };
            if (cleared == 0)
            {
                result.Message = "还没有通过通天塔的任何一层，不能扫荡！";
            }
            else if (hum.Data.nGameDiamond < 10)
            {
                result.Message = "扫荡需要花费10钻石！";
            }
            else
            {
                hum.Data.nGameDiamond -= 10;
                List<Catalogue.Floor> floors = Catalogue.TowerFloors.FindAll(x => x.Id <= cleared);
                int gold = floors.Sum(x => x.Gold);
                bool levelUp;
                result.Exp = World.PayFight(hum, floors.Sum(x => x.Exp), gold, out levelUp);
                result.IsLevelUp = levelUp;
                result.Message = "扫荡通天塔" + cleared + "层，花费10钻石，获得经验" + result.Exp + "，金币" + gold + LevelText(hum, levelUp);
            }
            session.Send(GameCmdResult.ReturnCheckQuickTowerFightResult, result);
        }

        // ---- the team tower ----

        // The floor after the team's last one cleared. The leader takes the whole team in: each
        // member online gets ClientEnterTeamTower with the team under key 90; a member asking
        // alone gets ReturnLastTeamTowerMonsterName. Past the top floor there is no monster.
        [Handles(GameCmdEnums.GetLastTeamTowerMonsterName)]
        static void GetLastTeamTowerMonsterName(Session session, Request request)
        {
            World world = session.World;
            Team team = world.TeamOf(session.Hum);
            if (team == null)
            {
                return;
            }
            Catalogue.Floor floor = Catalogue.FloorOf(Catalogue.TeamTowerFloors, World.Cleared(world.TeamTowerCleared, team.Id) + 1);
            if (floor == null || team.TeamLeader != session.Hum.Info.sChrName)
            {
                session.Send(GameCmdResult.ReturnLastTeamTowerMonsterName, floor == null ? null : floor.Monster);
                return;
            }
            world.TeamTowerEntered[team.Id] = floor;
            team.State = 1;
            PushTower(world, world.TeamHums(team), GameCmdResult.ClientEnterTeamTower, floor, 90, Operations.Serialize<Team>(world.TeamView(team)));
        }

        // The leader's report, MonsterName "NAME+TURNS": a win over the floor entered pays every
        // member and clears the floor. Answered to the leader, whose client goes on to the next.
        [Handles(GameCmdEnums.CheckTeamFightResult)]
        static void CheckTeamFightResult(Session session, Request request)
        {
            HumFightMonster asked = request.Payload<HumFightMonster>();
            World world = session.World;
            Team team = asked == null ? null : world.FindTeam(asked.TeamId);
            if (team == null || session.Hum == null)
            {
                return;
            }
            string[] parts = Parts(asked.MonsterName, 2);
            Catalogue.Floor floor;
            world.TeamTowerEntered.TryGetValue(team.Id, out floor);
            FightMessage result = new FightMessage { AttackerName = asked.HumName, DefenserName = parts[0] };
            if (team.TeamLeader != session.Hum.Info.sChrName || floor == null || floor.Monster.Name != parts[0] || Number(parts[1]) < 1)
            {
                result.Message = "组队副本战斗结果校验失败！";
            }
            else
            {
                world.TeamTowerEntered.Remove(team.Id);
                world.TeamTowerCleared[team.Id] = floor.Id;
                result.Message = "组队副本第" + floor.Id + "层挑战成功！" + PayAll(world.TeamHums(team), floor, "每位队员");
            }
            session.Send(GameCmdResult.ReturnCheckTeamFightResult, result);
        }

        // ---- the guild tower ----

        // The floor after the guild's last one cleared. The master takes the guild in: each member
        // online gets ClientEnterGuildTower with the members under key 75; a member asking alone
        // gets ReturnLastGuildTowerMonsterName. Past the top floor there is no monster.
        [Handles(GameCmdEnums.EnterGuildTower)]
        static void EnterGuildTower(Session session, Request request)
        {
            World world = session.World;
            Guild guild = world.GuildOf(session.Hum);
            if (guild == null)
            {
                return;
            }
            Catalogue.Floor floor = Catalogue.FloorOf(Catalogue.GuildTowerFloors, World.Cleared(world.GuildTowerCleared, guild.Id) + 1);
            if (floor == null || !world.IsGuildMaster(session.Hum, guild))
            {
                session.Send(GameCmdResult.ReturnLastGuildTowerMonsterName, floor == null ? null : floor.Monster);
                return;
            }
            world.GuildTowerEntered[guild.Id] = floor;
            PushTower(world, world.GuildHums(guild), GameCmdResult.ClientEnterGuildTower, floor, 75, Operations.Serialize<List<GuildPerson>>(world.GuildMembersView(guild)));
        }

        // The master's report, MonsterName "NAME+TURNS+1": a win over the floor entered pays every
        // member and clears the floor.
        [Handles(GameCmdEnums.CheckGuildTowerFightResult)]
        static void CheckGuildTowerFightResult(Session session, Request request)
        {
            HumFightMonster asked = request.Payload<HumFightMonster>();
            World world = session.World;
            Hum hum = asked == null ? null : PlayingNamed(session, asked.HumName);
            Guild guild = world.GuildOf(hum);
            if (guild == null)
            {
                return;
            }
            string[] parts = Parts(asked.MonsterName, 2);
            Catalogue.Floor floor;
            world.GuildTowerEntered.TryGetValue(guild.Id, out floor);
            FightMessage result = new FightMessage { AttackerName = hum.Data.sChrName, DefenserName = parts[0] };
            if (!world.IsGuildMaster(hum, guild) || floor == null || floor.Monster.Name != parts[0] || Number(parts[1]) < 1)
            {
                result.Message = "军团副本战斗结果校验失败！";
            }
            else
            {
                world.GuildTowerEntered.Remove(guild.Id);
                world.GuildTowerCleared[guild.Id] = floor.Id;
                result.Message = "军团副本第" + floor.Id + "层挑战成功！" + PayAll(world.GuildHums(guild), floor, "每位成员");
            }
            session.Send(GameCmdResult.ReturnCheckGuildTowerFightResult, result);
        }

        // ---- the siege ----

        [Handles(GameCmdEnums.GetShabakeCity)]
        static void GetShabakeCity(Session session, Request request)
        {
            session.Send(GameCmdResult.ReturnShabakeCity, session.World.ShabakeCity);
        }

        // The members of the guild holding a position, as the guild fights are run with them.
        [Handles(GameCmdEnums.GetOtherGuildPersones)]
        static void GetOtherGuildPersones(Session session, Request request)
        {
            World world = session.World;
            Guild guild = world.FindGuildByName(request.Payload<string>());
            session.Send(GameCmdResult.ReturnOtherGuildPersones, guild == null ? new List<GuildPerson>() : world.GuildMembersView(guild));
        }

        // The city as the client left it after its fights: a position may pass only to the
        // requester's own guild, and only if that guild is among the three highest bids. Answered
        // with the city as it now stands; a guild that may not enter gets no answer (the client,
        // still set on entering, would ask again at each answer).
        [Handles(GameCmdEnums.EnterShabakeCity)]
        static void EnterShabakeCity(Session session, Request request)
        {
            ShaBakeCity asked = request.Payload<ShaBakeCity>();
            World world = session.World;
            Guild guild = world.GuildOf(session.Hum);
            if (asked == null || guild == null || !world.ShabakeSignRanking().Take(3).Any(x => x.GuildName == guild.GuildName))
            {
                return;
            }
            ShaBakeCity city = world.ShabakeCity;
            if (asked.CityCenterOwner == guild.GuildName)
            {
                city.CityCenterOwner = guild.GuildName;
            }
            if (asked.CityDoorOwner == guild.GuildName)
            {
                city.CityDoorOwner = guild.GuildName;
            }
            if (asked.CityDownOwner == guild.GuildName)
            {
                city.CityDownOwner = guild.GuildName;
            }
            session.Send(GameCmdResult.ReturnEnterShabakeCity, city);
        }

        // ---- shared ----

        // The client's "A+B+C" packing, padded to count fields.
        static string[] Parts(string packed, int count)
        {
            string[] parts = (packed ?? string.Empty).Split('+');
            Array.Resize(ref parts, Math.Max(count, parts.Length));
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = parts[i] ?? string.Empty;
            }
            return parts;
        }

        static int Number(string text)
        {
            int value;
            return int.TryParse(text, out value) ? value : 0;
        }

        static string LevelText(Hum hum, bool levelUp)
        {
            return levelUp ? "\n恭喜" + hum.Data.sChrName + "升级到" + hum.Data.ablility.Level + "级！" : string.Empty;
        }

        // Takes each of the heroes online into the floor: its monster under the code, the group
        // (team or guild members) under the key.
        static void PushTower(World world, List<Hum> hums, GameCmdResult code, Catalogue.Floor floor, byte key, byte[] group)
        {
            foreach (Hum member in hums)
            {
                Session playing = world.SessionPlaying(member);
                if (playing != null)
                {
                    playing.SendParameters(code, new Dictionary<byte, object>
                    {
                        { (byte)code, Operations.Serialize<Monster>(floor.Monster) },
                        { key, group },
                    });
                }
            }
        }

        // Pays the floor to each of the heroes; the message's tail.
        static string PayAll(List<Hum> hums, Catalogue.Floor floor, string who)
        {
            string levels = string.Empty;
            foreach (Hum member in hums)
            {
                bool levelUp;
                World.PayFight(member, floor.Exp, floor.Gold, out levelUp);
                levels += LevelText(member, levelUp);
            }
            return who + "获得经验" + floor.Exp + "，金币" + floor.Gold + levels;
        }

        static List<HumItems> Worn(Hum hum)
        {
            return hum.Data.HumItemList.FindAll(x => x.StoreWhere > 0 && x.Count > 0);
        }

        static List<HumMagic> InUse(Hum hum)
        {
            return hum.Data.HumMagics.FindAll(x => x.IsInUse == 1);
        }
    }
}
