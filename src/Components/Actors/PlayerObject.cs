/*
 * Player actor that adds character records, item and skill lists, a pet, and skill and potion
 * flags to ActorObject's combat state. The two-argument constructor copies only dBodyLuck from
 * humData, which drives the max and min roll chances in GetAttackPower. humInfo is not stored, and
 * HumInfo, HumData and Ability stay unset until assigned.
 */
using Components.Entities;
using Components.Enumerations;
using System.Collections.Generic;

namespace Components.Actors
{
    public class PlayerObject:ActorObject
    {
        public int AddHpCount;
        public int AddMpCount;
        public int PerAddNum;
        public HumInfo HumInfo { get; set; }

        public HumData HumData { get; set; }

        public List<HumItems> ItemList { get; set; }

        public List<HumMagic> MagicList { get; set; }

        public MonsterObject Pet { get; set; }
        public bool IsHasCallBeast { get; set; }

        public bool IsHasSummon { get; set; }

        public bool IsHasCallMoonSprite { get; set; }

        public bool IsHasShield { get; set; }

        public bool IsHasMabi { get; set; }

        public bool IsHasFuhuo { get; set; }

        public bool IsHasHushen { get; set; }

        public int BottleType;

        public HumItems EatHpBottleItem;

        public HumItems EatMpBottleItem;

        public PlayerObject()
        {
            this.ActorType = ActorTypeEnums.Player;
        }

        public PlayerObject(HumInfo humInfo,HumData humData)
        {
            dBodyLuck = humData.dBodyLuck;
            this.ActorType = ActorTypeEnums.Player;
        }
    }
}
