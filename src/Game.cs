/*
 * Keeps one Photon UDP connection to the game server alive and turns each server reply into shared
 * state and named events for the rest of the client. Start creates or reuses the static peer, and
 * Update pumps it every SendIntervalMs; Photon calls back into OnStatusChanged and
 * OnOperationResponse during that pump. Each new connection goes through Connect, then encryption,
 * then a version check. After that, every reply runs through ExcuteGameCmd, which deserializes the
 * payload, stores some results in GameSettings, dispatches an EventDispatcher event and shows
 * GameSettings.outMsg. Requests leave through the static SendMessage, and a timer in Update
 * reconnects a dropped peer at most 100 times.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Components.Entities;
using Components.Enumerations;
using UnityEngine.UI;
using DG.Tweening;

// 游戏获取服务器消息类。
public class Game : MonoBehaviour, IPhotonPeerListener
{
    // 游戏实例
    public static Game instance = null;
    /// <summary>
    /// Label that ExcuteGameCmd writes outMsg into; Start replaces any value set in the inspector
    /// with the object it finds by name.
    /// </summary>
    public Text lblMessage;

    /// <summary>
    /// Within this class only Connected and Disconnected are ever assigned, and only by
    /// OnStatusChanged.
    /// </summary>
    public enum ClientState : byte
    {
        Disconnected,
        Connected,
        InRoom,
    }
    private string exStr = string.Empty;
    // 用来获取和发送各种消息的核心类
    public static PhotonPeer peer;
    // 本次在线后已命令操作次数
    private static int outgoingOperationCount = 0;
    /// <summary>
    /// Counts automatic reconnects from Update. It is only ever incremented, so after 100 attempts
    /// the timer stops retrying for the life of this component. The reconnects started from
    /// OnApplicationFocus and IsConnectedServer are not counted toward this cap.
    /// </summary>
    private int totalReConnectCount = 0;
    /// <summary>
    /// Static, so any code can check the link. It becomes true on StatusCode.Connect and false on
    /// StatusCode.Disconnect, which means it turns true before encryption or the version check have
    /// finished.
    /// </summary>
    public static bool isConnected = false;
    /// <summary>
    /// Set each time a reconnect is started and never cleared in this class, so it marks that at
    /// least one reconnect has happened.
    /// </summary>
    public static bool hasReConnected = false;
    /// <summary>
    /// Cleared on every reconnect and set again only when StatusCode.EncryptionEstablished arrives,
    /// so it stays false if encryption fails.
    /// </summary>
    public static bool isEncryptionEstablished = false;
    // 发送命令的间隔毫秒数
    private int NextSendTickCount = Environment.TickCount;
    /// <summary>
    /// Public so it can be tuned in the inspector. It also limits how fast replies are handled,
    /// because Photon callbacks only fire inside Service.
    /// </summary>
    public int SendIntervalMs = 100;
    // 可以发送心跳的时间
    private int NextConnectTickCount = Environment.TickCount;
    // 发送心跳的间隔毫秒数
    public int ConnectIntervalMs = 2000;
    // Log信息存储
    private System.Text.StringBuilder DebugBuffer = new System.Text.StringBuilder();
    // 是否在控制台输出log
    public bool DebugOutputToConsole = true;
    // 下线原因
    public string OfflineReason = string.Empty;
    private bool firstConnect = true;

    /// <summary>
    /// Returns everything DebugReturn has appended since the component started; this class never
    /// trims the buffer.
    /// </summary>
    public string DebugOutput
    {
        get
        {
            return DebugBuffer.ToString();
        }
    }
    /// <summary>
    /// Failure statuses record OfflineReason but leave this value unchanged.
    /// </summary>
    public ClientState State;

    /// <summary>
    /// Reset to 0 when the connection closes.
    /// </summary>
    public int PlayerNumber;

    public ExitGames.Client.Photon.Hashtable PlayerProperties = new ExitGames.Client.Photon.Hashtable();

    public int[] PlayerNumbersInRoom = new int[0];

    /// <summary>
    /// Runs before Start, so these settings are in place before the first connection is made.
    /// Running in the background keeps Update servicing the peer and answering heartbeats while the
    /// window is unfocused.
    /// </summary>
    private void Awake()
    {
        // 即使游戏置于后台也运行
        Application.runInBackground = true;
        // 设置游戏默认帧数
        Application.targetFrameRate = 40;
    }

    private void Start()
    {
        // Assigned before connecting, so other scripts can reach this component through
        // Game.instance as soon as callbacks start.
        instance = this;
        StartConnect();
        // Needs an active GameObject named lblMessage that has a Text component. If
        // GameObject.Find finds none it returns null, and the GetComponent call then throws.
        lblMessage = GameObject.Find("lblMessage").GetComponent<Text>();
    }

    /// <summary>
    /// 开始登陆
    /// </summary>
    public void StartConnect()
    {
        // peer is static, so a Game created after another one reuses the existing connection and
        // only reconnects it.
        if (Game.peer == null)
        {
            // 创建套接字
            CreateClientSocket();
        }
        else
        {
            ReConnectedToServer();
        }
    }

    // 游戏结束时调用
    private void OnApplicationQuit()
    {
        if (Game.peer != null)
        {
            // 断开连接
            Game.peer.Disconnect();
        }
    }

    // 定容量向游戏中发送命令
    private void Update()
    {
        // Update throttles on Environment.TickCount rather than frame time: Service() and the
        // dispatcher tick run at most once per SendIntervalMs (100 ms, about 10 times a second)
        // even at 40 fps. TickCount is a signed int that wraps after about 24.8 days of uptime, so
        // the deadline is compared through the difference, which stays right across the wrap.
        if (unchecked(Environment.TickCount - NextSendTickCount) > 0)
        {
            // Service both sends queued requests and dispatches received data. OnStatusChanged and
            // OnOperationResponse run inside this call, on Unity's main thread.
            if (Game.peer != null)
            {
                // 处理游戏服务器的消息
                Game.peer.Service();
            }

            // Ticked on the same throttled cadence as the network, whether or not a peer exists.
            EventDispatcher.Instance().OnTick();

            // The next deadline is counted from the current tick, not from the old deadline. A
            // slow frame therefore delays the next service instead of causing a burst of catch-up
            // calls.
            NextSendTickCount = Environment.TickCount + SendIntervalMs;
        }

        // Reconnect watchdog, checked at most every ConnectIntervalMs (2000 ms). It runs only once
        // a peer exists, so it never creates the first connection itself.
        if (unchecked(Environment.TickCount - NextConnectTickCount) > 0 && Game.peer != null)
        {
            // Other peer states, such as connecting, are left alone. With a cap of 100 attempts at
            // 2000 ms apart, the watchdog keeps retrying for roughly 200 seconds in total before
            // it stops.
            if (Game.peer.PeerState == PeerStateValue.Disconnected && totalReConnectCount < 100)
            {
                Debug.Log("与服务器失去连接，进行重连");
                this.ReConnectedToServer();
                totalReConnectCount++;
                hasReConnected = true;
                // Cleared so that code checking the flag holds back until OnStatusChanged sees
                // encryption established on the new connection.
                isEncryptionEstablished = false;
            }

            // Rescheduled even when no reconnect was needed, so the check keeps its 2000 ms
            // rhythm.
            NextConnectTickCount = Environment.TickCount + ConnectIntervalMs;
        }
    }

    /// <summary>
    /// Reconnects on focus changes outside the watchdog, and these attempts do not count toward
    /// totalReConnectCount.
    /// </summary>
    private void OnApplicationFocus()  //每次返回激活都与服务器通讯一次。
    {
        if (Game.peer != null)
        {
            if (Game.peer.PeerState == PeerStateValue.Disconnected)
            {
                Debug.Log("与服务器失去连接，进行重连。" + AppConst.ServerName);
                this.ReConnectedToServer();
                hasReConnected = true;
                isEncryptionEstablished = false;
            }
        }
        else
        {
            Debug.Log("与服务器失去连接，进行重连");
            // With no peer yet, CreateClientSocket already calls Connect. The following
            // ReConnectedToServer then disconnects that new peer and connects it again.
            this.CreateClientSocket();
            this.ReConnectedToServer();
            hasReConnected = true;
            isEncryptionEstablished = false;
        }
    }

    /// <summary>
    /// Returns the flag set by the last status change. When the flag is false it also starts a
    /// reconnect as a side effect, so the caller only needs to try again later.
    /// </summary>
    public bool IsConnectedServer()
    {
        if (isConnected)
        {
            return true;
        }
        else
        {
            GameSettings.outMsg = "服务器未连接，重新连接...";
            this.ReConnectedToServer();
            return false;
        }
    }

    /// <summary>
    /// Reuses the existing peer, disconnecting it first so that Connect starts from a closed state.
    /// peer must already exist when this runs.
    /// </summary>
    public void ReConnectedToServer()
    {
        GameSettings.outMsg = "重新连接...";
        peer.Disconnect();
        peer.Connect(AppConst.ServerAddress, AppConst.ServerName);
    }

    // 创建套接字
    private void CreateClientSocket()
    {
        GameSettings.outMsg = "开始连接";
        // The new peer replaces the static one and reports back to this object through
        // IPhotonPeerListener.
        peer = new PhotonPeer(this, ConnectionProtocol.Udp);
        // Connect only starts the handshake; success is reported later through OnStatusChanged
        // with StatusCode.Connect.
        peer.Connect(AppConst.ServerAddress, AppConst.ServerName);
    }

    #region 客户端操作
    // 根据指令执行操作
    void ExcuteCmd(OperationResponse messageIn)
    {
        // Single entry point from OnOperationResponse; every reply is treated as a game command.
        this.ExcuteGameCmd(messageIn);
    }

    // 游戏命令分类处理
    void ExcuteGameCmd(OperationResponse messageIn)
    {
        // 获取命令类型
        GameCmdResult result = (GameCmdResult)Enum.Parse(typeof(GameCmdResult), messageIn.OperationCode.ToString());

        //byte[]格式的消息
        byte[] message;
        // 判断消息是否存在
        if (messageIn.Parameters.ContainsKey(messageIn.OperationCode))
        {
            // The payload sits under a parameter key equal to the operation code itself. A reply
            // without it leaves message null, and each case decides whether to check for that. The
            // code was turned into GameCmdResult by parsing its decimal text, and Enum.Parse
            // accepts any numeric string. A code with no named member therefore still parses and
            // falls through to the default case.
            message = (byte[])messageIn.Parameters[messageIn.OperationCode];
        }
        else
        {
            message = null;
        }
        // 命令分类
        switch (result)
        {
            // 获取版本相关
            case GameCmdResult.GetVersionTrue:
                // 显示消息
                GameSettings.outMsg = "客户端版本正确！";
                // The version check that produces this reply is sent from OnStatusChanged once
                // encryption is established.
                EventDispatcher.Instance().DispatchEvent("CheckVersionSucess", true);
                break;
            case GameCmdResult.GetVersionFalse:
                // 显示消息
                GameSettings.outMsg = "客户端版本不正确！";
                EventDispatcher.Instance().DispatchEvent("CheckVersionFalse", false);
                break;
            // 新用户注册相关
            case GameCmdResult.CreateUserTrue:
                // 显示消息
                GameSettings.outMsg = "注册新用户成功！";
                EventDispatcher.Instance().DispatchEvent("OnCreateUserSucess", true);
                break;
            case GameCmdResult.CreateUserFalse:
                // 显示消息
                GameSettings.outMsg = "注册新用户失败！请更换账号名！";
                EventDispatcher.Instance().DispatchEvent("OnCreateUserFalse", true);
                break;
            // 创建角色相关
            case GameCmdResult.CreateHumTrue:
                // 显示消息
                GameSettings.outMsg = "创建新角色成功！";
                EventDispatcher.Instance().DispatchEvent("OnCreateHumSucess", true);
                break;
            case GameCmdResult.CreateHumFalse:
                // 显示消息
                GameSettings.outMsg = "创建新角色失败！请更换角色名！";
                EventDispatcher.Instance().DispatchEvent("OnCreateHumFailse", false);
                break;
            //在主页接收广播消息
            case GameCmdResult.ReturnBroadCastMassage:
                // The broadcast text is passed on as the event argument and does not change
                // outMsg.
                string sharebk = Operations.Deserialize<string>(message);
                EventDispatcher.Instance().DispatchEvent("OnGetBroadCastMassage", sharebk);
                break;
            // 游戏登陆相关
            case GameCmdResult.LoginTrue:
                // 显示消息
                GameSettings.outMsg = "登陆成功！";
                // The Users object travels only with the event; it is not stored in GameSettings
                // here.
                Users user = Operations.Deserialize<Users>(message);
                UnityEngine.Debug.Log("登陆得到的用户编号为" + user.Userid);
                EventDispatcher.Instance().DispatchEvent("OnLoginSucess", user);
                break;
            case GameCmdResult.LoginFalse:
                // 显示消息
                GameSettings.outMsg = "登陆失败！";
                EventDispatcher.Instance().DispatchEvent("OnLoginFalse", true);
                break;
            // 登陆获取角色基本信息。
            case GameCmdResult.ReturnHumInfoList:
                GameSettings.outMsg = "获取角色列表";
                // Checks the raw bytes rather than the deserialized list. A reply without a
                // payload keeps the previous humInfoList and fires no event.
                if (message != null)
                {
                    GameSettings.humInfoList = Operations.Deserialize<List<HumInfo>>(message);
                    EventDispatcher.Instance().DispatchEvent("OnGetHumDataList", true);
                }

                break;
            // 获取角色信息
            case GameCmdResult.returnHumData:
                GameSettings.outMsg = "获取角色信息";
                // Also caches the character name, which the CheckAlive case later sends back as
                // the heartbeat answer.
                GameSettings.humData = Operations.Deserialize<HumData>(message);
                GameSettings.sCharName = GameSettings.humData.sChrName;
                // Two events fire for the same data, in this order, and both can read the updated
                // humData.
                EventDispatcher.Instance().DispatchEvent("OnGetHumData", true);
                EventDispatcher.Instance().DispatchEvent("OnGetMainHumData", true);
                break;
            case GameCmdResult.ReturnOtherUserHumData:
                GameSettings.outMsg = "获取其他角色信息";
                GameSettings.otherHumData = Operations.Deserialize<HumData>(message);
                EventDispatcher.Instance().DispatchEvent("OnGetOtherHumData", true);
                break;
            case GameCmdResult.ReturnOtherHumDressInfo:
                GameSettings.outMsg = "获取其他角色装备信息";
                GameSettings.otherHumDressList = Operations.Deserialize<List<HumItems>>(message);
                // A null result is replaced by an empty list, so listeners always get a non-null
                // list. The package, store, skill, team and JJC equipment cases below follow the
                // same pattern.
                if (GameSettings.otherHumDressList != null)
                {

                    EventDispatcher.Instance().DispatchEvent("OnGetOtherHumDressList", GameSettings.otherHumDressList);
                }
                else
                {
                    GameSettings.otherHumDressList = new List<HumItems>();
                    EventDispatcher.Instance().DispatchEvent("OnGetOtherHumDressList", GameSettings.otherHumDressList);
                }
                break;
            // 获取地图列表
            case GameCmdResult.ReturnMapList:
                GameSettings.outMsg = "获取地图列表";
                // Only stored, with no event dispatched, so other code must read mapList from
                // GameSettings.
                GameSettings.mapList = Operations.Deserialize<List<Map>>(message);
                if (GameSettings.mapList != null)
                {
                    UnityEngine.Debug.Log("获取地图数量:" + GameSettings.mapList.Count);
                }
                break;
            // 挖到东西
            case GameCmdResult.ReturnDigMineral:
                Items item= Operations.Deserialize<Items>(message);
                // The event carries the Items object itself, and outMsg shows its ToString text.
                GameSettings.outMsg = "获取挖矿信息" + item.ToString();
                EventDispatcher.Instance().DispatchEvent("OnGetMineral", item);
                break;
            // 改名
            case GameCmdResult.ChangeCharNameTrue:
                GameSettings.outMsg = "改名成功！";
                EventDispatcher.Instance().DispatchEvent("OnChangesChrNameSucess", true);
                break;
            case GameCmdResult.ChangeCharNameFalse:
                GameSettings.outMsg = "改名失败！";
                EventDispatcher.Instance().DispatchEvent("OnChangesChrNameFail", true);
                break;
            // 获取排行榜
            case GameCmdResult.ReturnTopLevelHumData:
                GameSettings.outMsg = "获取排行榜！";
                GameSettings.topLevelHumData = Operations.Deserialize<List<HumData>>(message);
                EventDispatcher.Instance().DispatchEvent("OnGetTopLevelHum", true);
                break;
            // 获取JJC排行榜
            case GameCmdResult.ReturnTopJJCHumData:
                GameSettings.outMsg = "获取JJC排行榜！";
                // Both ranking replies overwrite the same topLevelHumData field; only the event
                // name tells a listener which ranking it now holds.
                GameSettings.topLevelHumData = Operations.Deserialize<List<HumData>>(message);
                EventDispatcher.Instance().DispatchEvent("OnGetTopJJCHum", true);
                break;
            // 获取技能信息
            case GameCmdResult.ReturnSkillList:
                // The event argument is only true; listeners read the list from humSkillList,
                // which this case never leaves null.
                GameSettings.humSkillList = Operations.Deserialize<List<HumMagic>>(message);
                if (GameSettings.humSkillList != null)
                {
                    GameSettings.outMsg = "获取技能！数目为:" + GameSettings.humSkillList.Count;
                }
                else
                {
                    GameSettings.humSkillList = new List<HumMagic>();
                }
                EventDispatcher.Instance().DispatchEvent("OnGetSkillList", true);

                break;
            case GameCmdResult.ReturnMonsterInMapList:
                GameSettings.monsterList = Operations.Deserialize<List<MonsterInMap>>(message) ?? new List<MonsterInMap>();
                // An empty list travels as an empty payload, which deserializes to null, so it is
                // kept as an empty list. Listeners are notified only when at least one monster is
                // present.
                UnityEngine.Debug.Log("获取地图上的怪物数量:" + GameSettings.monsterList.Count);

                if (GameSettings.monsterList.Count >= 1)
                {
                    EventDispatcher.Instance().DispatchEvent("OnGetMonsterInMap", true);
                }
                break;
            // 战斗信息
            case GameCmdResult.ReturnFightMessage:
                UnityEngine.Debug.Log("获取战斗信息：");
                // Fight messages go straight to listeners and are skipped when the payload does
                // not deserialize to a list.
                List<FightMessage> returnFightMessages = Operations.Deserialize<List<FightMessage>>(message);
                if (returnFightMessages != null)
                {
                    EventDispatcher.Instance().DispatchEvent("OnGetFightMessage", returnFightMessages);
                }
                break;
            // 重新开始战斗
            case GameCmdResult.ReturnContinueFight:
                UnityEngine.Debug.Log("重新开始战斗：");
                EventDispatcher.Instance().DispatchEvent("OnGetContinueFight", true);
                break;
            // 获取包裹信息
            case GameCmdResult.ReturnHumPackageInfo:
                UnityEngine.Debug.Log("获取背包信息：");
                GameSettings.humPackageList = Operations.Deserialize<List<HumItems>>(message);
                if (GameSettings.humPackageList != null)
                {
                    GameSettings.outMsg = "背包中物品数量:" + GameSettings.humPackageList.Count;
                    EventDispatcher.Instance().DispatchEvent("OnGetHumPackageList", GameSettings.humPackageList);
                }
                else
                {
                    GameSettings.humPackageList = new List<HumItems>();
                    GameSettings.outMsg = "背包中物品数量:" + GameSettings.humPackageList.Count;
                    EventDispatcher.Instance().DispatchEvent("OnGetHumPackageList", GameSettings.humPackageList);
                }

                break;
            // 获取装备信息
            case GameCmdResult.ReturnHumDressInfo:
                UnityEngine.Debug.Log("获取身上装备信息：");
                // Unlike the package and store cases, a null result is stored as null here and no
                // event fires.
                GameSettings.humDressList = Operations.Deserialize<List<HumItems>>(message);
                if (GameSettings.humDressList != null)
                {
                    GameSettings.outMsg = "身上装备数量:" + GameSettings.humDressList.Count;
                    EventDispatcher.Instance().DispatchEvent("OnGetHumDressList", GameSettings.humDressList);
                }
                break;
            // 获取仓库信息
            case GameCmdResult.ReturnHumStoreInfo:
                UnityEngine.Debug.Log("获取仓库装备信息：");
                GameSettings.humStoreList = Operations.Deserialize<List<HumItems>>(message);
                if (GameSettings.humStoreList != null)
                {
                    GameSettings.outMsg = "仓库装备数量:" + GameSettings.humStoreList.Count;
                    EventDispatcher.Instance().DispatchEvent("OnGetHumStoreList", GameSettings.humStoreList);
                }
                else
                {
                    GameSettings.humStoreList = new List<HumItems>();
                    EventDispatcher.Instance().DispatchEvent("OnGetHumStoreList", GameSettings.humStoreList);
                }
                break;
            // 获取身上及包裹中的信息
            case GameCmdResult.ReturnHumPackageAndDressInfo:
                UnityEngine.Debug.Log("获取身上及背包装备信息：");
                // The combined list is not stored in GameSettings; it exists only in the event
                // argument.
                List<HumItems> newHumItems = Operations.Deserialize<List<HumItems>>(message);
                if (newHumItems != null)
                {
                    GameSettings.outMsg = "身上及背包装备数量:" + newHumItems.Count;
                    EventDispatcher.Instance().DispatchEvent("OnGetHumPackageAndDressList", newHumItems);
                }
                else
                {
                    newHumItems = new List<HumItems>();
                    EventDispatcher.Instance().DispatchEvent("OnGetHumPackageAndDressList", newHumItems);
                }
                break;
            case GameCmdResult.ReturnShopItems:
                UnityEngine.Debug.Log("获取商店信息：");
                List<HumItems> shopItems = Operations.Deserialize<List<HumItems>>(message);
                // shopItemsList is replaced only by a non-null result, so a reply that
                // deserializes to null keeps the previous shop contents.
                if (shopItems != null)
                {
                    GameSettings.shopItemsList = shopItems;
                    GameSettings.outMsg = "商店装备数量:" + shopItems.Count;
                    EventDispatcher.Instance().DispatchEvent("OnGetShopItems", shopItems);
                }
                break;
            case GameCmdResult.CheckAlive:
                UnityEngine.Debug.Log("心跳检查：");
                // Heartbeat: the server's CheckAlive is answered at once with the cached character
                // name. SendMessage queues the answer, and the next Service call in Update sends
                // it unless the batch threshold flushes it sooner.
                SendMessage(Operations.AswerAlive(new HumDataIndex
                {
                    sChrName = GameSettings.sCharName
                }));
                break;
            case GameCmdResult.ReturnAutoFightResult:
                UnityEngine.Debug.Log("离线战斗结果：");
                string autoresult = Operations.Deserialize<string>(message);
                EventDispatcher.Instance().DispatchEvent("OnGetAutoFightResult", autoresult);
                break;
            case GameCmdResult.ReturnMakeItemResult:
                UnityEngine.Debug.Log("锻造结果：");
                HumItems humItems = Operations.Deserialize<HumItems>(message);
                EventDispatcher.Instance().DispatchEvent("OnGetMakeItemResult", humItems);
                break;
            case GameCmdResult.ReturnCheckCDKResult:
                UnityEngine.Debug.Log("CDK结果：");
                bool cdkres = Operations.Deserialize<bool>(message);
                EventDispatcher.Instance().DispatchEvent("OnGetCDKResult", cdkres);
                break;
            case GameCmdResult.ReturnUserData:
                UnityEngine.Debug.Log("返回用户信息结果：");
                Users user1 = Operations.Deserialize<Users>(message);
                EventDispatcher.Instance().DispatchEvent("OnGetUserDataResult", user1);
                break;
            case GameCmdResult.GetSaleListResult:
                UnityEngine.Debug.Log("返回拍卖行结果：");
                List<Sale> sale1 = Operations.Deserialize<List<Sale>>(message);
                EventDispatcher.Instance().DispatchEvent("OnGetSaleListResult", sale1);
                break;
            case GameCmdResult.PutInSaleResult:
                UnityEngine.Debug.Log("存入拍卖行结果：");
                List<Sale> sale2 = Operations.Deserialize<List<Sale>>(message);
                // Uses the same event as GetSaleListResult, so one listener refreshes the sale
                // list for both replies.
                EventDispatcher.Instance().DispatchEvent("OnGetSaleListResult", sale2);
                break;
            case GameCmdResult.ReturnSaleTotalCount:
                int sale3 = Operations.Deserialize<int>(message);
                UnityEngine.Debug.Log("拍卖行总物品数：" + sale3);
                EventDispatcher.Instance().DispatchEvent("OnGetSaleListCountResult", sale3);
                break;
            case GameCmdResult.ReturnChangePwdResult:
                bool pwdresult = Operations.Deserialize<bool>(message);
                UnityEngine.Debug.Log("修改密码结果：" + pwdresult);
                EventDispatcher.Instance().DispatchEvent("OnChangePwdResult", pwdresult);
                break;
            case GameCmdResult.ReturnHumSignResult:
                bool signres = Operations.Deserialize<bool>(message);
                UnityEngine.Debug.Log("签到结果：" + signres);
                EventDispatcher.Instance().DispatchEvent("OnGetSignResult", signres);
                break;
            case GameCmdResult.ReturnMakeFlyResult:
                bool makeflyres = Operations.Deserialize<bool>(message);
                UnityEngine.Debug.Log("合成翅膀结果：" + makeflyres);
                EventDispatcher.Instance().DispatchEvent("OnGetMakeFlyResult", makeflyres);
                break;
            case GameCmdResult.ReturnMakeEquipResult:
                bool makeEquipres = Operations.Deserialize<bool>(message);
                UnityEngine.Debug.Log("合成碎片结果：" + makeEquipres);
                EventDispatcher.Instance().DispatchEvent("OnGetMakeEquipResult", makeEquipres);
                break;
            case GameCmdResult.ReturnMakeBookResult:
                bool makebookres = Operations.Deserialize<bool>(message);
                UnityEngine.Debug.Log("合成书籍结果：" + makebookres);
                EventDispatcher.Instance().DispatchEvent("OnGetMakeBookResult", makebookres);
                break;
            case GameCmdResult.ReturnMakeSpecialResult:
                bool makespecialres = Operations.Deserialize<bool>(message);
                UnityEngine.Debug.Log("合成特戒结果：" + makespecialres);
                EventDispatcher.Instance().DispatchEvent("OnGetMakeSpecialResult", makespecialres);
                break;
            case GameCmdResult.ReturnChangeLuckResult:
                bool result1 = Operations.Deserialize<bool>(message);
                UnityEngine.Debug.Log("传承结果：" + result1);
                EventDispatcher.Instance().DispatchEvent("OnChangeLuckResult", result1);
                break;
            case GameCmdResult.ReturnPowerEquipItemResult:
                HumItems result2 = Operations.Deserialize<HumItems>(message);
                UnityEngine.Debug.Log("进化结果：" + result2);
                EventDispatcher.Instance().DispatchEvent("OnPowerEquipItemResult", result2);
                break;


            
            case GameCmdResult.ReturnCheckIAPResult:
                bool result3 = Operations.Deserialize<bool>(message);
                UnityEngine.Debug.Log("游戏内购结果：" + result3);
                EventDispatcher.Instance().DispatchEvent("OnReturnCheckIAPResult", result3);
                break;
            case GameCmdResult.ReturnCreateIAPLogResult:
                int result4 = Operations.Deserialize<int>(message);
                UnityEngine.Debug.Log("返回游戏内购订单结果：" + result4);
                EventDispatcher.Instance().DispatchEvent("OnGetCreateIAPLogResult", result4);
                break;
            case GameCmdResult.ReturnCreateWeixinPayLogResult:
                string result5 = Operations.Deserialize<string>(message);
                UnityEngine.Debug.Log("返回游戏微信内购订单结果：" + result5);
                EventDispatcher.Instance().DispatchEvent("OnGetCreateWeixinPayLogResult", result5);
                break;
            case GameCmdResult.ReturnCreateNewGuildResult:
                bool result6 = Operations.Deserialize<bool>(message);
                UnityEngine.Debug.Log("创建公会结果：" + result6);
                EventDispatcher.Instance().DispatchEvent("ReturnCreateNewGuildResult", result6);
                break;
            case GameCmdResult.ReturnMonsterInfo:
                Monster monster = Operations.Deserialize<Monster>(message);
                // Null results are dropped; the event fires only with an actual Monster.
                if (monster != null)
                {
                    UnityEngine.Debug.Log("获取怪物信息：" + monster.Name);
                    EventDispatcher.Instance().DispatchEvent("ReturnGetMonsterResult", monster);
                }
                break;
            case GameCmdResult.ReturnCheckFightResult:
                FightMessage result7 = Operations.Deserialize<FightMessage>(message);
                // Same rule as the monster case: a FightMessage that deserializes to null fires no
                // event.
                if (result7 != null)
                {
                    UnityEngine.Debug.Log("获取战斗后的信息：");
                    EventDispatcher.Instance().DispatchEvent("ReturnCheckFightResult", result7);
                }
                break;
            // 公会
            case GameCmdResult.ReturnGuildList:
                List<Guild> result8 = Operations.Deserialize<List<Guild>>(message);
                UnityEngine.Debug.Log("获取公会列表信息：");
                EventDispatcher.Instance().DispatchEvent("OnGetGuildList", result8);
                break;

            case GameCmdResult.ReturnForceExits:
                UnityEngine.Debug.Log("存在多端登录，服务器强制离线！");
                // Only an event is raised for this; the class does not disconnect by itself.
                EventDispatcher.Instance().DispatchEvent("OnGetForceExits",true);
                break;
            case GameCmdResult.ReturnApplyJoinAGuildResult:
                bool result9 = Operations.Deserialize<bool>(message);
                EventDispatcher.Instance().DispatchEvent("OnGetApplyJoinAGuildResult",result9);
                break;
            case GameCmdResult.ReturnGuildApplyList:
                List<GuildApplication> result10 = Operations.Deserialize<List<GuildApplication>>(message);
                EventDispatcher.Instance().DispatchEvent("OnGetGuildApplyList",result10);
                break;

            case GameCmdResult.ReturnAllowGuildApplyResult:
                bool result11 = Operations.Deserialize<bool>(message);
                EventDispatcher.Instance().DispatchEvent("OnGetAllowGuildApplyResult", result11);
                break;
            case GameCmdResult.ReturnGuildPersonList:
                UnityEngine.Debug.Log("获取公会成员列表.");
                List<GuildPerson> resultguildpersons = Operations.Deserialize<List<GuildPerson>>(message);
                EventDispatcher.Instance().DispatchEvent("OnGetGuildPersonListResult", resultguildpersons);
                break;
            case GameCmdResult.ReturnGuildPersonDelete:
                UnityEngine.Debug.Log("获取公会成员删除结果.");
                bool resultshabak = Operations.Deserialize<bool>(message);
                EventDispatcher.Instance().DispatchEvent("OnGetGuildPersonDeleteResult", resultshabak);
                break;
            case GameCmdResult.ReturnGuildDonateResult:
                UnityEngine.Debug.Log("获取公会物资捐赠结果.");
                bool donatresult = Operations.Deserialize<bool>(message);
                EventDispatcher.Instance().DispatchEvent("OnGetGuildDonateResult", donatresult);
                break;
            case GameCmdResult.ReturnDrawResult:
                string result12 = Operations.Deserialize<string>(message);
                UnityEngine.Debug.Log("获取抽奖结果" + result12);
                EventDispatcher.Instance().DispatchEvent("OnGetDrawResult", result12);
                break;
            case GameCmdResult.ReturnSpeakResult:
                string result13 = Operations.Deserialize<string>(message);
                UnityEngine.Debug.Log("获取聊天结果" + result13);
                EventDispatcher.Instance().DispatchEvent("OnGetSpeakResult", result13);
                break;

            case GameCmdResult.ReturnClearItemResult:
                bool result16 = Operations.Deserialize<bool>(message);
                UnityEngine.Debug.Log("洗练结果：" + result16);
                EventDispatcher.Instance().DispatchEvent("OnClearItemResult", result16);
                break;
            // 获取JJC其他角色装备信息
            case GameCmdResult.ReturnJJCOtherHumDressInfo:
                GameSettings.outMsg = "获取JJC其他角色装备信息";
                // Shares otherHumDressList with ReturnOtherHumDressInfo, so a JJC reply replaces
                // the equipment list of the last viewed character.
                GameSettings.otherHumDressList = Operations.Deserialize<List<HumItems>>(message);
                if (GameSettings.otherHumDressList != null)
                {

                    EventDispatcher.Instance().DispatchEvent("OnGetJJCOtherHumDressList", GameSettings.otherHumDressList);
                }
                else
                {
                    GameSettings.otherHumDressList = new List<HumItems>();
                    EventDispatcher.Instance().DispatchEvent("OnGetJJCOtherHumDressList", GameSettings.otherHumDressList);
                }
                break;
            // 获取JJC技能信息
            case GameCmdResult.ReturnOtherMagicListInUse:
                GameSettings.otherhumSkillList = Operations.Deserialize<List<HumMagic>>(message);
                if (GameSettings.otherhumSkillList != null)
                {
                    GameSettings.outMsg = "获取JJC技能数目为:" + GameSettings.otherhumSkillList.Count;
                    EventDispatcher.Instance().DispatchEvent("OnGetOtherSkillList", true);
                }
                else
                {
                    GameSettings.otherhumSkillList = new List<HumMagic>();
                    GameSettings.outMsg = "获取JJC技能数目为0";
                    EventDispatcher.Instance().DispatchEvent("OnGetOtherSkillList", true);
                }


                break;
            // 获取JJC角色信息
            case GameCmdResult.ReturnJJCOtherHumDataInfo:
                GameSettings.outMsg = "获取JJC其他角色信息";
                // Kept in jjcOtherHumData, separate from otherHumData, so a JJC view and a normal
                // profile view do not overwrite each other.
                GameSettings.jjcOtherHumData = Operations.Deserialize<HumData>(message);
                EventDispatcher.Instance().DispatchEvent("OnGetJJCOtherHumData", true);
                break;
                
            case GameCmdResult.ReturnCheckJJCFightResult:
                FightMessage jjcresult = Operations.Deserialize<FightMessage>(message);
                if (jjcresult != null)
                {
                    UnityEngine.Debug.Log("获取JJC战斗后的信息：");
                    EventDispatcher.Instance().DispatchEvent("ReturnCheckJJCFightResult", jjcresult);
                }
                break;
            case GameCmdResult.ReturnServerList:
                List<ServerList> result14 = Operations.Deserialize<List<ServerList>>(message);
                EventDispatcher.Instance().DispatchEvent("OnGetServerList", result14);
                break;

            // 获取组队信息列表。
            case GameCmdResult.ReturnTeamList:
                List<Team> results = Operations.Deserialize<List<Team>>(message);
                if (results == null)
                {
                    results = new List<Team>();
                }
                EventDispatcher.Instance().DispatchEvent("OnGetTeamList", results);
                break;
            case GameCmdResult.ReturnTeamInfo:
                // 获取组队信息。
                Team newTeam = Operations.Deserialize<Team>(message);
                EventDispatcher.Instance().DispatchEvent("OnGetTeamInfo", newTeam);
                break;
            // 获取组队boss信息。
            case GameCmdResult.ReturnLastTeamTowerMonsterName:
                UnityEngine.Debug.Log("获取组队boss信息：");
                Monster lastTeamTowerMonster = Operations.Deserialize<Monster>(message);
                EventDispatcher.Instance().DispatchEvent("OnGetTeamMonsterResult", lastTeamTowerMonster);
                break;
            // 获取个人副本boss信息。
            case GameCmdResult.ReturnLastTowerMonsterName:
                UnityEngine.Debug.Log("获取个人副本boss信息：");
                Monster lastTowerMonster = Operations.Deserialize<Monster>(message);
                EventDispatcher.Instance().DispatchEvent("OnGetTowerMonsterResult", lastTowerMonster);
                break;
            // 获取战斗后基本信息。
            case GameCmdResult.ReturnCheckTeamFightResult:
                FightMessage teamFightResult = Operations.Deserialize<FightMessage>(message);
                // Message is read for the log before dispatch, so this case expects the payload to
                // deserialize to a non-null FightMessage; the three cases after it do the same.
                UnityEngine.Debug.Log("获取组队boss战斗后的信息：" + teamFightResult.Message);
                EventDispatcher.Instance().DispatchEvent("OnGetCheckTeamFightResult", teamFightResult);
                break;
            case GameCmdResult.ReturnCheckTowerFightResult:
                FightMessage towerFightResult = Operations.Deserialize<FightMessage>(message);
                UnityEngine.Debug.Log("获取个人副本战斗后的信息：" + towerFightResult.Message);
                EventDispatcher.Instance().DispatchEvent("OnGetCheckTowerFightResult", towerFightResult);
                break;
            case GameCmdResult.ReturnCheckQuickTowerFightResult:
                FightMessage quickTowerFightResult = Operations.Deserialize<FightMessage>(message);
                UnityEngine.Debug.Log("获取个人副本快速战斗后的信息：" + quickTowerFightResult.Message);
                EventDispatcher.Instance().DispatchEvent("OnGetCheckQuickTowerFightResult", quickTowerFightResult);
                break;
            case GameCmdResult.ReturnCheckGuildTowerFightResult:
                FightMessage guildTowerFightResult = Operations.Deserialize<FightMessage>(message);
                UnityEngine.Debug.Log("获取公会副本战斗后的信息：" + guildTowerFightResult.Message);
                EventDispatcher.Instance().DispatchEvent("OnGetCheckGuildTowerFightResult", guildTowerFightResult);
                break;
            case GameCmdResult.ClientEnterTeamTower:
                Monster intoTowerMonsterin = Operations.Deserialize<Monster>(message);
                UnityEngine.Debug.Log("队长通知进组队副本：" + intoTowerMonsterin.Name);
                //解析进组队副本的队伍的信息。
                byte[] towerMessageBye = (byte[])messageIn.Parameters[(byte)90];
                // The team comes from a second parameter, keyed 90, read by direct index, so this
                // reply must carry it. The team is saved to GameSettings.Team before the event
                // fires, so listeners can read it.
                Team teamInfor = Operations.Deserialize<Team>(towerMessageBye);
                GameSettings.Team = teamInfor;
                // Reuses OnGetTeamMonsterResult, so a leader's summons and a plain boss query look
                // alike to listeners except for GameSettings.Team being refreshed.
                EventDispatcher.Instance().DispatchEvent("OnGetTeamMonsterResult", intoTowerMonsterin);
                break;
            case GameCmdResult.ClientEnterGuildTower:
                Monster intoGuildTowerMonsterin = Operations.Deserialize<Monster>(message);
                UnityEngine.Debug.Log("会长通知进公会副本：" + intoGuildTowerMonsterin.Name);
                //解析进公会副本的成员信息。
                byte[] guildTowerMessageBye = (byte[])messageIn.Parameters[(byte)75];
                // Members come from a second parameter, keyed 75, read by direct index. They are
                // saved to GameSettings.GuildPersons before the event fires.
                List<GuildPerson> guildPersons = Operations.Deserialize<List<GuildPerson>>(guildTowerMessageBye);
                GameSettings.GuildPersons = guildPersons;
                EventDispatcher.Instance().DispatchEvent("OnGetGuildMonsterResult", intoGuildTowerMonsterin);
                break;
            case GameCmdResult.ReturnLastGuildTowerMonsterName:
                UnityEngine.Debug.Log("获取公会boss信息：");
                Monster lastGuildTowerMonster = Operations.Deserialize<Monster>(message);
                // Shares OnGetGuildMonsterResult with ClientEnterGuildTower; GuildPersons is only
                // updated by that case.
                EventDispatcher.Instance().DispatchEvent("OnGetGuildMonsterResult", lastGuildTowerMonster);
                break;
            // 反馈和GM消息
            case GameCmdResult.ReturnSendGMMessageResult:
                UnityEngine.Debug.Log("获取GM反馈结果.");
                bool gmresult = Operations.Deserialize<bool>(message);
                EventDispatcher.Instance().DispatchEvent("OnGetGMMessageResult", gmresult);
                break;
            // 培养勋章。
            case GameCmdResult.ReturnMakeXunzhangResult:
                bool xunzhangres = Operations.Deserialize<bool>(message);
                UnityEngine.Debug.Log("勋章培养结果：" + xunzhangres);
                EventDispatcher.Instance().DispatchEvent("OnGetMakeXunzhangResult", xunzhangres);
                break;
            // 培养特戒。
            case GameCmdResult.ReturnMakeSpecialUpResult:
                bool specialUpres = Operations.Deserialize<bool>(message);
                UnityEngine.Debug.Log("特戒升级结果：" + specialUpres);
                EventDispatcher.Instance().DispatchEvent("OnGetMakeSpecialUpResult", specialUpres);
                break;
            // 沙巴克列表。
            case GameCmdResult.ReturnShabakeSignList:
                List<ShaBakeSign> shabakeSignList = Operations.Deserialize<List<ShaBakeSign>>(message);
                if (shabakeSignList == null)
                {
                    shabakeSignList = new List<ShaBakeSign>();
                }
                UnityEngine.Debug.Log("获取沙巴克投标列表：" + shabakeSignList.Count);
                EventDispatcher.Instance().DispatchEvent("OnGetShabakeSignListResult", shabakeSignList);
                break;
            // 沙巴克占领情况
            case GameCmdResult.ReturnShabakeCity:
                ShaBakeCity shaBakeCity = Operations.Deserialize<ShaBakeCity>(message);
                if (shaBakeCity == null)
                {
                    shaBakeCity = new ShaBakeCity();
                }
                UnityEngine.Debug.Log("获取沙巴克占领情况");
                EventDispatcher.Instance().DispatchEvent("OnGetShabakeCityResult", shaBakeCity);
                break;
            //获取占领公会人员
            case GameCmdResult.ReturnOtherGuildPersones:
                List<GuildPerson> resultguildpersons1 = Operations.Deserialize<List<GuildPerson>>(message);
                if (resultguildpersons1 == null)
                {
                    resultguildpersons1 = new List<GuildPerson>();
                }
                UnityEngine.Debug.Log("获取沙巴克占领公会成员");
                EventDispatcher.Instance().DispatchEvent("OnGetOtherGuildPersones", resultguildpersons1);
                break;
            // 进入对应沙巴克城堡
            case GameCmdResult.ReturnEnterShabakeCity:
                ShaBakeCity EnterShaBakeCity = Operations.Deserialize<ShaBakeCity>(message);
                if (EnterShaBakeCity == null)
                {
                    EnterShaBakeCity = new ShaBakeCity();
                }
                UnityEngine.Debug.Log("获取沙巴克占领情况");
                // Entering a castle dispatches the same OnGetShabakeCityResult as the status
                // query, with an empty ShaBakeCity in place of a null result.
                EventDispatcher.Instance().DispatchEvent("OnGetShabakeCityResult", EnterShaBakeCity);
                break;
            // 清空积分返回
            case GameCmdResult.ReturnClearHumPointResult:
                // Replaces the whole cached humData but, unlike returnHumData, leaves sCharName as
                // it was.
                GameSettings.humData = Operations.Deserialize<HumData>(message);
                EventDispatcher.Instance().DispatchEvent("OnGetClearHumPoint", true);
                break;
            // 增加积分返回
            case GameCmdResult.ReturnAddHumPointResult:
                // Same as the clear-points reply: the cached humData is replaced, then an event
                // with only true is raised.
                GameSettings.humData = Operations.Deserialize<HumData>(message);
                EventDispatcher.Instance().DispatchEvent("OnGetAddHumPoint", true);
                break;
            // 推荐数量
            case GameCmdResult.ReturnTuijianNumResult:
                int tuinum = Operations.Deserialize<int>(message);
                EventDispatcher.Instance().DispatchEvent("OnGetTuijianNum", tuinum);
                break;
            // 推荐返回
            case GameCmdResult.ReturnGetTuijianReward:
                Users newUser = Operations.Deserialize<Users>(message);
                EventDispatcher.Instance().DispatchEvent("OnGetTuijianReward", newUser);
                break;
            // 礼金列表
            case GameCmdResult.ReturnMoneyRewardList:
                List<ReWardSign> rewardSigns = Operations.Deserialize<List<ReWardSign>>(message);
                EventDispatcher.Instance().DispatchEvent("OnGetMoneyRewardList", rewardSigns);
                break;

            // Codes with no case, including unnamed numeric ones, change no state but still reach
            // the outMsg display below.
            default:
                break;
        }
        // outMsg is not reset for each reply, so a case that sets no text re-logs and re-shows
        // whatever it already held. The label update is skipped if the label is missing.
        if(GameSettings.outMsg != string.Empty)
        {
            UnityEngine.Debug.Log(GameSettings.outMsg);
            if(lblMessage!=null)
                lblMessage.text = GameSettings.outMsg;
        }
    }

    /// <summary>
    /// 往服务器发送命令请求
    /// </summary>
    public static void SendMessage(OperationRequest messageIn)
    {
        // Static, so any script can send without a Game reference. The operation code is logged
        // before the attempt, even when sending then fails.
        UnityEngine.Debug.Log("发送命令:" + messageIn.OperationCode);
        // Any exception, including one from a peer that does not exist yet, is swallowed, so
        // callers get no sign that a request was not queued.
        try
        {
            // Every request is sent reliable on channel 1 with encryption on. This is why the
            // first request, the version check, waits for StatusCode.EncryptionEstablished.
            peer.OpCustom(messageIn.OperationCode, messageIn.Parameters, true, 1, true);
            // Requests normally wait in Photon's queue until the next Service call in Update; a
            // send that pushes the count past 10 flushes at once. For example, sends 1 to 10 only
            // queue, the next makes it 11, SendOutgoingCommands runs and the count returns to 0.
            // Service does not reset the count, so it tracks sends since the last forced flush,
            // not what is still queued.
            outgoingOperationCount++;
            /* 如果已发送的命令超过10个则立即把命令发出 */
            if (outgoingOperationCount > 10)
            {
                Game.peer.SendOutgoingCommands();
                outgoingOperationCount = 0;
            }
        }
        catch
        {

        }
    }
    #endregion

    #region 操作回调
    /// <summary>
    /// 触发了一个服务器事件
    /// </summary>
    public void OnEvent(EventData eventData)
    {
        // Server-pushed events are only logged; this class handles game data only from operation
        // responses.
        DebugReturn(string.Format("触发事件: {0}", eventData.ToStringFull()));
    }
    /// <summary>
    /// 返回了一个服务器命令
    /// </summary>
    public void OnOperationResponse(OperationResponse operationResponse)
    {
        // Called by Photon from inside peer.Service(), so replies are handled on Unity's main
        // thread during Update.
        ExcuteCmd(operationResponse);
    }
    #endregion

    #region 服务器命令监听和消息处理
    /// <summary>
    /// 监听连接状态
    /// </summary>
    public void OnStatusChanged(StatusCode statusCode)
    {
        switch (statusCode)
        {
            #region 连接成功
            // Encryption is requested right after connecting. Its outcome arrives later as a
            // separate status, either EncryptionEstablished or EncryptionFailedToEstablish.
            case StatusCode.Connect:
                // 可正常连接
                State = ClientState.Connected;
                // 建立加密信道
                peer.EstablishEncryption();
                GameSettings.outMsg = "连接成功";
                isConnected = true;
                UnityEngine.Debug.Log("connect:" + isConnected);
                UnityEngine.Debug.Log("Address:" + peer.ServerAddress);
                break;
            #endregion

            #region 发送的命令请求已完成加密
            case StatusCode.EncryptionEstablished:
                {
                    UnityEngine.Debug.Log("加密完成");
                    // Every connection, reconnects included, passes through here, so the version
                    // check is re-sent each time the link is rebuilt.
                    SendMessage(Operations.CheckVerson(AppConst.Version));
                    // Set after the send call, so the flag becomes true once the version check has
                    // been queued.
                    isEncryptionEstablished = true;
                    break;
                }
            #endregion

            #region 加密建立失败
            case StatusCode.EncryptionFailedToEstablish:
                {
                    // Nothing is done here: isEncryptionEstablished stays false and no version
                    // check is sent on this connection.
                    break;
                }
            #endregion

            #region 连接关闭
            // This is the only status that clears isConnected; after it, the Update watchdog can
            // reconnect on its next 2000 ms check.
            case StatusCode.Disconnect:
                // 连接关闭
                State = ClientState.Disconnected;
                this.PlayerNumber = 0;
                isConnected = false;
                GameSettings.outMsg = "连接关闭";
                break;
            #endregion

            #region 无法建立连接
            // This and the following failure statuses only record a readable reason in
            // OfflineReason. State and isConnected are changed only by the Connect and Disconnect
            // cases.
            case StatusCode.ExceptionOnConnect:
                // 连接失败
                OfflineReason = "连接失败";
                break;
            #endregion

            #region 无法获取策略信息
            case StatusCode.SecurityExceptionOnConnect:
                // 无法获取策略信息
                OfflineReason = "无法获取策略信息";
                break;
            #endregion

            #region 连接过程中出现的异常
            case StatusCode.Exception:
                // 连接过程中出现的异常
                OfflineReason = "连接异常";
                break;
            #endregion

            #region 连接超时
            case StatusCode.TimeoutDisconnect:
                // 连接超时
                OfflineReason = "连接超时";
                break;
            #endregion

            #region 响应超时
            case StatusCode.DisconnectByServer:
                // 响应超时
                OfflineReason = "响应超时";
                break;
            #endregion

            #region 操作超时
            case StatusCode.DisconnectByServerLogic:
                // 操作超时
                OfflineReason = "操作超时";
                break;
            #endregion

            #region 服务器太忙
            case StatusCode.DisconnectByServerUserLimit:
                // 服务器太忙
                OfflineReason = "服务器人数过多";
                break;

            #endregion

            #region 未知的网络状态
            default:
                // Statuses not listed above go to the debug log and change no state.
                DebugReturn("StatusCode not handled: " + statusCode);
                break;
            #endregion
        }
    }
    #endregion

    #region 客户端Log日志输出
    /// <summary>
    /// Photon's logging callback; the level is ignored, so every message ends up in the same
    /// buffer.
    /// </summary>
    public void DebugReturn(DebugLevel level, string message)
    {
        DebugReturn(message);
    }

    public void DebugReturn(string message)
    {
        // Appended before the console check, so DebugOutput keeps every message even when console
        // output is turned off.
        DebugBuffer.AppendLine(message);
        if (this.DebugOutputToConsole)
        {
            UnityEngine.Debug.Log(message);
        }
    }
    #endregion
}
