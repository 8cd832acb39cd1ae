// Part of the game server stand-in (stubs/GameServer): the team requests (list, create, join,
// leave, a character's team). The acting character is the connection's; the state is in
// World.Teams.cs. ReturnTeamInfo State -2 is the client's "组队失败！".
using Components.Entities;
using Components.Enumerations;

namespace GameServerStandIn
{
    static class TeamHandlers
    {
        const int Failed = -2;

        // The teams with their members' names (TeamMemberIdx), as the list's rows read them.
        [Handles(GameCmdEnums.GetTeamList)]
        static void GetTeamList(Session session, Request request)
        {
            session.Send(GameCmdResult.ReturnTeamList, session.World.Teams);
        }

        // A character already in a team cannot lead another.
        [Handles(GameCmdEnums.CreateTeam)]
        static void CreateTeam(Session session, Request request)
        {
            Team asked = request.Payload<Team>();
            World world = session.World;
            if (session.Hum == null || asked == null || string.IsNullOrEmpty(asked.TeamName) || world.TeamOf(session.Hum) != null)
            {
                session.Send(GameCmdResult.ReturnTeamInfo, new Team { State = Failed });
                return;
            }
            Team team = world.CreateTeam(asked.TeamName, asked.TeamPsd, session.Hum);
            session.Send(GameCmdResult.ReturnTeamInfo, world.TeamView(team));
        }

        // Joins the team of that Id (the client checked the password): it must be forming and not
        // full, and the character in no team. The members already in it get the new team too.
        [Handles(GameCmdEnums.JoinTeam)]
        static void JoinTeam(Session session, Request request)
        {
            Team asked = request.Payload<Team>();
            World world = session.World;
            Team team = asked == null ? null : world.FindTeam(asked.Id);
            if (session.Hum == null || team == null || team.State != 0 || team.TeamMemberIdx.Count >= World.TeamSize
                || world.TeamOf(session.Hum) != null)
            {
                session.Send(GameCmdResult.ReturnTeamInfo, new Team { State = Failed });
                return;
            }
            world.AddTeamMember(team, session.Hum);
            SendTeamToMembers(world, team);
        }

        // No reply case of its own: the leaver gets ReturnTeamInfo with no team, the members left
        // get the team without them.
        [Handles(GameCmdEnums.LeaveTeam)]
        static void LeaveTeam(Session session, Request request)
        {
            Team asked = request.Payload<Team>();
            World world = session.World;
            Team team = world.TeamOf(session.Hum);
            if (team == null || asked == null || asked.Id != team.Id)
            {
                return;
            }
            world.RemoveTeamMember(team, session.Hum);
            session.Send(GameCmdResult.ReturnTeamInfo);
            if (world.Teams.Contains(team))
            {
                SendTeamToMembers(world, team);
            }
        }

        // The named character's team, or none.
        [Handles(GameCmdEnums.GetHumTeamInfo)]
        static void GetHumTeamInfo(Session session, Request request)
        {
            World world = session.World;
            Team team = world.TeamOf(world.FindHumByName(request.Payload<string>()));
            if (team == null)
            {
                session.Send(GameCmdResult.ReturnTeamInfo);
                return;
            }
            session.Send(GameCmdResult.ReturnTeamInfo, world.TeamView(team));
        }

        static void SendTeamToMembers(World world, Team team)
        {
            Team view = world.TeamView(team);
            foreach (Hum hum in world.TeamHums(team))
            {
                Session member = world.SessionPlaying(hum);
                if (member != null)
                {
                    member.Send(GameCmdResult.ReturnTeamInfo, view);
                }
            }
        }
    }
}
