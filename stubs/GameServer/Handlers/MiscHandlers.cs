// Part of the game server stand-in (stubs/GameServer): the main screen's smaller jobs: daily sign-in,
// gift codes, referral and sharing, recharge orders and their chests, change of job, attribute
// points, the lucky draw, feedback to the GM, chat, and the offline auto-fight request.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Components.Entities;
using Components.Enumerations;
using static GameServerStandIn.MainHandlers;

namespace GameServerStandIn
{
    static class MiscHandlers
    {
        // What an account earns each time another account names it with its "SHARE<id>" code.
        const int ReferralReward = 50;

        // The recharge totals (HumData.nBindDiamond) at which chests 1..7 open: the bands
        // GameMainControl.ShowIap fills its slider against.
        static readonly int[] ChestTotals = { 1000, 5000, 25000, 50000, 100000, 150000, 200000 };

        static readonly int[] DrawPool = { 200, 201, 202, 207, 211, 213 };

        static Users AccountOf(World world, Hum hum)
        {
            Users account;
            world.Accounts.TryGetValue(hum.Info.nAccount, out account);
            return account;
        }

        // The vip level GameMainControl.GetVipLevel gives for the same amount.
        static int VipLevel(int vipMoney)
        {
            int[] steps = { 50, 100, 200, 400, 800, 1500, 3000, 6000, 12000, 25000 };
            int level = 0;
            while (level < steps.Length && vipMoney >= steps[level])
            {
                level++;
            }
            return level;
        }

        // Once a day: the rewards GameMainControl.ShowPanelSign previews (by level and vip level).
        [Handles(GameCmdEnums.HumSign)]
        static void HumSign(Session session, Request request)
        {
            HumSign asked = request.Payload<HumSign>();
            Hum hum = asked == null ? null : Playing(session, asked.HumIdx);
            if (hum == null || hum.Data.SignTime.Date == DateTime.Today)
            {
                session.Send(GameCmdResult.ReturnHumSignResult, false);
                return;
            }
            hum.Data.SignTime = DateTime.Now;
            int level = hum.Data.ablility.Level;
            int count1 = level < 100 ? 10 : level <= 1000 ? 10 + 5 * ((level - 1) / 100) : 2;
            session.World.GiveToBag(hum, 212, count1);
            int vip = VipLevel(hum.Data.nBindGold);
            if (vip >= 5)
            {
                session.World.GiveToBag(hum, 213, (vip - 4) * 10);
                session.World.GiveToBag(hum, 209, Math.Min(vip - 2, 8));
                session.World.GiveToBag(hum, 214, vip - 4);
            }
            session.Send(GameCmdResult.ReturnHumSignResult, true);
        }

        // The stand-in holds no gift codes, so every code check fails. A "SHARE<id>" code with the
        // password the share text gives (123456) still records that this account named account
        // <id>, once, which is what referral counts and rewards come from.
        [Handles(GameCmdEnums.CheckCDK)]
        static void CheckCDK(Session session, Request request)
        {
            CDK asked = request.Payload<CDK>();
            World world = session.World;
            int referrerId;
            if (asked != null && session.Account != null && asked.cdk != null && asked.cdk.StartsWith("SHARE")
                && asked.PWD == "123456" && int.TryParse(asked.cdk.Substring(5), out referrerId)
                && referrerId != session.Account.Userid && !world.Referrers.ContainsKey(session.Account.Userid))
            {
                foreach (Users account in world.Accounts.Values)
                {
                    if (account.Userid == referrerId)
                    {
                        world.Referrers[session.Account.Userid] = referrerId;
                        account.Ubalance += ReferralReward;
                        break;
                    }
                }
            }
            session.Send(GameCmdResult.ReturnCheckCDKResult, false);
        }

        // The number of accounts that named the account of the character asked about.
        [Handles(GameCmdEnums.GetTuijianNum)]
        static void GetTuijianNum(Session session, Request request)
        {
            World world = session.World;
            Hum hum = world.FindHumByName(request.Payload<string>());
            Users account = hum == null ? null : AccountOf(world, hum);
            int count = 0;
            if (account != null)
            {
                foreach (int referrer in world.Referrers.Values)
                {
                    if (referrer == account.Userid)
                    {
                        count++;
                    }
                }
            }
            session.Send(GameCmdResult.ReturnTuijianNumResult, count);
        }

        // No reply case: the share is recorded.
        [Handles(GameCmdEnums.ShareGame)]
        static void ShareGame(Session session, Request request)
        {
            Hum hum = Playing(session, request.Payload<int>());
            if (hum == null)
            {
                return;
            }
            List<DateTime> times;
            if (!session.World.Shares.TryGetValue(hum.Data.nIdx, out times))
            {
                times = new List<DateTime>();
                session.World.Shares[hum.Data.nIdx] = times;
            }
            times.Add(DateTime.Now);
        }

        // Pays the account's unclaimed referral diamonds (Ubalance) to the character playing and
        // answers the account, without its password; returnHumData shows the diamonds.
        [Handles(GameCmdEnums.GetTuijianReward)]
        static void GetTuijianReward(Session session, Request request)
        {
            Hum hum = PlayingNamed(session, request.Payload<string>());
            Users account = hum == null ? null : AccountOf(session.World, hum);
            if (account == null)
            {
                return;
            }
            hum.Data.nGameDiamond += account.Ubalance;
            account.TotalReward += account.Ubalance;
            account.Ubalance = 0;
            Users reply = World.Copy(account);
            reply.Upwd = null;
            reply.RePwd = null;
            session.Send(GameCmdResult.ReturnGetTuijianReward, reply);
            session.Send(GameCmdResult.returnHumData, hum.Data);
        }

        // Chests 1..7 by the character's recharge total: State 0 open to claim, 1 claimed; a chest
        // not reached yet is left out.
        static List<ReWardSign> ChestStates(World world, Hum hum)
        {
            HashSet<int> claimed;
            world.ClaimedChests.TryGetValue(hum.Data.nIdx, out claimed);
            List<ReWardSign> list = new List<ReWardSign>();
            for (int level = 1; level <= ChestTotals.Length; level++)
            {
                if (hum.Data.nBindDiamond >= ChestTotals[level - 1])
                {
                    list.Add(new ReWardSign { HumIdx = hum.Data.nIdx, RewardLevel = level, State = claimed != null && claimed.Contains(level) ? 1 : 0 });
                }
            }
            return list;
        }

        [Handles(GameCmdEnums.GetMoneyRewardList)]
        static void GetMoneyRewardList(Session session, Request request)
        {
            Hum hum = PlayingNamed(session, request.Payload<string>());
            if (hum != null)
            {
                session.Send(GameCmdResult.ReturnMoneyRewardList, ChestStates(session.World, hum));
            }
        }

        // No reply case: a reached, unclaimed chest gives the item GameMainControl.DescrRewardItem
        // previews (levels 3 and up with its rare bonuses); the bag and the chest list show it.
        [Handles(GameCmdEnums.GetMoneyReward)]
        static void GetMoneyReward(Session session, Request request)
        {
            ReWardSign asked = request.Payload<ReWardSign>();
            Hum hum = asked == null ? null : Playing(session, asked.HumIdx);
            World world = session.World;
            if (hum == null || !ChestStates(world, hum).Exists(x => x.RewardLevel == asked.RewardLevel && x.State == 0))
            {
                return;
            }
            HashSet<int> claimed;
            if (!world.ClaimedChests.TryGetValue(hum.Data.nIdx, out claimed))
            {
                claimed = new HashSet<int>();
                world.ClaimedChests[hum.Data.nIdx] = claimed;
            }
            claimed.Add(asked.RewardLevel);
            int itemId;
            switch (asked.RewardLevel)
            {
                case 6:
                    int job = hum.Data.btJob;
                    itemId = job == 0 ? 220 : job == 8 ? 222 : job == 6 ? 223 : 221;
                    break;
                case 7:
                    itemId = 224;
                    break;
                default:
                    itemId = 214 + asked.RewardLevel;
                    break;
            }
            HumItems item = world.GiveToBag(hum, itemId, 1);
            if (asked.RewardLevel >= 3)
            {
                item.AddAC = 3000;
                item.AddDC = 3000;
                item.AddHP = 30000;
                item.AddMP = 30000;
                item.AddStrength = 3000;
                item.AddEnergy = 3000;
                item.AddDexterity = 3000;
                item.AddVitality = 3000;
                item.Hit = 5;
                item.MagicHit = 5;
                item.DCRate = 5;
                item.MCRate = 5;
                item.CritRate = 5;
                item.MCritRate = 5;
                item.DCDamageRate = 5;
                item.MCDamageRate = 5;
                item.Luck = 1;
            }
            SendPackageAndDress(session, hum);
            session.Send(GameCmdResult.ReturnMoneyRewardList, ChestStates(world, hum));
        }

        static IAPLog NewOrder(Session session, IAPLog asked)
        {
            Hum hum = asked == null ? null : Playing(session, asked.HumIdx);
            if (hum == null || asked.Money <= 0)
            {
                return null;
            }
            IAPLog order = new IAPLog
            {
                Id = session.World.NewOrderId(),
                HumIdx = hum.Data.nIdx,
                GoodsId = asked.GoodsId,
                Money = asked.Money,
                TransactionID = asked.TransactionID,
                IAPState = "未支付",
                CreateTime = DateTime.Now,
            };
            session.World.PayOrders.Add(order);
            return order;
        }

        // Makes the order and answers it as the WeChat prepay reply the client reads: the order id
        // in noncestr, a sign over the order's fields. The stand-in has no WeChat merchant account,
        // so the order is never paid.
        [Handles(GameCmdEnums.CreateWeixinPayLog)]
        static void CreateWeixinPayLog(Session session, Request request)
        {
            IAPLog order = NewOrder(session, request.Payload<IAPLog>());
            if (order == null)
            {
                session.Send(GameCmdResult.ReturnCreateWeixinPayLogResult, string.Empty);
                return;
            }
            WeixinPay pay = new WeixinPay
            {
                prepayid = "PREPAY" + order.Id.ToString("D8"),
                noncestr = order.Id.ToString(),
                timestamp = new DateTimeOffset(order.CreateTime).ToUnixTimeSeconds().ToString(),
            };
            pay.sign = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(pay.prepayid + "&" + pay.noncestr + "&" + pay.timestamp + "&" + order.GoodsId + "&" + order.Money)));
            session.Send(GameCmdResult.ReturnCreateWeixinPayLogResult, JsonSerializer.Serialize(pay, new JsonSerializerOptions { IncludeFields = true }));
        }

        [Handles(GameCmdEnums.CreateIAPLog)]
        static void CreateIAPLog(Session session, Request request)
        {
            IAPLog order = NewOrder(session, request.Payload<IAPLog>());
            session.Send(GameCmdResult.ReturnCreateIAPLogResult, order == null ? 0 : order.Id);
        }

        // A payment check: no payment ever reaches the stand-in, so none is confirmed.
        [Handles(GameCmdEnums.CheckIAP)]
        static void CheckIAP(Session session, Request request)
        {
            session.Send(GameCmdResult.ReturnCheckIAPResult, false);
        }

        // No reply case: for 1000 diamonds the character takes the job asked (nIdx) and loses its
        // skills, as the confirm text says; returnHumData shows it.
        [Handles(GameCmdEnums.ChangeJob)]
        static void ChangeJob(Session session, Request request)
        {
            HumDataIndex asked = request.Payload<HumDataIndex>();
            Hum hum = asked == null ? null : PlayingNamed(session, asked.sChrName);
            if (hum == null || asked.nIdx < 0 || asked.nIdx > 8 || asked.nIdx == hum.Data.btJob || !World.Pay(hum, 1000))
            {
                return;
            }
            hum.Data.btJob = asked.nIdx;
            hum.Data.NakeAblility.Job = asked.nIdx;
            hum.Data.HumMagics.Clear();
            session.Send(GameCmdResult.returnHumData, hum.Data);
        }

        // Spends level-up points on the four attributes asked; more than the points left changes
        // nothing. The character's data answers either way.
        [Handles(GameCmdEnums.AddHumPoint)]
        static void AddHumPoint(Session session, Request request)
        {
            NakeAbil asked = request.Payload<NakeAbil>();
            Hum hum = asked == null ? null : Playing(session, asked.Idx);
            if (hum == null)
            {
                return;
            }
            Ability ab = hum.Data.ablility;
            int total = asked.Strength + asked.Dexterity + asked.Vitality + asked.Energy;
            if (asked.Strength >= 0 && asked.Dexterity >= 0 && asked.Vitality >= 0 && asked.Energy >= 0 && total <= ab.LevelUpPoint)
            {
                ab.LevelUpPoint -= total;
                ab.Strength += asked.Strength;
                ab.StrengthPoint += asked.Strength;
                ab.Dexterity += asked.Dexterity;
                ab.DexterityPoint += asked.Dexterity;
                ab.Vitality += asked.Vitality;
                ab.VitalityPoint += asked.Vitality;
                ab.Energy += asked.Energy;
                ab.EnergyPoint += asked.Energy;
            }
            session.Send(GameCmdResult.ReturnAddHumPointResult, hum.Data);
        }

        // Gives back the points spent on attributes, for 100 diamonds a point; without the diamonds
        // nothing changes. The character's data answers either way.
        [Handles(GameCmdEnums.ClearHumPoint)]
        static void ClearHumPoint(Session session, Request request)
        {
            Hum hum = Playing(session, request.Payload<int>());
            if (hum == null)
            {
                return;
            }
            Ability ab = hum.Data.ablility;
            int spent = ab.StrengthPoint + ab.DexterityPoint + ab.VitalityPoint + ab.EnergyPoint;
            if (spent > 0 && World.Pay(hum, spent * 100))
            {
                ab.Strength -= ab.StrengthPoint;
                ab.Dexterity -= ab.DexterityPoint;
                ab.Vitality -= ab.VitalityPoint;
                ab.Energy -= ab.EnergyPoint;
                ab.StrengthPoint = 0;
                ab.DexterityPoint = 0;
                ab.VitalityPoint = 0;
                ab.EnergyPoint = 0;
                ab.LevelUpPoint += spent;
            }
            session.Send(GameCmdResult.ReturnClearHumPointResult, hum.Data);
        }

        // One draw a day: an item from the draw pool, into the bag.
        [Handles(GameCmdEnums.StartDraw)]
        static void StartDraw(Session session, Request request)
        {
            Hum hum = Playing(session, request.Payload<int>());
            if (hum == null)
            {
                return;
            }
            World world = session.World;
            DateTime last;
            if (world.DrawDays.TryGetValue(hum.Data.nIdx, out last) && last.Date == DateTime.Today)
            {
                session.Send(GameCmdResult.ReturnDrawResult, "今天已经抽过奖了，明天再来吧！");
                return;
            }
            world.DrawDays[hum.Data.nIdx] = DateTime.Now;
            HumItems item = world.GiveToBag(hum, DrawPool[world.Dice.Next(DrawPool.Length)], 1);
            session.Send(GameCmdResult.ReturnDrawResult, "恭喜你抽中了" + item.Items.Name + "！");
        }

        // Feedback is kept for the GM; an empty one is refused.
        [Handles(GameCmdEnums.SendGMMessage)]
        static void SendGMMessage(Session session, Request request)
        {
            GMMessage asked = request.Payload<GMMessage>();
            Hum hum = asked == null ? null : Playing(session, asked.HumIdx);
            bool kept = hum != null && !string.IsNullOrEmpty(asked.Message);
            if (kept)
            {
                session.World.GMMessages.Add(new GMMessage { Id = session.World.GMMessages.Count + 1, HumIdx = hum.Data.nIdx, Message = asked.Message, AddTime = DateTime.Now });
            }
            session.Send(GameCmdResult.ReturnSendGMMessageResult, kept);
        }

        // The line goes to every connection playing a character, the speaker's included.
        [Handles(GameCmdEnums.SpeakBroadCast)]
        static void SpeakBroadCast(Session session, Request request)
        {
            Speak asked = request.Payload<Speak>();
            Hum hum = asked == null ? null : Playing(session, asked.HumIdx);
            if (hum == null || string.IsNullOrEmpty(asked.SpeakContent))
            {
                return;
            }
            string line = "[" + hum.Data.sChrName + "]：" + asked.SpeakContent;
            foreach (Session other in session.World.Sessions)
            {
                if (other.Hum != null)
                {
                    other.Send(GameCmdResult.ReturnSpeakResult, line);
                }
            }
        }

        // No reply (the client quits at once): the request is kept in World.OfflineFights, by the
        // server's clock, for the next login's GetAutoFightResult.
        [Handles(GameCmdEnums.AutoFight)]
        static void AutoFight(Session session, Request request)
        {
            AutoFight asked = request.Payload<AutoFight>();
            Hum hum = asked == null ? null : PlayingNamed(session, asked.sChrName);
            if (hum == null || hum.Data.TotalFightCount <= 0)
            {
                return;
            }
            session.World.OfflineFights[hum.Data.nIdx] = new AutoFight { sChrName = hum.Data.sChrName, MapCode = asked.MapCode, OffLineTime = DateTime.Now };
        }
    }
}
