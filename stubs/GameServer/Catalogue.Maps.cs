// Part of the game server stand-in (stubs/GameServer): the fight catalogue:
// the maps and the monsters on each (GetMapList and GetMonsterInMap answer from
// here, see Handlers/FightHandlers.cs), and the floors of the personal, team and guild towers.
// A monster's stats follow its level (Beast), so a harder map or floor is a higher level.
using System.Collections.Generic;
using Components.Entities;

namespace GameServerStandIn
{
    public static partial class Catalogue
    {
        // A monster as the server keeps it: what the client fights (Monster), where it lives, and
        // the gold it pays on a win (the client's Monster has no gold field).
        public sealed class MapMonster
        {
            public string MapCode;
            public Monster Monster;
            public int Gold;
        }

        // One tower floor: its number, its monster and what a win pays.
        public sealed class Floor
        {
            public int Id;
            public Monster Monster;
            public int Gold;
            public int Exp;
        }

        // MapCode is the scene number the client sends (SelectSecen("1".."33") -> MapIndex).
        public static readonly List<Map> Maps = new List<Map>
        {
            new Map { MapID = 1, MapName = "新手村", MapCode = "1" },
            new Map { MapID = 2, MapName = "幽暗森林", MapCode = "2" },
            new Map { MapID = 3, MapName = "熔岩洞窟", MapCode = "3" },
        };

        public static readonly List<MapMonster> MapMonsters = new List<MapMonster>
        {
            OnMap("1", Beast(1, "鸡", 1)),
            OnMap("1", Beast(2, "鹿", 2)),
            OnMap("1", Beast(3, "稻草人", 3)),
            OnMap("2", Beast(4, "森林雪人", 8)),
            OnMap("2", Beast(5, "食人花", 9)),
            OnMap("2", Beast(6, "半兽人", 10)),
            OnMap("3", Beast(7, "火焰蜥蜴", 20)),
            OnMap("3", Beast(8, "骷髅战将", 22)),
            OnMap("3", Beast(9, "熔岩巨人", 25)),
        };

        // Floor n of the personal tower is a level 2n-1 monster; the team and guild towers are
        // fought by several heroes, so they climb faster (level 3n-1) and pay three times more.
        public static readonly List<Floor> TowerFloors = Floors(20, "通天塔守卫", 1, 2, 1);
        public static readonly List<Floor> TeamTowerFloors = Floors(40, "组队副本首领", 2, 3, 3);
        public static readonly List<Floor> GuildTowerFloors = Floors(60, "军团副本首领", 2, 3, 3);

        // The monster's stats by its level.
        static Monster Beast(int idx, string name, int level)
        {
            return new Monster
            {
                Idx = idx,
                Name = name,
                Lvl = level,
                Exp = 5 * level,
                HP = 20 * level,
                MP = 5 * level,
                AC = level / 2,
                DC = 2 + level,
                Vitality = level,
                Strength = level,
                Energy = level,
                Dexterity = level,
                Speed = 20 + level,
                Hit = 5 + level,
                Blocking = 2 + level / 2,
                Sound = "monster",
            };
        }

        static MapMonster OnMap(string mapCode, Monster monster)
        {
            return new MapMonster { MapCode = mapCode, Monster = monster, Gold = 2 * monster.Lvl };
        }

        // Ten floors, each with its own monster ("NAME第N层"), level firstLevel + (n-1)*step;
        // a win pays 10 exp and 5 gold per level times rewardRate.
        static List<Floor> Floors(int firstIdx, string name, int firstLevel, int step, int rewardRate)
        {
            List<Floor> floors = new List<Floor>();
            for (int n = 1; n <= 10; n++)
            {
                int level = firstLevel + (n - 1) * step;
                floors.Add(new Floor
                {
                    Id = n,
                    Monster = Beast(firstIdx + n, name + "第" + n + "层", level),
                    Exp = 10 * level * rewardRate,
                    Gold = 5 * level * rewardRate,
                });
            }
            return floors;
        }

        public static Floor FloorOf(List<Floor> floors, int id)
        {
            return floors.Find(x => x.Id == id);
        }

        public static List<MapMonster> MonstersOn(string mapCode)
        {
            return MapMonsters.FindAll(x => x.MapCode == mapCode);
        }
    }
}
