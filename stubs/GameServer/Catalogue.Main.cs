// Part of the game server stand-in (stubs/GameServer): the main screen's part of the catalogue: the
// skills learnt only from books, the bag size, and the worn slot each kind of gear goes to.
using System.Collections.Generic;
using Components.Entities;

namespace GameServerStandIn
{
    public static partial class Catalogue
    {
        // The bag holds as many stacks as the client draws cells (GameMainControl.ShowPackageItems).
        public const int BagSize = 42;

        // Skills a new character does not have: a skill book (StdMode 4) of the same name teaches
        // one. MagicID 3 is AttackTypeEnums.FireHit, the warrior hit FightPerson.AttackTarget knows.
        public static readonly List<Magic> BookMagicList = new List<Magic>
        {
            new Magic { MagicID = 3, MagicName = "烈火剑法", Job = 0, EffectType = 1, Effect = 50, Spell = 5, Power = 8, MAXPower = 16, DefPower = 3, DefMaxPower = 6, NeedL1 = 1, L1Train = 100, NeedL2 = 10, L2Train = 300, NeedL3 = 20, L3Train = 600, CD = 3, Descr = "以烈火之力重击敌人" },
        };

        // The worn slot (HumItems.StoreWhere, the client's Dress1..Dress15) for an item's StdMode, as
        // GameMainControl.GetItemDressIndex and the luck panel read them; 0 when it is not worn.
        // Rings take slot 7 when slot 6 is taken and 7 is free.
        public static int DressSlot(int stdMode, List<HumItems> items)
        {
            switch (stdMode)
            {
                case 1:
                case 2:
                case 3:
                case 5:
                case 6:
                case 17:
                    return 8;
                case 10:
                case 11:
                    return 4;
                case 15:
                case 16:
                    return 1;
                case 19:
                case 20:
                case 21:
                    return 2;
                case 22:
                case 23:
                    if (items.Exists(x => x.StoreWhere == 6) && !items.Exists(x => x.StoreWhere == 7))
                    {
                        return 7;
                    }
                    return 6;
                case 24:
                    return 3;
                case 26:
                    return 5;
                case 30:
                    return 10;
                case 50:
                    return 11;
                case 51:
                    return 12;
                case 52:
                    return 9;
                case 53:
                    return 13;
                case 54:
                    return 14;
                case 56:
                    return 15;
                default:
                    return 0;
            }
        }
    }
}
