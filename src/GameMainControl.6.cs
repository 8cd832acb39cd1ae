/*
 * Runs a group of player actions in the main game controller: switching skills in use, the JJC
 * ladder list and the fight set-up that follows it, system broadcast messages, VIP tier browsing,
 * CDK gift codes, the Tuijian share panel and the sale panel's filter buttons. Most public methods
 * switch panels on or off and send a request through Game.SendMessage with an Operations builder.
 * The methods that take an EventBase read eb.eventValue and update GameSettings statics or UI
 * text. The JJC path runs in order: ShowJJCList asks for the top list, OnGetJJCListEventCallback
 * builds rows whose PK button calls jjcitemClick_ItemClickEvent, that method stores the chosen
 * player in GameSettings.otherHumData and asks for their data, and OnGetJJCOtherHumData fills the
 * FightModule and starts the fight. State is shared through GameSettings and through fields such
 * as isinJJC, tempCurrentVipNum and totaltuijianNum.
 */
using System;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Purchasing;
using System.Xml.XPath;
using System.Linq;
using ExitGames.Client.Photon.Chat;
using Components.Entities;
using Components.Enumerations;
using ExitGames.Client.Photon;

public partial class GameMainControl : MonoBehaviour, IChatClientListener, IStoreListener
{

    /// <summary>
    /// Sends the opposite of the clicked skill's IsInUse: 1 becomes 0, and any other value becomes
    /// 1. The HumMagic object itself is not changed here, unlike OnSkillCheck, which updates the
    /// local list as well.
    /// </summary>
    private void skillitemClick_ItemClickEvent(object sender, GameObject parent)
    {
        if (sender != null)
        {
            // A sender that is not a HumMagic gives null, so the click is ignored.
            HumMagic humMagic = sender as HumMagic;
            if (humMagic != null)
            {
                HumMagicIndex humMagicIndex = new HumMagicIndex();
                humMagicIndex.HumIdx = humMagic.HumIdx;
                humMagicIndex.MagicID = humMagic.MagicID;
                if (humMagic.IsInUse == 1)
                {
                    humMagicIndex.IsInUse = 0;
                }
                else
                {
                    humMagicIndex.IsInUse = 1;
                }

                Game.SendMessage(Operations.UseSkill(humMagicIndex));
            }
        }
    }

    /// <summary>
    /// idx is a 1-based string that is used twice: "Toggle" + idx names the scene object and idx -
    /// 1 indexes humSkillList. For example, "3" reads Toggle3 and humSkillList[2]. The toggle must
    /// exist and be active, because GetComponent is called straight on the Find result.
    /// </summary>
    public void OnSkillCheck(string idx)
    {
        if (GameSettings.humSkillList != null)
        {
            int index = Convert.ToInt32(idx) - 1;
            Toggle toggle = GameObject.Find("Toggle" + idx).GetComponent<Toggle>();
            if (toggle != null)
            {
                HumMagicIndex humMagicIndex = new HumMagicIndex();
                humMagicIndex.HumIdx = GameSettings.humSkillList[index].HumIdx;
                humMagicIndex.MagicID = GameSettings.humSkillList[index].MagicID;
                // The local list and the request get the same value, so the cached skill state
                // matches what is sent.
                if (toggle.isOn)
                {
                    GameSettings.humSkillList[index].IsInUse = 1;
                    humMagicIndex.IsInUse = 1;
                }
                else
                {
                    GameSettings.humSkillList[index].IsInUse = 0;
                    humMagicIndex.IsInUse = 0;
                }
                Game.SendMessage(Operations.UseSkill(humMagicIndex));

            }
        }
    }

    /// <summary>
    /// Activates the list panel before the response arrives, because OnGetJJCListEventCallback
    /// finds PanelJJCItemList by name, and GameObject.Find only returns active objects. Without
    /// humData no request is sent, and the loading indicator is not shown.
    /// </summary>
    public void ShowJJCList()
    {
        panelFight.SetActive(false);
        panelJJCList.SetActive(true);
        isinJJC = true;

        if (GameSettings.humData != null)
        {
            Game.SendMessage(Operations.GetTopJJCHumData(GameSettings.humData.nIdx));
            ShowLoading();
        }
    }

    public void HideJJCList()
    {
        isinJJC = false;
        panelJJCList.SetActive(false);
    }

    /// <summary>
    /// Hides the loading indicator that ShowJJCList showed, then rebuilds the rows from
    /// GameSettings.topLevelHumData. If that list is null, the panel is left empty.
    /// </summary>
    private void OnGetJJCListEventCallback(EventBase eb)
    {
        HideLoading();
        UnityEngine.Debug.Log("获取竞技场数据");
        GameObject objJJCList = GameObject.Find("PanelJJCItemList");

        float tempTotalHeight = objJJCList.GetComponent<RectTransform>().sizeDelta.y;
        // Old rows are destroyed first. Unity's Destroy takes effect at the end of the frame, so
        // the old rows still count as children until then.
        foreach (Transform child in objJJCList.transform)
        {
            GameObject.Destroy(child.gameObject);
        }

        if (GameSettings.topLevelHumData != null)
        {
            foreach (HumData humData in GameSettings.topLevelHumData)
            {
                // Setting transform.parent keeps the world scale, so localScale is reset to 1
                // afterwards to keep the prefab's size inside the list.
                GameObject skillitem = GameObject.Instantiate(JJCItemSources) as GameObject;
                skillitem.transform.parent = objJJCList.transform;
                RectTransform skillItemSize = skillitem.GetComponent<RectTransform>();
                skillitem.transform.localScale = new Vector3(1, 1, 1);

                // Children are matched by exact name, so these names must match the row prefab. A
                // child with any other name is left untouched.
                foreach (Transform itemchild in skillitem.transform)
                {
                    if (itemchild.gameObject.name == "HumName")
                    {
                        itemchild.gameObject.GetComponent<Text>().text = string.Empty + humData.sChrName + " 等级：" + humData.ablility.Level;
                    }
                    if (itemchild.gameObject.name == "HeadVip")
                    {
                        // The VIP badge sprite is "vip" plus the tier from GetVipLevel. For
                        // example, nBindGold 150 gives "vip2".
                        itemchild.gameObject.GetComponent<Image>().overrideSprite = GetSpriteResources("vip" + GetVipLevel(humData.nBindGold), "UI");
                    }
                    if (itemchild.gameObject.name == "HumPKPoint")
                    {
                        itemchild.gameObject.GetComponent<Text>().text = "天梯分：" + humData.nPKPoint;
                    }
                    if (itemchild.gameObject.name == "HeadIcon")
                    {
                        // btJob is cast to JobTypeEnums and mapped to headTexture1 to headTexture9
                        // in enum order. Any value outside those nine falls back to headTexture1.
                        switch ((JobTypeEnums)humData.btJob)
                        {
                            case JobTypeEnums.雷克斯:
                                itemchild.gameObject.GetComponent<Image>().overrideSprite = headTexture1;
                                break;
                            case JobTypeEnums.阿基拉:
                                itemchild.gameObject.GetComponent<Image>().overrideSprite = headTexture2;
                                break;
                            case JobTypeEnums.韩智华:
                                itemchild.gameObject.GetComponent<Image>().overrideSprite = headTexture3;
                                break;
                            case JobTypeEnums.菲拉洛:
                                itemchild.gameObject.GetComponent<Image>().overrideSprite = headTexture4;
                                break;
                            case JobTypeEnums.撒达得:
                                itemchild.gameObject.GetComponent<Image>().overrideSprite = headTexture5;
                                break;
                            case JobTypeEnums.邓斯帝诺:
                                itemchild.gameObject.GetComponent<Image>().overrideSprite = headTexture6;
                                break;
                            case JobTypeEnums.凯诺:
                                itemchild.gameObject.GetComponent<Image>().overrideSprite = headTexture7;
                                break;
                            case JobTypeEnums.露娜莉娜:
                                itemchild.gameObject.GetComponent<Image>().overrideSprite = headTexture8;
                                break;
                            case JobTypeEnums.罗贝塔:
                                itemchild.gameObject.GetComponent<Image>().overrideSprite = headTexture9;
                                break;
                            default:
                                itemchild.gameObject.GetComponent<Image>().overrideSprite = headTexture1;
                                break;
                        }

                    }
                    if (itemchild.gameObject.name == "btnPK")
                    {
                        // The player's own row is found by comparing character names, not indexes,
                        // and its PK button is hidden so they cannot challenge themselves.
                        if (humData.sChrName == GameSettings.sCharName)
                        {
                            itemchild.gameObject.SetActive(false);
                        }
                        else
                        {
                            itemchild.gameObject.SetActive(true);
                            // Rows are newly instantiated on every rebuild, so each button gets
                            // one ItemClickCtrl and one subscription. The row's HumData rides
                            // along as sender for jjcitemClick_ItemClickEvent.
                            itemchild.gameObject.AddComponent(itemClickCtrl);
                            ItemClickCtrl btnPlayNotice = itemchild.gameObject.GetComponent<ItemClickCtrl>();
                            btnPlayNotice.sender = humData;
                            btnPlayNotice.ItemClickEvent += jjcitemClick_ItemClickEvent;
                        }

                    }
                }



            }



        }
    }

    /// <summary>
    /// Players below level 50 only get a floating notice, and the method returns before any panel
    /// or fight state changes.
    /// </summary>
    private void jjcitemClick_ItemClickEvent(object sender, GameObject parent)
    {
        if (GameSettings.humData.ablility.Level < 50)
        {
            FlotingTextPanel.Instance.Emit("等级大于50级才可以进入竞技场！");
            return;
        }

        panelFight.SetActive(false);
        panelJJC.SetActive(true);

        #region 隐藏侧边界面
        PanelGuildFight.SetActive(false);
        panelHumData.SetActive(false);
        PackagePanel.SetActive(false);
        storeUI.SetActive(false);
        shopUI.SetActive(false);
        panelScenes.SetActive(false);
        panelSkill.SetActive(false);
        panelTopLevel.SetActive(false);
        panelMineral.SetActive(false);
        panelCity.SetActive(false);
        HideJJCList();
        panelVip.SetActive(false);
        panelTuijian.SetActive(false);
        CloseIap();
        #endregion

        PanelMessage.SetActive(true);
        // Marking the fight as ended and stopping every coroutine on this MonoBehaviour halts the
        // normal fight loop. Clearing the monster and pet values and monsterList keeps that
        // fight's state out of the JJC screen.
        isFightEnd = true;
        //暂停战斗更新
        StopAllCoroutines();
        lblFightMessage.text = string.Empty;
        MonsterHp = 0;
        MonsterLife = 0;
        PetHp = 0;
        PetLife = 0;
        PetMp = 0;
        MonsterMaxMp = 0;
        lblMonsterName.text = string.Empty;
        GameSettings.monsterList = null;

        // The chosen row's HumData is kept in GameSettings.otherHumData, which the later JJC
        // handlers read for nIdx and sChrName. The request itself goes by character name.
        if (sender != null)
        {
            GameSettings.otherHumData = sender as HumData;
            UnityEngine.Debug.Log("获取JJC其他角色编号:" + GameSettings.otherHumData.nIdx);

            HumDataIndex idx = new HumDataIndex();
            idx.nIdx = GameSettings.otherHumData.nIdx;

            Game.SendMessage(Operations.GetJJCOtherHumData(GameSettings.otherHumData.sChrName));

            lblFightMessage.text = "进入竞技场...\n";
        }
    }

    #region 竞技场
    /// <summary>
    /// Chains the next request: once the opponent's dress items have arrived, this asks for the
    /// opponent's in-use magic list by otherHumData.nIdx.
    /// </summary>
    private void OnGetJJCOtherDressItemsEventCallback(EventBase eb)
    {
        Game.SendMessage(Operations.GetJJCOtherMagicListInUse(new HumDataIndex() { nIdx = GameSettings.otherHumData.nIdx }));
    }

    /// <summary>
    /// Sets up a one-on-one fight: Heros is replaced by a list holding only the player, and Enemys
    /// holds only GameSettings.jjcOtherHumData. The tower flags are cleared so that only the JJC
    /// mode is set.
    /// </summary>
    private void OnGetJJCOtherHumData(EventBase eb)
    {

        GameSettings.Heros = new List<HumData>() { GameSettings.humData };
        isinJJC = true;
        isInTower = false;
        isInGuildTower = false;
        GameSettings.Enemys.Clear();
        GameSettings.Enemys.Add(GameSettings.jjcOtherHumData);

        fightModule = panelJJC.GetComponent<FightModule>();

        if (fightModule != null)
        {
            // All hero slots are collapsed to y-scale 0 and deactivated, then slot 0 alone is
            // restored for the player. isInJJC is set before Init so that Init sees JJC mode.
            for (int i = 0; i < fightModule.HeroRects.Count; i++)
            {
                fightModule.HeroRects[i].GetComponent<RectTransform>().localScale = new Vector3(1, 0, 1);
                fightModule.HeroRects[i].SetActive(false);
            }

            fightModule.HeroRects[0].GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            fightModule.HeroRects[0].SetActive(true);
            fightModule.Heros[0].isInJJC = true;
            fightModule.Heros[0].Init();
            // Enemy slots are collapsed but stay active. Only the first Enemys.Count slots are
            // then shown and initialised, which is one slot here, so EnemyRects must have at least
            // that many entries.
            for (int i = 0; i < fightModule.EnemyRects.Count; i++)
            {
                fightModule.EnemyRects[i].GetComponent<RectTransform>().localScale = new Vector3(1, 0, 1);
            }

            for (int i = 0; i < GameSettings.Enemys.Count; i++)
            {
                fightModule.EnemyRects[i].SetActive(true);
                fightModule.Enemys[i].isInJJC = true;
                fightModule.Enemys[i].Init();
                fightModule.Enemys[i].nameText.text = GameSettings.Enemys[i].sChrName;
                fightModule.EnemyRects[i].GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                // Each enemy slot's GameObject is renamed to the opponent's character name.
                fightModule.EnemyRects[i].name = GameSettings.Enemys[i].sChrName;
            }

            // The fight is started only after every slot has been initialised and named.
            fightModule.StartJJCFight();
        }
    }

    /// <summary>
    /// Once the opponent's skill list has arrived, this asks for the opponent's data by name again.
    /// That reply goes to OnGetJJCOtherHumData.
    /// </summary>
    private void OnGetOtherSkillListEventCallback(EventBase eb)
    {
        Game.SendMessage(Operations.GetJJCOtherHumData(GameSettings.otherHumData.sChrName));
    }

    /// <summary>
    /// eventValue is hard-cast to FightMessage. Each non-null message is appended as a new line of
    /// the fight log and also shown as floating text.
    /// </summary>
    private void ReturnCheckJJCFightResult(EventBase eb)
    {
        FightMessage fightResult = (FightMessage)eb.eventValue;

        if (fightResult != null && fightResult.Message != null)
        {
            lblFightMessage.text += fightResult.Message + "\n";
            FlotingTextPanel.Instance.Emit(fightResult.Message);
        }
    }

    #endregion

    /// <summary>
    /// Broadcasts that contain the player's own name or the arena keyword are dropped. All others
    /// are shown in yellow and added to the system log.
    /// </summary>
    private void OnOnGetBroadCastMassageCallback(EventBase eb)
    {
        if (!eb.eventValue.ToString().Contains(GameSettings.sCharName) && !eb.eventValue.ToString().Contains("竞技场"))
        {
            int fightCount = GameSettings.humData.TotalFightCount;
            if (fightCount < 0)
            {
                fightCount = 0;
            }

            FlotingTextPanel.Instance.Emit("<color=yellow>"+eb.eventValue.ToString()+"</color>");

            if (lblSystemMessage != null)
            {
                string[] split = { "\n" };
                string[] messages = lblSystemMessage.text.Split(split, StringSplitOptions.RemoveEmptyEntries);
                if (messages.Length >= 24)
                {
                    lblSystemMessage.text = string.Empty;
                }
                lblSystemMessage.text += eb.eventValue.ToString() + "\n";



            }

            // Only the first broadcast that passes the filter is copied to lblBroadMessage. After
            // that, firstSystemMessage stays false.
            if (firstSystemMessage)
            {
                if (lblBroadMessage != null)
                {
                    lblBroadMessage.text = eb.eventValue.ToString() + "\n";
                }
                firstSystemMessage = false;
            }


        }

    }

    private void ShowSystemMessage()
    {
        Game.SendMessage(Operations.GetSystemMassage());
    }

    private void ResendReceipt()
    {
        if (GameSettings.iapLogId != 0 && GameSettings.receipt != string.Empty)
        {
        }
    }

    /// <summary>
    /// Each job keeps its own last map: lastMapIndex to lastMapIndex8 match btJob 0 to 8. If all
    /// nine are zero, scene "1" is chosen. Otherwise only the field for the current job is used.
    /// For example, btJob 3 with lastMapIndex3 = 7 calls SelectSecen("7"). If that job's field is 0
    /// while others are not, no scene is selected.
    /// </summary>
    private void ScenesAutoFight()
    {
        if (GameSettings.lastMapIndex == 0 && GameSettings.lastMapIndex1 == 0 &&
            GameSettings.lastMapIndex2 == 0 && GameSettings.lastMapIndex3 == 0 &&
            GameSettings.lastMapIndex4 == 0 && GameSettings.lastMapIndex5 == 0 &&
            GameSettings.lastMapIndex6 == 0 && GameSettings.lastMapIndex7 == 0 && GameSettings.lastMapIndex8 == 0)
        {
            SelectSecen("1");
            return;
        }

        if (GameSettings.lastMapIndex != 0 && GameSettings.humData.btJob == 0)
        {
            SelectSecen(GameSettings.lastMapIndex.ToString());
        }

        if (GameSettings.lastMapIndex1 != 0 && GameSettings.humData.btJob == 1)
        {
            SelectSecen(GameSettings.lastMapIndex1.ToString());
        }

        if (GameSettings.lastMapIndex2 != 0 && GameSettings.humData.btJob == 2)
        {
            SelectSecen(GameSettings.lastMapIndex2.ToString());
        }

        if (GameSettings.lastMapIndex3 != 0 && GameSettings.humData.btJob == 3)
        {
            SelectSecen(GameSettings.lastMapIndex3.ToString());
        }

        if (GameSettings.lastMapIndex4 != 0 && GameSettings.humData.btJob == 4)
        {
            SelectSecen(GameSettings.lastMapIndex4.ToString());
        }

        if (GameSettings.lastMapIndex5 != 0 && GameSettings.humData.btJob == 5)
        {
            SelectSecen(GameSettings.lastMapIndex5.ToString());
        }

        if (GameSettings.lastMapIndex6 != 0 && GameSettings.humData.btJob == 6)
        {
            SelectSecen(GameSettings.lastMapIndex6.ToString());
        }

        if (GameSettings.lastMapIndex7 != 0 && GameSettings.humData.btJob == 7)
        {
            SelectSecen(GameSettings.lastMapIndex7.ToString());
        }

        if (GameSettings.lastMapIndex8 != 0 && GameSettings.humData.btJob == 8)
        {
            SelectSecen(GameSettings.lastMapIndex8.ToString());
        }
    }

    public void MakeItem()
    {
    }

    /// <summary>
    /// A result with HumIdx -1 takes the broken-weapon branch. Both branches refresh the dress info
    /// and the package, and only the success branch also reopens the character data UI. A null or
    /// non-HumItems eventValue is ignored.
    /// </summary>
    private void OnGetMakeItemResultEventCallback(EventBase eb)
    {
        HumItems item = eb.eventValue as HumItems;
        if (item != null)
        {
            HumDataIndex humDataIndex = new HumDataIndex();
            humDataIndex.nIdx = GameSettings.humData.nIdx;
            if (item.HumIdx == -1)
            {
                FlotingTextPanel.Instance.Emit("<color=yellow>你的武器破碎了！</color>");
                Game.SendMessage(Operations.GetUserDressInfo(humDataIndex));
                ShowPackage(false);
            }
            else
            {
                FlotingTextPanel.Instance.Emit("<color=yellow>你的武器已经锻造完毕！</color>");
                Game.SendMessage(Operations.GetUserDressInfo(humDataIndex));
                ShowPackage(false);

                ShowHumdataUI();
            }
        }
    }


    /// <summary>
    /// Requires TotalFightCount above zero. The request carries the character name, the local
    /// DateTime.Now and the current MapIndex, and the application quits straight after sending it.
    /// Application.Quit has no effect in the Unity editor.
    /// </summary>
    public void AutoFight()
    {
        if (GameSettings.humData.TotalFightCount <= 0)
        {
            FlotingTextPanel.Instance.Emit("今天战斗次数用完，请晚上12点后再离线挂机！");
            return;
        }

        Game.SendMessage(Operations.AutoFight(new Components.Entities.AutoFight() { sChrName = GameSettings.sCharName, OffLineTime = DateTime.Now, MapCode = MapIndex}));
        Application.Quit();
    }

    /// <summary>
    /// mapList is indexed directly, so mapIdex must be within its range. A null list gives an empty
    /// name.
    /// </summary>
    private string GetMapName(int mapIdex)
    {
        if (GameSettings.mapList != null)
        {
            return GameSettings.mapList[mapIdex].MapName;
        }
        else
        {
            return string.Empty;
        }
    }

    //展示帮助页面
    public void ShowHelp()
    {
        panelHelp.SetActive(true);
    }

    public void HideHelp()
    {
        panelHelp.SetActive(false);
    }

    public void ExistGame()
    {
        ShowConfirmFrm(new HumItems(), "你确认离开游戏吗？\n平均战斗经验为"+GameSettings.humData.AveExp, 9);
    }

    public void ShareGame()
    {
        ShowConfirmFrm(temHumItems, "推荐本游戏可获得50水币以及新人10%的充值分红！", 10);
    }

    /// <summary>
    /// The share id is "SHARE" plus Userid padded to four digits. For example, 42 gives
    /// "SHARE0042", while 12345 stays "SHARE12345" because PadLeft never truncates. The browser
    /// page is opened only when txtTuijianDesc exists, with the 1-based server number serverIndex +
    /// 1.
    /// </summary>
    public void BeginShareGame()
    {

        string shareId = "SHARE" + GameSettings.User.Userid.ToString().PadLeft(4, '0');
        Game.SendMessage(Operations.ShareGame(GameSettings.humData.nIdx));

        if (txtTuijianDesc != null)
        {
            Application.OpenURL("http://redmoon-game.example/tuijian.html?id=" + shareId + "&server=" +
                (GameSettings.serverIndex + 1) + "&name=" + GameSettings.sCharName);


        }
    }


    public void ShowAd()
    {

    }

    #region vip
    /// <summary>
    /// The panel is activated before ShowVipRateNum, which looks up its labels with
    /// GameObject.Find. The player's current tier seeds tempCurrentVipNum, which the previous and
    /// next buttons then step through.
    /// </summary>
    public void ShowVipPanel()
    {
        panelVip.SetActive(true);

        int vip = GetVipLevel(GameSettings.humData.nBindGold);
        tempCurrentVipNum = vip;
        ShowVipRateNum(vip);
    }

    /// <summary>
    /// Browsing stops at tier 0. At that point the button does nothing.
    /// </summary>
    public void ShowLastVipRateNum()
    {
        if (tempCurrentVipNum >= 1)
        {
            tempCurrentVipNum--;
            ShowVipRateNum(tempCurrentVipNum);
        }
        else
        {

        }
    }

    /// <summary>
    /// Browsing stops at tier 10, which is the highest tier GetVipLevel returns.
    /// </summary>
    public void ShowNextVipRateNum()
    {
        if (tempCurrentVipNum < 10)
        {
            tempCurrentVipNum++;
            ShowVipRateNum(tempCurrentVipNum);
        }
        else
        {

        }
    }

    /// <summary>
    /// Fills the reward labels for one tier. The previous and next tier labels are left blank
    /// outside 0 to 10, so tier 0 shows no previous number and tier 10 shows no next number.
    /// </summary>
    private void ShowVipRateNum(int vip)
    {
        GameObject imgVIPGetItem1 = GameObject.Find("imgVIPGetItem1");
        GameObject imgVIPGetItem2 = GameObject.Find("imgVIPGetItem2");
        GameObject imgVIPGetItem3 = GameObject.Find("imgVIPGetItem3");
        GameObject imgVIPGetItem4 = GameObject.Find("imgVIPGetItem4");
        GameObject imgVIPGetItem5 = GameObject.Find("imgVIPGetItem5");
        GameObject imgVIPGetItem6 = GameObject.Find("imgVIPGetItem6");
        GameObject imgVIPGetItem7 = GameObject.Find("imgVIPGetItem7");
        GameObject imgVIPGetItem8 = GameObject.Find("imgVIPGetItem8");
        GameObject imgVIPGetItem9 = GameObject.Find("imgVIPGetItem9");

        GameObject txtVipGetItemName1 = GameObject.Find("txtVipGetItemNum1");
        GameObject txtVipGetItemName2 = GameObject.Find("txtVipGetItemNum2");
        GameObject txtVipGetItemName3 = GameObject.Find("txtVipGetItemNum3");
        GameObject txtVipGetItemName4 = GameObject.Find("txtVipGetItemNum4");
        GameObject txtVipGetItemName5 = GameObject.Find("txtVipGetItemNum5");
        GameObject txtVipGetItemName6 = GameObject.Find("txtVipGetItemNum6");
        GameObject txtVipGetItemName7 = GameObject.Find("txtVipGetItemNum7");

        GameObject lblLastVipNum = GameObject.Find("lblLastVipNum");
        GameObject lblNextVipNum = GameObject.Find("lblNextVipNum");
        GameObject lblCurrentVipNum = GameObject.Find("lblCurrentVipNum");

        lblCurrentVipNum.GetComponent<Text>().text = vip + string.Empty;

        int lastNum = 0;
        int nextNum = 0;
        lastNum = vip - 1;
        nextNum = vip + 1;

        if (lastNum < 0)
        {
            lblLastVipNum.GetComponent<Text>().text = string.Empty;
        }
        else
        {
            lblLastVipNum.GetComponent<Text>().text = string.Empty + lastNum;
        }

        if (nextNum > 10)
        {
            lblNextVipNum.GetComponent<Text>().text = string.Empty;
        }
        else
        {
            lblNextVipNum.GetComponent<Text>().text = string.Empty + nextNum;
        }

        int yuanShi = 0;
        // yuanShi is 0 for tiers 0 to 4 and vip - 4 from tier 5 up. For example, tier 7 gives 3,
        // so slot 2 shows 30 and slot 4 shows 3. A negative vip leaves it at 0.
        if (vip == 0 || vip == 1 || vip == 2 || vip == 3 || vip == 4)
        {
            yuanShi = 0;
        }
        else if (vip >= 5)
        {
            yuanShi = vip - 4;
        }

        txtVipGetItemName2.GetComponent<Text>().text = yuanShi * 10 + string.Empty;
        txtVipGetItemName4.GetComponent<Text>().text = yuanShi + string.Empty;

        string demon_crystal = "1";
        string yuanbao = "1";
        int softGold = 0;
        int pkPieceNum = 6;
        int orangeEquipmentMainNum = 0;

        // A per-tier reward table. A vip outside 0 to 10 keeps the defaults: "1", "1", 0, 6 and 0.
        if (vip == 0)
        {
            demon_crystal = "1";
            yuanbao = "1";
            pkPieceNum = 4;
        }
        else if (vip == 1)
        {
            demon_crystal = "1";
            yuanbao = "1";
            pkPieceNum = 6;
            orangeEquipmentMainNum = 1;
        }
        else if (vip == 2)
        {
            demon_crystal = "1";
            yuanbao = "1";
            pkPieceNum = 8;
            orangeEquipmentMainNum = 1;
        }
        else if (vip == 3)
        {
            demon_crystal = "1";
            yuanbao = "1";
            pkPieceNum = 10;
            orangeEquipmentMainNum = 2;
        }
        else if (vip == 4)
        {
            demon_crystal = "1.1";
            yuanbao = "2";
            pkPieceNum = 12;
            orangeEquipmentMainNum = 2;
        }
        else if (vip == 5)
        {
            demon_crystal = "1.2";
            yuanbao = "3";
            pkPieceNum = 14;
            orangeEquipmentMainNum = 3;
        }
        else if (vip == 6)
        {
            demon_crystal = "1.3";
            yuanbao = "4";
            pkPieceNum = 16;
            orangeEquipmentMainNum = 4;
        }
        else if (vip == 7)
        {
            demon_crystal = "1.5";
            yuanbao = "5";
            pkPieceNum = 18;
            orangeEquipmentMainNum = 5;
        }
        else if (vip == 8)
        {
            demon_crystal = "1.7";
            yuanbao = "6";
            softGold = 5;
            pkPieceNum = 20;
            orangeEquipmentMainNum = 6;
        }
        else if (vip == 9)
        {
            demon_crystal = "2";
            yuanbao = "7";
            softGold = 10;
            pkPieceNum = 22;
            orangeEquipmentMainNum = 7;
        }
        else if (vip == 10)
        {
            demon_crystal = "2.2";
            yuanbao = "8";
            softGold = 15;
            pkPieceNum = 24;
            orangeEquipmentMainNum = 8;
        }

        // Slot mapping: 1 is yuanbao, 3 is the orange equipment count, 5 is demon_crystal, 6 is
        // pkPieceNum and 7 is softGold shown as a percentage.
        txtVipGetItemName1.GetComponent<Text>().text = yuanbao + string.Empty;
        txtVipGetItemName3.GetComponent<Text>().text = orangeEquipmentMainNum + string.Empty;
        txtVipGetItemName5.GetComponent<Text>().text = demon_crystal + string.Empty;
        txtVipGetItemName6.GetComponent<Text>().text = pkPieceNum + string.Empty;
        txtVipGetItemName7.GetComponent<Text>().text = softGold + "%";
    }

    public void BuyVip()
    {
        ShowIap();
    }

    public void CloseVipPanel()
    {
        panelVip.SetActive(false);
    }

    /// <summary>
    /// Maps the nBindGold amount to a tier with upper-exclusive thresholds. For example, 1200 is
    /// below 1500, so it gives tier 5. 25000 and above gives 10, and any negative amount gives 0.
    /// </summary>
    int GetVipLevel(int vipMoney)
    {
        if (vipMoney < 50)
        {
            return 0;
        }
        else if (vipMoney < 100)
        {
            return 1;
        }
        else if (vipMoney < 200)
        {
            return 2;
        }
        else if (vipMoney < 400)
        {
            return 3;
        }
        else if (vipMoney < 800)
        {
            return 4;
        }
        else if (vipMoney < 1500)
        {
            return 5;
        }
        else if (vipMoney < 3000)
        {
            return 6;
        }
        else if (vipMoney < 6000)
        {
            return 7;
        }
        else if (vipMoney < 12000)
        {
            return 8;
        }
        else if (vipMoney < 25000)
        {
            return 9;
        }
        else
        {
            return 10;
        }
    }

    /// <summary>
    /// Returns the amount at which the next tier starts, using the same thresholds as GetVipLevel.
    /// For example, tier 2 returns 200, where tier 3 begins. Tier 10 and any unknown value return
    /// 50000.
    /// </summary>
    int GetNextVipNum(int vipLevel)
    {
        switch (vipLevel)
        {
            case 0:
                return 50;
            case 1:
                return 100;
            case 2:
                return 200;
            case 3:
                return 400;
            case 4:
                return 800;
            case 5:
                return 1500;
            case 6:
                return 3000;
            case 7:
                return 6000;
            case 8:
                return 12000;
            case 9:
                return 25000;
            case 10:
                return 50000;
            default:
                return 50000;
        }
    }
    #endregion

    #region CDK
    public void ShowCDK()
    {
        panelCDK.SetActive(true);
    }

    public void HideCDK()
    {
        panelCDK.SetActive(false);
    }

    /// <summary>
    /// Both inputs are trimmed. A code containing "SHARE" is checked locally: the prefix is removed
    /// and the rest parsed, so "SHARE0042" gives 42. A code matching the player's own Userid is
    /// rejected without a request. If the rest does not parse, userId stays 0.
    /// </summary>
    public void GetCDKGift()
    {
        CDK cdkData = new CDK();
        cdkData.cdk = txtCDK.text.Trim();
        cdkData.PWD = txtPWD.text.Trim();
        cdkData.sCharName = GameSettings.humData.sChrName;

        if (cdkData.cdk.Contains("SHARE"))
        {
            int userId = 0;
            int.TryParse(cdkData.cdk.Replace("SHARE", string.Empty), out userId);
            if (userId == GameSettings.User.Userid)
            {
                FlotingTextPanel.Instance.Emit("不能使用自己账号下的推荐码！");
                return;
            }
        }


        Game.SendMessage(Operations.CheckCDK(cdkData));
    }

    /// <summary>
    /// eventValue is unboxed as a bool. On success the character data is refreshed so the granted
    /// gift shows up.
    /// </summary>
    private void OnGetCDKResult(EventBase eb)
    {
        bool isSuccessful = (bool)eb.eventValue;
        if (isSuccessful)
        {
            lblCDKResult.text = "礼包领取成功！";
            FreshHumData();
        }
        else
        {
            lblCDKResult.text = "礼包领取失败，请检测卡号和密码！";
        }
    }

    /// <summary>
    /// A user with Userid 0 is not accepted, and GameSettings.User keeps its previous value.
    /// </summary>
    private void OnGetUserDataResult(EventBase eb)
    {
        Users user = (Users)eb.eventValue;
        if (user.Userid != 0)
        {
            GameSettings.User = user;
        }
    }
    #endregion

    #region 推荐

    public void Tuijian()
    {
        BeginShareGame();
    }



    /// <summary>
    /// The count is parsed with int.Parse and cached in totaltuijianNum, so OnGetTuijianReward can
    /// rebuild the same sentence later without asking again.
    /// </summary>
    private void OnGetTuijianNum(EventBase eb)
    {
        if (txtTuijianNum != null)
        {
            totaltuijianNum = int.Parse(eb.eventValue.ToString());
            
            txtTuijianNum.text = "已经有" + totaltuijianNum + "个玩家通过你的推荐加入游戏，您累计获得了" + GameSettings.User.TotalReward + "个钻石奖励，还剩" + GameSettings.User.Ubalance + "钻石未领取，点击领取在游戏中使用。";
        }

        // Builds the share id the same way as BeginShareGame, so the code shown in this text
        // matches the one sent to the share page.
        string shareId = "SHARE" + GameSettings.User.Userid.ToString().PadLeft(4, '0');
        if (txtTuijianDesc != null)
        {
            txtTuijianDesc.text = "【放置红月】 放置挂机，追忆红月\n" +
                "【下载地址】 http://www.redmoon-game.example\n" +
            "1.经典的红月装备。\n" +
            "2.经典的多种职业设计。\n" +
            "3.每种职业技能高度还原。\n" +
            "4.组队副本和公会副本让伙伴们一起挑战BOSS。\n" +
            "5.放置挂机的玩法节省你的时间，不用担心工作繁忙。\n" +
            "6.特装和生化装备全都能从副本中产出，自用或者放拍卖行卖个好价钱！\n" +
            "7.分享本游戏可以获得新人充值的10 % 分成！\n" +
            "官方玩家交流群：100200300\n" +
            "【推荐人】: " + (GameSettings.serverIndex + 1) + "区 " + GameSettings.sCharName + "\n" +
            "【新手码】: " + shareId + "\n" +
            "内含价值100元的豪华大礼\n" +
            "使用方法：在游戏【功能】界面点击【礼包】按钮在界面上卡号输入新手码，密码为123456";
        }
    }

    /// <summary>
    /// GameSettings.User is replaced with the returned Users. The summary line is then rebuilt from
    /// the cached totaltuijianNum and the new TotalReward and Ubalance.
    /// </summary>
    private void OnGetTuijianReward(EventBase eb)
    {
        if (eb.eventValue != null)
        {
            GameSettings.User = eb.eventValue as Users;



            txtTuijianNum.text = "已经有" + totaltuijianNum + "个玩家通过你的推荐加入游戏，您累计获得了" + GameSettings.User.TotalReward + "个钻石奖励，还剩" + GameSettings.User.Ubalance + "钻石未领取，点击领取在游戏中使用。";

        }

    }

    public void GetTuijianReward()
    {
        Game.SendMessage(Operations.GetTuijianReward(GameSettings.sCharName));
    }

    /// <summary>
    /// The count is requested each time the panel opens, so the text is refreshed from the server
    /// reply.
    /// </summary>
    public void ShowTuijian()
    {
        if (panelTuijian != null)
        {
            panelTuijian.SetActive(true);
            //直接查询推荐人数 避免延迟展示为0人
            Game.SendMessage(Operations.GetTuijianNum(GameSettings.sCharName));
        }
    }

    public void CloseTuijian()
    {
        if (panelTuijian != null)
        {
            panelTuijian.SetActive(false);
        }
    }
    #endregion

    #region 拍卖行
    /// <summary>
    /// Resets the sale filters: page 0, empty name, ItemLevel 1000 and SaleType -1. All other
    /// in-panel flags are cleared so that only isInSale is set. The count request uses those reset
    /// values.
    /// </summary>
    public void ShowPanelSale()
    {
        AppConst.PageIndex = 0;
        AppConst.ItemName = string.Empty;
        AppConst.ItemLevel = 1000;

        panelSale.SetActive(true);

        isInSell = false;
        isInPackage = false;
        isInhumData = false;
        isInshop = false;
        isInstore = false;

        AppConst.SaleType = -1;
        isInSale = true;

        Game.SendMessage(Operations.GetSaleListTotalCount(new SaleType() { TypeId = AppConst.SaleType, PageIndex = AppConst.PageIndex, ItemLevel = AppConst.ItemLevel, ItemName =  AppConst.ItemName}));

        // This runs after panelSale is activated, because AddSaleButtonTools finds the buttons
        // with GameObject.Find, which only returns active objects.
        AddSaleButtonTools();

        ShowLoading();
    }

    /// <summary>
    /// Each button's listeners are removed before one is added, so reopening the panel does not
    /// stack duplicate searches. The category buttons pass type ids 1 to 5.
    /// </summary>
    private void AddSaleButtonTools()
    {
        Button weapenBtn = GameObject.Find("btnWeaponType").gameObject.GetComponent<Button>();
        if (weapenBtn != null)
        {
            weapenBtn.onClick.RemoveAllListeners();
            weapenBtn.onClick.AddListener(() => {
                SearchSaleListByType(1);
            });
        }

        Button shoushiBtn = GameObject.Find("btnshoushiType").gameObject.GetComponent<Button>();
        if (shoushiBtn != null)
        {
            shoushiBtn.onClick.RemoveAllListeners();
            shoushiBtn.onClick.AddListener(() => {
                SearchSaleListByType(2);
            });
        }

        Button fangjuBtn = GameObject.Find("btnfangjuType").gameObject.GetComponent<Button>();
        if (fangjuBtn != null)
        {
            fangjuBtn.onClick.RemoveAllListeners();
            fangjuBtn.onClick.AddListener(() => {
                SearchSaleListByType(3);
            });
        }

        Button cailiaoBtn = GameObject.Find("btncailiaoType").gameObject.GetComponent<Button>();
        if (cailiaoBtn != null) {
            cailiaoBtn.onClick.RemoveAllListeners();
            cailiaoBtn.onClick.AddListener(() => {
                SearchSaleListByType(4);
            });
        }

        Button qitaBtn = GameObject.Find("btnotherType").gameObject.GetComponent<Button>();
        if (qitaBtn != null)
        {
            qitaBtn.onClick.RemoveAllListeners();
            qitaBtn.onClick.AddListener(() => {
                SearchSaleListByType(5);
            });
        }

        Button btnmyBtn = GameObject.Find("btnmyType").gameObject.GetComponent<Button>();
        if (btnmyBtn != null)
        {
            btnmyBtn.onClick.RemoveAllListeners();
            btnmyBtn.onClick.AddListener(() => {
                // The "my" button passes the negated humDataIdx. For example, 15 becomes -15,
                // which keeps it apart from the positive category ids and from the -1 used when
                // the panel opens.
                SearchSaleListByType(-GameSettings.humDataIdx);
            });
        }
    }

    #endregion
}
