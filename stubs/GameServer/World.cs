// Part of the game server stand-in (stubs/GameServer): the state it keeps in memory (accounts,
// characters with their items and skills, open connections). Lock the World object to read or change
// it; handlers already run under that lock. A partial class: other areas (guilds, teams, sales,
// sign-ins...) add their own state in their own files.
using System;
using System.Collections.Generic;
using Components.Entities;

namespace GameServerStandIn
{
    // One character: its select-screen record and its full data (items in HumItemList, skills in
    // HumMagics). Info.nIndx == Data.nIdx.
    public sealed class Hum
    {
        public HumInfo Info;
        public HumData Data;
    }

    public sealed partial class World
    {
        int lastUserId;
        int lastHumId;
        int lastItemIdx;
        int lastMagicIdx;

        // Accounts by account name (Users.Uemail).
        public readonly Dictionary<string, Users> Accounts = new Dictionary<string, Users>(StringComparer.Ordinal);

        // Characters by index (HumInfo.nIndx / HumData.nIdx).
        public readonly Dictionary<int, Hum> Hums = new Dictionary<int, Hum>();

        public readonly List<Session> Sessions = new List<Session>();

        public int NewUserId()
        {
            return ++lastUserId;
        }

        public int NewHumId()
        {
            return ++lastHumId;
        }

        // HumItems.Idx is a string.
        public string NewItemIdx()
        {
            return (++lastItemIdx).ToString();
        }

        public int NewMagicIdx()
        {
            return ++lastMagicIdx;
        }

        public Hum FindHum(int idx)
        {
            Hum hum;
            Hums.TryGetValue(idx, out hum);
            return hum;
        }

        public Hum FindHumByName(string name)
        {
            foreach (Hum hum in Hums.Values)
            {
                if (hum.Info.sChrName == name)
                {
                    return hum;
                }
            }
            return null;
        }

        // The account's characters, oldest first.
        public List<HumInfo> HumInfosOf(string account)
        {
            List<HumInfo> list = new List<HumInfo>();
            foreach (Hum hum in Hums.Values)
            {
                if (hum.Info.nAccount == account)
                {
                    list.Add(hum.Info);
                }
            }
            list.Sort((a, b) => a.nIndx.CompareTo(b.nIndx));
            return list;
        }

        // The connection that plays this character, if any.
        public Session SessionPlaying(Hum hum)
        {
            foreach (Session session in Sessions)
            {
                if (session.Hum == hum)
                {
                    return session;
                }
            }
            return null;
        }

        // A deep copy through the client's own serializer, so a reply can leave fields out without
        // touching the stored record.
        public static T Copy<T>(T value)
        {
            return Operations.Deserialize<T>(Operations.Serialize<T>(value));
        }
    }
}
