/*
 * Prepares the main game screen for use: it caches references to the scene's labels, panels,
 * buttons, toggles, sliders and input fields, loads sprites and cursor textures from Resources,
 * and attaches click handlers that route each button to a method of GameMainControl. Every lookup
 * uses GameObject.Find, which only returns active objects, so the lookups and bindings all happen
 * first and the panels are switched off only at the end. The cached fields are shared with the
 * other parts of the class, which read and toggle them later. Player data in GameSettings.humData
 * decides the head icon and whether the guild-master donation button is shown, and the current
 * local time decides whether the siege sign-up button is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using ExitGames.Client.Photon;
using Components.Entities;
using Components.Managers.Enums;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using ExitGames.Client.Photon.Chat;

public partial class GameMainControl : MonoBehaviour, IChatClientListener, IStoreListener
{
    /// <summary>
    /// Does all scene lookups and event wiring in one pass. Many lookups chain GetComponent
    /// directly onto GameObject.Find, so any of those names that is missing or inactive throws a
    /// NullReferenceException and skips everything after it, including the final hiding of panels.
    /// Listeners are added with AddListener, which accumulates, so running this method a second
    /// time on the same scene would make each button fire its handler twice.
    /// </summary>
    private void FindGameObject(){
        // Holds the ItemClickCtrl Type itself, not an instance. It is passed to AddComponent(Type)
        // further down to attach a fresh ItemClickCtrl to each reward button and each paging
        // button.
        itemClickCtrl = typeof(ItemClickCtrl);
        // FindObjectOfType returns the first active FightModule in the loaded scenes, or null when
        // none exists; nothing in this method checks the result.
        fightModule = FindObjectOfType<FightModule>();
        // Each string has to match a scene object's name exactly, because Find compares names
        // case-sensitively. Field names and object names do not always agree: lblMonsterName is
        // found as lblMonsterCharName, lblExp as lblHumExp, and lblBindDiamondNum as
        // lblbindDiamond.
        lblCharName = GameObject.Find("lblCharName").GetComponent<Text>();
        lblHumCharName = GameObject.Find("lblHumCharName").GetComponent<Text>();
        lblHumDatafightNum = GameObject.Find("lblHumDatafightNum").GetComponent<Text>();
        lblLevel = GameObject.Find("lblLevel").GetComponent<Text>();
        lblAC = GameObject.Find("lblAC").GetComponent<Text>();
        lblDC = GameObject.Find("lblDC").GetComponent<Text>();
        lblHumLife = GameObject.Find("lblHumLife").GetComponent<Text>();
        lblHumMp = GameObject.Find("lblHumMp").GetComponent<Text>();
        lblMonsterLife = GameObject.Find("lblMonsterLife").GetComponent<Text>();
        lblMonsterMp = GameObject.Find("lblMonsterMp").GetComponent<Text>();
        lblMonsterName = GameObject.Find("lblMonsterCharName").GetComponent<Text>();

        lblMC = GameObject.Find("lblMC").GetComponent<Text>();
        lblMAC = GameObject.Find("lblMAC").GetComponent<Text>();
        lblMaxHP = GameObject.Find("lblMaxHP").GetComponent<Text>();
        lblMaxMP = GameObject.Find("lblMaxMP").GetComponent<Text>();
        lblHit = GameObject.Find("lblHit").GetComponent<Text>();
        lblBlocking = GameObject.Find("lblBlocking").GetComponent<Text>();
        lblSpeed = GameObject.Find("lblSpeed").GetComponent<Text>();
        lblSC = GameObject.Find("lblSC").GetComponent<Text>();
        lblLuck = GameObject.Find("lblLuck").GetComponent<Text>();
        lblJob = GameObject.Find("lblJob").GetComponent<Text>();
        lblVip = GameObject.Find("lblVip").GetComponent<Text>();
        // The CDK and IAP result labels are Text components found under the txt prefix, not lbl,
        // so the scene names must keep that exact spelling, including txtCKDMessage.
        lblCDKResult = GameObject.Find("txtCKDMessage").GetComponent<Text>();
        lblIAPResult = GameObject.Find("txtIAPMessage").GetComponent<Text>();
        txtTotalBuyDiamondNum = GameObject.Find("txtTotalBuyDiamondNum").GetComponent<Text>();
        lblTotalFightSeconds = GameObject.Find("lblTotalFightSeconds").GetComponent<Text>();
        lblBuyItemsMessage = GameObject.Find("lblBuyItemsMessage").GetComponent<Text>();
        lblDiamondNum = GameObject.Find("lblDiamondNum").GetComponent<Text>();
        lblBindDiamondNum = GameObject.Find("lblbindDiamond").GetComponent<Text>();
        lblrongyu = GameObject.Find("lblrongyu").GetComponent<Text>();
        lblVipNow  = GameObject.Find("lblVipNow").GetComponent<Text>();

        // The lblOther labels are a second set of stat labels, separate from the player's own set
        // above, so the two views can be filled independently.
        lblOtherCharName = GameObject.Find("lblOtherCharName").GetComponent<Text>();
        lblOtherLevel = GameObject.Find("lblOtherLevel").GetComponent<Text>();
        lblOtherAC = GameObject.Find("lblOtherAC").GetComponent<Text>();
        lblOtherDC = GameObject.Find("lblOtherDC").GetComponent<Text>();
        lblOtherMC = GameObject.Find("lblOtherMC").GetComponent<Text>();
        lblOtherSC = GameObject.Find("lblOtherSC").GetComponent<Text>();
        lblOtherMAC = GameObject.Find("lblOtherMAC").GetComponent<Text>();
        lblOtherHit = GameObject.Find("lblOtherHit").GetComponent<Text>();
        lblOtherSpeed = GameObject.Find("lblOtherSpeed").GetComponent<Text>();
        lblOtherBlocking = GameObject.Find("lblOtherBlocking").GetComponent<Text>();
        lblOtherJob = GameObject.Find("lblOtherJob").GetComponent<Text>();
        lblMineralMessage = GameObject.Find("lblMineralMessage").GetComponent<Text>();
        lblFightMessage = GameObject.Find("lblFightMessage").GetComponent<Text>();
        lblSystemMessage = GameObject.Find("lblSystemMessage").GetComponent<Text>();
        lblGoldNum = GameObject.Find("lblGoldNum").GetComponent<Text>();
        lblExp = GameObject.Find("lblHumExp").GetComponent<Text>();
        lblDigMineral = GameObject.Find("lblMineralMessage").GetComponent<Text>();
        lblSettingsMessage = GameObject.Find("lblSettingsMessage").GetComponent<Text>();

        // Two price and fight-value label pairs: the plain pair and the Now pair. Each pair has
        // its own set of four currency icons below, so the two rows can show different currencies
        // side by side.
        lblItemPrice  = GameObject.Find("lblItemPrice").GetComponent<Text>();
        lblItemFightNum  = GameObject.Find("lblItemFightNum").GetComponent<Text>();
        lblItemNowPrice  = GameObject.Find("lblItemNowPrice").GetComponent<Text>();
        lblItemNowFightNum  = GameObject.Find("lblItemNowFightNum").GetComponent<Text>();

        // The bind-diamond icons are looked up under the MoJing names (imgMoJingIcon and
        // imgNowMoJingIcon), not under a BindDiamond name.
        imgGoldIcon = GameObject.Find("imgGoldIcon").GetComponent<Image>();
        imgDiamondIcon = GameObject.Find("imgDiamondIcon").GetComponent<Image>();
        imgBindDiamondIcon = GameObject.Find("imgMoJingIcon").GetComponent<Image>();
        imgRongYuIcon = GameObject.Find("imgRongYuIcon").GetComponent<Image>();

        imgNowGoldIcon = GameObject.Find("imgNowGoldIcon").GetComponent<Image>();
        imgNowDiamondIcon = GameObject.Find("imgNowDiamondIcon").GetComponent<Image>();
        imgNowBindDiamondIcon = GameObject.Find("imgNowMoJingIcon").GetComponent<Image>();
        imgNowRongYuIcon = GameObject.Find("imgNowRongYuIcon").GetComponent<Image>();

        lblTalkMessage = GameObject.Find("lblTalkMessage").GetComponent<Text>();

        lblTeamName = GameObject.Find("lblTeamName").GetComponent<Text>();
        txtTuijianNum = GameObject.Find("txtTuijianNum").GetComponent<Text>();

        // Panels are kept as GameObject fields, not components, because the rest of the class
        // shows and hides them with SetActive. They must be found here while still active; once
        // deactivated at the end of this method, Find can no longer reach them.
        ConfirmFrm = GameObject.Find("ConfirmTips");
        panelConfirmPwd = GameObject.Find("PanelConfirmPwd");
        packageUI = GameObject.Find("PanelPackage");
        PackagePanel = GameObject.Find("PanelPackage");
        storeUI = GameObject.Find("PanelStore");
        shopUI = GameObject.Find("PanelShop");
        panelSkill = GameObject.Find("PanelSkillList");
        btnStartFight = GameObject.Find("btnStartFight");
        btnEndFight = GameObject.Find("btnEndFight");
        placeHolderText = GameObject.Find("ItemTips");
        btnPlaceHolderText = GameObject.Find("ButtonTips");
        panelTopLevel = GameObject.Find("PanelTopLevel");
        panelJJCList = GameObject.Find("PanelJJCList");
        panelMineral = GameObject.Find("PanelMineral");
        btnStartDig = GameObject.Find("btnStartDig");
        btnEndDig = GameObject.Find("btnEndDig");
        humBg = GameObject.Find("imgHumCloth");
        otherhumBg = GameObject.Find("imgOtherHumCloth");
        panelSign = GameObject.Find("PanelSign");
        panelHelp = GameObject.Find("PanelHelp");
        panelOtherHumdata = GameObject.Find("PanelOtherHumData");
        panelVip = GameObject.Find("PanelVIP");
        panelTuijian = GameObject.Find("PanelTuijian");
        panelCDK = GameObject.Find("PanelCDK");
        panelSale = GameObject.Find("PanelSaleList");
        panelCity = GameObject.Find("PanelCity");
        panelPutItemInSale = GameObject.Find("PanelPutItemInSale");
        panelChangeLuckItem = GameObject.Find("PanelChangeLuckItem");
        panelPowerEquipItem = GameObject.Find("PowerEquipPanel");
        panelIap = GameObject.Find("PanelIap");
        panelIapMask = GameObject.Find("PanelIapMask");
        PanelChangeJob = GameObject.Find("PanelChangeJob");
        panelDraw = GameObject.Find("PanelDraw");
        panelGM = GameObject.Find("PanelGM");
        panelClearItem = GameObject.Find("PanelClearItem");
        PanelGameSettings = GameObject.Find("PanelGameSettings");
        PanelMessage = GameObject.Find("PanelMessages");
        PanelSystemMessage = GameObject.Find("PanelSystemMessage");
        PanelFightMessage = GameObject.Find("PanelFightMessage");
        PanelTalkMessage = GameObject.Find("PanelTalkMessage");
        PanelTeamList = GameObject.Find("PanelTeamList");
        PanelTeamMemberItemList = GameObject.Find("PanelTeamMemberItemList");
        panelJJC = GameObject.Find("PanelJJC");
        panelFight = GameObject.Find("PanelFight");
        PanelGuildFight = GameObject.Find("PanelGuildFight");
        btnLast = GameObject.Find("btnLast");
        btnNext = GameObject.Find("btnNext");
        btnStoreLast = GameObject.Find("btnStoreLast");
        btnStoreNext = GameObject.Find("btnStoreNext");

        // Toggle names mix upper and lower case (checkblue, checkCblue, checkbuttom), and the
        // lookups must copy that casing exactly. The check and checkC sets are distinct toggles
        // with their own fields.
        checkWhite = GameObject.Find("checkWhite").GetComponent<Toggle>();
        checkBlue = GameObject.Find("checkblue").GetComponent<Toggle>();
        checkYellow = GameObject.Find("checkyellow").GetComponent<Toggle>();
        checkBook = GameObject.Find("checkbook").GetComponent<Toggle>();
        checkcWhite = GameObject.Find("checkCWhite").GetComponent<Toggle>();
        checkcBlue = GameObject.Find("checkCblue").GetComponent<Toggle>();
        checkcYellow = GameObject.Find("checkCyellow").GetComponent<Toggle>();
        checkcBook = GameObject.Find("checkCbook").GetComponent<Toggle>();
        checkButtom = GameObject.Find("checkbuttom").GetComponent<Toggle>();
        // Sliders for the player's and the monster's HP and MP, experience, VIP progress and total
        // diamonds are cached so other methods can set their values directly.
        SliderhumHp = GameObject.Find("SliderHumLife").GetComponent<Slider>();
        checkSound = GameObject.Find("checkSound").GetComponent<Toggle>();
        checkMusic = GameObject.Find("checkMusic").GetComponent<Toggle>();
        checkcButtom = GameObject.Find("checkCbuttom").GetComponent<Toggle>();
        SlidermonsterHp = GameObject.Find("SliderMonsterLife").GetComponent<Slider>();
        SliderhumExp = GameObject.Find("SliderExp").GetComponent<Slider>();
        SliderVip = GameObject.Find("SliderVip").GetComponent<Slider>();
        SliderHumMp = GameObject.Find("SliderHumMp").GetComponent<Slider>();
        SliderMonsterMp = GameObject.Find("SliderMonsterMp").GetComponent<Slider>();
        SliderTotalDiamond = GameObject.Find("SliderTotalDiamond").GetComponent<Slider>();
        fightMessageSB = GameObject.Find("fightMessageSB").GetComponent<Scrollbar>();

        // Resources.Load reads from a Resources folder and returns null when the path does not
        // exist, with no exception. A null sprite assigned to Image.overrideSprite makes the Image
        // fall back to its normal sprite.
        selectTexture = Resources.Load<Sprite>("UI/btnBigBgFocus");
        noSelectTexture = Resources.Load<Sprite>("UI/btnBigBgNormal");
        itemGridTexture = Resources.Load<Sprite>("UI/itemGridbg");
        defaultItemTexture = Resources.Load<Sprite>("UI/itemGridbg");
        whiteDressTexture = Resources.Load<Sprite>("UI/UIMask");
        dressGridTexture = Resources.Load<Sprite>("UI/UIMask");
        itemMaskTexture = Resources.Load<Sprite>("UI/UIMask");
        yellowDressTexture = Resources.Load<Sprite>("UI/yellowDressTexture");
        greenDressTexture = Resources.Load<Sprite>("UI/greenDressTexture");
        redDressTexture = Resources.Load<Sprite>("UI/redDressTexture");
        pinkDressTexture = Resources.Load<Sprite>("UI/pinkDressTexture");
        whiteTexture = Resources.Load<Sprite>("UI/whiteTexture");
        yellowTexture = Resources.Load<Sprite>("UI/yellowTexture");
        greenTexture = Resources.Load<Sprite>("UI/greenTexture");
        redTexture = Resources.Load<Sprite>("UI/redTexture");
        pinkTexture = Resources.Load<Sprite>("UI/pinkTexture");
        // Nine body sprites and nine head sprites. headTexture1 to headTexture9 are picked by the
        // job chain below, in the same order the JobType values are tested.
        humBgTexture1 = Resources.Load<Sprite>("UI/00040");
        humBgTexture2 = Resources.Load<Sprite>("UI/00080");
        humBgTexture3 = Resources.Load<Sprite>("UI/00120");
        humBgTexture4 = Resources.Load<Sprite>("UI/00120");
        humBgTexture5 = Resources.Load<Sprite>("UI/00120");
        humBgTexture6 = Resources.Load<Sprite>("UI/00140");
        humBgTexture7 = Resources.Load<Sprite>("UI/00120");
        humBgTexture8 = Resources.Load<Sprite>("UI/00120");
        humBgTexture9 = Resources.Load<Sprite>("UI/00130");
        headTexture1 = Resources.Load<Sprite>("UI/avatar_1_1_0");
        headTexture2 = Resources.Load<Sprite>("UI/avatar_2_1_0");
        headTexture3 = Resources.Load<Sprite>("UI/avatar_3_1_0");
        headTexture4 = Resources.Load<Sprite>("UI/avatar_4_1_0");
        headTexture5 = Resources.Load<Sprite>("UI/avatar_5_1_0");
        headTexture6 = Resources.Load<Sprite>("UI/avatar_6_1_0");
        headTexture7 = Resources.Load<Sprite>("UI/avatar_7_1_0");
        headTexture8 = Resources.Load<Sprite>("UI/avatar_8_1_0");
        headTexture9 = Resources.Load<Sprite>("UI/avatar_9_1_0");
        // Cursor images are loaded as Texture2D rather than Sprite. Each of the five textures has
        // its own field: the default cursor plus one each for the store, sale, luck-change and
        // power-equip modes.
        cursorTexture = Resources.Load<Texture2D>("UI/cusor1");
        storeCursorTexture = Resources.Load<Texture2D>("UI/cusor3");
        saleCursorTexture = Resources.Load<Texture2D>("UI/cusor2");
        changeLuckCursorTexture = Resources.Load<Texture2D>("UI/ItemChange");
        powerEquipCursorTexture = Resources.Load<Texture2D>("UI/powerEquipCursor");

        // Input fields are cached as components. Handlers read their text only when clicked, so
        // what the user has typed at that moment is what gets used.
        txtCDK = GameObject.Find("txtCDK").GetComponent<InputField>();
        txtPWD = GameObject.Find("txtPwd").GetComponent<InputField>();
        txtItemInSaleNum = GameObject.Find("txtItemInSaleNum").GetComponent<InputField>();
        txtItemInSalePrice = GameObject.Find("txtItemInSalePrice").GetComponent<InputField>();
        txtTeamName = GameObject.Find("txtTeamName").GetComponent<InputField>();
        txtTeamPsd = GameObject.Find("txtTeamPsd").GetComponent<InputField>();
        txtTeamConfirmPwd = GameObject.Find("txtTeamConfirmPwd").GetComponent<InputField>();
        txtTuijianDesc = GameObject.Find("txtTuijianDesc").GetComponent<InputField>();
        imgDC = GameObject.Find("imgDC").GetComponent<Image>();
        imgMC = GameObject.Find("imgMC").GetComponent<Image>();
        imgSC = GameObject.Find("imgSC").GetComponent<Image>();
        imgHP = GameObject.Find("imgHP").GetComponent<Image>();
        imgMP = GameObject.Find("imgMP").GetComponent<Image>();
        imgDouble = GameObject.Find("imgDouble").GetComponent<Image>();
        ImageItemIconMask = GameObject.Find("ImageItemIconMask").GetComponent<Image>();

        // Buttons kept in locals are needed only to attach listeners in this method. Buttons
        // assigned to fields (btnStartDraw, btnGuildTower, btnxitong, btnSendGM, btnSendChangeJob,
        // btnCreateTeam, btnTeamFight, the btnShowMake buttons, the Tuijian buttons) stay
        // reachable from other methods, for example to show or hide them.
        GameObject btnPackage = GameObject.Find("btnPackage");
        GameObject btnStore = GameObject.Find("btnStore");
        GameObject btnTopLevel = GameObject.Find("btnTopLevel");
        GameObject btnSKill = GameObject.Find("btnSKill");
        GameObject btnShop = GameObject.Find("btnShop");
        GameObject btnBlackSmith = GameObject.Find("btnBlackSmith");
        GameObject btnPaimai = GameObject.Find("btnPaimai");
        GameObject btnClosePackage = GameObject.Find("btnClosePackage");
        GameObject btnCloseStore = GameObject.Find("btnCloseStore");
        GameObject btnCloseShop = GameObject.Find("btnCloseShop");
        GameObject btnCloseTopLevel = GameObject.Find("btnCloseTopLevel");
        GameObject btnCloseSkill = GameObject.Find("btnCloseSkill");
        GameObject btnCloseJJC = GameObject.Find("btnCloseJJC");
        GameObject btnCloseMineral = GameObject.Find("btnCloseMineral");
        GameObject btnCloseSale = GameObject.Find("btnCloseSale");
        GameObject btnClosePutItemInSale = GameObject.Find("btnClosePutItemInSale");
        GameObject btnCloseLuckItemDesc = GameObject.Find("btnCloseLuckItemDesc");
        GameObject btnCloseCDK = GameObject.Find("btnCloseCDK");
        GameObject btnCloseVIP = GameObject.Find("btnCloseVIP");
        GameObject btnClosePowerEquip = GameObject.Find("btnClosePowerEquip");
        GameObject btnCloseHelp = GameObject.Find("btnCloseHelp");
        GameObject btnCloseConfirm = GameObject.Find("btnCloseConfirm");
        GameObject btnCancleConfirm = GameObject.Find("btnCancleConfirm");
        GameObject btnChangeLuck = GameObject.Find("btnChangeLuck");
        GameObject btnJJCShow = GameObject.Find("btnJJCShow");
        GameObject btnPowerWeapone = GameObject.Find("btnPowerWeapone");
        GameObject btnCloseOtherHumData = GameObject.Find("btnCloseOtherHumData");
        btnStartDraw = GameObject.Find("btnStartDraw");
        btnGuildTower = GameObject.Find("btnGuildTower");
        btnxitong = GameObject.Find("btnxitong");
        GameObject btnDraw = GameObject.Find("btnDraw");
        GameObject btnCloseDraw = GameObject.Find("btnCloseDraw");
        GameObject btnCloseGM = GameObject.Find("btnCloseGM");
        btnSendGM = GameObject.Find("btnSendGM");
        GameObject btnCloseChangeJob = GameObject.Find("btnCloseChangeJob");
        btnSendChangeJob = GameObject.Find("btnSendChangeJob");
        GameObject btnCloseClearItem = GameObject.Find("btnCloseClearItem");
        GameObject btnClearItem = GameObject.Find("btnClearItem");
        GameObject btnCloseSystemSettings = GameObject.Find("btnCloseSystemSettings");
        GameObject btnCloseMessage = GameObject.Find("btnCloseMessage");
        GameObject btnShowPanelMessage = GameObject.Find("btnShowPanelMessage");
        GameObject btnShowSystemMessage = GameObject.Find("btnShowSystemMessage");
        GameObject btnShowFightMessage = GameObject.Find("btnShowFightMessage");
        GameObject btnShowTalkMessage = GameObject.Find("btnShowTalkMessage");
        GameObject btnCloseJJCFight = GameObject.Find("btnClosePanelJJCFight");
        GameObject btnCloseGuildFight = GameObject.Find("btnClosePanelGuildFight");
        GameObject btnShowJJCList = GameObject.Find("btnEnterJJC");
        GameObject btnSendTalkMessage = GameObject.Find("btnSendTalkMessage");
        GameObject btnCloseTeam = GameObject.Find("btnCloseTeam");
        btnCreateTeam = GameObject.Find("btnCreateTeam");
        GameObject btnConfirmPwd = GameObject.Find("btnConfirmPwd");
        GameObject btnCloseConfirmPwd = GameObject.Find("btnCloseConfirmPwd");
        btnTeamFight = GameObject.Find("btnTeamFight");
        btnShowMakeWeapone = GameObject.Find("btnShowMakeWeapone");
        btnShowMakeFly = GameObject.Find("btnShowMakeFly");
        btnShowMakeBook = GameObject.Find("btnShowMakeBook");
        btnShowMakeEquip = GameObject.Find("btnShowMakeEquip");
        btnShowMakeFlyUp = GameObject.Find("btnShowMakeFlyUp");
        btnShowMakeSpecial = GameObject.Find("btnShowMakeSpecial");
        btnShowMakeSpecialUp = GameObject.Find("btnShowMakeSpecialUp");
        btnShowMakeXunzhang = GameObject.Find("btnShowMakeXunzhang");
        PanelMakeEquip = GameObject.Find("PanelMakeEquip");
        PanelMakeBook = GameObject.Find("PanelMakeBook");
        PanelMakeFlyUP = GameObject.Find("PanelMakeFlyUP");
        PanelMakeFly = GameObject.Find("PanelMakeFly");
        PanelMakeWeapone = GameObject.Find("PanelMakeWeapone");
        PanelMakeSpecial = GameObject.Find("PanelMakeSpecial");
        PanelMakeSpecialUp = GameObject.Find("PanelMakeSpecialUp");
        PanelMakeXunzhang = GameObject.Find("PanelMakeXunzhang");
        btnGetTuijian = GameObject.Find("btnGetTuijian");
        btnDayTuijian = GameObject.Find("btnDayTuijian");
        btnCloseTuijian = GameObject.Find("btnCloseTuijian");
        // Unlike most lookups here, this one writes through this. explicitly, but it is still an
        // unguarded Find followed by GetComponent<Image>.
        this.loadingImg = GameObject.Find("loading").GetComponent<Image>();

        GameObject imgHumHeadIcon;
        GameObject imgMonsterHeadIcon;

        // Only the player head icon is set here. imgMonsterHeadIcon is looked up, but this method
        // never changes it.
        imgHumHeadIcon  = GameObject.Find("imgHumHeadIcon");
        imgMonsterHeadIcon  = GameObject.Find("imgMonsterHeadIcon");
        if(imgHumHeadIcon!=null){
            // Reads GameSettings.humData.btJob, so the player data must already be set when this
            // runs. The JobType values are cast to short to match btJob. If btJob equals none of
            // the nine tested values, no branch runs and the icon keeps whatever sprite it already
            // had.
            if(GameSettings.humData.btJob==(short)JobType.战士){
                imgHumHeadIcon.GetComponent<Image>().overrideSprite = this.headTexture1;
            }else if(GameSettings.humData.btJob==(short)JobType.刺客){
                imgHumHeadIcon.GetComponent<Image>().overrideSprite = this.headTexture2;
            }else if(GameSettings.humData.btJob==(short)JobType.术士){
                imgHumHeadIcon.GetComponent<Image>().overrideSprite = this.headTexture3;
            }else if(GameSettings.humData.btJob==(short)JobType.猎手){
                imgHumHeadIcon.GetComponent<Image>().overrideSprite = this.headTexture4;
            }else if(GameSettings.humData.btJob==(short)JobType.弓手){
                imgHumHeadIcon.GetComponent<Image>().overrideSprite = this.headTexture5;
            }else if(GameSettings.humData.btJob==(short)JobType.赌徒){
                imgHumHeadIcon.GetComponent<Image>().overrideSprite = this.headTexture6;
            }else if(GameSettings.humData.btJob==(short)JobType.弑魔法师){
                imgHumHeadIcon.GetComponent<Image>().overrideSprite = this.headTexture7;
            }else if(GameSettings.humData.btJob==(short)JobType.狂战士){
                imgHumHeadIcon.GetComponent<Image>().overrideSprite = this.headTexture8;
            }else if(GameSettings.humData.btJob==(short)JobType.格斗家){
                imgHumHeadIcon.GetComponent<Image>().overrideSprite = this.headTexture9;
            }
        }


        // Standard binding pattern used from here on: skip the button when Find returned null,
        // otherwise take its Button component and add an anonymous delegate. The delegate calls
        // into this instance only at click time. A found object without a Button component would
        // make GetComponent return null and AddListener throw.
        if (btnPackage != null)
		{
			Button btn = btnPackage.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.ShowPackage(true);
			});
        }
		if (btnStore != null)
		{
			Button btn = btnStore.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.ShowStore();
			});
		}
		if (btnTopLevel != null)
		{
			Button btn = btnTopLevel.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                // When GameSettings.versionRight is true, the leaderboard is not fetched directly.
                // A confirmation dialog opens instead, with an empty HumItems and code 5. When it
                // is false, GetTopLevel runs at once.
                if (GameSettings.versionRight==true)
                {
                    ShowConfirmFrm(new HumItems(), "你确认要查看排行榜吗？这将把您的个人游戏数据公开！", 5);
                }
                else
                {
                    this.GetTopLevel();
                }
			});
        }
        if (btnJJCShow != null)
		{
			Button btn = btnJJCShow.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                // The same gate as the leaderboard button, using code 6. The btnEnterJJC button
                // bound further down calls ShowJJCList without this confirmation step.
                if (GameSettings.versionRight==true)
                {
                    ShowConfirmFrm(new HumItems(), "你确认要查看竞技场吗？这将把您的个人游戏数据公开！", 6);
                }
                else
                {
                    this.ShowJJCList();
                }
			});
        }

		if (btnSKill != null)
		{
			Button btn = btnSKill.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{                
                this.ShowSkillList();
			});
		}
		if (btnShop != null)
		{
			Button btn = btnShop.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.ShowShop();
			});
		}
		if (btnBlackSmith != null)
		{
			Button btn = btnBlackSmith.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.ShowMineral();
			});
		}
		if (btnPaimai != null)
		{
			Button btn = btnPaimai.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.ShowPanelSale();
			});
		}
		if (btnClosePackage != null)
		{
			Button btn = btnClosePackage.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.HidePackage();
			});
		}
		if (btnCloseStore != null)
		{
			Button btn = btnCloseStore.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.HideStore();
			});
		}
		if (btnCloseShop != null)
		{
			Button btn = btnCloseShop.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.HideShop();
			});
		}
		if (btnCloseTopLevel != null)
		{
			Button btn = btnCloseTopLevel.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.HideTopLevel();
			});
		}
		if (btnCloseSkill != null)
		{
			Button btn = btnCloseSkill.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.HideSkillList();
			});
		}
		if (btnCloseJJC != null)
		{
			Button btn = btnCloseJJC.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.HideJJCList();
			});
		}
		if (btnCloseMineral != null)
		{
			Button btn = btnCloseMineral.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.HideMineral();
			});
		}
		if (btnCloseSale != null)
		{
			Button btn = btnCloseSale.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.ClosePanelSale();
			});
		}
		if (btnClosePutItemInSale != null)
		{
			Button btn = btnClosePutItemInSale.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.ClosepanelPutItemInSale();
			});
		}
		if (btnCloseLuckItemDesc != null)
		{
			Button btn = btnCloseLuckItemDesc.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.CloseChangeLuckPanel();
			});
		}
		if (btnCloseCDK != null)
		{
			Button btn = btnCloseCDK.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.HideCDK();
			});
		}
		if (btnCloseVIP != null)
		{
			Button btn = btnCloseVIP.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.CloseVipPanel();
			});
		}
		if (btnClosePowerEquip != null)
		{
			Button btn = btnClosePowerEquip.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.ClosePowerEquipPanel();
			});
		}
		if (btnCloseHelp != null)
		{
			Button btn = btnCloseHelp.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.HideHelp();
			});
		}
		// The close button and the cancel button of the confirmation dialog both call
		// HideConfirmFrm, so either one dismisses the dialog the same way.
		if (btnCloseConfirm != null)
		{
			Button btn = btnCloseConfirm.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.HideConfirmFrm();
			});
		}
		if (btnCancleConfirm != null)
		{
			Button btn = btnCancleConfirm.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.HideConfirmFrm();
			});
		}
		// btnChangeLuck submits through ChangeItemLuckToNewItem, while btnChangeItem in the
		// package group calls ChangeLuckItem. They are separate handlers on separate buttons. The
		// same split applies to btnPowerWeapone here and btnPowerItem below.
		if (btnChangeLuck != null)
		{
			Button btn = btnChangeLuck.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.ChangeItemLuckToNewItem();
			});
		}
		if (btnPowerWeapone != null)
		{
			Button btn = btnPowerWeapone.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.PowerEquipSubmit();
			});
		}
		if (btnCloseOtherHumData != null)
		{
			Button btn = btnCloseOtherHumData.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.HideOthereHumdataPanel();
			});
		}
		if (btnCloseClearItem != null)
		{
			Button btn = btnCloseClearItem.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.CloseClearItemPanel();
			});
		}
        if (btnClearItem != null)
		{
			Button btn = btnClearItem.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.ClearItemSubmit();
			});
		}
		if (btnCloseSystemSettings != null)
		{
			Button btn = btnCloseSystemSettings.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.ClosePanelSystemSettings();
			});
		}
		if (btnCloseMessage != null)
		{
			Button btn = btnCloseMessage.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.ClosePanelMessage();
			});
		}
		if (btnShowPanelMessage != null)
		{
			Button btn = btnShowPanelMessage.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.ShowPanelMessage();
			});
		}
        if (btnSendTalkMessage != null)
		{
			Button btn = btnSendTalkMessage.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.SendSpeakContent();
			});
		}
        if (btnShowSystemMessage != null)
		{
			Button btn = btnShowSystemMessage.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.ShowPanelSystemMessage();
			});
		}
        if (btnShowFightMessage != null)
		{
			Button btn = btnShowFightMessage.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.ShowPanelFightMessage();
			});
		}
        if (btnShowTalkMessage != null)
		{
			Button btn = btnShowTalkMessage.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.ShowPanelTalkMessage();
			});
		}
        // Closing the arena fight view only deactivates panelJJC; it shows no other panel and
        // resets no field.
        if (btnCloseJJCFight != null)
		{
			Button btn = btnCloseJJCFight.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.panelJJC.SetActive(false);
			});
		}
        // Closing the guild fight view does three things: it hides that panel, reactivates the
        // normal fight panel and clears isInGuildTower. Any code that tests isInGuildTower
        // therefore sees false as soon as this button is pressed.
        if (btnCloseGuildFight != null)
		{
			Button btn = btnCloseGuildFight.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.PanelGuildFight.SetActive(false);
                this.panelFight.SetActive(true);
                this.isInGuildTower = false;
			});
		}
        if (btnShowJJCList != null)
		{
			Button btn = btnShowJJCList.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.ShowJJCList();
			});
		}
        if (btnCloseTeam != null)
		{
			Button btn = btnCloseTeam.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.ClosePanelTeam();
			});
		}
        if (btnCreateTeam != null)
		{
			Button btn = btnCreateTeam.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.CreateTeam();
			});
		}
        // The password-confirm button sends the join request through SendJionTeam;
        // btnCloseConfirmPwd only closes that panel.
        if (btnConfirmPwd != null)
		{
			Button btn = btnConfirmPwd.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.SendJionTeam();
			});
		}
        if (btnCloseConfirmPwd != null)
		{
			Button btn = btnCloseConfirmPwd.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.ClosePanelConfirmPwd();
			});
		}
        if (btnTeamFight != null)
		{
			Button btn = btnTeamFight.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.BeginTeamFight();
			});
		}
        // Each btnShowMake button opens its own crafting panel. The buttons that actually craft
        // are bound separately in the btnMake group further down.
        if (btnShowMakeFly != null)
		{
			Button btn = btnShowMakeFly.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.ShowPanelMakeFly();
			});
		}
        if (btnShowMakeBook != null)
		{
			Button btn = btnShowMakeBook.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.ShowPanelMakeBook();
			});
		}
        if (btnShowMakeEquip != null)
		{
			Button btn = btnShowMakeEquip.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.ShowPanelMakeEquip();
			});
		}
        if (btnShowMakeFlyUp != null)
		{
			Button btn = btnShowMakeFlyUp.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.ShowPanelMakeFlyUp();
			});
		}
        if (btnShowMakeWeapone != null)
		{
			Button btn = btnShowMakeWeapone.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.ShowPanelMakeWeapone();
			});
		}
        if (btnShowMakeSpecial != null)
		{
			Button btn = btnShowMakeSpecial.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.ShowPanelMakeSpecial();
			});
		}
        if (btnShowMakeSpecialUp != null)
		{
			Button btn = btnShowMakeSpecialUp.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.ShowPanelMakeSpecialUp();
			});
		}
        if (btnShowMakeXunzhang != null)
		{
			Button btn = btnShowMakeXunzhang.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.ShowPanelMakeXunzhang();
			});
		}

		// There are 33 scene buttons. Each delegate passes its own number as a string literal, so
		// btnScene12 calls SelectSecen("12"). A missing button is skipped, so a scene may leave
		// some of them out without errors.
		GameObject btnScene1;
		GameObject btnScene2;
		GameObject btnScene3;
		GameObject btnScene4;
		GameObject btnScene5;
		GameObject btnScene6;
		GameObject btnScene7;
		GameObject btnScene8;
		GameObject btnScene9;
		GameObject btnScene10;
		GameObject btnScene11;
		GameObject btnScene12;
		GameObject btnScene13;
		GameObject btnScene14;
		GameObject btnScene15;
		GameObject btnScene16;
		GameObject btnScene17;
		GameObject btnScene18;
		GameObject btnScene19;
		GameObject btnScene20;
		GameObject btnScene21;
		GameObject btnScene22;
		GameObject btnScene23;
		GameObject btnScene24;
		GameObject btnScene25;
		GameObject btnScene26;
		GameObject btnScene27;
		GameObject btnScene28;
		GameObject btnScene29;
		GameObject btnScene30;
		GameObject btnScene31;
		GameObject btnScene32;
		GameObject btnScene33;
		GameObject btnTowerFight;
        btnScene1  = GameObject.Find("btnScene1");
        btnScene2  = GameObject.Find("btnScene2");
        btnScene3  = GameObject.Find("btnScene3");
        btnScene4  = GameObject.Find("btnScene4");
        btnScene5  = GameObject.Find("btnScene5");
        btnScene6  = GameObject.Find("btnScene6");
        btnScene7  = GameObject.Find("btnScene7");
        btnScene8  = GameObject.Find("btnScene8");
        btnScene9  = GameObject.Find("btnScene9");
        btnScene10  = GameObject.Find("btnScene10");
        btnScene11  = GameObject.Find("btnScene11");
        btnScene12  = GameObject.Find("btnScene12");
        btnScene13  = GameObject.Find("btnScene13");
        btnScene14  = GameObject.Find("btnScene14");
        btnScene15  = GameObject.Find("btnScene15");
        btnScene16  = GameObject.Find("btnScene16");
        btnScene17  = GameObject.Find("btnScene17");
        btnScene18  = GameObject.Find("btnScene18");
        btnScene19  = GameObject.Find("btnScene19");
        btnScene20  = GameObject.Find("btnScene20");
        btnScene21  = GameObject.Find("btnScene21");
        btnScene22  = GameObject.Find("btnScene22");
        btnScene23  = GameObject.Find("btnScene23");
        btnScene24  = GameObject.Find("btnScene24");
        btnScene25  = GameObject.Find("btnScene25");
        btnScene26  = GameObject.Find("btnScene26");
        btnScene27  = GameObject.Find("btnScene27");
        btnScene28  = GameObject.Find("btnScene28");
        btnScene29  = GameObject.Find("btnScene29");
        btnScene30  = GameObject.Find("btnScene30");
        btnScene31  = GameObject.Find("btnScene31");
        btnScene32  = GameObject.Find("btnScene32");
        btnScene33  = GameObject.Find("btnScene33");
        btnTowerFight  = GameObject.Find("btnTowerFight");
        // btnWorldBoss is a field, unlike the other scene buttons, so other methods can reach it
        // directly.
        btnWorldBoss  = GameObject.Find("btnWorldBoss");
        if(btnScene1!=null){
            Button btn = btnScene1.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("1");
            });
        }
        if(btnScene2 != null){
            Button btn = btnScene2.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("2");
            });
        }
        if(btnScene3 != null){
            Button btn = btnScene3.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("3");
            });
        }
        if(btnScene4!=null){
            Button btn = btnScene4.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("4");
            });
        }
        if(btnScene5!=null){
            Button btn = btnScene5.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("5");
            });
        }
        if(btnScene6!=null){
            Button btn = btnScene6.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("6");
            });
        }
        if(btnScene7 != null){
            Button btn = btnScene7.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("7");
            });
        }
        if(btnScene8 != null){
            Button btn = btnScene8.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("8");
            });
        }
        if(btnScene9!=null){
            Button btn = btnScene9.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("9");
            });
        }
        if(btnScene10!=null){
            Button btn = btnScene10.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("10");
            });
        }
        if(btnScene11!=null){
            Button btn = btnScene11.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("11");
            });
        }
        if(btnScene12!=null){
            Button btn = btnScene12.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("12");
            });
        }
        if(btnScene13 != null){
            Button btn = btnScene13.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("13");
            });
        }
        if(btnScene14 != null){
            Button btn = btnScene14.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("14");
            });
        }
        if(btnScene15!=null){
            Button btn = btnScene15.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("15");
            });
        }
        if(btnScene16!=null){
            Button btn = btnScene16.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("16");
            });
        }
        if(btnScene17!=null){
            Button btn = btnScene17.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("17");
            });
        }
        if(btnScene18 != null){
            Button btn = btnScene18.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("18");
            });
        }
        if(btnScene19 != null){
            Button btn = btnScene19.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("19");
            });
        }
        if(btnScene20!=null){
            Button btn = btnScene20.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("20");
            });
        }
        if(btnScene21!=null){
            Button btn = btnScene21.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("21");
            });
        }
        if(btnScene22 != null){
            Button btn = btnScene22.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("22");
            });
        }
        if(btnScene23 != null){
            Button btn = btnScene23.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("23");
            });
        }
        if(btnScene24!=null){
            Button btn = btnScene24.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("24");
            });
        }
        if(btnScene25!=null){
            Button btn = btnScene25.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("25");
            });
        }
        if(btnScene26!=null){
            Button btn = btnScene26.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("26");
            });
        }
        if(btnScene27 != null){
            Button btn = btnScene27.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("27");
            });
        }
        if(btnScene28 != null){
            Button btn = btnScene28.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("28");
            });
        }
        if(btnScene29!=null){
            Button btn = btnScene29.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("29");
            });
        }
        if(btnScene30!=null){
            Button btn = btnScene30.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("30");
            });
        }
        if(btnScene31!=null){
            Button btn = btnScene31.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("31");
            });
        }
        if(btnScene32 != null){
            Button btn = btnScene32.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("32");
            });
        }
        if(btnScene33 != null){
            Button btn = btnScene33.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.SelectSecen("33");
            });
        }
        // The tower, guild tower and system buttons each call a single method. btnxitong calls
        // ShowCDKBtn, which is a different handler from the btnCDk button's ShowCDK below.
        if(btnTowerFight!=null){
            Button btn = btnTowerFight.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.EnterTower();
            });
        }
        if (this.btnGuildTower != null){
            Button btn = this.btnGuildTower.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.EnterGuildTower();
            });
        }
        if (this.btnxitong != null)
		{
			Button btn = this.btnxitong.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.ShowCDKBtn();
			});
        }

        if (this.btnWorldBoss != null)
		{
			Button btn = this.btnWorldBoss.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
			});
        }

        // btnStartFight and btnEndFight are fields found earlier in this method. Their listeners
        // call StartFight and EndFight without a this. prefix, which makes no difference in
        // behaviour.
        if (btnStartFight != null)
		{
			Button btn = btnStartFight.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				StartFight();
			});
		}
		if (btnEndFight != null)
		{
			Button btn = btnEndFight.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				EndFight();
			});
		}

		// Package-panel buttons go by what they call, not by their names: btnClearPackage calls
		// AutoSellItem, btnSold calls SellItem, btnSale calls SaleItem, and btnSave calls
		// SaveSettings.
		GameObject btnClearPackage;
		GameObject btnSave;
		GameObject btnSold;
		GameObject btnSale;
		GameObject btnChangeItem;
		GameObject btnPowerItem;
		btnClearPackage = GameObject.Find("btnClearPackage");
		btnSave = GameObject.Find("btnSave");
		btnSold = GameObject.Find("btnSold");
		btnSale = GameObject.Find("btnSale");
		btnChangeItem = GameObject.Find("btnChangeItem");
		btnPowerItem = GameObject.Find("btnPowerItem");
		if (btnClearPackage != null)
		{
			Button btn = btnClearPackage.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				AutoSellItem();
			});
		}
		if (btnSave != null)
		{
			Button btn = btnSave.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				SaveSettings();
			});
		}
		if (btnSold != null)
		{
			Button btn = btnSold.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				SellItem();
			});
		}
		if (btnSale != null)
		{
			Button btn = btnSale.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				SaleItem();
			});
		}
		if (btnChangeItem != null)
		{
			Button btn = btnChangeItem.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.ChangeLuckItem();
			});
		}
		if (btnPowerItem != null)
		{
			Button btn = btnPowerItem.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.ShowPowerEquipCursor();
			});
		}

		GameObject btnHelp;
		GameObject btnVIP;
		GameObject btnExistGame;
        GameObject btnTuijian;
        GameObject btnSign;
        GameObject btnDaySign;
        GameObject btnCloseSign;
        btnHelp = GameObject.Find("btnHelp");
		btnVIP = GameObject.Find("btnVIP");
		// btnCDk, btnShareGame and btnQuickFight are fields, while the other buttons in this group
		// are locals.
		btnCDk = GameObject.Find("btnCDk");
		btnExistGame = GameObject.Find("btnExistGame");
		btnShareGame = GameObject.Find("btnShareGame");
		btnQuickFight = GameObject.Find("btnQuickFight");
        btnTuijian = GameObject.Find("btnTuijian");
        // The sign-in button is found under the name btnHumSign, and btnHumData is found under
        // btnHum.
        btnSign = GameObject.Find("btnHumSign");
        btnDaySign = GameObject.Find("btnDaySign");
        btnCloseSign = GameObject.Find("btnCloseSign");
		GameObject btnBuyVIP = GameObject.Find("btnBuyVIP");
		GameObject btnSubmitCDK = GameObject.Find("btnSubmitCDK");
		GameObject btnTeam = GameObject.Find("btnTeam");

        GameObject btnOpenStore;
        GameObject btnShowHelp;
        btnOpenStore = GameObject.Find("btnOpenStore");
        btnShowHelp = GameObject.Find("btnShowHelp");
        btnBuyVip1 = GameObject.Find("btnBuyVip1");
        btnChangeJob = GameObject.Find("btnChangeJob");

        GameObject btnHumData;
        GameObject btnCity;
        GameObject btnScene;

        btnHumData = GameObject.Find("btnHum");
        btnCity = GameObject.Find("btnCity");
        btnScene = GameObject.Find("btnScene");

        // btnCloseItemDesc, btnEnterSecen and btnCloseScene are fields. Scene selection and scene
        // entry are separate clicks: the numbered buttons call SelectSecen, and btnEnterSecen
        // calls EnterScenes.
        btnCloseItemDesc = GameObject.Find("btnCloseItemDesc");
        btnEnterSecen = GameObject.Find("btnEnterSecen");
        btnCloseScene = GameObject.Find("btnCloseScene");
        GameObject btnSystemSettings = GameObject.Find("btnSystemSettings");

        if (btnHumData != null)
        {
            Button btn = btnHumData.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.ShowHumdataUI();
            });
        }
        if (btnCity != null)
        {
            Button btn = btnCity.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                ShowPanelCity();
            });
        }
        if (btnScene != null)
        {
            Button btn = btnScene.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.ShowScenes();
            });
        }
        if (btnCloseItemDesc != null)
        {
            Button btn = btnCloseItemDesc.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.HideItemDesc();
            });
        }
        if (btnEnterSecen != null)
        {
            Button btn = btnEnterSecen.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.EnterScenes();
            });
        }

        if (btnCloseScene != null)
        {
            Button btn = btnCloseScene.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.HideScenes();
            });
        }
        if (btnOpenStore != null)
        {
            Button btn = btnOpenStore.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.ShowStore();
            });
        }
        // BuyVip is reached from three buttons (btnBuyVip1, btnVIP and btnBuyVIP). ShowHelp is
        // reached from btnShowHelp and btnHelp, and ShowStore from btnOpenStore and btnStore.
        if (btnBuyVip1 != null)
        {
            Button btn = btnBuyVip1.GetComponent<Button>();
            btn.onClick.AddListener(delegate {
                this.BuyVip();
            });
        }
        if (btnShowHelp != null)
		{
			Button btn = btnShowHelp.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.ShowHelp();
			});
		}
		if (btnHelp != null)
		{
			Button btn = btnHelp.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.ShowHelp();
			});
		}
		if (btnVIP != null)
		{
			Button btn = btnVIP.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.BuyVip();
			});
		}

        if (btnCDk != null)
		{
			Button btn = btnCDk.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.ShowCDK();
			});
        }
        if (btnSign != null)
		{
			Button btn = btnSign.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.ShowPanelSign();
			});
        }
        if (btnCloseSign != null)
		{
			Button btn = btnCloseSign.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.ClosePanelSign();
			});
		}
        if (btnDaySign != null)
		{
			Button btn = btnDaySign.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.HumSign();
			});
		}

        // btnTuijian is switched off every time setup runs and gets no listener. The share button
        // further down opens the Tuijian panel through ShowTuijian instead.
        if (btnTuijian != null)
        {
            btnTuijian.SetActive(false);
        }

        if (btnBuyVIP != null)
		{
			Button btn = btnBuyVIP.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.BuyVip();
			});
		}
		if (btnSubmitCDK != null)
		{
			Button btn = btnSubmitCDK.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.GetCDKGift();
			});
		}
        if (btnTeam != null)
		{
			Button btn = btnTeam.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.ShowPanelTeam();
			});
		}
        if (btnSystemSettings != null)
		{
			Button btn = btnSystemSettings.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.ShowPanelSystemSettings();
			});
		}
		if (btnExistGame != null)
		{
			Button btn = btnExistGame.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.ExistGame();
			});
		}
        if (btnShareGame != null)
        {
            Button btn = btnShareGame.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.ShowTuijian();
			});
        }
        if (btnQuickFight != null)
        {
            Button btn = btnQuickFight.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.QuickFight();
            });

        }

        // The eight filter buttons do not pass their own index. The codes are btnStdMode1 to 4, 2
        // to 5, 3 to 22, 4 to 19, 5 to 0, 6 to 24, 7 to 13 and 8 to 8, each passed as a string to
        // ShowShopItemsByStdMode.
        GameObject btnShowShopItemsByStdMode1;
        GameObject btnShowShopItemsByStdMode2;
        GameObject btnShowShopItemsByStdMode3;
        GameObject btnShowShopItemsByStdMode4;
        GameObject btnShowShopItemsByStdMode5;
        GameObject btnShowShopItemsByStdMode6;
        GameObject btnShowShopItemsByStdMode7;
        GameObject btnShowShopItemsByStdMode8;
        btnShowShopItemsByStdMode1 = GameObject.Find("btnStdMode1");
        btnShowShopItemsByStdMode2 = GameObject.Find("btnStdMode2");
        btnShowShopItemsByStdMode3 = GameObject.Find("btnStdMode3");
        btnShowShopItemsByStdMode4 = GameObject.Find("btnStdMode4");
        btnShowShopItemsByStdMode5 = GameObject.Find("btnStdMode5");
        btnShowShopItemsByStdMode6 = GameObject.Find("btnStdMode6");
        btnShowShopItemsByStdMode7 = GameObject.Find("btnStdMode7");
        btnShowShopItemsByStdMode8 = GameObject.Find("btnStdMode8");
        if (btnShowShopItemsByStdMode1 != null)
        {
            Button btn = btnShowShopItemsByStdMode1.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.ShowShopItemsByStdMode("4");
            });
        }
        if (btnShowShopItemsByStdMode2 != null)
        {
            Button btn = btnShowShopItemsByStdMode2.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.ShowShopItemsByStdMode("5");
            });
        }
        if (btnShowShopItemsByStdMode3 != null)
        {
            Button btn = btnShowShopItemsByStdMode3.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.ShowShopItemsByStdMode("22");
            });
        }
        if (btnShowShopItemsByStdMode4 != null)
        {
            Button btn = btnShowShopItemsByStdMode4.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.ShowShopItemsByStdMode("19");
            });
        }
        if (btnShowShopItemsByStdMode5 != null)
        {
            Button btn = btnShowShopItemsByStdMode5.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.ShowShopItemsByStdMode("0");
            });
        }
        if (btnShowShopItemsByStdMode6 != null)
        {
            Button btn = btnShowShopItemsByStdMode6.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.ShowShopItemsByStdMode("24");
            });
        }
        if (btnShowShopItemsByStdMode7 != null)
        {
            Button btn = btnShowShopItemsByStdMode7.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.ShowShopItemsByStdMode("13");
            });
        }
        if (btnShowShopItemsByStdMode8 != null)
        {
            Button btn = btnShowShopItemsByStdMode8.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.ShowShopItemsByStdMode("8");
            });
        }

        // Crafting buttons: btnMakeWeapone calls MakeItem, three buttons share MakeFly with
        // different FLYTYPE arguments, and the rest each call their own Gather method.
        GameObject btnMakeWeapone;
        GameObject btnMakeFly;
        GameObject btnMakeFly2;
        GameObject btnMakeFlyUp;
        GameObject btnMakeEquip;
        GameObject btnMakeBook;
        GameObject btnMakeSpecial;
        GameObject btnMakeSpecialUp;
        GameObject btnMakeXunzhang;
        btnMakeWeapone = GameObject.Find("btnMakeWeapone");
        btnMakeFly = GameObject.Find("btnMakeFly");
        btnMakeFly2 = GameObject.Find("btnMakeFly2");
        btnMakeFlyUp = GameObject.Find("btnMakeFlyUp");
        btnMakeEquip = GameObject.Find("btnMakeEquip");
        btnMakeBook = GameObject.Find("btnMakeBook");
        btnMakeSpecial = GameObject.Find("btnMakeSpecial");
        btnMakeSpecialUp = GameObject.Find("btnMakeSpecialUp");
        btnMakeXunzhang = GameObject.Find("btnMakeXunzhang");

        if (btnMakeWeapone != null)
        {
            Button btn = btnMakeWeapone.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.MakeItem();
            });
        }
        // MakeFly takes an int, so each FLYTYPE member is cast. btnMakeFly, btnMakeFly2 and
        // btnMakeFlyUp pass three different members, which is the only thing that tells their
        // clicks apart.
        if (btnMakeFly != null)
        {
            Button btn = btnMakeFly.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.MakeFly((int)FLYTYPE.氧气石);
            });
        }
        if (btnMakeFly2 != null)
        {
            Button btn = btnMakeFly2.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.MakeFly((int)FLYTYPE.黑魔石);
            });
        }
        if (btnMakeFlyUp != null)
        {
            Button btn = btnMakeFlyUp.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.MakeFly((int)FLYTYPE.升级石);
            });
        }
        if (btnMakeEquip != null)
        {
            Button btn = btnMakeEquip.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.GatherEqip();
            });
        }

        if (btnMakeBook != null)
        {
            Button btn = btnMakeBook.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.GatherBook();
            });
        }
        if (btnMakeSpecial != null)
        {
            Button btn = btnMakeSpecial.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.GatherSpecial();
            });
        }

        if (btnMakeSpecialUp != null)
        {
            Button btn = btnMakeSpecialUp.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.GatherSpecialUp();
            });
        }

        if (btnMakeXunzhang != null)
        {
            Button btn = btnMakeXunzhang.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.GatherXunzhang();
            });
        }

        GameObject btnPutItemInSale = GameObject.Find("btnPutItemInSale");
        if (btnPutItemInSale != null)
        {
            Button btn = btnPutItemInSale.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.PutItemToSale();
            });
        }


        //公会相关按钮

        GameObject btnGuild;
        btnGuild = GameObject.Find("btnGuild");
        if (btnGuild != null)
        {
            Button btn = btnGuild.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.ShowGuildPanel();
            });
        }


        // Guild, guild-tower and siege objects are all looked up here, before PanelGuild is
        // deactivated below. Find cannot reach children of a panel that is already inactive.
        GameObject txtGuildName;
        GameObject txtGuildResNum;
        GameObject btnCreateGuild;
        GameObject btnCloseGuild;
        GameObject btnGuildHelp;
        GameObject btnGuildList;
        GameObject btnGuildApplyList;
        GameObject btnShowGuildTower;
        GameObject btnGuildListByPersonName;
        GameObject btnDotationGuildByGold;
        GameObject btnDotationGuildByDiamond;
        GameObject btnShabake;
        GameObject btnShowShabakeSign;

        PanelGuild = GameObject.Find("PanelGuild");
        PanelGuildTower = GameObject.Find("PanelGuildTower");
        PanelShabake = GameObject.Find("PanelShabake");
        PanelShabakeSignList = GameObject.Find("PanelShabakeSignList");
        PanelShabakeFight = GameObject.Find("PanelShabakeFight");

        txtGuildName = GameObject.Find("txtGuildName");
        txtGuildResNum = GameObject.Find("txtGuildResNum");
        GameObject txtShabakeSignResNum = GameObject.Find("txtShabakeSignResNum");
        btnCreateGuild = GameObject.Find("btnCreateGuild");
        btnGuildHelp = GameObject.Find("btnGuildHelp");
        btnShowGuildTower = GameObject.Find("btnShowGuildTower");
        btnGuildList = GameObject.Find("btnGuildList");
        btnGuildApplyList = GameObject.Find("btnGuildApplyList");

        btnShabake = GameObject.Find("btnShabake");
        btnShowShabakeSign = GameObject.Find("btnShowShabakeSign");
        GameObject btnDotationGuildShabakeSign;
        GameObject btnJoinShabakeFight = GameObject.Find("btnJoinShabakeFight");
        btnFighHuanggong = GameObject.Find("btnFighHuanggong");
        btnFighChengmen = GameObject.Find("btnFighChengmen");
        btnFighDixiadao = GameObject.Find("btnFighDixiadao");
        btnRefreshShabakeCity = GameObject.Find("btnRefreshShabakeCity");
        btnCloseGuild = GameObject.Find("btnCloseGuild");


        btnGuildListByPersonName = GameObject.Find("btnGuildListByPersonName");
        btnDotationGuildByGold = GameObject.Find("btnDotationGuildByGold");
        btnDotationGuildShabakeSign = GameObject.Find("btnDotationGuildRes");
        btnDotationGuildByDiamond = GameObject.Find("btnDotationGuildByDiamond");
        PanelGuildHelp = GameObject.Find("PanelGuildHelp");
        PanelGuildList = GameObject.Find("PanelGuildList");
        PanelGuildApplyList = GameObject.Find("PanelGuildApplyList");
        PanelGuildPersonList = GameObject.Find("PanelGuildPersonList");

        // GetComponent is called without a null check, so txtShabakeSignResNum must exist and be
        // active, or setup stops here with a NullReferenceException.
        InputField shabakeSignResNum = txtShabakeSignResNum.GetComponent<InputField>();

        // This whole guild block depends on txtGuildName being found. Inside it, txtGuildResNum,
        // btnCreateGuild and btnCloseGuild are used without their own checks, so those objects
        // must exist whenever txtGuildName does.
        if (txtGuildName != null)
        {
            InputField guildName = txtGuildName.GetComponent<InputField>();
            InputField guildResNum = txtGuildResNum.GetComponent<InputField>();
            UnityEngine.UI.Button btnCreate = btnCreateGuild.GetComponent<UnityEngine.UI.Button>();
            UnityEngine.UI.Button btnClose = btnCloseGuild.GetComponent<UnityEngine.UI.Button>();
            if (btnGuildHelp != null)
            {
                UnityEngine.UI.Button btn = btnGuildHelp.GetComponent<UnityEngine.UI.Button>();
                if (btn != null)
                {
                    // Method groups are passed straight to AddListener, which needs parameterless
                    // void methods. ShowGuildHelp, ShowGuildList, ShowGuildPersonListByPersonName
                    // and ShowGuildApplyList must keep that signature.
                    btn.onClick.AddListener(this.ShowGuildHelp);
                }
            }
            if (btnGuildList != null)
            {
                UnityEngine.UI.Button btn = btnGuildList.GetComponent<UnityEngine.UI.Button>();
                if (btn != null)
                {
                    btn.onClick.AddListener(this.ShowGuildList);
                }
            }
            if (btnGuildListByPersonName != null)
            {
                UnityEngine.UI.Button btn = btnGuildListByPersonName.GetComponent<UnityEngine.UI.Button>();
                if (btn != null)
                {
                    btn.onClick.AddListener(this.ShowGuildPersonListByPersonName);
                }
            }
            if (btnGuildApplyList != null)
            {
                UnityEngine.UI.Button btn = btnGuildApplyList.GetComponent<UnityEngine.UI.Button>();
                if (btn != null)
                {
                    btn.onClick.AddListener(this.ShowGuildApplyList);
                }
            }
            // PanelGuild is hidden inside this block rather than with the other panels at the end.
            // It therefore stays active if txtGuildName is not found.
            if (PanelGuild != null)
            {
                PanelGuild.SetActive(false);
            }

            if (btnCreate != null && guildName != null)
            {
                // The delegate captures the guildName InputField, not its text, so the name typed
                // at click time is sent to CreateNewGuild. The close button's check also tests
                // guildName, even though HideGuildPanel does not use it.
                btnCreate.onClick.AddListener(delegate { this.CreateNewGuild(guildName.text); });
            }
            if (btnClose != null && guildName != null)
            {
                btnClose.onClick.AddListener(delegate { this.HideGuildPanel(); });
            }
            if (btnDotationGuildByGold != null && guildResNum != null)
            {
                UnityEngine.UI.Button btn = btnDotationGuildByGold.GetComponent<UnityEngine.UI.Button>();
                if (btn != null)
                {
                    // Both donation buttons pass the raw text of the same input field. The first
                    // argument is 0 for the gold button and 1 for the diamond button, and any
                    // parsing of the amount is left to DotationGuildRes.
                    btn.onClick.AddListener(delegate { this.DotationGuildRes(0, guildResNum.text); });
                }
            }
            if (btnDotationGuildByDiamond != null && guildResNum != null)
            {
                UnityEngine.UI.Button btn = btnDotationGuildByDiamond.GetComponent<UnityEngine.UI.Button>();
                if (btn != null)
                {
                    btn.onClick.AddListener(delegate { this.DotationGuildRes(1, guildResNum.text); });
                }
            }
        }
        if (btnShowGuildTower != null)
        {
            UnityEngine.UI.Button btn = btnShowGuildTower.GetComponent<UnityEngine.UI.Button>();
            if (btn != null)
            {
                btn.onClick.AddListener(delegate { this.ShowGuildTower(); });
            }
        }
        if (btnShabake != null)
        {
            UnityEngine.UI.Button btn = btnShabake.GetComponent<UnityEngine.UI.Button>();
            if (btn != null)
            {
                btn.onClick.AddListener(delegate { this.ShowShabake(); });
            }
        }
        if (btnShowShabakeSign != null)
        {
            // DayOfWeek casts to 0 for Sunday, so only Sundays reach the time check. The time
            // comes from DateTime.Now, which is the device's local clock.
            int day = (int)System.DateTime.Now.DayOfWeek;
            if (day == 0)
            {
                // On Sunday the button is hidden from 19:30 onward. At 19:29, Hour is 19 and
                // Minute is 29, so it stays visible. At 19:30 the minute test passes and it is
                // hidden. At 20:05, Hour > 19 hides it. This is decided only when setup runs, so
                // the button does not change state while the screen stays open past 19:30.
                if (System.DateTime.Now.Hour > 19 || (System.DateTime.Now.Hour == 19 && System.DateTime.Now.Minute >= 30))
                {
                    btnShowShabakeSign.SetActive(false);
                }
                else
                {
                    btnShowShabakeSign.SetActive(true);
                }
            }
            else
            {
                btnShowShabakeSign.SetActive(true);
            }
            // The listener is attached even when the button was just hidden, so it works again if
            // other code reactivates the button.
            UnityEngine.UI.Button btn = btnShowShabakeSign.GetComponent<UnityEngine.UI.Button>();
            if (btn != null)
            {
                btn.onClick.AddListener(delegate { this.ShowShabakeSignList(); });
            }
        }
        if (btnDotationGuildShabakeSign != null && shabakeSignResNum != null)
        {
            UnityEngine.UI.Button btn = btnDotationGuildShabakeSign.GetComponent<UnityEngine.UI.Button>();
            if (btn != null)
            {
                // The siege donation passes the raw text of shabakeSignResNum, read at click time.
                btn.onClick.AddListener(delegate { this.DotationShabakeSignRes(shabakeSignResNum.text); });
            }
            // The donation button is shown only when humData.IsGuildMaster is true at setup time.
            // A later change of guild role does not update it here.
            if (GameSettings.humData.IsGuildMaster == true)
            {
                btnDotationGuildShabakeSign.SetActive(true);
            }
            else
            {
                btnDotationGuildShabakeSign.SetActive(false);
            }
        }
        if (btnJoinShabakeFight != null)
        {
            UnityEngine.UI.Button btn = btnJoinShabakeFight.GetComponent<UnityEngine.UI.Button>();
            if (btn != null)
            {
                btn.onClick.AddListener(delegate { this.ShowShabakeFight(); });
            }
        }
        if (btnFighHuanggong != null)
        {
            UnityEngine.UI.Button btn = btnFighHuanggong.GetComponent<UnityEngine.UI.Button>();
            if (btn != null)
            {
                // Each siege entrance passes its index (0, 1 or 2) and its own button object, so
                // EnterShabakeCity can act on the button that was pressed.
                btn.onClick.AddListener(delegate { this.EnterShabakeCity(0, btnFighHuanggong); });
            }
        }
        if (btnFighChengmen != null)
        {
            UnityEngine.UI.Button btn = btnFighChengmen.GetComponent<UnityEngine.UI.Button>();
            if (btn != null)
            {
                btn.onClick.AddListener(delegate { this.EnterShabakeCity(1, btnFighChengmen); });
            }
        }
        if (btnFighDixiadao != null)
        {
            UnityEngine.UI.Button btn = btnFighDixiadao.GetComponent<UnityEngine.UI.Button>();
            if (btn != null)
            {
                btn.onClick.AddListener(delegate { this.EnterShabakeCity(2, btnFighDixiadao); });
            }
        }
        if (btnRefreshShabakeCity != null)
        {
            UnityEngine.UI.Button btn = btnRefreshShabakeCity.GetComponent<UnityEngine.UI.Button>();
            if (btn != null)
            {
                btn.onClick.AddListener(delegate { this.RefreshShabakeCity(); });
            }
        }

        // The click on btnDraw calls ShowGMPanel; the draw panel itself is hidden by btnCloseDraw
        // and run by btnStartDraw.
        if (btnDraw != null)
		{
			Button btn = btnDraw.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.ShowGMPanel();
			});
		}
		if (btnCloseDraw != null)
		{
			Button btn = btnCloseDraw.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.HideDrawPanel();
			});
		}
		if (btnStartDraw != null)
		{
			Button btn = btnStartDraw.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.StartDraw();
			});
		}
        if (btnCloseGM != null)
		{
			Button btn = btnCloseGM.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.HideGMPanel();
			});
		}
        if (btnSendGM != null)
		{
			Button btn = btnSendGM.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.SendGMMessage();
			});
		}
        // ddlSelectJob is found without a null check, so the PanelChangeJob dropdown must be
        // present and active at this point.
        this.ddlSelectJob = GameObject.Find("ddlSelectJob").GetComponent<Dropdown>();
        if (btnCloseChangeJob != null)
		{
			Button btn = btnCloseChangeJob.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.CloseChangeJobPanel();
			});
		}
        if (this.btnChangeJob != null)
		{
			Button btn = this.btnChangeJob.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
				this.ShowChangeJobPanel();
			});
		}
        if (btnSendChangeJob != null)
		{
			Button btn = btnSendChangeJob.GetComponent<Button>();
			btn.onClick.AddListener(delegate
			{
                this.SendChangeJob();
			});
		}

        #region 角色界面变量获取
        //角色属性面板
        btnShowHumFullDesc = GameObject.Find("btnShowHumFullDesc").GetComponent<Button>();
        // The four stat buttons and the point labels are looked up with chained GetComponent
        // calls, so all of them must be present in the scene.
        btnSAdd = GameObject.Find("btnSAdd").GetComponent<Button>();
        btnDAdd = GameObject.Find("btnDAdd").GetComponent<Button>();
        btnEAdd = GameObject.Find("btnEAdd").GetComponent<Button>();
        btnVAdd = GameObject.Find("btnVAdd").GetComponent<Button>();

        PanelHumFullDesc = GameObject.Find("PanelHumFullDesc");
        lblLeftPoint = GameObject.Find("lblLeftPoint").GetComponent<Text>();
        lblAddStrengthPoint = GameObject.Find("lblAddStrengthPoint").GetComponent<Text>();
        lblAddDexterityPoint = GameObject.Find("lblAddDexterityPoint").GetComponent<Text>();
        lblAddEnergyPoint = GameObject.Find("lblAddEnergyPoint").GetComponent<Text>();
        lblAddVitalityPoint = GameObject.Find("lblAddVitalityPoint").GetComponent<Text>();

        btnShowHumFullDesc.onClick.AddListener(delegate
        {
            this.ShowHumAddPointPanel();
        });
        // Each point button first zeroes every temporary point through ClearTempPoint and then
        // sets exactly one to 1. One click on btnSAdd therefore asks AddHumPoint for one Strength
        // point and zero for the other stats. Without the reset, a value left over from an earlier
        // click could be sent again.
        btnSAdd.onClick.AddListener(delegate
        {
            ClearTempPoint();
            tempStrengthpoint = 1;
            this.AddHumPoint();
        });

        btnDAdd.onClick.AddListener(delegate
        {
            ClearTempPoint();
            tempDexteritypoint = 1;
            this.AddHumPoint();
        });

        btnVAdd.onClick.AddListener(delegate
        {
            ClearTempPoint();
            tempVitalitypoint = 1;
            this.AddHumPoint();
        });

        btnEAdd.onClick.AddListener(delegate
        {
            ClearTempPoint();
            tempEnergypoint = 1;
            this.AddHumPoint();
        });

        //VIP属性面板
        btnShowLastVIP = GameObject.Find("btnShowLastVIP").GetComponent<Button>();
        // btnShowLastVIP and btnShowNextVIP move the VIP rate display back and forward, and
        // btnAddVip opens the VIP panel.
        btnShowNextVIP = GameObject.Find("btnShowNextVIP").GetComponent<Button>();
        btnAddVip = GameObject.Find("btnAddVip").GetComponent<Button>();

        btnShowLastVIP.onClick.AddListener(delegate
        {
            this.ShowLastVipRateNum();
        });
        btnShowNextVIP.onClick.AddListener(delegate
        {
            this.ShowNextVipRateNum();
        });
        btnAddVip.onClick.AddListener(delegate
        {
            this.ShowVipPanel();
        });
        // The thirteen zhuoyueDress objects and zhuoyueFlowLight are only cached here; this method
        // neither shows, hides nor binds them.
        zhuoyueDress1 = GameObject.Find("zhuoyueDress1");
        zhuoyueDress2 = GameObject.Find("zhuoyueDress2");
        zhuoyueDress3 = GameObject.Find("zhuoyueDress3");
        zhuoyueDress4 = GameObject.Find("zhuoyueDress4");
        zhuoyueDress5 = GameObject.Find("zhuoyueDress5");
        zhuoyueDress6 = GameObject.Find("zhuoyueDress6");
        zhuoyueDress7 = GameObject.Find("zhuoyueDress7");
        zhuoyueDress8 = GameObject.Find("zhuoyueDress8");
        zhuoyueDress9 = GameObject.Find("zhuoyueDress9");
        zhuoyueDress10 = GameObject.Find("zhuoyueDress10");
        zhuoyueDress11 = GameObject.Find("zhuoyueDress11");
        zhuoyueDress12 = GameObject.Find("zhuoyueDress12");
        zhuoyueDress13 = GameObject.Find("zhuoyueDress13");

        zhuoyueFlowLight = GameObject.Find("zhuoyueFlowLight");

        #endregion
        #region 推广面板绑定变量
        if (btnGetTuijian != null)
        {
            Button btn = btnGetTuijian.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.GetTuijianReward();
            });
        }
        if (btnDayTuijian != null)
        {
            Button btn = btnDayTuijian.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.Tuijian();
            });
        }
        if (btnCloseTuijian != null)
        {
            Button btn = btnCloseTuijian.GetComponent<Button>();
            btn.onClick.AddListener(delegate
            {
                this.CloseTuijian();
            });
        }
        #endregion
        #region 签到界面
        // The four imgLvNum objects for the sign-in view are cached without being changed here.
        imgLvNum0 = GameObject.Find("imgLvNum0");
        imgLvNum1 = GameObject.Find("imgLvNum1");
        imgLvNum2 = GameObject.Find("imgLvNum2");
        imgLvNum3 = GameObject.Find("imgLvNum3");

        #endregion
        #region 奖励物品设置
        // The seven reward buttons are looked up with chained GetComponent<Button> calls, so all
        // seven must exist.
        btnGetReward1 = GameObject.Find("btnGetReward1").GetComponent<Button>();
        btnGetReward2 = GameObject.Find("btnGetReward2").GetComponent<Button>();
        btnGetReward3 = GameObject.Find("btnGetReward3").GetComponent<Button>();
        btnGetReward4 = GameObject.Find("btnGetReward4").GetComponent<Button>();
        btnGetReward5 = GameObject.Find("btnGetReward5").GetComponent<Button>();
        btnGetReward6 = GameObject.Find("btnGetReward6").GetComponent<Button>();
        btnGetReward7 = GameObject.Find("btnGetReward7").GetComponent<Button>();


        // Each reward button gets its own ItemClickCtrl through the stored Type.
        // GetComponent<ItemClickCtrl> right after returns the first one on that object.
        btnGetReward1.gameObject.AddComponent(itemClickCtrl);
        btnGetReward2.gameObject.AddComponent(itemClickCtrl);
        btnGetReward3.gameObject.AddComponent(itemClickCtrl);
        btnGetReward4.gameObject.AddComponent(itemClickCtrl);
        btnGetReward5.gameObject.AddComponent(itemClickCtrl);
        btnGetReward6.gameObject.AddComponent(itemClickCtrl);
        btnGetReward7.gameObject.AddComponent(itemClickCtrl);

        //绑定物品点击事件
        ItemClickCtrl itemClick1 = btnGetReward1.gameObject.GetComponent<ItemClickCtrl>();
        // sender records the slot number (1 to 7) and senderGameObject the button, then
        // DescrRewardItem is subscribed. The same button also has an onClick listener below, so
        // one button carries two handlers: ItemClickEvent calls DescrRewardItem and onClick calls
        // GetMoneyReward.
        if (itemClick1 != null)
        {
            itemClick1.sender = 1;
            itemClick1.senderGameObject = btnGetReward1.gameObject;
            itemClick1.ItemClickEvent += new ItemClick(this.DescrRewardItem);
        }
        ItemClickCtrl itemClick2 = btnGetReward2.gameObject.GetComponent<ItemClickCtrl>();
        if (itemClick2 != null)
        {
            itemClick2.sender = 2;
            itemClick2.senderGameObject = btnGetReward2.gameObject;
            itemClick2.ItemClickEvent += new ItemClick(this.DescrRewardItem);
        }
        ItemClickCtrl itemClick3 = btnGetReward3.gameObject.GetComponent<ItemClickCtrl>();
        if (itemClick3 != null)
        {
            itemClick3.sender = 3;
            itemClick3.senderGameObject = btnGetReward3.gameObject;
            itemClick3.ItemClickEvent += new ItemClick(this.DescrRewardItem);
        }
        ItemClickCtrl itemClick4 = btnGetReward4.gameObject.GetComponent<ItemClickCtrl>();
        if (itemClick1 != null)
        {
            itemClick4.sender = 4;
            itemClick4.senderGameObject = btnGetReward4.gameObject;
            itemClick4.ItemClickEvent += new ItemClick(this.DescrRewardItem);
        }
        ItemClickCtrl itemClick5 = btnGetReward5.gameObject.GetComponent<ItemClickCtrl>();
        if (itemClick1 != null)
        {
            itemClick5.sender = 5;
            itemClick5.senderGameObject = btnGetReward5.gameObject;
            itemClick5.ItemClickEvent += new ItemClick(this.DescrRewardItem);
        }
        ItemClickCtrl itemClick6 = btnGetReward6.gameObject.GetComponent<ItemClickCtrl>();
        if (itemClick1 != null)
        {
            itemClick6.sender = 6;
            itemClick6.senderGameObject = btnGetReward6.gameObject;
            itemClick6.ItemClickEvent += new ItemClick(this.DescrRewardItem);
        }
        ItemClickCtrl itemClick7 = btnGetReward7.gameObject.GetComponent<ItemClickCtrl>();
        if (itemClick7 != null)
        {
            itemClick7.sender = 7;
            itemClick7.senderGameObject = btnGetReward7.gameObject;
            itemClick7.ItemClickEvent += new ItemClick(this.DescrRewardItem);
        }
        #endregion
        //设置领取物品按钮
        this.btnGetReward1.onClick.AddListener(delegate
        {
            this.GetMoneyReward(1);
        });
        this.btnGetReward2.onClick.AddListener(delegate
        {
            this.GetMoneyReward(2);
        });

        this.btnGetReward3.onClick.AddListener(delegate
        {
            this.GetMoneyReward(3);
        });
        this.btnGetReward4.onClick.AddListener(delegate
        {
            this.GetMoneyReward(4);
        });

        this.btnGetReward5.onClick.AddListener(delegate
        {
            this.GetMoneyReward(5);
        });
        this.btnGetReward6.onClick.AddListener(delegate
        {
            this.GetMoneyReward(6);
        });

        this.btnGetReward7.onClick.AddListener(delegate
        {
            this.GetMoneyReward(7);
        });

        // The search button is found with a chained GetComponent before the null test, so that
        // test only runs after the lookup has already succeeded.
        this.btnSaleSearch = GameObject.Find("btnSaleSearch").GetComponent<Button>();
        if (btnSaleSearch != null)
        {
            btnSaleSearch.onClick.AddListener(delegate
            {
                this.SearchSaleListBySaleType();
            });
        }
        // The item level and name fields of the sale search are cached; SearchSaleListBySaleType
        // can read them when the search button is clicked.
        this.txtSaleItemLevel = GameObject.Find("txtSaleItemLevel").GetComponent<InputField>();
        this.txtSaleItemName = GameObject.Find("txtSaleItemName").GetComponent<InputField>();

        ImageNowbg = GameObject.Find("ImageNowbg");

        // The four paging buttons only get an ItemClickCtrl attached; no event is subscribed to it
        // in this method.
        if (btnLast != null)
        {
            btnLast.AddComponent(itemClickCtrl);
        }
        if (btnNext != null)
        {
            btnNext.AddComponent(itemClickCtrl);
        }
        if (btnStoreLast != null)
        {
            btnStoreLast.AddComponent(itemClickCtrl);
        }
        if (btnStoreNext != null)
        {
            btnStoreNext.AddComponent(itemClickCtrl);
        }
        // Scaling the scrollbar to zero hides it from view while its GameObject stays active.
        fightMessageSB.transform.localScale = new Vector3(0, 0, 0);

        // These four panels are looked up late but still before the hiding block below, so Find
        // can still reach them.
        panelHumData = GameObject.Find("PanelHumData");
        panelFight = GameObject.Find("PanelFight");
        panelScenes = GameObject.Find("PanelScenes");
        panelItemDesc = GameObject.Find("PanelItemDesc");

        // Settings are loaded from XML and then BindSettings is called. This happens after the
        // toggles that BindSettings may touch, such as checkSound and checkMusic, were looked up
        // above.
        GameSettings.ReadXMLSettings();
        BindSettings();

        // Panels start hidden. This has to come after every Find above, because Find cannot locate
        // an inactive object or anything under it. These calls are unguarded, so a missing panel
        // throws here.
        PanelChangeJob.SetActive(false);
        panelCity.SetActive(false);
        panelScenes.SetActive(false);
        //default to be hidden
        packageUI.SetActive(false);
        storeUI.SetActive(false);
        shopUI.SetActive(false);
        panelTopLevel.SetActive(false);
        panelSkill.SetActive(false);
        panelJJCList.SetActive(false);
        panelMineral.SetActive(false);
        panelItemDesc.SetActive(false);

        panelPutItemInSale.SetActive(false);
        panelHelp.SetActive(false);
        panelVip.SetActive(false);
        panelTuijian.SetActive(false);
        panelCDK.SetActive(false);
        panelChangeLuckItem.SetActive(false);
        panelPowerEquipItem.SetActive(false);
        ConfirmFrm.SetActive(false);
        panelIap.SetActive(false);
        panelDraw.SetActive(false);
        panelGM.SetActive(false);
        this.PanelGameSettings.SetActive(false);
        this.PanelMessage.SetActive(false);
        this.panelJJC.SetActive(false);
        this.PanelGuildFight.SetActive(false);
        this.PanelTeamList.SetActive(false);
        this.panelConfirmPwd.SetActive(false);
        this.panelOtherHumdata.SetActive(false);
        this.panelSale.SetActive(false);
        this.panelSign.SetActive(false);
        // panelClearItem is the only panel in this block that is null-checked, so it alone may be
        // absent from the scene.
        if (panelClearItem != null)
        {
            panelClearItem.SetActive(false);
        }
    }
}
