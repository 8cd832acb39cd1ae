/*
 * Drives the main game screen. Scene objects (panels, buttons, labels, inputs, toggles, sprites
 * and cursors) are wired in as public fields, and private flags, counters, times, combat values
 * and purchase state are kept alongside them. Start runs in a fixed order: it resolves objects and
 * builds the loading tween, loads the list-item prefabs from Resources, hides several panels, and
 * registers a handler for each server event name with EventDispatcher. Only then, if
 * GameSettings.humData is loaded, does it copy the character's current values into local fields,
 * refresh the character, package and skill views, and schedule delayed calls. It also sends the
 * login broadcast and the map-list request, and schedules the system message in every case. The
 * class also implements the chat and store listener interfaces, so it receives those callbacks as
 * well.
 */
using Components.Entities;
using ExitGames.Client.Photon.Chat;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public partial class GameMainControl : MonoBehaviour, IChatClientListener, IStoreListener
{
    //面板
    public GameObject ConfirmFrm;
    /// <summary>
    /// Panel references come from the Inspector. Start calls SetActive(false) on five of them
    /// (panelJJCList, packageUI, shopUI, panelTopLevel, panelSkill), so those start hidden whatever
    /// their state in the scene. The rest keep their scene state.
    /// </summary>
    public GameObject panelConfirmPwd;
    public GameObject packageUI;
    public GameObject PackagePanel;
    public GameObject storeUI;
    public GameObject shopUI;
    public GameObject panelSkill;
    public GameObject panelTopLevel;
    public GameObject panelJJCList;
    public GameObject panelMineral;
    public GameObject panelSign;
    public GameObject panelHelp;
    public GameObject panelOtherHumdata;
    public GameObject panelVip;
    public GameObject panelTuijian;
    public GameObject panelCDK;
    public GameObject panelSale;
    public GameObject panelCity;
    public GameObject panelPutItemInSale;
    public GameObject panelChangeLuckItem;
    public GameObject panelPowerEquipItem;
    public GameObject panelIap;
    public GameObject panelIapMask;
    public GameObject PanelChangeJob;
    public GameObject panelDraw;
    public GameObject panelGM;
    public GameObject panelClearItem;
    public GameObject PanelGameSettings;
    public GameObject PanelMessage;
    public GameObject PanelSystemMessage;
    public GameObject PanelFightMessage;
    public GameObject PanelTalkMessage;
    public GameObject PanelTeamList;
    public GameObject PanelTeamMemberItemList;
    public GameObject panelJJC;
    public GameObject panelFight;
    public GameObject PanelGuildFight;
    public GameObject PanelMakeEquip;
    public GameObject PanelMakeBook;
    public GameObject PanelMakeFlyUP;
    public GameObject PanelMakeFly;
    public GameObject PanelMakeWeapone;
    public GameObject PanelMakeSpecial;
    public GameObject PanelMakeSpecialUp;
    public GameObject PanelMakeXunzhang;
    public GameObject PanelGuild;
    public GameObject PanelGuildTower;
    public GameObject PanelShabake;
    public GameObject PanelShabakeSignList;
    public GameObject PanelShabakeFight;
    public GameObject PanelGuildHelp;
    public GameObject PanelGuildList;
    public GameObject PanelGuildApplyList;
    public GameObject PanelGuildPersonList;
    public GameObject PanelHumFullDesc;
    public GameObject ImageNowbg;
    public GameObject panelHumData;
    public GameObject panelScenes;
    public GameObject panelItemDesc;
    public GameObject panelBroadCast;
    public GameObject PanelConfirmPoint;

    //按钮
    public GameObject btnStartFight;
    /// <summary>
    /// Start hides this button in the same step that sets isFightEnd to true, so the end-fight
    /// control is not visible while the fight-ended flag holds its starting value.
    /// </summary>
    public GameObject btnEndFight;
    public GameObject btnPlaceHolderText;
    public GameObject btnStartDig;
    public GameObject btnEndDig;
    public GameObject btnLast;
    public GameObject btnNext;
    public GameObject btnStoreLast;
    public GameObject btnStoreNext;
    public GameObject btnStartDraw;
    public GameObject btnGuildTower;
    public GameObject btnxitong;
    public GameObject btnSendGM;
    public GameObject btnSendChangeJob;
    public GameObject btnCreateTeam;
    public GameObject btnTeamFight;
    public GameObject btnShowMakeWeapone;
    public GameObject btnShowMakeFly;
    public GameObject btnShowMakeBook;
    public GameObject btnShowMakeEquip;
    public GameObject btnShowMakeFlyUp;
    public GameObject btnShowMakeSpecial;
    public GameObject btnShowMakeSpecialUp;
    public GameObject btnShowMakeXunzhang;
    public GameObject btnGetTuijian;
    public GameObject btnDayTuijian;
    public GameObject btnCloseTuijian;
    public GameObject btnWorldBoss;
    public GameObject btnCDk;
    public GameObject btnShareGame;
    public GameObject btnQuickFight;
    public GameObject btnBuyVip1;
    public GameObject btnChangeJob;
    public GameObject btnCloseItemDesc;
    public GameObject btnEnterSecen;
    public GameObject btnCloseScene;
    public GameObject btnFighHuanggong;
    public GameObject btnFighChengmen;
    public GameObject btnFighDixiadao;
    public GameObject btnRefreshShabakeCity;
    public GameObject btnFirstBuyVip;

    //其它界面对象
    public GameObject placeHolderText;
    public GameObject humBg;
    public GameObject otherhumBg;
    public GameObject zhuoyueDress1;
    public GameObject zhuoyueDress2;
    public GameObject zhuoyueDress3;
    public GameObject zhuoyueDress4;
    public GameObject zhuoyueDress5;
    public GameObject zhuoyueDress6;
    public GameObject zhuoyueDress7;
    public GameObject zhuoyueDress8;
    public GameObject zhuoyueDress9;
    public GameObject zhuoyueDress10;
    public GameObject zhuoyueDress11;
    public GameObject zhuoyueDress12;
    public GameObject zhuoyueDress13;
    public GameObject zhuoyueFlowLight;
    public GameObject imgLvNum0;
    public GameObject imgLvNum1;
    public GameObject imgLvNum2;
    public GameObject imgLvNum3;
    public GameObject imgVip;
    public GameObject vipNum;

    //文本
    public Text lblCharName;
    public Text lblHumCharName;
    public Text lblHumDatafightNum;
    public Text lblLevel;
    public Text lblAC;
    public Text lblDC;
    public Text lblHumLife;
    public Text lblHumMp;
    public Text lblMonsterLife;
    public Text lblMonsterMp;
    public Text lblMonsterName;
    public Text lblMC;
    public Text lblMAC;
    public Text lblMaxHP;
    public Text lblMaxMP;
    public Text lblHit;
    public Text lblBlocking;
    public Text lblSpeed;
    public Text lblSC;
    public Text lblLuck;
    public Text lblJob;
    public Text lblVip;
    public Text lblCDKResult;
    public Text lblIAPResult;
    public Text txtTotalBuyDiamondNum;
    public Text lblTotalFightSeconds;
    public Text lblBuyItemsMessage;
    public Text lblDiamondNum;
    public Text lblBindDiamondNum;
    public Text lblrongyu;
    public Text lblVipNow;
    public Text lblOtherCharName;
    public Text lblOtherLevel;
    public Text lblOtherAC;
    public Text lblOtherDC;
    public Text lblOtherMC;
    public Text lblOtherSC;
    public Text lblOtherMAC;
    public Text lblOtherHit;
    public Text lblOtherSpeed;
    public Text lblOtherBlocking;
    public Text lblOtherJob;
    public Text lblMineralMessage;
    public Text lblFightMessage;
    public Text lblSystemMessage;
    public Text lblGoldNum;
    public Text lblExp;
    public Text lblDigMineral;
    public Text lblSettingsMessage;
    public Text lblItemPrice;
    public Text lblItemFightNum;
    public Text lblItemNowPrice;
    public Text lblItemNowFightNum;
    public Text lblTalkMessage;
    public Text lblTeamName;
    public Text txtTuijianNum;
    public Text lblLeftPoint;
    public Text lblAddStrengthPoint;
    public Text lblAddDexterityPoint;
    public Text lblAddEnergyPoint;
    public Text lblAddVitalityPoint;
    public Text lblBroadMessage;
    public Text lblCanClearPoint;
    public Text lblClearNeedDiamond;

    //输入框
    public InputField txtCDK;
    public InputField txtPWD;
    public InputField txtItemInSaleNum;
    public InputField txtItemInSalePrice;
    public InputField txtTeamName;
    public InputField txtTeamPsd;
    public InputField txtTeamConfirmPwd;
    public InputField txtTuijianDesc;
    public InputField txtSaleItemLevel;
    public InputField txtSaleItemName;
    public InputField txtGMMessage;

    //按钮组件
    public Button btnShowHumFullDesc;
    public Button btnSAdd;
    public Button btnDAdd;
    public Button btnEAdd;
    public Button btnVAdd;
    public Button btnShowLastVIP;
    public Button btnShowNextVIP;
    public Button btnAddVip;
    public Button btnGetReward1;
    public Button btnGetReward2;
    public Button btnGetReward3;
    public Button btnGetReward4;
    public Button btnGetReward5;
    public Button btnGetReward6;
    public Button btnGetReward7;
    public Button btnSaleSearch;

    //图片
    public Image imgGoldIcon;
    public Image imgDiamondIcon;
    public Image imgBindDiamondIcon;
    public Image imgRongYuIcon;
    public Image imgNowGoldIcon;
    public Image imgNowDiamondIcon;
    public Image imgNowBindDiamondIcon;
    public Image imgNowRongYuIcon;
    public Image imgDC;
    public Image imgMC;
    public Image imgSC;
    public Image imgHP;
    public Image imgMP;
    public Image imgDouble;
    public Image ImageItemIconMask;
    public Image loadingImg;

    //进度条
    public Slider SliderhumHp;
    public Slider SlidermonsterHp;
    public Slider SliderhumExp;
    public Slider SliderVip;
    public Slider SliderHumMp;
    public Slider SliderMonsterMp;
    public Slider SliderTotalDiamond;
    public Scrollbar fightMessageSB;

    //选项
    public Toggle checkWhite;
    public Toggle checkBlue;
    public Toggle checkYellow;
    public Toggle checkBook;
    public Toggle checkcWhite;
    public Toggle checkcBlue;
    public Toggle checkcYellow;
    public Toggle checkcBook;
    public Toggle checkButtom;
    public Toggle checkSound;
    public Toggle checkMusic;
    public Toggle checkcButtom;
    public Dropdown ddlSelectJob;

    //图片资源
    public Sprite selectTexture;
    public Sprite noSelectTexture;
    public Sprite itemGridTexture;
    public Sprite defaultItemTexture;
    public Sprite whiteDressTexture;
    public Sprite dressGridTexture;
    public Sprite itemMaskTexture;
    public Sprite yellowDressTexture;
    public Sprite greenDressTexture;
    public Sprite redDressTexture;
    public Sprite pinkDressTexture;
    public Sprite whiteTexture;
    public Sprite yellowTexture;
    public Sprite greenTexture;
    public Sprite redTexture;
    public Sprite pinkTexture;
    public Sprite humBgTexture1;
    public Sprite humBgTexture2;
    public Sprite humBgTexture3;
    public Sprite humBgTexture4;
    public Sprite humBgTexture5;
    public Sprite humBgTexture6;
    public Sprite humBgTexture7;
    public Sprite humBgTexture8;
    public Sprite humBgTexture9;
    public Sprite headTexture1;
    public Sprite headTexture2;
    public Sprite headTexture3;
    public Sprite headTexture4;
    public Sprite headTexture5;
    public Sprite headTexture6;
    public Sprite headTexture7;
    public Sprite headTexture8;
    public Sprite headTexture9;

    //鼠标指针
    public Texture2D cursorTexture;
    public Texture2D storeCursorTexture;
    public Texture2D saleCursorTexture;
    public Texture2D changeLuckCursorTexture;
    public Texture2D powerEquipCursorTexture;

    //列表模板
    public GameObject skillItemSources;
    /// <summary>
    /// Although public, every template field in this group is replaced in Start by a prefab loaded
    /// by name from Resources, so anything assigned in the Inspector is overwritten. A missing
    /// asset leaves the field null, because the as cast turns a failed or absent load into null.
    /// </summary>
    public GameObject JJCItemSources;
    public GameObject saleItemSources;
    public GameObject gridItemSources;
    public GameObject shopgridItemSources;
    public GameObject productItemSources;
    public GameObject guildItemSources;
    public GameObject guildApplyItemSources;
    public GameObject guildPersonItemSources;
    public GameObject teamItemSources;
    public GameObject teamMemberItemSources;
    public GameObject shabakeSignItemSources;

    //状态
    private bool isInhumData;
    /// <summary>
    /// These flags are never initialised in Start except isFightEnd, so all of them begin as false,
    /// the C# default for bool fields.
    /// </summary>
    private bool isInPackage;
    private bool isInshop;
    private bool isInstore;
    private bool isInSell;
    private bool isInSale;
    private bool isSaveInStore;
    private bool isInChangeLuck;
    private bool isInPowerEquip;
    private bool isInClearItem;
    private bool isInPowerUpItem;
    private bool isShowOtherDress;
    private bool isShowTip;
    /// <summary>
    /// Set to true in Start before any fight data arrives, so the screen starts in the not-fighting
    /// state.
    /// </summary>
    private bool isFightEnd;
    private bool isinJJC;
    private bool isInTower;
    private bool isInGuildTower;
    private bool ServerStopFight;
    private bool firstSystemMessage;
    private bool canEnterShabakeFight;
    private bool beginEnterShabekeCity;

    //计数
    private int MapIndex;
    /// <summary>
    /// Like all int fields here, these start at 0 until code assigns them; MapIndex 0 matches the
    /// MapID 0 used in the first map-list request.
    /// </summary>
    private int TowerId;
    private int GuildTowerId;
    private int GridNumCount;
    private int iStorePageIndex;
    private int SaleTotalCount;
    private int operationType;
    private int tempCurrentVipNum;
    private int totalPoints;
    private int tempStrengthpoint;
    private int tempDexteritypoint;
    private int tempEnergypoint;
    private int tempVitalitypoint;
    private int totaltuijianNum;
    private int xitongbtnCount;

    //时间
    private System.DateTime lastEnterScenesTime;
    /// <summary>
    /// DateTime fields default to DateTime.MinValue until assigned, so an elapsed-time check such
    /// as DateTime.Now minus this value gives a span of thousands of years on first use.
    /// </summary>
    private System.DateTime lastFightTime;
    private System.DateTime lastUseItemTime;

    //战斗数据
    private int humLife;
    private int HumMp;
    /// <summary>
    /// Unsigned 64-bit, copied from ablility.Exp in Start; subtracting a larger ulong from a
    /// smaller one wraps to a huge value instead of going negative.
    /// </summary>
    private ulong humExpValue;
    private ulong maxExp;
    private int MonsterHp;
    private int MonsterLife;
    private int MonsterMaxMp;
    private int PetHp;
    private int PetLife;
    private int PetMp;
    private FightModule fightModule;
    /// <summary>
    /// Each queued element is one batch (a List) of FightMessage, not a single message. The queue
    /// is created in Start, so it is null before Start has run.
    /// </summary>
    private Queue<List<FightMessage>> fightListQueque;

    //发送节拍
    public int SendIntervalMs = 100;
    /// <summary>
    /// Seeded from Environment.TickCount, a signed int of milliseconds since system start that
    /// wraps to negative after about 24.9 days. Comparing two tick values by their difference
    /// rather than by which is larger keeps working across that wrap.
    /// </summary>
    private int NextSendTickCount = System.Environment.TickCount;

    //充值
    //商品："<n>钻石" -> 钻石数（价格为其十分之一元）
    public Dictionary<string, string> ProductList = new Dictionary<string, string>
    {
        { "60钻石", "60" }, { "500钻石", "500" }, { "1180钻石", "1180" }, { "1980钻石", "1980" }, { "5180钻石", "5180" }, { "6480钻石", "6480" }
    };
    //微信支付SDK所在的Android activity
    public AndroidJavaObject Activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
    /// <summary>
    /// Unity IAP passes the IStoreController to IStoreListener.OnInitialized; this field is null
    /// until a controller has been stored.
    /// </summary>
    private IStoreController m_Controller;
    /// <summary>
    /// Defaults to false, meaning no purchase is in progress when the screen loads.
    /// </summary>
    private bool m_PurchaseInProgress;
    private int m_SelectedItemIndex;
    private int iapMoney;
    private int productMoney;
    private int iapLogID;
    private string payloadStr;
    private string prepayidStr;

    //选中对象
    private HumItems temHumItems;
    private Sale temSale;
    private Team teampTeam;
    /// <summary>
    /// Created by its field initializer, so it is an empty list rather than null before anything
    /// fills it.
    /// </summary>
    private List<HumItems> tempStoreList = new List<HumItems>();
    private System.Type itemClickCtrl;
    /// <summary>
    /// Null until assigned; nothing in Start creates the chat client.
    /// </summary>
    private ChatClient chatClient;

    //签到界面中低于VIP5时隐藏的奖励（隐藏后按名字找不到，首次打开时记下）
    private GameObject imgVIPItem3;
    private GameObject imgVIPItem4;
    private GameObject txtVipItemNum3;
    private GameObject txtVipItemNum4;

    /// <summary>
    /// Unity calls Start once per component, after Awake and before the first Update. The order
    /// inside matters: the event listeners are registered before the requests at the end are sent,
    /// so replies from the server already have handlers.
    /// </summary>
    void Start () {
        // Runs first, before any panel field is used below, followed by the loading tween setup.
        FindGameObject();
        CreateLoadingTween();

        GameObject demonhead = GameObject.Find("imgItem14");
        // Find returns only active objects, so the null check covers both an absent imgItem14 and
        // one already inactive. Disabling only the Image component leaves the GameObject itself
        // active and still findable by name later.
        if (demonhead != null)
        {
            demonhead.GetComponent<Image>().enabled = false;//开始禁用妖王头象
        }
        // Resources.Load looks the asset up by path under a Resources folder at run time. A
        // renamed prefab is therefore not caught at compile time, and shows up only as a null
        // template.
        skillItemSources = Resources.Load("SkillItemPhone") as GameObject;
        JJCItemSources = Resources.Load("JJCItemPhone") as GameObject;
        saleItemSources = Resources.Load("SaleItemPhone") as GameObject;
        gridItemSources = Resources.Load("PhoneGridItem") as GameObject;
        shopgridItemSources = Resources.Load("ShopGridItem") as GameObject;
        productItemSources = Resources.Load("ProductItemPhone") as GameObject;
        guildItemSources = Resources.Load("GuildItemPhone") as GameObject;
        guildApplyItemSources = Resources.Load("GuildApplyItemPhone") as GameObject;
        guildPersonItemSources = Resources.Load("GuildPersonItemPhone") as GameObject;
         teamItemSources = Resources.Load("TeamItemPhone") as GameObject;
        teamMemberItemSources = Resources.Load("TeamMemberItemPhone") as GameObject;
        shabakeSignItemSources = Resources.Load("ShabakeSignItem") as GameObject;

        // Hiding these five panels here means their visibility at load comes from code, not from
        // how the scene was saved.
        panelJJCList.SetActive(false);
        packageUI.SetActive(false);
        shopUI.SetActive(false);
        panelTopLevel.SetActive(false);
        panelSkill.SetActive(false);
        // isFightEnd and btnEndFight are set together so the flag and the visible button agree at
        // start.
        isFightEnd = true;
        btnEndFight.SetActive(false);
        // Created here rather than in the field declaration, so the queue exists before the
        // OnGetFightMessage listener is registered a few lines below.
        fightListQueque = new Queue<List<FightMessage>>();

        // Each call maps an event-name string to a handler method. The string, not the method
        // name, is the link to whatever raises the event, so spellings used here, such as
        // OnGetBroadCastMassage and OnGetForceExits, must match the dispatching side exactly.
        EventDispatcher.Instance().RegistEventListener("OnGetHumPackageList", OnGetPackageItemsEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetHumPackageAndDressList", OnGetPackageAndDressItemsEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetHumDressList", OnGetDressItemsEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetOtherHumDressList", OnGetOtherDressItemsEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetHumStoreList", OnGetStoreItemsEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetFightMessage", OnGetFightMessageEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetMainHumData", OnGetHumDataEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetTopLevelHum", OnGetTopHumDataEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetTopJJCHum", OnGetJJCListEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetMonsterInMap", OnGetMonsterInMapEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetContinueFight", OnGetContinueFightEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetSkillList", OnGetSkillListEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetBroadCastMassage", OnOnGetBroadCastMassageCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetShopItems", OnGetShopItemsEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetAutoFightResult", OnGetAutoFightResultEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetMakeItemResult", OnGetMakeItemResultEventCallback);
        // OnGetOtherHumData and OnGetCDKResult are registered as method groups with no Callback
        // suffix. The handler naming is mixed across this list, so go by the key string when
        // tracing an event.
        EventDispatcher.Instance().RegistEventListener("OnGetOtherHumData", OnGetOtherHumData);
        EventDispatcher.Instance().RegistEventListener("OnGetCDKResult", OnGetCDKResult);
        EventDispatcher.Instance().RegistEventListener("OnGetUserDataResult", OnGetUserDataResult);
        EventDispatcher.Instance().RegistEventListener("OnGetSaleListResult", OnGetSaleListResult);
        EventDispatcher.Instance().RegistEventListener("OnGetSaleListCountResult", OnGetSaleListCountResult);
        EventDispatcher.Instance().RegistEventListener("OnGetSignResult", OnGetSignResult);
        EventDispatcher.Instance().RegistEventListener("OnGetMakeFlyResult", OnGetMakeFlyResult);
        EventDispatcher.Instance().RegistEventListener("OnGetMakeEquipResult", OnGetMakeEquipResult);
        EventDispatcher.Instance().RegistEventListener("OnGetMakeBookResult", OnGetMakeBookResult);
        EventDispatcher.Instance().RegistEventListener("OnChangeLuckResult", OnChangeLuckResult);
        EventDispatcher.Instance().RegistEventListener("OnPowerEquipItemResult", OnPowerEquipItemResult);
        // The three purchase-related result keys are registered together. Each maps to a handler
        // of the same name, except that the key strings carry the OnReturn and OnGet prefixes as
        // written.
        EventDispatcher.Instance().RegistEventListener("OnReturnCheckIAPResult", OnReturnCheckIAPResult);
        EventDispatcher.Instance().RegistEventListener("OnGetCreateIAPLogResult", OnGetCreateIAPLogResult);
        EventDispatcher.Instance().RegistEventListener("OnGetCreateWeixinPayLogResult", OnGetCreateWeixinPayLogResult);
        EventDispatcher.Instance().RegistEventListener("ReturnCreateNewGuildResult", ReturnCreateNewGuildResult);//自创公会
        EventDispatcher.Instance().RegistEventListener("ReturnGetMonsterResult", ReturnGetMonsterResult);//获取妖王信息
        EventDispatcher.Instance().RegistEventListener("ReturnCheckFightResult", ReturnCheckFightResult);
        EventDispatcher.Instance().RegistEventListener("OnGetGuildList", OnGetGuildListEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetForceExits", OnGetForceExistCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetApplyJoinAGuildResult", OnGetApplyJoinAGuildResultCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetGuildApplyList", OnGetGuildApplyListEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetAllowGuildApplyResult", OnGetAllowGuildApplyResultCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetGuildPersonListResult", OnGetGuildPersonListEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetGuildPersonDeleteResult", OnGetGuildPersonDeleteEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetGuildDonateResult", OnGetGuildDonateEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetDrawResult", OnGetDrawEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetSpeakResult", OnGetSpeakEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnClearItemResult", OnClearItemResult);
        // The JJC variants use their own keys and handlers, separate from OnGetOtherHumDressList
        // and OnGetOtherHumData above. Each view of another player is therefore refreshed only by
        // its own event.
        EventDispatcher.Instance().RegistEventListener("OnGetJJCOtherHumDressList", OnGetJJCOtherDressItemsEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetOtherSkillList", OnGetOtherSkillListEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetJJCOtherHumData", OnGetJJCOtherHumData);
        EventDispatcher.Instance().RegistEventListener("ReturnCheckJJCFightResult", ReturnCheckJJCFightResult);
        EventDispatcher.Instance().RegistEventListener("OnGetClearHumPoint", OnGetClearHumPoint);
        EventDispatcher.Instance().RegistEventListener("OnGetAddHumPoint", OnGetAddHumPoint);
        
       EventDispatcher.Instance().RegistEventListener("OnGetTeamList", OnGetTeamListEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetTeamInfo", OnGetTeamInfoEventCallback);
        // The key begins with OnGet but the handler begins with Return; the same holds for the
        // tower and guild monster keys below.
        EventDispatcher.Instance().RegistEventListener("OnGetTeamMonsterResult", ReturnGetTeamMonsterResult);//获取组队BOSS
        EventDispatcher.Instance().RegistEventListener("OnGetCheckTeamFightResult", OnGetCheckTeamFightResult);
        EventDispatcher.Instance().RegistEventListener("OnGetTowerMonsterResult", ReturnGetTowerMonsterResult);
        EventDispatcher.Instance().RegistEventListener("OnGetCheckTowerFightResult", OnGetCheckTowerFightResult);
        EventDispatcher.Instance().RegistEventListener("OnGetMakeSpecialResult",OnGetMakeSpecialResult);
        EventDispatcher.Instance().RegistEventListener("OnGetGuildMonsterResult", ReturnGetGuildMonsterResult);
        EventDispatcher.Instance().RegistEventListener("OnGetCheckGuildTowerFightResult", OnGetCheckGuildTowerFightResult);
        EventDispatcher.Instance().RegistEventListener("OnGetGMMessageResult", OnGetGMMessageEventCallback);

        
       // Quick tower fight results come back on their own key, distinct from
       // OnGetCheckTowerFightResult registered above.
       EventDispatcher.Instance().RegistEventListener("OnGetCheckQuickTowerFightResult", OnGetCheckQuickTowerFightResult);
        EventDispatcher.Instance().RegistEventListener("OnGetMakeXunzhangResult",OnGetMakeXunzhangResult);
        EventDispatcher.Instance().RegistEventListener("OnGetMakeSpecialUpResult",OnGetMakeSpecialUpResult);

        
        // The three keys registered here bind the Shabake sign list, the city result and another
        // guild's member list to their handlers.
        EventDispatcher.Instance().RegistEventListener("OnGetShabakeSignListResult",OnGetShabakeSignListResult);
        EventDispatcher.Instance().RegistEventListener("OnGetShabakeCityResult", OnGetShabakeCityResult);
        EventDispatcher.Instance().RegistEventListener("OnGetOtherGuildPersones", OnGetOtherGuildPersones);


        // The Tuijian count, the Tuijian reward and the money reward list each arrive on their own
        // key.
        EventDispatcher.Instance().RegistEventListener("OnGetTuijianNum", OnGetTuijianNum);
        EventDispatcher.Instance().RegistEventListener("OnGetTuijianReward", OnGetTuijianReward);
        EventDispatcher.Instance().RegistEventListener("OnGetMoneyRewardList", OnGetMoneyRewardList);

        // Without loaded character data, this whole block is skipped: no local values are seeded,
        // no views are refreshed, no auto-fight result is scheduled and nothing is sent. Only the
        // ShowSystemMessage call below still runs.
        if (GameSettings.humData != null)
        {
            // Life, MP and experience are copied into local fields before ShowHumDataInfo runs, so
            // the first display uses the values from GameSettings.humData.
            humLife = GameSettings.humData.ablility.Hp;
            HumMp = GameSettings.humData.ablility.Mp;
            humExpValue = GameSettings.humData.ablility.Exp;
            // Copies the character index into GameSettings.humDataIdx, so the character's nIdx is
            // also available there.
            GameSettings.humDataIdx = GameSettings.humData.nIdx;
            ShowHumDataInfo();
            ShowPackageInfo();
            GetHumSkillList();
            // Invoke calls a method on this component by its string name after a delay in scaled
            // game time. A misspelled name fails only at run time, and the delay does not elapse
            // while Time.timeScale is 0.
            Invoke("ShowDress", 0.1f);

            // The auto-fight result request waits 7 seconds when sCharName equals string.Empty and
            // 5 seconds otherwise. A null sCharName is not equal to string.Empty, so it takes the
            // 5-second branch.
            if (GameSettings.sCharName == string.Empty)
            {
                Invoke("GetAutoFightResult", 7f);
            }
            else
            {
                Invoke("GetAutoFightResult", 5f);
            }

            // Sent after all listeners are registered, so the login broadcast (carrying the
            // character name) and the map-list request for MapID 0 have handlers ready for their
            // replies.
            Game.SendMessage(Operations.BroadCoastUserLogin(GameSettings.humData.sChrName));
            Game.SendMessage(Operations.GetMapList(new Map { MapID = 0 }));
        }
        // Runs whether or not humData was loaded, one second after Start, in scaled game time.
        Invoke("ShowSystemMessage", 1);

    }
}
