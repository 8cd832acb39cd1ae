// Part of the game server stand-in (stubs/GameServer): the blacksmith's crafting (wings, book, gear
// from fragments, special ring and its upgrade, medal training), luck transfer, enhancing and
// reforging items. Each takes its materials or diamonds and gives its item, or answers false.
using System;
using Components.Entities;
using Components.Enumerations;
using static GameServerStandIn.MainHandlers;

namespace GameServerStandIn
{
    static class CraftHandlers
    {
        const int OxygenStone = 200, BlackStone = 201, UpgradeStone = 202;
        const int LightWing = 203, DarkWing = 204, AngelWing = 205;
        const int Book = 206, Fragment = 207, FragmentArmour = 208, SpecialRing = 209, SpecialRingUp = 210;

        // Materials a wing or a piece of gear takes.
        const int Stones = 10;

        // Swaps count of one bag item for one of another, if the bag holds them.
        static bool Exchange(Session session, Hum hum, int material, int count, int product)
        {
            if (hum == null || World.BagCount(hum, material) < count)
            {
                return false;
            }
            World.TakeFromBag(hum, material, count);
            session.World.GiveToBag(hum, product, 1);
            return true;
        }

        // FLYTYPE 0: 10 oxygen stones make a light wing; 1: 10 black stones a dark wing; 2: 10 upgrade
        // stones turn a light or dark wing in the bag into an angel wing.
        [Handles(GameCmdEnums.MakeFly)]
        static void MakeFly(Session session, Request request)
        {
            MakeFly asked = request.Payload<MakeFly>();
            Hum hum = asked == null ? null : Playing(session, asked.HumIdx);
            bool made = false;
            if (hum != null && asked.Type == 0)
            {
                made = Exchange(session, hum, OxygenStone, Stones, LightWing);
            }
            else if (hum != null && asked.Type == 1)
            {
                made = Exchange(session, hum, BlackStone, Stones, DarkWing);
            }
            else if (hum != null && asked.Type == 2 && World.BagCount(hum, UpgradeStone) >= Stones)
            {
                int wing = World.BagCount(hum, LightWing) > 0 ? LightWing : DarkWing;
                made = Exchange(session, hum, wing, 1, AngelWing);
                if (made)
                {
                    World.TakeFromBag(hum, UpgradeStone, Stones);
                }
            }
            session.Send(GameCmdResult.ReturnMakeFlyResult, made);
        }

        // 50 diamonds make a book.
        [Handles(GameCmdEnums.MakeBook)]
        static void MakeBook(Session session, Request request)
        {
            MakeForFiftyDiamonds(session, request, Book, GameCmdResult.ReturnMakeBookResult);
        }

        static void MakeForFiftyDiamonds(Session session, Request request, int itemId, GameCmdResult result)
        {
            Hum hum = Playing(session, request.Payload<int>());
            bool made = hum != null && World.Pay(hum, 50);
            if (made)
            {
                session.World.GiveToBag(hum, itemId, 1);
            }
            session.Send(result, made);
        }

        // 10 fragments make a piece of armour.
        [Handles(GameCmdEnums.MakeEquip)]
        static void MakeEquip(Session session, Request request)
        {
            Hum hum = Playing(session, request.Payload<int>());
            session.Send(GameCmdResult.ReturnMakeEquipResult, Exchange(session, hum, Fragment, Stones, FragmentArmour));
        }

        // 50 diamonds make a special ring.
        [Handles(GameCmdEnums.MakeSpecial)]
        static void MakeSpecial(Session session, Request request)
        {
            MakeForFiftyDiamonds(session, request, SpecialRing, GameCmdResult.ReturnMakeSpecialResult);
        }

        // 50 diamonds turn a special ring in the bag into the upgraded one.
        [Handles(GameCmdEnums.MakeSpecialUp)]
        static void MakeSpecialUp(Session session, Request request)
        {
            Hum hum = Playing(session, request.Payload<int>());
            bool made = hum != null && World.BagCount(hum, SpecialRing) > 0 && World.Pay(hum, 50);
            if (made)
            {
                Exchange(session, hum, SpecialRing, 1, SpecialRingUp);
            }
            session.Send(GameCmdResult.ReturnMakeSpecialUpResult, made);
        }

        // 100 honour (nIncSpell) train the worn medal (StdMode 54) by one point of the stat the
        // dropdown picks, in GameMainControl.ClearItemSubmit's order: DC, AC, Energy, MP,
        // Dexterity, HP, Strength.
        [Handles(GameCmdEnums.MakeXunzhang)]
        static void MakeXunzhang(Session session, Request request)
        {
            HumDataIndex asked = request.Payload<HumDataIndex>();
            Hum hum = asked == null ? null : PlayingNamed(session, asked.sChrName);
            HumItems medal = hum == null ? null : hum.Data.HumItemList.Find(x => x.StoreWhere > 0 && x.Items != null && x.Items.StdMode == 54);
            bool trained = medal != null && asked.nIdx >= 0 && asked.nIdx <= 6 && hum.Data.nIncSpell >= 100;
            if (trained)
            {
                hum.Data.nIncSpell -= 100;
                AddStat(medal, asked.nIdx, 1);
            }
            session.Send(GameCmdResult.ReturnMakeXunzhangResult, trained);
        }

        static void AddStat(HumItems item, int stat, int value)
        {
            switch (stat)
            {
                case 0: item.AddDC += value; break;
                case 1: item.AddAC += value; break;
                case 2: item.AddEnergy += value; break;
                case 3: item.AddMP += value; break;
                case 4: item.AddDexterity += value; break;
                case 5: item.AddHP += value; break;
                case 6: item.AddStrength += value; break;
            }
        }

        // Rings (22, 23) and bracelets (24, 26) each share their kind.
        static int Kind(int stdMode)
        {
            return stdMode == 23 ? 22 : stdMode == 26 ? 24 : stdMode;
        }

        // Moves the luck and enhancement of the worn item of the same kind onto the bag item, for
        // 50 diamonds, else 50 bound diamonds.
        [Handles(GameCmdEnums.ChangeLuckItem)]
        static void ChangeLuckItem(Session session, Request request)
        {
            HumItems asked = request.Payload<HumItems>();
            Hum hum = session.Hum;
            HumItems target = hum == null || asked == null ? null : hum.Data.HumItemList.Find(x => x.Idx == asked.Idx && x.StoreWhere == 0);
            HumItems source = target == null || target.Items == null ? null
                : hum.Data.HumItemList.Find(x => x.StoreWhere > 0 && x.Items != null && Kind(x.Items.StdMode) == Kind(target.Items.StdMode));
            bool moved = source != null;
            if (moved)
            {
                if (!World.Pay(hum, 50))
                {
                    moved = hum.Data.nBindDiamond >= 50;
                    if (moved)
                    {
                        hum.Data.nBindDiamond -= 50;
                    }
                }
            }
            if (moved)
            {
                target.Luck += source.Luck;
                target.PowerAC += source.PowerAC;
                target.PowerDC += source.PowerDC;
                target.PowerStrength += source.PowerStrength;
                target.PowerEnergy += source.PowerEnergy;
                target.PowerDexterity += source.PowerDexterity;
                target.PowerHP += source.PowerHP;
                target.PowerMP += source.PowerMP;
                target.PowerVitality += source.PowerVitality;
                source.Luck = 0;
                source.PowerAC = 0;
                source.PowerDC = 0;
                source.PowerStrength = 0;
                source.PowerEnergy = 0;
                source.PowerDexterity = 0;
                source.PowerHP = 0;
                source.PowerMP = 0;
                source.PowerVitality = 0;
            }
            session.Send(GameCmdResult.ReturnChangeLuckResult, moved);
        }

        // For 20 diamonds, each base stat the item has gains one enhancement point; the answer is
        // the enhanced item, or none when the item is not carried, has no stat, or the diamonds lack.
        [Handles(GameCmdEnums.PowerEquipItem)]
        static void PowerEquipItem(Session session, Request request)
        {
            HumItems asked = request.Payload<HumItems>();
            Hum hum = session.Hum;
            HumItems item = hum == null || asked == null ? null : World.CarriedItem(hum, asked.Idx);
            Items it = item == null ? null : item.Items;
            bool hasStat = it != null && (it.AC > 0 || it.DC > 0 || it.Strength > 0 || it.Energy > 0 || it.Dexterity > 0 || it.Vitality > 0);
            if (!hasStat || !World.Pay(hum, 20))
            {
                session.Send<HumItems>(GameCmdResult.ReturnPowerEquipItemResult, null);
                return;
            }
            item.PowerAC += it.AC > 0 ? 1 : 0;
            item.PowerDC += it.DC > 0 ? 1 : 0;
            item.PowerStrength += it.Strength > 0 ? 1 : 0;
            item.PowerEnergy += it.Energy > 0 ? 1 : 0;
            item.PowerDexterity += it.Dexterity > 0 ? 1 : 0;
            item.PowerVitality += it.Vitality > 0 ? 1 : 0;
            session.Send(GameCmdResult.ReturnPowerEquipItemResult, item);
        }

        // For 20 diamonds, the item's added stats are rolled again: the (up to two) stats the client
        // marked with 1 get 1..10 each, the others none.
        [Handles(GameCmdEnums.ClearItem)]
        static void ClearItem(Session session, Request request)
        {
            HumItems asked = request.Payload<HumItems>();
            Hum hum = session.Hum;
            HumItems item = hum == null || asked == null ? null : World.CarriedItem(hum, asked.Idx);
            bool cleared = item != null && World.Pay(hum, 20);
            if (cleared)
            {
                int[] marked = { asked.AddDC, asked.AddAC, asked.AddEnergy, asked.AddMP, asked.AddDexterity, asked.AddHP, asked.AddStrength };
                item.AddDC = 0;
                item.AddAC = 0;
                item.AddEnergy = 0;
                item.AddMP = 0;
                item.AddDexterity = 0;
                item.AddHP = 0;
                item.AddStrength = 0;
                for (int stat = 0; stat < marked.Length; stat++)
                {
                    if (marked[stat] > 0)
                    {
                        AddStat(item, stat, session.World.Dice.Next(1, 11));
                    }
                }
            }
            session.Send(GameCmdResult.ReturnClearItemResult, cleared);
        }
    }
}
