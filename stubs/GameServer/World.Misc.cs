// Part of the game server stand-in (stubs/GameServer): the state of the main screen's smaller jobs
// (sign-in and draw days, referrals and shares, recharge orders and claimed chests, auction listings,
// feedback to the GM, offline auto-fights), and the bag moves the crafting, auction and reward
// handlers share. Lock the World to use it (handlers already do).
using System;
using System.Collections.Generic;
using Components.Entities;

namespace GameServerStandIn
{
    public sealed partial class World
    {
        int lastOrderId;
        int lastSaleId;

        public readonly Random Dice = new Random();

        // Draw days by character index (the sign-in day is HumData.SignTime).
        public readonly Dictionary<int, DateTime> DrawDays = new Dictionary<int, DateTime>();

        // Referrals: account id -> the account id it named with a "SHARE<id>" code.
        public readonly Dictionary<int, int> Referrers = new Dictionary<int, int>();

        // ShareGame: the times each character shared the game.
        public readonly Dictionary<int, List<DateTime>> Shares = new Dictionary<int, List<DateTime>>();

        // Recharge orders (WeChat and in-app); none is ever paid.
        public readonly List<IAPLog> PayOrders = new List<IAPLog>();

        // Recharge chests claimed: character index -> reward levels.
        public readonly Dictionary<int, HashSet<int>> ClaimedChests = new Dictionary<int, HashSet<int>>();

        // Auction listings, oldest first; each holds its item (StoreWhere -11).
        public readonly List<Sale> Sales = new List<Sale>();

        public readonly List<GMMessage> GMMessages = new List<GMMessage>();

        // AutoFight: the last offline fight each character asked for, by character index; the
        // OffLineTime is the server's clock when the request came. Whoever answers the next login's
        // GetAutoFightResult reads (and removes) it.
        public readonly Dictionary<int, AutoFight> OfflineFights = new Dictionary<int, AutoFight>();

        public int NewOrderId()
        {
            return ++lastOrderId;
        }

        public int NewSaleId()
        {
            return ++lastSaleId;
        }

        // How many of the item the character holds in the bag.
        public static int BagCount(Hum hum, int itemId)
        {
            int count = 0;
            foreach (HumItems item in hum.Data.HumItemList)
            {
                if (item.StoreWhere == 0 && item.ItemIdx == itemId)
                {
                    count += item.Count;
                }
            }
            return count;
        }

        // Takes count of the item from the bag (caller checked BagCount); emptied stacks are removed.
        public static void TakeFromBag(Hum hum, int itemId, int count)
        {
            foreach (HumItems item in hum.Data.HumItemList.ToArray())
            {
                if (count == 0)
                {
                    break;
                }
                if (item.StoreWhere != 0 || item.ItemIdx != itemId)
                {
                    continue;
                }
                int taken = Math.Min(count, item.Count);
                item.Count -= taken;
                count -= taken;
                if (item.Count == 0)
                {
                    hum.Data.HumItemList.Remove(item);
                }
            }
        }

        // Puts a new stack of the item in the bag and returns it.
        public HumItems GiveToBag(Hum hum, int itemId, int count)
        {
            HumItems item = new HumItems
            {
                Idx = NewItemIdx(),
                HumIdx = hum.Data.nIdx,
                ItemIdx = itemId,
                Items = Catalogue.Item(itemId),
                Count = count,
                StoreWhere = 0,
                IsNew = true,
            };
            hum.Data.HumItemList.Add(item);
            return item;
        }

        // The character's item of that Idx in the bag or worn (StoreWhere >= 0), or null.
        public static HumItems CarriedItem(Hum hum, string idx)
        {
            return hum.Data.HumItemList.Find(x => x.Idx == idx && x.StoreWhere >= 0 && x.Count > 0);
        }

        // Pays diamonds if the character has them.
        public static bool Pay(Hum hum, int diamonds)
        {
            if (hum.Data.nGameDiamond < diamonds)
            {
                return false;
            }
            hum.Data.nGameDiamond -= diamonds;
            return true;
        }
    }
}
