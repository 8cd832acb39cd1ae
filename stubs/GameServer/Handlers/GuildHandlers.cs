// Part of the game server stand-in (stubs/GameServer): the guild requests (create, list, apply,
// approve, members, remove or leave, disband, donate) and the siege bids. The acting character is
// the connection's; the state is in World.Guilds.cs.
using System.Collections.Generic;
using Components.Entities;
using Components.Enumerations;

namespace GameServerStandIn
{
    static class GuildHandlers
    {
        // A character in a guild cannot found another; a name in use fails.
        [Handles(GameCmdEnums.CreateNewGuild)]
        static void CreateNewGuild(Session session, Request request)
        {
            Guild asked = request.Payload<Guild>();
            World world = session.World;
            bool ok = session.Hum != null && asked != null && !string.IsNullOrWhiteSpace(asked.GuildName)
                && world.FindGuildByName(asked.GuildName) == null && world.GuildOf(session.Hum) == null;
            if (ok)
            {
                world.CreateGuild(asked.GuildName, session.Hum);
            }
            session.Send(GameCmdResult.ReturnCreateNewGuildResult, ok);
        }

        [Handles(GameCmdEnums.ShowGuildList)]
        static void ShowGuildList(Session session, Request request)
        {
            SendGuildList(session);
        }

        // One application a guild; a member of any guild, or a character below the guild's
        // lowest level, cannot apply.
        [Handles(GameCmdEnums.ApplyJoinAGuild)]
        static void ApplyJoinAGuild(Session session, Request request)
        {
            GuildApplication asked = request.Payload<GuildApplication>();
            World world = session.World;
            Hum hum = session.Hum;
            Guild guild = asked == null ? null : world.FindGuild(asked.GuildId);
            bool ok = hum != null && guild != null && world.GuildOf(hum) == null
                && hum.Data.ablility.Level >= guild.LimitLevel
                && !world.GuildApplications.Exists(x => x.GuildId == guild.Id && x.PersonName == hum.Info.sChrName);
            if (ok)
            {
                world.AddGuildApplication(guild, hum);
            }
            session.Send(GameCmdResult.ReturnApplyJoinAGuildResult, ok);
        }

        // The applications to the guild whose master is named.
        [Handles(GameCmdEnums.ShowGuildApplyList)]
        static void ShowGuildApplyList(Session session, Request request)
        {
            string master = request.Payload<string>();
            World world = session.World;
            Guild guild = world.Guilds.Find(x => x.GuildMaster == master);
            List<GuildApplication> list = guild == null ? new List<GuildApplication>() : world.GuildApplications.FindAll(x => x.GuildId == guild.Id);
            session.Send(GameCmdResult.ReturnGuildApplyList, list);
        }

        // The master approves (State 1) a pending application: the applicant becomes a member,
        // unless they joined a guild meanwhile.
        [Handles(GameCmdEnums.AllowGuildApply)]
        static void AllowGuildApply(Session session, Request request)
        {
            GuildApplication asked = request.Payload<GuildApplication>();
            World world = session.World;
            GuildApplication application = asked == null ? null : world.GuildApplications.Find(x => x.Id == asked.Id);
            Guild guild = application == null ? null : world.FindGuild(application.GuildId);
            Hum applicant = application == null ? null : world.FindHumByName(application.PersonName);
            bool ok = asked != null && asked.State == 1 && guild != null && world.IsGuildMaster(session.Hum, guild)
                && application.State != 1 && applicant != null && world.GuildOf(applicant) == null;
            if (ok)
            {
                application.State = 1;
                world.AddGuildMember(guild, applicant, World.GuildMemberTitle);
            }
            session.Send(GameCmdResult.ReturnAllowGuildApplyResult, ok);
        }

        [Handles(GameCmdEnums.GetGuildPersonList)]
        static void GetGuildPersonList(Session session, Request request)
        {
            SendGuildPersonList(session, session.World.FindGuild(request.Payload<int>()));
        }

        [Handles(GameCmdEnums.GetGuildPersonListByPersonName)]
        static void GetGuildPersonListByPersonName(Session session, Request request)
        {
            World world = session.World;
            SendGuildPersonList(session, world.GuildOf(world.FindHumByName(request.Payload<string>())));
        }

        // The master removes another member, or a member (not the master) leaves.
        [Handles(GameCmdEnums.GuildPersonDelete)]
        static void GuildPersonDelete(Session session, Request request)
        {
            GuildPerson asked = request.Payload<GuildPerson>();
            World world = session.World;
            GuildPerson person = asked == null ? null : world.GuildPersonOf(asked.PersonName);
            Guild guild = person == null ? null : world.FindGuild(person.GuildId);
            bool ok = guild != null && session.Hum != null && person.PersonName != guild.GuildMaster
                && (world.IsGuildMaster(session.Hum, guild) || person.PersonName == session.Hum.Info.sChrName);
            if (ok)
            {
                world.RemoveGuildMember(person);
            }
            session.Send(GameCmdResult.ReturnGuildPersonDelete, ok);
        }

        // The master disbands the guild. No reply case of its own: the guild list, without it,
        // answers it.
        [Handles(GameCmdEnums.RealseGuild)]
        static void RealseGuild(Session session, Request request)
        {
            GuildApplication asked = request.Payload<GuildApplication>();
            World world = session.World;
            Guild guild = asked == null ? null : world.FindGuild(asked.GuildId);
            if (world.IsGuildMaster(session.Hum, guild))
            {
                world.DisbandGuild(guild);
            }
            SendGuildList(session);
        }

        [Handles(GameCmdEnums.GuildDonateWithGold)]
        static void GuildDonateWithGold(Session session, Request request)
        {
            Donate(session, request.Payload<GuildPerson>(), false);
        }

        [Handles(GameCmdEnums.GuildDonateWithDiamond)]
        static void GuildDonateWithDiamond(Session session, Request request)
        {
            Donate(session, request.Payload<GuildPerson>(), true);
        }

        // The member pays SendRes gold (or diamonds) and the guild's resources and the member's
        // donated total grow by as much, one for one.
        static void Donate(Session session, GuildPerson asked, bool diamond)
        {
            World world = session.World;
            Hum hum = session.Hum;
            GuildPerson person = hum == null ? null : world.GuildPersonOf(hum.Info.sChrName);
            Guild guild = person == null ? null : world.FindGuild(person.GuildId);
            int amount = asked == null ? 0 : asked.SendRes;
            int purse = hum == null ? 0 : (diamond ? hum.Data.nGameDiamond : hum.Data.nGold);
            bool ok = guild != null && amount > 0 && purse >= amount;
            if (ok)
            {
                if (diamond)
                {
                    hum.Data.nGameDiamond -= amount;
                }
                else
                {
                    hum.Data.nGold -= amount;
                }
                guild.GuildRes += amount;
                person.SendRes += amount;
            }
            session.Send(GameCmdResult.ReturnGuildDonateResult, ok);
        }

        [Handles(GameCmdEnums.GetShabakeSignList)]
        static void GetShabakeSignList(Session session, Request request)
        {
            session.Send(GameCmdResult.ReturnShabakeSignList, session.World.ShabakeSignRanking());
        }

        // The master bids Res of the guild's resources. No reply case of its own: the sign list,
        // with the bid, answers it.
        [Handles(GameCmdEnums.DonateShabakeSignRes)]
        static void DonateShabakeSignRes(Session session, Request request)
        {
            ShaBakeSign asked = request.Payload<ShaBakeSign>();
            World world = session.World;
            Guild guild = asked == null ? null : world.FindGuildByName(asked.GuildName);
            if (world.IsGuildMaster(session.Hum, guild) && asked.Res > 0 && guild.GuildRes >= asked.Res)
            {
                guild.GuildRes -= asked.Res;
                world.ShabakeSignOf(guild).Res += asked.Res;
            }
            session.Send(GameCmdResult.ReturnShabakeSignList, world.ShabakeSignRanking());
        }

        static void SendGuildList(Session session)
        {
            session.Send(GameCmdResult.ReturnGuildList, session.World.Guilds);
        }

        static void SendGuildPersonList(Session session, Guild guild)
        {
            List<GuildPerson> list = guild == null ? new List<GuildPerson>() : session.World.GuildMembersView(guild);
            session.Send(GameCmdResult.ReturnGuildPersonList, list);
        }
    }
}
