/*
 * Drives the client's main screen against the in-process server world W: each test clicks scene
 * objects, steps the engine with StepUntil until a server reply has changed GameSettings or a
 * label, then checks the client's lists and the server's character. Server state is read and
 * written only under a lock on W, since the world is shared with the code answering requests.
 * Enter must come first in every test, because it clears the cached lists and waits for fresh
 * replies. The bag, warehouse and shop helpers find an item's cell by its index in the matching
 * GameSettings list, so cell order and list order are assumed to agree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Components.Entities;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ServerWorld = GameServerStandIn.World;

// The main screen's jobs: entering the game, the character, bag, gear, warehouse, shop, skills,
// settings and leaderboard, and the forced logout, against the server stand-in.
// A new warrior carries 木剑 (DC 2), 布衣 (AC 2) and 10 金创药(小量) (price 10), and 1000 gold.
public class MainScreenTests : ClientHarness
{

    /// <summary>
    /// Makes a fresh character, enters the main screen and blocks until both the bag and the skill
    /// list have been received again.
    /// </summary>
    static string Enter()
    {
        string name = NewName("ms");
        // The lists a new process would start without.
        GameSettings.humPackageList = GameSettings.humDressList = GameSettings.humStoreList = GameSettings.shopItemsList = null;
        // Clearing these lists lets the waits below and in the tests tell a reply for this
        // character apart from data left over by an earlier test.
        GameSettings.humSkillList = null;
        GameSettings.topLevelHumData = null;
        EnterMainScreen(name);
        Assert.True(StepUntil(() => GameSettings.humPackageList != null && GameSettings.humSkillList != null));
        return name;
    }

    static HumItems ItemOf(string name, int itemId)
    {
        lock (W)
        {
            // Reads the server's copy of the item under the lock, so the test sees the world's
            // state after the client's request was handled; null means the server no longer holds
            // the item.
            HumItems item = HumOf(name).Data.HumItemList.Find(x => x.ItemIdx == itemId);
            return item == null ? null : ServerWorld.Copy(item);
        }
    }

    // The list's index-th cell, or null while the list is not drawn yet.
    static GameObject Cell(string list, int index)
    {
        GameObject panel = Obj(list);
        // Children are enumerated in order, and ElementAtOrDefault gives null past the end, so a
        // list with 3 drawn cells returns null for index 3.
        return panel == null ? null : panel.transform.Cast<Transform>().Select(t => t.gameObject).ElementAtOrDefault(index);
    }

    static bool Clickable(string name)
    {
        GameObject go = Obj(name);
        // A cell or slot counts as drawn and filled only once the list code has attached its click
        // handler.
        return go != null && go.GetComponent<ItemClickCtrl>() != null;
    }

    // Opens the bag and the item popup of the cell holding the item.
    static void PickInBag(string itemName)
    {
        Click("btnPackage");
        // Waits for a 42nd cell (index 41) as well as for the item, so the whole bag grid is drawn
        // before a cell is picked by the item's list index.
        Assert.True(StepUntil(() => GameSettings.humPackageList.Any(x => x.Items.Name == itemName) && Cell("PanelPackageItemList", 41) != null));
        Click(Cell("PanelPackageItemList", GameSettings.humPackageList.FindIndex(x => x.Items.Name == itemName)));
        Assert.Equal(itemName, TextOf("lblItemName"));
    }

    // UseItemLogic takes one use a second.
    static void Pause()
    {
        // The condition is never true, so this simply steps the engine for 1.1 seconds, leaving a
        // gap longer than the one-second limit between two uses.
        StepUntil(() => false, 1.1);
    }

    // The children of that name of the list's rows.
    static List<GameObject> RowChild(string list, string name)
    {
        // Flattens row -> child, so the result holds one entry per row that has a child of that
        // name.
        return Obj(list).transform.Cast<Transform>().SelectMany(row => row.Cast<Transform>()).Where(t => t.name == name).Select(t => t.gameObject).ToList();
    }

    [Fact]
    public void EnteringShowsTheCharacterAndTheSystemMessage()
    {
        Enter();
        Assert.True(StepUntil(() => TextOf("lblSystemMessage").Contains("【系统】：欢迎来到本地服务器")));
        Assert.Equal("1", TextOf("lblLevel"));
        Assert.Equal("职业：战士", TextOf("lblJob"));
        // A new warrior's attack of 6 is the baseline that the weapon test later raises to 8.
        Assert.Equal("攻击：6", TextOf("lblDC"));
        Assert.Equal("1000", TextOf("lblGoldNum"));
        Assert.Equal("0", TextOf("lblDiamondNum"));
        // Three bag entries are the sword, the robe and the potion stack, and the one skill is the
        // warrior's starting skill.
        Assert.True(StepUntil(() => GameSettings.humPackageList != null && GameSettings.humPackageList.Count == 3
            && GameSettings.humSkillList != null && GameSettings.humSkillList.Single().MagicInfo.MagicName == "攻杀剑术"));
    }

    [Fact]
    public void UsingAPotionUsesOneUpAndWearingAWeaponAddsItsAttack()
    {
        string me = Enter();
        // The HP is lowered first so the potion's effect is visible: 100 plus the potion's heal
        // gives the 120 checked below.
        lock (W) HumOf(me).Data.ablility.Hp = 100;
        PickInBag("金创药(小量)");
        Click("btnDressOnItem");
        // Item 3 is the potion stack, so one use takes it from 10 to 9.
        Assert.True(StepUntil(() => GameSettings.humPackageList.Single(x => x.ItemIdx == 3).Count == 9));
        lock (W) Assert.Equal(120, HumOf(me).Data.ablility.Hp);

        // Without the pause the second use would fall inside the one-second limit.
        Pause();
        PickInBag("木剑");
        Click("btnDressOnItem");
        // Wearing the sword adds its DC 2 to the base 6, giving 8.
        Assert.True(StepUntil(() => TextOf("lblDC") == "攻击：8"));
        // StoreWhere 8 is the weapon slot, matched on the server and in the client's dress list,
        // and the bag drops from 3 entries to 2.
        Assert.Equal(8, ItemOf(me, 1).StoreWhere);
        Assert.Equal(8, GameSettings.humDressList.Single().StoreWhere);
        Assert.Equal(2, GameSettings.humPackageList.Count);
    }

    [Fact]
    public void GearOfAnotherJobOrAHigherLevelIsRefused()
    {
        string me = Enter();
        lock (W)
        {
            // Items 7 and 6 are the sword of another job and the high-level gear named in the two
            // picks below.
            W.GiveToBag(HumOf(me), 7, 1);
            W.GiveToBag(HumOf(me), 6, 1);
        }
        PickInBag("精钢剑");
        Click("btnDressOnItem");
        Assert.True(StepUntil(() => Floated("你不能使用该职业装备！")));
        Pause();
        PickInBag("炼狱");
        Click("btnDressOnItem");
        Assert.True(StepUntil(() => Floated("你等级不够，穿不上这件装备！")));
        // StoreWhere 0 means the bag, so both refused items stay where they were.
        Assert.Equal(0, ItemOf(me, 7).StoreWhere);
        Assert.Equal(0, ItemOf(me, 6).StoreWhere);
    }

    [Fact]
    public void TakingOffGearPutsItBackInTheBag()
    {
        string me = Enter();
        PickInBag("布衣");
        Click("btnDressOnItem");
        Click("btnHum");
        // Wearing the robe adds its AC 2 to the base 4, giving 6, and slot Dress4 becomes
        // clickable.
        Assert.True(StepUntil(() => Clickable("Dress4") && TextOf("lblAC") == "防御：6"));
        Assert.Equal(me, TextOf("lblHumCharName"));
        Click("Dress4");
        // The popup's action button is reused: for a worn item its label reads as take-off.
        Assert.Equal("卸下", Obj("btnDressOnItem").GetComponentInChildren<Text>().text);
        Click("btnDressOnItem");
        // AC falls back to 4 and the robe returns to StoreWhere 0 with no worn items left.
        Assert.True(StepUntil(() => TextOf("lblAC") == "防御：4"));
        Assert.Equal(0, ItemOf(me, 2).StoreWhere);
        Assert.Empty(GameSettings.humDressList);
    }

    [Fact]
    public void SellingAnItemRemovesItAndPaysItsPrice()
    {
        string me = Enter();
        PickInBag("金创药(小量)");
        Click("btnSellOutItem");
        Assert.Equal("你确定要卖出这个物品吗？", Obj("ConfirmTips").GetComponentInChildren<Text>().text);
        Click("btnConfirm");
        // The whole stack of 10 potions at price 10 is sold: 1000 + 100 = 1100 gold.
        Assert.True(StepUntil(() => TextOf("lblGoldNum") == "1100"));
        Assert.Null(ItemOf(me, 3));
        Assert.Equal(2, GameSettings.humPackageList.Count);
    }

    [Fact]
    public void WarehouseTakesAnItemInAndGivesItBack()
    {
        string me = Enter();
        PickInBag("布衣");
        Click("btnPutItemInstore");
        Assert.True(StepUntil(() => GameSettings.humPackageList.Count == 2));
        // StoreWhere -1 marks an item held in the warehouse rather than the bag.
        Assert.Equal(-1, ItemOf(me, 2).StoreWhere);

        Click("btnStore");
        Assert.True(StepUntil(() => GameSettings.humStoreList != null && GameSettings.humStoreList.Count == 1));
        Assert.True(StepUntil(() => Cell("PanelStoreItemList", 0) != null && Cell("PanelStoreItemList", 0).GetComponent<ItemClickCtrl>() != null));
        Click(Cell("PanelStoreItemList", 0));
        // From the warehouse the same action button reads as take-out, and using it returns the
        // item to StoreWhere 0.
        Assert.Equal("取出", Obj("btnDressOnItem").GetComponentInChildren<Text>().text);
        Click("btnDressOnItem");
        Assert.True(StepUntil(() => GameSettings.humStoreList.Count == 0));
        Assert.Equal(0, ItemOf(me, 2).StoreWhere);
    }

    [Fact]
    public void ShopListsItsItemsOfAKindAndBuyingPaysTheirPrice()
    {
        string me = Enter();
        Click("btnShop");
        // The shop opens on items of StdMode 4; the second type button then switches the list to
        // StdMode 5.
        Assert.True(StepUntil(() => GameSettings.shopItemsList != null && GameSettings.shopItemsList.Any(x => x.Items.StdMode == 4)));
        Click("btnStdMode2");
        Assert.True(StepUntil(() => GameSettings.shopItemsList.Count > 0 && GameSettings.shopItemsList.All(x => x.Items.StdMode == 5)));
        Assert.Contains(GameSettings.shopItemsList, x => x.Items.Name == "铁剑" && x.Items.IsInShop == 1 && x.Items.Price == 200);
        Assert.True(StepUntil(() => Cell("PanelShopItemList", 0) != null && Cell("PanelShopItemList", 0).GetComponent<ItemClickCtrl>() != null));

        Click(Cell("PanelShopItemList", GameSettings.shopItemsList.FindIndex(x => x.Items.Name == "铁剑")));
        Assert.Equal("购买", Obj("btnDressOnItem").GetComponentInChildren<Text>().text);
        Click("btnDressOnItem");
        Assert.True(StepUntil(() => Floated("【铁剑】购买成功！")));
        Assert.True(StepUntil(() => GameSettings.humPackageList.Any(x => x.Items.Name == "铁剑")));
        // Buying the 200-gold sword takes gold from 1000 to 800.
        lock (W) Assert.Equal(800, HumOf(me).Data.nGold);

        Click(Cell("PanelShopItemList", GameSettings.shopItemsList.FindIndex(x => x.Items.Name == "屠龙")));
        Click("btnDressOnItem");
        // The costlier item is refused for lack of gold after the purchase.
        Assert.True(StepUntil(() => Floated("<color=red>你的金币不够！</color>")));
    }

    [Fact]
    public void CleaningTheBagSellsTheCheckedQualities()
    {
        string me = Enter();
        // With only the white-quality box checked, cleaning sells the sword and the robe and keeps
        // the potion stack, raising gold by 100 to 1100.
        Obj("checkCWhite").GetComponent<Toggle>().isOn = true;
        Click("btnClearPackage");
        Assert.True(StepUntil(() => GameSettings.humPackageList.Count == 1));
        Assert.Equal("金创药(小量)", GameSettings.humPackageList.Single().Items.Name);
        lock (W) Assert.Equal(1100, HumOf(me).Data.nGold);
    }

    [Fact]
    public void SavedAutoSellSettingsAreKeptAndComeBackAfterARestart()
    {
        string me = Enter();
        foreach (string toggle in new[] { "checkWhite", "checkblue", "checkyellow", "checkbook", "checkbuttom" })
        {
            // Only the white and buttom boxes end up checked, and the level box gets 5.
            Obj(toggle).GetComponent<Toggle>().isOn = toggle == "checkWhite" || toggle == "checkbuttom";
        }
        Type("txtItemLevel", "5");
        Click("btnSave");
        Assert.True(StepUntil(() => Floated("设置保存成功！")));
        // The server keeps the saved choice as a single string, checked here as it is stored.
        Assert.True(StepUntil(() => { lock (W) return HumOf(me).Data.ClearItemSet == "0,3,LV5"; }));

        // The client flags are cleared first so the asserts below can only pass if ReadXMLSettings
        // reloads the saved values.
        GameSettings.sellWhite = false;
        GameSettings.sellButtom = false;
        GameSettings.sellLevel = 0;
        GameSettings.ReadXMLSettings();
        Assert.True(GameSettings.sellWhite && GameSettings.sellButtom && GameSettings.autoSellOut);
        Assert.False(GameSettings.sellBlue);
        Assert.Equal(5, GameSettings.sellLevel);
    }

    [Fact]
    public void SkillListShowsTheSkillsAndItsToggleSwitchesOneOff()
    {
        string me = Enter();
        // Prepares the skill row prefab with the child names that RowChild looks up below.
        RowChildren(Resources.Load("SkillItemPhone") as GameObject, "SkillName", "Toggle");
        Click("btnSKill");
        Assert.True(StepUntil(() => RowChild("PanelSkillItemList", "SkillName").Count == 1
            && RowChild("PanelSkillItemList", "SkillName")[0].GetComponent<Text>().text == "攻杀剑术  需要等级：1"));
        GameObject toggle = RowChild("PanelSkillItemList", "Toggle").Single();
        Assert.True(toggle.GetComponent<Toggle>().isOn);
        Click(toggle);
        Assert.True(StepUntil(() => !RowChild("PanelSkillItemList", "Toggle").Single().GetComponent<Toggle>().isOn));
        // Turning the toggle off is sent to the server, which marks its one skill as not in use.
        lock (W) Assert.Equal(0, HumOf(me).Data.HumMagics.Single().IsInUse);
    }

    [Fact]
    public void SkillBookTeachesItsSkillOnce()
    {
        string me = Enter();
        // Two copies of the skill book (item 30) go into the bag.
        lock (W) W.GiveToBag(HumOf(me), 30, 2);
        PickInBag("烈火剑法");
        Click("btnDressOnItem");
        // The first book adds a second skill after the starting one.
        Assert.True(StepUntil(() => GameSettings.humSkillList.Count == 2));
        Assert.Equal("烈火剑法", GameSettings.humSkillList[1].MagicInfo.MagicName);
        // The second book teaches nothing and stays in the bag.
        Pause();
        PickInBag("烈火剑法");
        Click("btnDressOnItem");
        Pause();
        Assert.Equal(2, GameSettings.humSkillList.Count);
        // The second use teaches nothing, so one of the two books remains.
        Assert.Equal(1, ItemOf(me, 30).Count);
    }

    [Fact]
    public void LeaderboardListsTheTopLevelsAndShowsAnotherPlayer()
    {
        Enter();
        GameServerStandIn.Hum hum = Other();
        string other = hum.Info.sChrName;
        lock (W)
        {
            // Level 999 puts this character first on the board, and wearing its first item in slot
            // 8 gives the detail view a weapon slot to fill.
            hum.Data.ablility.Level = 999;
            hum.Data.HumItemList[0].StoreWhere = 8;
        }
        RowChildren(Resources.Load("JJCItemPhone") as GameObject, "HumName", "HumPKPoint", "btnPK");
        Click("btnTopLevel");
        Assert.Equal("你确认要查看排行榜吗？这将把您的个人游戏数据公开！", Obj("ConfirmTips").GetComponentInChildren<Text>().text);
        Click("btnConfirm");
        // The board holds at most 10 characters, so with 4 in the world it expects 4 rows, and
        // with 25 it expects 10.
        Assert.True(StepUntil(() => GameSettings.topLevelHumData != null && GameSettings.topLevelHumData.Count == Math.Min(10, W.Hums.Count)
            && Obj("PanelTopLevelItemList").transform.Cast<Transform>().Count() == GameSettings.topLevelHumData.Count));
        Assert.Equal(other, GameSettings.topLevelHumData[0].sChrName);
        GameObject row = Obj("PanelTopLevelItemList").transform.GetChild(0).gameObject;
        Assert.Equal("等级：999", TextIn(row, "HumPKPoint"));

        // The row's button opens the other player's detail panel, which is filled once OtherDress8
        // has its click handler.
        Click(Child(row, "btnPK"));
        Assert.True(StepUntil(() => Clickable("OtherDress8")));
        Assert.Equal(other, TextOf("lblOtherCharName"));
        Assert.Equal("等级：999", TextOf("lblOtherLevel"));
        Assert.True(Obj("PanelOtherHumData").activeSelf);
    }

    [Fact]
    public void VipHelpAndCityPanelsOpenAndTheCharacterListComesBack()
    {
        string me = Enter();
        Click("btnAddVip");
        // The VIP panel starts at level 0, and the next button moves it to 1.
        Assert.Equal("0", TextOf("lblCurrentVipNum"));
        Click("btnShowNextVIP");
        Assert.Equal("1", TextOf("lblCurrentVipNum"));
        Click("btnCloseVIP");
        Assert.False(Obj("PanelVIP").activeSelf);
        Click("btnHelp");
        Assert.True(Obj("PanelHelp").activeSelf);
        Click("btnCity");
        Assert.True(Obj("PanelCity").activeSelf);
        // The character data asked for on entering has come back: a reply that reaches the
        // character list would enter the game again (GameSelCharactorControl.OnGetHumData).
        Pause();
        Main.ReturnHumList();
        Assert.True(StepUntil(() => EngineHost.CurrentSceneName == "GameSelCharactorPhone" && Obj("lblCharName1") != null && TextOf("lblCharName1") == me));
    }

    [Fact]
    public void LoggingInTheSameCharacterElsewhereForcesThisClientOut()
    {
        string me = Enter();
        Assert.Same(UnityEngine.Object.FindObjectOfType<Game>(), Game.instance);
        // A second connection enters the same character, which makes the server push the
        // forced-logout message to this client.
        Peer device = new Peer(HumOf(me));
        Assert.True(StepUntil(() => TextOf("lblSystemMessage").Contains("该角色已经在另外一台设备登陆，或者使用加速工具，自动停止战斗！")));
        Assert.True(StepUntil(() => Game.peer.PeerState == PeerStateValue.Disconnected));
        // The server still has a playing session for the character, the one opened by the second
        // device.
        lock (W) Assert.NotNull(W.SessionPlaying(HumOf(me)));
        device.Close();
    }
}
