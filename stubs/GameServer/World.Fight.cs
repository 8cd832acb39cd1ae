// Part of the game server stand-in (stubs/GameServer): the fights' state. Fights run on
// the client; the server hands out the opponent and remembers it per connection (Session), so
// that the result the client reports is judged against what the server gave. The World keeps how
// far each character, team and guild climbed its tower, the siege city's owners, and each
// character's daily fight budget (HumData.TotalFightCount: fights left today, as the client's
// offline auto-fight check reads it).
using System;
using System.Collections.Generic;
using Components.Entities;

namespace GameServerStandIn
{
    public sealed partial class World
    {
        // Fights a character may be paid for each day.
        public const int DailyFights = 500;

        // About how long one client fight takes; the offline result counts one fight a period.
        public const int FightSeconds = 10;

        public const string Unoccupied = "未占领";

        // The day each character's fight budget was last filled, by character index.
        public readonly Dictionary<int, DateTime> FightBudgetDays = new Dictionary<int, DateTime>();

        // Floors cleared: personal tower by character index, team tower by team id, guild tower by
        // guild id.
        public readonly Dictionary<int, int> TowerCleared = new Dictionary<int, int>();
        public readonly Dictionary<int, int> TeamTowerCleared = new Dictionary<int, int>();
        public readonly Dictionary<int, int> GuildTowerCleared = new Dictionary<int, int>();

        // The floor a team's leader or a guild's master last entered, awaiting its result.
        public readonly Dictionary<int, Catalogue.Floor> TeamTowerEntered = new Dictionary<int, Catalogue.Floor>();
        public readonly Dictionary<int, Catalogue.Floor> GuildTowerEntered = new Dictionary<int, Catalogue.Floor>();

        // The siege city: the guild holding each position.
        public readonly ShaBakeCity ShabakeCity = new ShaBakeCity
        {
            Id = 1,
            CityCenterOwner = Unoccupied,
            CityDoorOwner = Unoccupied,
            CityDownOwner = Unoccupied,
        };

        // Fills the character's fight budget on its first entering or fight request of the day.
        public void FillDailyFights(Hum hum)
        {
            DateTime day;
            if (FightBudgetDays.TryGetValue(hum.Data.nIdx, out day) && day == DateTime.Today)
            {
                return;
            }
            FightBudgetDays[hum.Data.nIdx] = DateTime.Today;
            hum.Data.TotalFightCount = DailyFights;
        }

        public static int Cleared(Dictionary<int, int> cleared, int key)
        {
            int floor;
            cleared.TryGetValue(key, out floor);
            return floor;
        }

        // Pays a win: exp (times the character's exp rate while it lasts) and gold; each MaxExp of
        // exp is a level (MaxExp = 100 * level), which raises the stats, grants 5 attribute points
        // (Ability.LevelUpPoint) and refills HP and MP.
        // Returns the exp paid.
        public static int PayFight(Hum hum, int exp, int gold, out bool levelUp)
        {
            HumData data = hum.Data;
            DateTime expTime;
            if (data.nExpRate > 1 && DateTime.TryParse(data.nExpTime, out expTime) && expTime > DateTime.Now)
            {
                exp *= data.nExpRate;
            }
            data.nGold += gold;
            Ability ability = data.ablility;
            ability.Exp += (ulong)exp;
            levelUp = false;
            while (ability.MaxExp > 0 && ability.Exp >= ability.MaxExp)
            {
                ability.Exp -= ability.MaxExp;
                ability.Level++;
                ability.MaxExp = (ulong)(100 * ability.Level);
                ability.MaxHp += 10;
                ability.MaxMp += 5;
                ability.DC += 1;
                ability.AC += 1;
                ability.SC += 1;
                ability.LevelUpPoint += 5;
                ability.Hp = ability.MaxHp;
                ability.Mp = ability.MaxMp;
                if (data.NakeAblility != null)
                {
                    data.NakeAblility.Level = ability.Level;
                }
                levelUp = true;
            }
            return exp;
        }
    }

    public sealed partial class Session
    {
        // The map of the last GetMonsterInMap.
        public string FightMap;

        // The monster FightWithMonsterIOS gave; its result is judged once.
        public Catalogue.MapMonster FightMonster;

        // The arena opponent GetJJCOtherHumDataInfo gave.
        public string JjcOpponent;

        // The personal tower floor EnterTower gave.
        public Catalogue.Floor TowerFloor;
    }
}
