// Part of the game server stand-in (stubs/GameServer): the auction house: count and list listings
// by type, level and name, ten a page, newest first; put an item up for diamonds; buy another
// player's listing; take one's own back after 24 hours.
using System;
using System.Collections.Generic;
using Components.Entities;
using Components.Enumerations;

namespace GameServerStandIn
{
    static class SaleHandlers
    {
        const int PageSize = 10;

        // StdMode kinds of the type buttons (GameMainControl.AddSaleButtonTools): 1 weapons,
        // 2 jewellery and special rings, 3 armour, 4 materials, 5 the rest.
        static readonly int[][] Kinds =
        {
            new[] { 1, 2, 3, 5, 6, 17 },
            new[] { 19, 20, 21, 22, 23, 24, 26, 30, 54, 56 },
            new[] { 10, 11, 15, 16, 50, 51, 52, 53 },
            new[] { 7, 25, 43, 55 },
        };

        static bool OfType(Sale sale, int typeId)
        {
            if (typeId == -1)
            {
                return true;
            }
            if (typeId < 0)
            {
                // "My listings": the negative of the seller's character index.
                return sale.SalerId == -typeId;
            }
            int stdMode = sale.HumItems.Items.StdMode;
            if (typeId >= 1 && typeId <= Kinds.Length)
            {
                return Array.IndexOf(Kinds[typeId - 1], stdMode) >= 0;
            }
            foreach (int[] kind in Kinds)
            {
                if (Array.IndexOf(kind, stdMode) >= 0)
                {
                    return false;
                }
            }
            return true;
        }

        // Listings of the type, up to the item level, whose item name holds the text; newest first.
        static List<Sale> Matching(World world, SaleType type)
        {
            List<Sale> list = new List<Sale>();
            for (int i = world.Sales.Count - 1; i >= 0; i--)
            {
                Sale sale = world.Sales[i];
                Items item = sale.HumItems.Items;
                if (OfType(sale, type.TypeId) && item.NeedLevel <= type.ItemLevel
                    && (string.IsNullOrEmpty(type.ItemName) || item.Name.Contains(type.ItemName)))
                {
                    list.Add(sale);
                }
            }
            return list;
        }

        static List<Sale> Page(World world, SaleType type)
        {
            List<Sale> list = Matching(world, type);
            int start = Math.Max(type.PageIndex, 0) * PageSize;
            return start >= list.Count ? new List<Sale>() : list.GetRange(start, Math.Min(PageSize, list.Count - start));
        }

        [Handles(GameCmdEnums.GetSaleTotalCountNew)]
        static void GetSaleTotalCountNew(Session session, Request request)
        {
            SaleType type = request.Payload<SaleType>() ?? new SaleType { TypeId = -1, ItemLevel = int.MaxValue };
            session.Send(GameCmdResult.ReturnSaleTotalCount, Matching(session.World, type).Count);
        }

        [Handles(GameCmdEnums.GetSaleList)]
        static void GetSaleList(Session session, Request request)
        {
            SaleType type = request.Payload<SaleType>() ?? new SaleType { TypeId = -1, ItemLevel = int.MaxValue };
            session.Send(GameCmdResult.GetSaleListResult, Page(session.World, type));
        }

        // The seller's bag item (by Idx) goes up, whole or part of its stack, for the price in
        // diamonds; the fee is 1 diamond. Locked and special items (StdMode 13, 43) are refused, as
        // the client refuses them. The answer is the first page of all listings; the bag push shows
        // the stack that is left.
        [Handles(GameCmdEnums.PutInSale)]
        static void PutInSale(Session session, Request request)
        {
            Sale asked = request.Payload<Sale>();
            Hum hum = session.Hum;
            World world = session.World;
            if (hum == null)
            {
                return;
            }
            HumItems item = asked == null || asked.HumItems == null ? null
                : hum.Data.HumItemList.Find(x => x.Idx == asked.HumItems.Idx && x.StoreWhere == 0 && x.Count > 0);
            int count = asked == null || asked.HumItems == null ? 0 : asked.HumItems.Count;
            if (item != null && item.Locked != 1 && item.Items.StdMode != 13 && item.Items.StdMode != 43
                && count >= 1 && count <= item.Count && asked.Diamond >= 1 && World.Pay(hum, 1))
            {
                HumItems listed = item;
                if (count == item.Count)
                {
                    hum.Data.HumItemList.Remove(item);
                }
                else
                {
                    item.Count -= count;
                    listed = World.Copy(item);
                    listed.Idx = world.NewItemIdx();
                    listed.Count = count;
                }
                listed.StoreWhere = -11;
                world.Sales.Add(new Sale
                {
                    Id = world.NewSaleId(),
                    Diamond = asked.Diamond,
                    AddTime = DateTime.Now,
                    HumItems = listed,
                    Saler = hum.Data.sChrName,
                    SalerId = hum.Data.nIdx,
                });
            }
            session.Send(GameCmdResult.PutInSaleResult, Page(world, new SaleType { TypeId = -1, ItemLevel = int.MaxValue }));
            MainHandlers.SendPackageAndDress(session, hum);
        }

        // No reply case: the buyer pays the price to the seller and the item goes to the buyer's bag.
        // The buyer's bag and data show it; the seller, if playing, gets its data.
        [Handles(GameCmdEnums.BuySaleItem)]
        static void BuySaleItem(Session session, Request request)
        {
            Sale asked = request.Payload<Sale>();
            Hum buyer = session.Hum;
            World world = session.World;
            Sale sale = asked == null ? null : world.Sales.Find(x => x.Id == asked.Id);
            if (buyer == null || sale == null || sale.SalerId == buyer.Data.nIdx || !World.Pay(buyer, sale.Diamond))
            {
                return;
            }
            world.Sales.Remove(sale);
            Hum seller = world.FindHum(sale.SalerId);
            if (seller != null)
            {
                seller.Data.nGameDiamond += sale.Diamond;
            }
            HumItems item = sale.HumItems;
            item.HumIdx = buyer.Data.nIdx;
            item.StoreWhere = 0;
            item.IsNew = true;
            buyer.Data.HumItemList.Add(item);
            MainHandlers.SendPackageAndDress(session, buyer);
            session.Send(GameCmdResult.returnHumData, buyer.Data);
            Session sellerSession = seller == null ? null : world.SessionPlaying(seller);
            if (sellerSession != null)
            {
                sellerSession.Send(GameCmdResult.returnHumData, seller.Data);
            }
        }

        // No reply case: the seller's own listing, 24 hours after it went up, comes back to the bag.
        [Handles(GameCmdEnums.CancleSaleItem)]
        static void CancleSaleItem(Session session, Request request)
        {
            Sale asked = request.Payload<Sale>();
            Hum hum = session.Hum;
            World world = session.World;
            Sale sale = asked == null ? null : world.Sales.Find(x => x.Id == asked.Id);
            if (hum == null || sale == null || sale.SalerId != hum.Data.nIdx || (DateTime.Now - sale.AddTime).TotalHours < 24)
            {
                return;
            }
            world.Sales.Remove(sale);
            sale.HumItems.StoreWhere = 0;
            hum.Data.HumItemList.Add(sale.HumItems);
            MainHandlers.SendPackageAndDress(session, hum);
        }
    }
}
