/*
 * Covers the rest of the main screen's features. The player uses the client's buttons while the
 * test sets diamonds, items and the picked item directly, and a second player, where needed, is a
 * Peer sending the client's Operations requests. Diamonds are written both to the server and to
 * the client's copy because some buttons check the client's copy before sending anything, so their
 * refusals show without waiting for a reply. Outcomes are read from floated messages, labels and
 * bag counts on the server, each server read taken under a lock on W.
 */
using System.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Components.Entities;
using Components.Enumerations;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ServerWorld = GameServerStandIn.World;

// The main screen's remaining jobs: the player acts through the client; a second player, where a
// job needs one, is a Peer driven with the client's Operations.
public class MoreJobsTests : ClientHarness
{

    static string Enter()
    {
        // Unlike the main-screen tests, the cached lists are not cleared, so checks here wait on
        // server state or labels rather than on list replies.
        string name = NewName("mj");
        EnterMainScreen(name);
        return name;
    }

    // The confirm dialog's OK.
    static void Confirm()
    {
        Click(Find("btnConfirm"));
    }

    // Diamonds on the server and in the client's copy of the character, as a fresh data reply gives.
    static void Diamonds(string name, int diamonds)
    {
        lock (W) HumOf(name).Data.nGameDiamond = diamonds;
        GameSettings.humData.nGameDiamond = diamonds;
    }

    static int Bag(string name, int itemId)
    {
        lock (W) return ServerWorld.BagCount(HumOf(name), itemId);
    }

    static HumItems Give(string name, int itemId, int count)
    {
        lock (W) return W.GiveToBag(HumOf(name), itemId, count);
    }

    // The item the player picked in the bag (the item popup's temHumItems), as the bag reply gives it.
    static void Pick(HumItems item)
    {
        // Sets the popup's private picked item by reflection, so buttons that act on the picked
        // item work without opening the bag.
        lock (W) typeof(GameMainControl).GetField("temHumItems", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Main, ServerWorld.Copy(item));
    }

    // The scene's object: one the code has not looked up yet is made as the scene would hold it.
    static GameObject Find(string name)
    {
        return Obj(name) ?? GameObject.Find(name);
    }

    /// <summary>
    /// Hides the harness's TextOf and Type so that both use Find and can reach objects not yet
    /// looked up.
    /// </summary>
    static new string TextOf(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }

    static new void Type(string name, string text)
    {
        Find(name).GetComponent<InputField>().text = text;
    }

    [Fact]
    public void DailySignGivesTheDaysRewardOnce()
    {
        string me = Enter();
        Click("btnHumSign");
        // The sign panel shows a reward of 10, and signing puts 10 of item 212 in the bag; a
        // second sign on the same day adds nothing.
        Assert.Equal("10", TextOf("txtVipItemNum1"));
        Click("btnDaySign");
        Assert.True(StepUntil(() => Floated("领取物品成功！")));
        Assert.Equal(10, Bag(me, 212));
        Click("btnDaySign");
        Assert.True(StepUntil(() => Floated("每天只能领取一次！")));
        Assert.Equal(10, Bag(me, 212));
    }

    [Fact]
    public void GiftCodeIsRefusedAndOwnShareCodeIsCaughtFirst()
    {
        Enter();
        // The gift-code panel is reached after five clicks on btnxitong.
        for (int i = 0; i < 5; i++) Click("btnxitong");
        Click("btnCDk");
        Type("txtCDK", "GIFT2024");
        Type("txtPwd", "123456");
        Click("btnSubmitCDK");
        Assert.True(StepUntil(() => TextOf("txtCKDMessage") == "礼包领取失败，请检测卡号和密码！"));
        // The player's own share code is SHARE followed by the user id padded to four digits, for
        // example user 7 gives SHARE0007, and entering it is refused.
        Type("txtCDK", "SHARE" + GameSettings.User.Userid.ToString().PadLeft(4, '0'));
        Click("btnSubmitCDK");
        Assert.True(StepUntil(() => Floated("不能使用自己账号下的推荐码！")));
    }

    [Fact]
    public void ReferralCountsTheAccountsThatNamedThisOneAndPaysTheirReward()
    {
        string me = Enter();
        string code = "SHARE" + GameSettings.User.Userid.ToString().PadLeft(4, '0');
        // Two new players enter the code on their own devices' gift-code screens.
        foreach (string other in new[] { me + "b", me + "c" })
        {
            NewDevice();
            EnterMainScreen(other);
            for (int i = 0; i < 5; i++) Click("btnxitong");
            Click("btnCDk");
            Type("txtCDK", code);
            Type("txtPwd", "123456");
            Click("btnSubmitCDK");
            // The gift-code reply is a failure message, yet the server still counts the code's
            // owner as the referrer.
            Assert.True(StepUntil(() => TextOf("txtCKDMessage") == "礼包领取失败，请检测卡号和密码！"));
        }
        NewDevice();
        EnterAgain(me);
        Click("btnShareGame");
        Assert.True(StepUntil(() => TextOf("txtTuijianNum").StartsWith("已经有2个玩家通过你的推荐加入游戏")));
        Assert.Contains("【新手码】: " + code, Obj("txtTuijianDesc").GetComponent<InputField>().text);
        Click("btnGetTuijian");
        // Two referrals pay 100 diamonds in all, leaving none unclaimed.
        Assert.True(StepUntil(() => TextOf("txtTuijianNum").Contains("您累计获得了100个钻石奖励，还剩0钻石未领取")));
        lock (W) Assert.Equal(100, HumOf(me).Data.nGameDiamond);

        Click("btnDayTuijian");
        Assert.True(StepUntil(() => Shown("[OpenURL] http://redmoon-game.example/tuijian.html?id=" + code + "&server=1&name=" + me)));
        // Opening the share link also records a share for this character on the server.
        Assert.True(StepUntil(() => { lock (W) return W.Shares.ContainsKey(HumOf(me).Data.nIdx); }));
    }

    [Fact]
    public void RechargeMakesAnOrderThatIsNeverPaid()
    {
        string me = Enter();
        // Prepares the product row prefab with the child names read below.
        RowChildren(Main.productItemSources, "lblyuanbao", "lblsend", "lblprice", "btnBuyyuanbao");
        Click("btnVIP");
        Assert.True(StepUntil(() => Rows("PanelProductItemList").Count == 6));
        List<GameObject> rows = Rows("PanelProductItemList");
        // Six products are listed in this order; row 1 is 500 diamonds at a price of 50 with a
        // bonus of 25.
        Assert.Equal(new[] { "60钻石", "500钻石", "1180钻石", "1980钻石", "5180钻石", "6480钻石" }, rows.Select(r => TextIn(r, "lblyuanbao")));
        Assert.Equal("￥50", TextIn(rows[1], "lblprice"));
        Assert.Equal("赠送25钻石", TextIn(rows[1], "lblsend"));
        Click(Child(rows[1], "btnBuyyuanbao"));
        Assert.True(StepUntil(() => TextOf("txtIAPMessage") == "支付失败"));
        lock (W)
        {
            // The purchase leaves exactly one order for this character, still unpaid, with no
            // bound diamonds added.
            IAPLog order = W.PayOrders.Single(x => x.HumIdx == HumOf(me).Data.nIdx);
            Assert.Equal("500钻石", order.GoodsId);
            Assert.Equal(500m, order.Money);
            Assert.Equal("未支付", order.IAPState);
            Assert.Equal(0, HumOf(me).Data.nBindDiamond);
        }
    }

    [Fact]
    public void PaymentChecksRefuseAndTheCancelCodeShowsItsMessage()
    {
        Enter();
        try
        {
            // The payment answer is set per case: -2 shows the cancel message, and 0 shows the
            // contact-support failure.
            AndroidJavaObject.WeChatPayAnswerForTests = "-2";
            Click("btnBuyVIP");
            Main.BuyYuanbao(60);
            Assert.True(StepUntil(() => TextOf("txtIAPMessage") == "支付取消"));
            AndroidJavaObject.WeChatPayAnswerForTests = "0";
            Main.BuyYuanbao(60);
            Assert.True(StepUntil(() => TextOf("txtIAPMessage") == "购买失败，请和客服联系！"));
        }
        finally
        {
            // Puts back -1 so the payment answer set here does not reach later tests.
            AndroidJavaObject.WeChatPayAnswerForTests = "-1";
        }
    }

    [Fact]
    public void RechargeChestsOpenByTheTotalAndGiveTheirItemOnce()
    {
        string me = Enter();
        // A total of 5000 opens the first two chests but not the third.
        lock (W) HumOf(me).Data.nBindDiamond = 5000;
        Click("btnBuyVip1");
        Assert.True(StepUntil(() => !Obj("btnGetReward3").GetComponent<Button>().enabled));
        Assert.True(Obj("btnGetReward1").GetComponent<Button>().enabled && Obj("btnGetReward2").GetComponent<Button>().enabled);
        Click("btnGetReward1");
        Assert.True(StepUntil(() => !Obj("btnGetReward1").GetComponent<Button>().enabled));
        Assert.Equal(1, Bag(me, 215));
        // The repeated first chest and the locked third chest add nothing, so the first gives one
        // 215, the second one 216, and no 217 appears.
        Click("btnGetReward1");
        Click("btnGetReward3");
        Click("btnGetReward2");
        Assert.True(StepUntil(() => !Obj("btnGetReward2").GetComponent<Button>().enabled));
        Assert.Equal(1, Bag(me, 215));
        Assert.Equal(1, Bag(me, 216));
        Assert.Equal(0, Bag(me, 217));
    }

    [Fact]
    public void BlacksmithMakesABookForFiftyDiamonds()
    {
        string me = Enter();
        Click("btnBlackSmith");
        Diamonds(me, 49);
        Click("btnMakeBook");
        // Checked without stepping: with 49 diamonds the client's own copy refuses before any
        // request is sent.
        Assert.Equal("合成书籍需要50钻石！", TextOf("lblMineralMessage"));
        Diamonds(me, 60);
        Click("btnMakeBook");
        Assert.True(StepUntil(() => Floated("<color=yellow>合成书籍成功！</color>")));
        Assert.Equal(1, Bag(me, 206));
        // The book costs 50 diamonds: 60 - 50 = 10 left.
        lock (W) Assert.Equal(10, HumOf(me).Data.nGameDiamond);
    }

    [Fact]
    public void WingsAndGearTakeTheirMaterialsOrFail()
    {
        string me = Enter();
        Click("btnMakeFly");
        // Without materials the first attempt fails.
        Assert.True(StepUntil(() => Floated("<color=red>合成翅膀失败！</color>")));
        Give(me, 200, 10);
        Give(me, 202, 12);
        Give(me, 207, 10);
        Click("btnMakeFly");
        Assert.True(StepUntil(() => Floated("<color=yellow>合成翅膀成功！</color>")));
        // Making wings uses all ten of item 200 and gives one 203.
        Assert.Equal(0, Bag(me, 200));
        Assert.Equal(1, Bag(me, 203));
        Click("btnMakeFlyUp");
        Assert.True(StepUntil(() => Bag(me, 205) == 1));
        Assert.Equal(0, Bag(me, 203));
        // Upgrading turns 203 into 205 and uses ten of item 202, leaving 2 of the 12.
        Assert.Equal(2, Bag(me, 202));
        Click("btnMakeEquip");
        Assert.True(StepUntil(() => Floated("<color=yellow>合成碎片成功！</color>")));
        // Making gear uses the ten of item 207 and gives one 208.
        Assert.Equal(1, Bag(me, 208));
        Assert.Equal(0, Bag(me, 207));
    }

    [Fact]
    public void RingsTakeDiamondsAndTheMedalTakesHonour()
    {
        string me = Enter();
        Click("btnMakeSpecial");
        // No diamonds were set, so the client refuses without a server reply.
        Assert.True(Floated("合成特戒需要50钻石！"));
        Diamonds(me, 120);
        Click("btnMakeSpecial");
        Assert.True(StepUntil(() => Floated("<color=yellow>合成特戒成功！</color>")));
        Click("btnMakeSpecialUp");
        Assert.True(StepUntil(() => Floated("<color=yellow>特戒升级成功！</color>")));
        Assert.Equal(0, Bag(me, 209));
        Assert.Equal(1, Bag(me, 210));
        // Making the ring and upgrading it cost 50 each: 120 - 50 - 50 = 20, and the upgrade turns
        // 209 into 210.
        lock (W) Assert.Equal(20, HumOf(me).Data.nGameDiamond);

        GameSettings.humData.nIncSpell = 100;
        Click("btnMakeXunzhang");
        // With 100 honour the medal attempt fails, and no medal is worn yet.
        Assert.True(StepUntil(() => Floated("<color=red> 特戒培养失败！</color>")));
        HumItems medal = Give(me, 211, 1);
        lock (W)
        {
            // The medal is worn in slot 14 and honour raised to 150 on both sides before the
            // second try.
            medal.StoreWhere = 14;
            HumOf(me).Data.nIncSpell = 150;
        }
        GameSettings.humData.nIncSpell = 150;
        Obj("ddlXunzhang").GetComponent<Dropdown>().value = 1;
        Click("btnMakeXunzhang");
        Assert.True(StepUntil(() => Floated("<color=yellow> 特戒培养成功！</color>")));
        lock (W)
        {
            Assert.Equal(1, medal.AddAC);
            // Success adds 1 to the medal's AC and costs 100 honour: 150 - 100 = 50.
            Assert.Equal(50, HumOf(me).Data.nIncSpell);
        }
    }

    [Fact]
    public void LuckMovesFromTheWornItemToTheChosenOne()
    {
        string me = Enter();
        HumItems worn = Give(me, 1, 1);
        HumItems target = Give(me, 1, 1);
        lock (W)
        {
            // The worn sword in slot 8 is the source, and the picked copy is the target.
            worn.StoreWhere = 8;
            worn.Luck = 3;
            worn.PowerDC = 2;
        }
        Diamonds(me, 50);
        Pick(target);
        Click("btnChangeLuck");
        Confirm();
        Assert.True(StepUntil(() => Floated("<color=yellow>传承成功！</color>")));
        lock (W)
        {
            Assert.Equal(3, target.Luck);
            Assert.Equal(2, target.PowerDC);
            Assert.Equal(0, worn.Luck);
            // The transfer moves the luck and power to the target, clears the source's luck and
            // costs 50 diamonds, leaving 0.
            Assert.Equal(0, HumOf(me).Data.nGameDiamond);
        }
        Confirm();
        // Confirming again now fails, with no luck and no diamonds left to move.
        Assert.True(StepUntil(() => Floated("<color=red>传承失败！</color>")));
    }

    [Fact]
    public void EnhanceAnswersTheEnhancedItemOrNone()
    {
        string me = Enter();
        HumItems ring = Give(me, 42, 1);
        Diamonds(me, 20);
        Pick(ring);
        Click("btnPowerWeapone");
        Assert.True(StepUntil(() => Floated("<color=yellow>强化装备成功！</color>")));
        // One enhance raises the ring's PowerDC to 1, and a second try fails and leaves it at 1.
        lock (W) Assert.Equal(1, ring.PowerDC);
        Click("btnPowerWeapone");
        Assert.True(StepUntil(() => Floated("<color=red>强化装备失败！</color>")));
        lock (W) Assert.Equal(1, ring.PowerDC);
    }

    [Fact]
    public void ReforgeRollsTheTwoChosenStatsForTwentyDiamonds()
    {
        string me = Enter();
        HumItems sword = Give(me, 1, 1);
        lock (W) sword.AddHP = 7;
        Pick(sword);
        Diamonds(me, 19);
        Click("btnClearItem");
        // With 19 diamonds the client refuses before sending, and the message shows at once.
        Assert.Equal("你的钻石不够！", TextOf("lblClearItemAlertMessage"));
        Diamonds(me, 20);
        // Dropdown values 0 and 1 choose the two stats to reroll, checked below as AddDC and
        // AddAC.
        Obj("ddlClear1").GetComponent<Dropdown>().value = 0;
        Obj("ddlClear2").GetComponent<Dropdown>().value = 1;
        Click("btnClearItem");
        Confirm();
        Assert.True(StepUntil(() => TextOf("lblClearItemAlertMessage") == "洗练成功！"));
        lock (W)
        {
            Assert.InRange(sword.AddDC, 1, 10);
            Assert.InRange(sword.AddAC, 1, 10);
            // Stats that were not chosen are cleared, so AddHP goes from 7 to 0, and the reroll
            // costs 20 diamonds, leaving 0.
            Assert.Equal(0, sword.AddHP);
            Assert.Equal(0, HumOf(me).Data.nGameDiamond);
        }
    }

    [Fact]
    public void AuctionBrowsesByTypeAndNameAndBuysAnotherPlayersListing()
    {
        string me = Enter();
        Peer seller = new Peer(Other());
        string name = seller.Hum.Info.sChrName;
        HumItems sword = seller.Hum.Data.HumItemList.First(x => x.ItemIdx == 1);
        HumItems potions = seller.Hum.Data.HumItemList.First(x => x.ItemIdx == 3);
        // Each listing costs 1 diamond, so the seller's 2 cover the two listings and leave 0.
        lock (W) seller.Hum.Data.nGameDiamond = 2;
        seller.Send(Operations.PutItemInSale(new Sale { HumItems = new HumItems { Idx = sword.Idx, Count = 1 }, Diamond = 30 }));
        seller.Wait<List<Sale>>(GameCmdResult.PutInSaleResult);
        seller.Send(Operations.PutItemInSale(new Sale { HumItems = new HumItems { Idx = potions.Idx, Count = 4 }, Diamond = 8 }));
        seller.Wait<List<Sale>>(GameCmdResult.PutInSaleResult);

        RowChildren(Main.saleItemSources, "ItemName", "ItemPrice", "ItemSaler", "ItemIcon", "btnBuy");
        // Names of this seller's listed items only, in the order shown, so listings by other
        // tests' players do not change the result.
        Func<List<string>> mine = () => Rows("PanelSaleItemList").Where(r => TextIn(r, "ItemSaler") == "卖家：" + name).Select(r => TextIn(r, "ItemName")).ToList();
        Click("btnPaimai");
        Assert.True(StepUntil(() => mine().SequenceEqual(new[] { "金创药(小量) 数量：4", "木剑 数量：1" })));
        Click("btnWeaponType");
        // The weapon type filter keeps only the sword, and the name search then keeps only the
        // potions.
        Assert.True(StepUntil(() => mine().SequenceEqual(new[] { "木剑 数量：1" })));
        Type("txtSaleItemName", "金创药");
        Click("btnSaleSearch");
        Assert.True(StepUntil(() => mine().SequenceEqual(new[] { "金创药(小量) 数量：4" })));

        GameObject row = Rows("PanelSaleItemList").First(r => TextIn(r, "ItemSaler") == "卖家：" + name);
        Assert.Equal("拍下", TextIn(row, "btnBuy"));
        Diamonds(me, 5);
        Click(Child(row, "btnBuy"));
        Confirm();
        // The potions cost 8, so 5 diamonds are refused.
        Assert.True(StepUntil(() => Floated("你的钻石不足！")));
        Diamonds(me, 10);
        Click(Child(row, "btnBuy"));
        Confirm();
        // Buying the 4 potions takes the buyer's bag from 10 to 14.
        Assert.True(StepUntil(() => Bag(me, 3) == 14));
        lock (W)
        {
            Assert.Equal(2, HumOf(me).Data.nGameDiamond);
            // The buyer pays 8 of 10, leaving 2, and the seller's 0 after listing becomes 8; the
            // seller keeps 6 of 10 potions and the listing is gone.
            Assert.Equal(8, seller.Hum.Data.nGameDiamond);
            Assert.Equal(6, ServerWorld.BagCount(seller.Hum, 3));
            Assert.DoesNotContain(W.Sales, x => x.Saler == name && x.HumItems.ItemIdx == 3);
        }
        seller.Close();
    }

    [Fact]
    public void PutAnItemUpThenTakeItBackAfterADay()
    {
        string me = Enter();
        HumItems potions = HumOf(me).Data.HumItemList.First(x => x.ItemIdx == 3);
        RowChildren(Main.saleItemSources, "ItemName", "ItemSaler", "btnBuy");
        Diamonds(me, 1);
        Pick(potions);
        Main.ShowpanelPutItemInSale();
        Type("txtItemInSaleNum", "3");
        Type("txtItemInSalePrice", "0");
        Click("btnPutItemInSale");
        // A price of 0 is refused by the client, with no request sent.
        Assert.True(Floated("价格必须大于等于1"));
        Type("txtItemInSalePrice", "5");
        Click("btnPutItemInSale");
        Assert.True(StepUntil(() => Rows("PanelSaleItemList").Any(r => TextIn(r, "ItemSaler") == "卖家：" + me)));
        GameObject row = Rows("PanelSaleItemList").First(r => TextIn(r, "ItemSaler") == "卖家：" + me);
        Assert.Equal("金创药(小量) 数量：3", TextIn(row, "ItemName"));
        // A new listing shows 24 hours left on its button, and listing 3 potions leaves 7 in the
        // bag.
        Assert.Equal("剩24小时", TextIn(row, "btnBuy"));
        Assert.Equal(7, Bag(me, 3));
        lock (W)
        {
            Assert.Equal(0, HumOf(me).Data.nGameDiamond);
            // Moving the listing 25 hours back makes it expire, so the button changes to
            // take-back.
            W.Sales.Single(x => x.Saler == me).AddTime = DateTime.Now.AddHours(-25);
        }
        Click("btnPaimai");
        Assert.True(StepUntil(() => Rows("PanelSaleItemList").Any(r => TextIn(r, "ItemSaler") == "卖家：" + me && TextIn(r, "btnBuy") == "取回")));
        Click(Child(Rows("PanelSaleItemList").First(r => TextIn(r, "ItemSaler") == "卖家：" + me), "btnBuy"));
        // Taking it back returns the 3 potions (7 + 3 = 10) and removes the listing.
        Assert.True(StepUntil(() => Bag(me, 3) == 10));
        lock (W) Assert.DoesNotContain(W.Sales, x => x.Saler == me);
    }

    [Fact]
    public void ChangeJobForAThousandDiamondsDropsTheSkills()
    {
        string me = Enter();
        Diamonds(me, 999);
        Click("btnChangeJob");
        Click("btnSendChangeJob");
        // 999 diamonds are one short of the 1000 the change costs.
        Assert.True(Floated("你的钻石不够！"));
        Diamonds(me, 1000);
        // Dropdown value 2 picks the new job, which the client's character data later shows as
        // btJob 2.
        Obj("ddlSelectJob").GetComponent<Dropdown>().value = 2;
        Click("btnSendChangeJob");
        Confirm();
        Assert.True(Floated("转职完成！"));
        Assert.True(StepUntil(() => GameSettings.humData.btJob == 2));
        lock (W)
        {
            // Changing job drops all learned skills and costs all 1000 diamonds.
            Assert.Empty(HumOf(me).Data.HumMagics);
            Assert.Equal(0, HumOf(me).Data.nGameDiamond);
        }
    }

    [Fact]
    public void SpendAnAttributePoint()
    {
        string me = Enter();
        int strength = GameSettings.humData.ablility.Strength;
        lock (W) ServerWorld.PayFight(HumOf(me), 100, 0, out _);
        // Five points are set on the client copy, so spending one leaves 4 and adds 1 to strength.
        GameSettings.humData.ablility.LevelUpPoint = 5;
        Click("btnShowHumFullDesc");
        Assert.True(Obj("btnSAdd").GetComponent<Button>().interactable);
        Click("btnSAdd");
        Assert.True(StepUntil(() => TextOf("lblLeftPoint") == "剩余点数:4"));
        Assert.Equal((strength + 1).ToString(), TextOf("lblAddStrengthPoint"));
    }

    [Fact]
    public void ResetAttributePointsForAHundredDiamondsEach()
    {
        string me = Enter();
        int strength = GameSettings.humData.ablility.Strength;
        // Strength is raised by 2 with those 2 points marked as spent, so a reset would return 2
        // points at 100 diamonds each.
        lock (W)
        {
            Ability ab = HumOf(me).Data.ablility;
            ab.Strength += 2;
            ab.StrengthPoint = 2;
            HumOf(me).Data.nGameDiamond = 199;
        }
        Main.ClearHumPoint();
        Assert.True(StepUntil(() => TextOf("lblAddStrengthPoint") == (strength + 2).ToString()));
        // 199 diamonds are short of the 200 needed, so strength stays raised and no points come
        // back.
        Assert.Equal("剩余点数:0", TextOf("lblLeftPoint"));
        Diamonds(me, 200);
        Main.ClearHumPoint();
        // With 200 the reset returns both points and strength drops back to its starting value.
        Assert.True(StepUntil(() => TextOf("lblLeftPoint") == "剩余点数:2"));
        Assert.Equal(strength.ToString(), TextOf("lblAddStrengthPoint"));
    }

    [Fact]
    public void LuckyDrawGivesAnItemOnceADay()
    {
        string me = Enter();
        Main.ShowDrawPanel();
        Click("btnStartDraw");
        Assert.True(StepUntil(() => TextOf("lblDrawMessage").StartsWith("恭喜你抽中了")));
        // The draw adds one item to the three a new character holds.
        lock (W) Assert.Equal(4, HumOf(me).Data.HumItemList.Count);
        Click("btnStartDraw");
        Assert.True(StepUntil(() => TextOf("lblDrawMessage") == "今天已经抽过奖了，明天再来吧！"));
    }

    [Fact]
    public void FeedbackToTheGmNeedsText()
    {
        string me = Enter();
        Click("btnDraw");
        Type("txtGMMessage", "");
        Click("btnSendGM");
        // Empty text is refused by the client without a server reply.
        Assert.True(Floated("<color=yellow>请输入反馈内容!</color>"));
        Type("txtGMMessage", "打不过boss");
        Click("btnSendGM");
        Assert.True(StepUntil(() => Floated("提交成功！")));
        // The server stores the message under this character's index.
        lock (W) Assert.Contains(W.GMMessages, x => x.HumIdx == HumOf(me).Data.nIdx && x.Message == "打不过boss");
    }

    [Fact]
    public void ChatReachesEveryPlayerInTheGame()
    {
        string me = Enter();
        Peer other = new Peer(Other());
        Click("btnShowPanelMessage");
        Click("btnShowTalkMessage");
        Type("txtTalkMessage", "大家好");
        Click("btnSendTalkMessage");
        // The sender's own log gets the line followed by a newline, while the other player
        // receives it without one.
        Assert.True(StepUntil(() => TextOf("lblTalkMessage").Contains("[" + me + "]：大家好\n")));
        Assert.Equal("[" + me + "]：大家好", other.Wait<string>(GameCmdResult.ReturnSpeakResult));
        other.Close();
    }

    [Fact]
    public void AutoFightIsKeptForTheNextLoginThenTheGameQuits()
    {
        string me = Enter();
        int given = GameSettings.humData.TotalFightCount;
        Assert.True(given > 0);
        // With no fights left the client refuses, and the count is put back so the second call
        // goes through.
        GameSettings.humData.TotalFightCount = 0;
        Main.AutoFight();
        Assert.True(Floated("今天战斗次数用完，请晚上12点后再离线挂机！"));
        GameSettings.humData.TotalFightCount = given;
        Main.AutoFight();
        Assert.True(EngineHost.QuitRequested);
        // The host ends the app: the request queued before quitting still reaches the server.
        EngineHost.Quit();
        // Waits up to 5 seconds for the server to record the offline fight for this character.
        Assert.True(SpinWait.SpinUntil(() => { lock (W) return W.OfflineFights.ContainsKey(HumOf(me).Data.nIdx); }, 5000));
    }

    [Fact]
    public void QuitAfterConfirming()
    {
        Enter();
        Click("btnExistGame");
        // The exit button asks first, and only confirming requests the quit.
        Assert.False(EngineHost.QuitRequested);
        Confirm();
        Assert.True(EngineHost.QuitRequested);
    }
}
