// Part of the game server stand-in (stubs/GameServer): the teams' state. A stored Team keeps its
// name, password, state (0 forming, 1 fighting), leader and members (TeamMemberIdx, leader first);
// TeamView adds the members' character data for a reply. A character's HumData.IsInTeam follows
// its membership.
using System.Collections.Generic;
using Components.Entities;

namespace GameServerStandIn
{
    public sealed partial class World
    {
        // The client offers no join button on a team of three (GameMainControl.10.cs).
        public const int TeamSize = 3;

        int lastTeamId;

        public readonly List<Team> Teams = new List<Team>();

        public Team FindTeam(int id)
        {
            return Teams.Find(x => x.Id == id);
        }

        // The character's team, or null.
        public Team TeamOf(Hum hum)
        {
            if (hum == null)
            {
                return null;
            }
            return Teams.Find(t => t.TeamMemberIdx.Exists(x => x.nIdx == hum.Info.nIndx));
        }

        // The team members' characters, leader first.
        public List<Hum> TeamHums(Team team)
        {
            List<Hum> list = new List<Hum>();
            foreach (HumDataIndex idx in team.TeamMemberIdx)
            {
                Hum hum = FindHum(idx.nIdx);
                if (hum != null)
                {
                    list.Add(hum);
                }
            }
            return list;
        }

        public Team CreateTeam(string name, string password, Hum leader)
        {
            Team team = new Team
            {
                Id = ++lastTeamId,
                TeamName = name,
                TeamPsd = password ?? string.Empty,
                State = 0,
                TeamLeader = leader.Info.sChrName,
                TeamMemberIdx = new List<HumDataIndex>(),
            };
            Teams.Add(team);
            AddTeamMember(team, leader);
            return team;
        }

        public void AddTeamMember(Team team, Hum hum)
        {
            team.TeamMemberIdx.Add(new HumDataIndex { nIdx = hum.Info.nIndx, sChrName = hum.Info.sChrName });
            hum.Data.IsInTeam = true;
        }

        // A leader who leaves hands the lead to the next member; a team left empty is gone.
        public void RemoveTeamMember(Team team, Hum hum)
        {
            team.TeamMemberIdx.RemoveAll(x => x.nIdx == hum.Info.nIndx);
            hum.Data.IsInTeam = false;
            if (team.TeamMemberIdx.Count == 0)
            {
                Teams.Remove(team);
            }
            else if (team.TeamLeader == hum.Info.sChrName)
            {
                team.TeamLeader = team.TeamMemberIdx[0].sChrName;
            }
        }

        // The team as ReturnTeamInfo and the team tower carry it: the stored fields plus each
        // member's character data (TeamMember), in TeamMemberIdx's order.
        public Team TeamView(Team team)
        {
            Team view = new Team
            {
                Id = team.Id,
                TeamName = team.TeamName,
                TeamPsd = team.TeamPsd,
                State = team.State,
                TeamType = team.TeamType,
                TeamLeader = team.TeamLeader,
                TeamMemberIdx = new List<HumDataIndex>(team.TeamMemberIdx),
                TeamMember = new List<HumData>(),
            };
            foreach (Hum hum in TeamHums(team))
            {
                view.TeamMember.Add(hum.Data);
            }
            return view;
        }
    }
}
