// Part of the game server stand-in (stubs/GameServer): the main screen's requests: the character's
// data, bag, worn gear and skills, using, wearing, taking off and selling items, the warehouse, the
// shop, the bag clean-up and its settings, the level leaderboard and another player's data, the login
// broadcast and the system message.
// Item places (HumItems.StoreWhere): 0 the bag, 1..15 a worn slot (Catalogue.DressSlot), -1 the
// warehouse. Worn gear's stats are added to the character's Ability while it is worn.
using System;
using System.Collections.Generic;
using Components.Entities;
using Components.Enumerations;

namespace GameServerStandIn
{
    static class MainHandlers
    {
        const int InStore = -1;

        // The character this connection plays, if it is the one asked about.
        internal static Hum Playing(Session session, int humIdx)
        {
            return session.Hum != null && session.Hum.Data.nIdx == humIdx ? session.Hum : null;
        }

        // The same, by name; a request that names no one is taken as this connection's.
        internal static Hum PlayingNamed(Session session, string name)
        {
            return session.Hum != null && (string.IsNullOrEmpty(name) || session.Hum.Data.sChrName == name) ? session.Hum : null;
        }

        static List<HumItems> ItemsAt(Hum hum, Predicate<int> storeWhere)
        {
            return hum.Data.HumItemList.FindAll(x => storeWhere(x.StoreWhere) && x.Count > 0);
        }

        static HumItems ItemAt(Hum hum, HumItems asked, Predicate<int> storeWhere)
        {
            return asked == null ? null : hum.Data.HumItemList.Find(x => x.Idx == asked.Idx && storeWhere(x.StoreWhere) && x.Count > 0);
        }

        static bool BagFull(Hum hum)
        {
            return ItemsAt(hum, w => w == 0).Count >= Catalogue.BagSize;
        }

        // The bag and worn items, as the client's ReturnHumPackageAndDressInfo case reads them.
        internal static void SendPackageAndDress(Session session, Hum hum)
        {
            session.Send(GameCmdResult.ReturnHumPackageAndDressInfo, ItemsAt(hum, w => w >= 0));
        }

        static void SendSkillList(Session session, Hum hum)
        {
            session.Send(GameCmdResult.ReturnSkillList, hum.Data.HumMagics);
        }

        // A character's record for another screen: without its items and skills.
        internal static HumData Outline(HumData data)
        {
            HumData copy = World.Copy(data);
            copy.HumItemList = null;
            copy.HumMagics = null;
            return copy;
        }

        // Adds (sign 1) or removes (sign -1) a worn item's stats: the item's own and the copy's bonuses.
        static void Wear(Hum hum, HumItems item, int sign)
        {
            Ability a = hum.Data.ablility;
            Items d = item.Items ?? Catalogue.Item(item.ItemIdx);
            a.AC += sign * (d.AC + item.AddAC + item.PowerAC);
            a.DC += sign * (d.DC + item.AddDC + item.PowerDC);
            a.Strength += sign * (d.Strength + item.AddStrength + item.PowerStrength);
            a.Vitality += sign * (d.Vitality + item.AddVitality + item.PowerVitality);
            a.Energy += sign * (d.Energy + item.AddEnergy + item.PowerEnergy);
            a.Dexterity += sign * (d.Dexterity + item.AddDexterity + item.PowerDexterity);
            a.Hit += sign * (d.Hit + item.Hit);
            a.Blocking += sign * (d.Blocking + item.Blocking);
            a.Speed += sign * (d.Speed + item.Speed);
            a.MaxHp += sign * (item.AddHP + item.PowerHP);
            a.MaxMp += sign * (item.AddMP + item.PowerMP);
            a.MagicHit += sign * item.MagicHit;
            a.CritRate += sign * item.CritRate;
            a.MCritRate += sign * item.MCritRate;
            a.DCRate += sign * item.DCRate;
            a.MCRate += sign * item.MCRate;
            a.DCDamageRate += sign * item.DCDamageRate;
            a.MCDamageRate += sign * item.MCDamageRate;
            a.ReducedDamageRate += sign * item.ReducedDamageRate;
            a.AddDamageRate += sign * item.AddDamageRate;
            a.Hp = Math.Min(a.Hp, a.MaxHp);
            a.Mp = Math.Min(a.Mp, a.MaxMp);
        }

        // GameMainControl.CanDress: the item's job is a list of job digits, -1 any job.
        static bool JobFits(int job, int itemJob)
        {
            return itemJob == -1 || itemJob.ToString().Contains(job.ToString());
        }

        // Puts count of a catalogue item in the bag: onto a stack of it unless it is gear. False when
        // it needs a new cell and the bag is full.
        static bool AddToBag(World world, Hum hum, Items def, int count)
        {
            if (Catalogue.DressSlot(def.StdMode, hum.Data.HumItemList) == 0)
            {
                HumItems stack = hum.Data.HumItemList.Find(x => x.StoreWhere == 0 && x.ItemIdx == def.ItemID && x.Count > 0 && x.Locked == 0);
                if (stack != null)
                {
                    stack.Count += count;
                    return true;
                }
            }
            if (BagFull(hum))
            {
                return false;
            }
            world.GiveToBag(hum, def.ItemID, count);
            return true;
        }

        static void Sell(Hum hum, HumItems item)
        {
            hum.Data.HumItemList.Remove(item);
            hum.Data.nGold += item.Items.Price * item.Count;
        }

        // The quality code the auto-sell toggles name (GameMainControl.AutoSellItem: 0 white,
        // 1 blue, 2 yellow, 3 bottom, 4 book) for a bag item: a book is 4, gear its bonus tier as
        // GameMainControl.GetAddPoint ranks it (3 and above: 3); potions and materials have none (-1).
        static int Quality(HumItems item)
        {
            if (item.Items.StdMode == 4)
            {
                return 4;
            }
            if (Catalogue.DressSlot(item.Items.StdMode, new List<HumItems>()) == 0)
            {
                return -1;
            }
            if (item.DCDamageRate + item.MCDamageRate + item.CritRate + item.MCritRate + item.ReducedDamageRate > 0
                || item.Hit + item.MagicHit + item.DCRate + item.MCRate > 0)
            {
                return 3;
            }
            if (item.AddDexterity + item.AddEnergy + item.AddStrength + item.AddVitality + item.PowerEnergy + item.PowerStrength + item.PowerDexterity + item.PowerVitality > 0)
            {
                return 2;
            }
            if (item.AddAC + item.AddDC + item.PowerDC + item.PowerAC + item.AddMP + item.AddHP + item.PowerHP + item.PowerMP > 0)
            {
                return 1;
            }
            return 0;
        }

        [Handles(GameCmdEnums.GetUserHumData)]
        static void GetUserHumData(Session session, Request request)
        {
            HumInfo asked = request.Payload<HumInfo>();
            Hum hum = asked == null ? null : PlayingNamed(session, asked.sChrName);
            if (hum != null)
            {
                session.Send(GameCmdResult.returnHumData, hum.Data);
            }
        }

        [Handles(GameCmdEnums.GetHumPackageInfo)]
        static void GetHumPackageInfo(Session session, Request request)
        {
            HumDataIndex asked = request.Payload<HumDataIndex>();
            Hum hum = asked == null ? null : Playing(session, asked.nIdx);
            if (hum != null)
            {
                session.Send(GameCmdResult.ReturnHumPackageInfo, ItemsAt(hum, w => w == 0));
            }
        }

        [Handles(GameCmdEnums.GetHumDressInfo)]
        static void GetHumDressInfo(Session session, Request request)
        {
            HumDataIndex asked = request.Payload<HumDataIndex>();
            Hum hum = asked == null ? null : Playing(session, asked.nIdx);
            if (hum != null)
            {
                session.Send(GameCmdResult.ReturnHumDressInfo, ItemsAt(hum, w => w > 0));
            }
        }

        // The payload is the character's index (GameMainControl.ShowStore sends humData.nIdx).
        [Handles(GameCmdEnums.GetHumStoreInfo)]
        static void GetHumStoreInfo(Session session, Request request)
        {
            Hum hum = Playing(session, request.Payload<int>());
            if (hum != null)
            {
                session.Send(GameCmdResult.ReturnHumStoreInfo, ItemsAt(hum, w => w == InStore));
            }
        }

        [Handles(GameCmdEnums.GetSkillList)]
        static void GetSkillList(Session session, Request request)
        {
            HumDataIndex asked = request.Payload<HumDataIndex>();
            Hum hum = asked == null ? null : Playing(session, asked.nIdx);
            if (hum != null)
            {
                SendSkillList(session, hum);
            }
        }

        // A potion (StdMode 0) restores HP by its Vitality and MP by its Energy, up to the maximum; a
        // skill book (StdMode 4) of the character's job and level teaches its skill once. One is used up.
        [Handles(GameCmdEnums.UseItem)]
        static void UseItem(Session session, Request request)
        {
            Hum hum = session.Hum;
            HumItems item = hum == null ? null : ItemAt(hum, request.Payload<HumItems>(), w => w == 0);
            if (item == null)
            {
                return;
            }
            Ability a = hum.Data.ablility;
            bool used = false;
            bool learnt = false;
            if (item.Items.StdMode == 0)
            {
                a.Hp = Math.Min(a.MaxHp, a.Hp + item.Items.Vitality);
                a.Mp = Math.Min(a.MaxMp, a.Mp + item.Items.Energy);
                used = true;
            }
            else if (item.Items.StdMode == 4)
            {
                Magic magic = Catalogue.BookMagicList.Find(x => x.MagicName == item.Items.Name);
                if (magic != null && item.Items.Job == hum.Data.btJob && a.Level >= item.Items.NeedLevel
                    && !hum.Data.HumMagics.Exists(x => x.MagicID == magic.MagicID))
                {
                    hum.Data.HumMagics.Add(new HumMagic
                    {
                        HMIdx = session.World.NewMagicIdx(),
                        MagicID = magic.MagicID,
                        HumIdx = hum.Data.nIdx,
                        Level = 1,
                        MagicInfo = magic,
                        IsInUse = 1,
                    });
                    used = true;
                    learnt = true;
                }
            }
            if (used)
            {
                item.Count--;
                if (item.Count == 0)
                {
                    hum.Data.HumItemList.Remove(item);
                }
            }
            SendPackageAndDress(session, hum);
            if (learnt)
            {
                SendSkillList(session, hum);
            }
        }

        // Gear from the bag to its worn slot, if the job and level fit; what the slot held goes back
        // to the bag.
        [Handles(GameCmdEnums.DressItem)]
        static void DressItem(Session session, Request request)
        {
            Hum hum = session.Hum;
            HumItems item = hum == null ? null : ItemAt(hum, request.Payload<HumItems>(), w => w == 0);
            if (item == null)
            {
                return;
            }
            int slot = Catalogue.DressSlot(item.Items.StdMode, hum.Data.HumItemList);
            if (slot > 0 && JobFits(hum.Data.btJob, item.Items.Job) && hum.Data.ablility.Level >= item.Items.NeedLevel)
            {
                HumItems worn = hum.Data.HumItemList.Find(x => x.StoreWhere == slot);
                if (worn != null)
                {
                    Wear(hum, worn, -1);
                    worn.StoreWhere = 0;
                }
                item.StoreWhere = slot;
                item.IsNew = false;
                Wear(hum, item, 1);
            }
            SendPackageAndDress(session, hum);
        }

        [Handles(GameCmdEnums.DressOutItem)]
        static void DressOutItem(Session session, Request request)
        {
            Hum hum = session.Hum;
            HumItems item = hum == null ? null : ItemAt(hum, request.Payload<HumItems>(), w => w > 0);
            if (item == null)
            {
                return;
            }
            if (!BagFull(hum))
            {
                Wear(hum, item, -1);
                item.StoreWhere = 0;
            }
            SendPackageAndDress(session, hum);
        }

        // The whole stack, for its price in gold each; a locked item is not sold.
        [Handles(GameCmdEnums.SellItem)]
        static void SellItem(Session session, Request request)
        {
            Hum hum = session.Hum;
            HumItems item = hum == null ? null : ItemAt(hum, request.Payload<HumItems>(), w => w == 0);
            if (item == null)
            {
                return;
            }
            if (item.Locked == 0)
            {
                Sell(hum, item);
            }
            SendPackageAndDress(session, hum);
        }

        // No reply of its own: the client asks for the bag again right after.
        [Handles(GameCmdEnums.PutInStore)]
        static void PutInStore(Session session, Request request)
        {
            Hum hum = session.Hum;
            HumItems item = hum == null ? null : ItemAt(hum, request.Payload<HumItems>(), w => w == 0);
            if (item != null)
            {
                item.StoreWhere = InStore;
            }
        }

        // No reply of its own: the client asks for the warehouse again right after.
        [Handles(GameCmdEnums.PutOutStore)]
        static void PutOutStore(Session session, Request request)
        {
            Hum hum = session.Hum;
            HumItems item = hum == null ? null : ItemAt(hum, request.Payload<HumItems>(), w => w == InStore);
            if (item != null && !BagFull(hum))
            {
                item.StoreWhere = 0;
            }
        }

        // The catalogue's shop items (IsInShop > 0) of the asked StdMode, one of each.
        [Handles(GameCmdEnums.GetShopItems)]
        static void GetShopItems(Session session, Request request)
        {
            int stdMode = request.Payload<int>();
            List<HumItems> list = new List<HumItems>();
            foreach (Items def in Catalogue.ItemList)
            {
                if (def.IsInShop > 0 && def.StdMode == stdMode)
                {
                    list.Add(new HumItems { ItemIdx = def.ItemID, Items = def, Count = 1 });
                }
            }
            session.Send(GameCmdResult.ReturnShopItems, list);
        }

        // Pays in the item's currency, as the client's shop reads it (IsInShop 1 Price in gold,
        // 2 Stock in diamonds, 3 HonorPrice in honour, 4 Stock in bound diamonds), and adds the item.
        [Handles(GameCmdEnums.BuyItemInShop)]
        static void BuyItemInShop(Session session, Request request)
        {
            Hum hum = session.Hum;
            HumItems asked = request.Payload<HumItems>();
            Items def = asked == null ? null : Catalogue.Item(asked.ItemIdx);
            if (hum == null || def == null || def.IsInShop <= 0)
            {
                return;
            }
            int count = Math.Max(1, asked.Count);
            HumData data = hum.Data;
            int price;
            int have;
            switch (def.IsInShop)
            {
                case 1: price = def.Price; have = data.nGold; break;
                case 2: price = def.Stock; have = data.nGameDiamond; break;
                case 3: price = def.HonorPrice; have = data.nIncSpell; break;
                default: price = def.Stock; have = data.nBindDiamond; break;
            }
            price *= count;
            if (price <= have && AddToBag(session.World, hum, def, count))
            {
                switch (def.IsInShop)
                {
                    case 1: data.nGold -= price; break;
                    case 2: data.nGameDiamond -= price; break;
                    case 3: data.nIncSpell -= price; break;
                    default: data.nBindDiamond -= price; break;
                }
            }
            SendPackageAndDress(session, hum);
        }

        // Sells every unlocked bag item of the qualities listed in sChrName ("0,1,4"; "-1" none).
        [Handles(GameCmdEnums.ClearPacage)]
        static void ClearPacage(Session session, Request request)
        {
            HumDataIndex asked = request.Payload<HumDataIndex>();
            Hum hum = asked == null ? null : Playing(session, asked.nIdx);
            if (hum == null)
            {
                return;
            }
            List<string> codes = new List<string>((asked.sChrName ?? string.Empty).Split(','));
            foreach (HumItems item in ItemsAt(hum, w => w == 0))
            {
                int quality = Quality(item);
                if (quality >= 0 && item.Locked == 0 && codes.Contains(quality.ToString()))
                {
                    Sell(hum, item);
                }
            }
            SendPackageAndDress(session, hum);
        }

        // Kept with the character (HumData.ClearItemSet); no reply.
        [Handles(GameCmdEnums.SaveItemsClearSettings)]
        static void SaveItemsClearSettings(Session session, Request request)
        {
            ItemClearSettings asked = request.Payload<ItemClearSettings>();
            Hum hum = asked == null ? null : PlayingNamed(session, asked.sChrName);
            if (hum != null)
            {
                hum.Data.ClearItemSet = asked.Settings;
            }
        }

        // Switches a skill on or off; the skill list answers it.
        [Handles(GameCmdEnums.UseSkill)]
        static void UseSkill(Session session, Request request)
        {
            HumMagicIndex asked = request.Payload<HumMagicIndex>();
            Hum hum = asked == null ? null : Playing(session, asked.HumIdx);
            HumMagic magic = hum == null ? null : hum.Data.HumMagics.Find(x => x.MagicID == asked.MagicID);
            if (magic == null)
            {
                return;
            }
            magic.IsInUse = asked.IsInUse == 1 ? 1 : 0;
            SendSkillList(session, hum);
        }

        // The client's training of its skills (GameData.UpdateHumMagicTrainPoint counts casts); no reply.
        [Handles(GameCmdEnums.UpdateHumMagicTrainPoint)]
        static void UpdateHumMagicTrainPoint(Session session, Request request)
        {
            List<HumMagic> asked = request.Payload<List<HumMagic>>();
            if (session.Hum == null || asked == null)
            {
                return;
            }
            foreach (HumMagic trained in asked)
            {
                HumMagic magic = session.Hum.Data.HumMagics.Find(x => x.MagicID == trained.MagicID);
                if (magic != null)
                {
                    magic.TrainPoint = trained.TrainPoint;
                    magic.TrainLevel = trained.TrainLevel;
                }
            }
        }

        // The first N characters by level, then experience.
        [Handles(GameCmdEnums.GetTopLevelHumData)]
        static void GetTopLevelHumData(Session session, Request request)
        {
            int count = request.Payload<int>();
            List<Hum> hums = new List<Hum>(session.World.Hums.Values);
            hums.Sort((x, y) =>
            {
                int byLevel = y.Data.ablility.Level.CompareTo(x.Data.ablility.Level);
                return byLevel != 0 ? byLevel : y.Data.ablility.Exp.CompareTo(x.Data.ablility.Exp);
            });
            List<HumData> list = new List<HumData>();
            for (int i = 0; i < hums.Count && i < count; i++)
            {
                list.Add(Outline(hums[i].Data));
            }
            session.Send(GameCmdResult.ReturnTopLevelHumData, list);
        }

        [Handles(GameCmdEnums.GetOtherUserHumData)]
        static void GetOtherUserHumData(Session session, Request request)
        {
            HumInfo asked = request.Payload<HumInfo>();
            Hum other = asked == null ? null : session.World.FindHumByName(asked.sChrName);
            if (other != null)
            {
                session.Send(GameCmdResult.ReturnOtherUserHumData, Outline(other.Data));
            }
        }

        [Handles(GameCmdEnums.GetOtherHumDressInfo)]
        static void GetOtherHumDressInfo(Session session, Request request)
        {
            HumDataIndex asked = request.Payload<HumDataIndex>();
            Hum other = asked == null ? null : session.World.FindHum(asked.nIdx);
            if (other != null)
            {
                session.Send(GameCmdResult.ReturnOtherHumDressInfo, ItemsAt(other, w => w > 0));
            }
        }

        // The login broadcast: every other player in the game is told.
        [Handles(GameCmdEnums.GetUserName)]
        static void GetUserName(Session session, Request request)
        {
            string name = request.Payload<string>();
            if (PlayingNamed(session, name) == null)
            {
                return;
            }
            string message = "【系统】：玩家【" + name + "】进入了游戏！";
            foreach (Session other in session.World.Sessions)
            {
                if (other != session && other.Hum != null)
                {
                    other.Send(GameCmdResult.ReturnBroadCastMassage, message);
                }
            }
        }

        // The system message: the server's name and how many players are in the game now.
        [Handles(GameCmdEnums.GetBroadCastMassage)]
        static void GetBroadCastMassage(Session session, Request request)
        {
            int playing = session.World.Sessions.FindAll(x => x.Hum != null).Count;
            session.Send(GameCmdResult.ReturnBroadCastMassage, "【系统】：欢迎来到" + Catalogue.ServerName + "，当前在线" + playing + "人。");
        }
    }
}
