// Part of the game server stand-in (stubs/GameServer): the guilds' state (guilds, their members,
// the applications to join, the siege bids). A character's HumData.GuildName and IsGuildMaster
// follow its membership; Guild.Num follows the member count.
using System;
using System.Collections.Generic;
using Components.Entities;

namespace GameServerStandIn
{
    public sealed partial class World
    {
        public const string GuildMasterTitle = "团长";
        public const string GuildMemberTitle = "团员";

        int lastGuildId;
        int lastGuildPersonId;
        int lastGuildApplicationId;
        int lastShabakeSignId;

        public readonly List<Guild> Guilds = new List<Guild>();

        // Every guild's members, one record a character (PersonName, GuildId, Title, SendRes); the
        // reply's PersonData is filled from the character when a list is sent.
        public readonly List<GuildPerson> GuildPersons = new List<GuildPerson>();

        // Kept after approval (State 1) so the master's list shows it approved.
        public readonly List<GuildApplication> GuildApplications = new List<GuildApplication>();

        // The siege bids, one a guild, by guild name.
        public readonly List<ShaBakeSign> ShabakeSigns = new List<ShaBakeSign>();

        public Guild FindGuild(int id)
        {
            return Guilds.Find(x => x.Id == id);
        }

        public Guild FindGuildByName(string name)
        {
            return Guilds.Find(x => x.GuildName == name);
        }

        public GuildPerson GuildPersonOf(string personName)
        {
            return GuildPersons.Find(x => x.PersonName == personName);
        }

        // The character's guild, or null.
        public Guild GuildOf(Hum hum)
        {
            GuildPerson person = hum == null ? null : GuildPersonOf(hum.Info.sChrName);
            return person == null ? null : FindGuild(person.GuildId);
        }

        public bool IsGuildMaster(Hum hum, Guild guild)
        {
            return hum != null && guild != null && guild.GuildMaster == hum.Info.sChrName;
        }

        // The guild's members, master first, then by joining order.
        public List<GuildPerson> GuildMembers(Guild guild)
        {
            List<GuildPerson> list = GuildPersons.FindAll(x => x.GuildId == guild.Id);
            list.Sort((a, b) => a.Title == b.Title ? a.Id.CompareTo(b.Id) : (a.Title == GuildMasterTitle ? -1 : 1));
            return list;
        }

        // The guild members' characters, in the order of GuildMembers.
        public List<Hum> GuildHums(Guild guild)
        {
            List<Hum> list = new List<Hum>();
            foreach (GuildPerson person in GuildMembers(guild))
            {
                Hum hum = FindHumByName(person.PersonName);
                if (hum != null)
                {
                    list.Add(hum);
                }
            }
            return list;
        }

        // The members as the client's lists carry them: each record with its character's data in
        // PersonData (ReturnGuildPersonList, and the guild tower's member list); a deleted
        // character's record is left out.
        public List<GuildPerson> GuildMembersView(Guild guild)
        {
            List<GuildPerson> list = new List<GuildPerson>();
            foreach (GuildPerson person in GuildMembers(guild))
            {
                Hum hum = FindHumByName(person.PersonName);
                if (hum == null)
                {
                    continue;
                }
                list.Add(new GuildPerson
                {
                    Id = person.Id,
                    PersonName = person.PersonName,
                    GuildId = person.GuildId,
                    CreateTime = person.CreateTime,
                    Title = person.Title,
                    SendRes = person.SendRes,
                    PersonData = hum.Data,
                });
            }
            return list;
        }

        // A new guild with the character as its master and only member.
        public Guild CreateGuild(string name, Hum master)
        {
            Guild guild = new Guild
            {
                Id = ++lastGuildId,
                GuildName = name,
                Level = 1,
                GuildMaster = master.Info.sChrName,
                GuildRes = 0,
                LimitLevel = 1,
            };
            Guilds.Add(guild);
            AddGuildMember(guild, master, GuildMasterTitle);
            return guild;
        }

        public GuildPerson AddGuildMember(Guild guild, Hum hum, string title)
        {
            GuildPerson person = new GuildPerson
            {
                Id = ++lastGuildPersonId,
                PersonName = hum.Info.sChrName,
                GuildId = guild.Id,
                CreateTime = DateTime.Now,
                Title = title,
            };
            GuildPersons.Add(person);
            guild.Num = GuildMembers(guild).Count;
            hum.Data.GuildName = guild.GuildName;
            hum.Data.IsGuildMaster = title == GuildMasterTitle;
            return person;
        }

        public void RemoveGuildMember(GuildPerson person)
        {
            GuildPersons.Remove(person);
            Guild guild = FindGuild(person.GuildId);
            if (guild != null)
            {
                guild.Num = GuildMembers(guild).Count;
            }
            Hum hum = FindHumByName(person.PersonName);
            if (hum != null)
            {
                hum.Data.GuildName = null;
                hum.Data.IsGuildMaster = false;
            }
        }

        // The guild goes with its members, its applications and its siege bid.
        public void DisbandGuild(Guild guild)
        {
            foreach (GuildPerson person in GuildMembers(guild))
            {
                RemoveGuildMember(person);
            }
            GuildApplications.RemoveAll(x => x.GuildId == guild.Id);
            ShabakeSigns.RemoveAll(x => x.GuildName == guild.GuildName);
            Guilds.Remove(guild);
        }

        public GuildApplication AddGuildApplication(Guild guild, Hum hum)
        {
            GuildApplication application = new GuildApplication
            {
                Id = ++lastGuildApplicationId,
                GuildId = guild.Id,
                PersonName = hum.Info.sChrName,
                CreateTime = DateTime.Now,
                State = 0,
            };
            GuildApplications.Add(application);
            return application;
        }

        // The guild's bid, made at 0 when the guild has none yet.
        public ShaBakeSign ShabakeSignOf(Guild guild)
        {
            ShaBakeSign sign = ShabakeSigns.Find(x => x.GuildName == guild.GuildName);
            if (sign == null)
            {
                sign = new ShaBakeSign { Id = ++lastShabakeSignId, GuildName = guild.GuildName, Res = 0 };
                ShabakeSigns.Add(sign);
            }
            return sign;
        }

        // The bids, highest first (the client lets the first three into the siege).
        public List<ShaBakeSign> ShabakeSignRanking()
        {
            List<ShaBakeSign> list = new List<ShaBakeSign>(ShabakeSigns);
            list.Sort((a, b) => a.Res != b.Res ? b.Res.CompareTo(a.Res) : a.Id.CompareTo(b.Id));
            return list;
        }
    }
}
