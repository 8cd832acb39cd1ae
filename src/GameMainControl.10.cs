/*
 * Drives several panels of the main controller: item refining, character attribute points, system
 * settings, the message tabs and chat, team dungeons with password join, job change, the tower
 * dungeon and its sweep, and siege-war bidding. Button handlers mostly toggle panels and check
 * local state such as the cached diamond balance, then send a request built by Operations through
 * Game.SendMessage. The On… and Return… handlers take an EventBase, cast its eventValue to the
 * expected type and redraw the UI from it. The dungeon flows loop: a result handler schedules
 * BeginTeamFight or ContinueTower by name with Invoke after three seconds, and that method sends
 * the next request. State shared across these steps lives in fields such as temHumItems,
 * teampTeam, TowerId, the temp point counters and the isIn… flags, plus GameSettings.humData and
 * GameSettings.Team.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

using System;
using System.Collections.Generic;


using ExitGames.Client.Photon.Chat;
using Components.Entities;
using Components.Enumerations;
using DG.Tweening;

public partial class GameMainControl : MonoBehaviour, IChatClientListener ,IStoreListener
{
    #region 洗练物品

    /// <summary>
    /// 显示洗练
    /// </summary>
    public void ShowClearItemPanel()
    {
        // Does nothing when the refine panel is unassigned; otherwise the refine panel replaces
        // the item description panel instead of opening on top of it.
        if (panelClearItem != null)
        {
            panelItemDesc.SetActive(false);
            panelClearItem.SetActive(true);

            // GameObject.Find only returns active objects, so the label and icon can be found only
            // after the panel has been activated on the line above.
            Text lblClearItemAlertMessage = GameObject.Find("lblClearItemAlertMessage").GetComponent<Text>();
            lblClearItemAlertMessage.text = "洗练需要花费20钻石！";
            if (temHumItems != null)
            {
                Image imageClearItemIcon = GameObject.Find("ImageClearItemIcon").GetComponent<Image>();
                Sprite sp = null;
                // The icon sprite is loaded from the "Items" group using the Source value of
                // temHumItems, the shared field holding the item this panel works on.
                sp = GetSpriteResources(string.Empty + temHumItems.Items.Source, "Items");
                imageClearItemIcon.overrideSprite = sp;

                RectTransform rtf = GameObject.Find("ImageClearItemIcon").GetComponent<RectTransform>();
                // The icon is sized to the texture's own pixel size, so a 64×64 texture gives a
                // 64×64 rect.
                rtf.sizeDelta = new Vector2(sp.texture.width, sp.texture.height);

            }
        }
    }

    /// <summary>
    /// 关闭洗练
    /// </summary>
    public void CloseClearItemPanel()
    {
        panelClearItem.SetActive(false);
    }

    /// <summary>
    /// Builds the refine choice on the shared item: all eight bonus fields are zeroed, each of the
    /// two dropdowns then switches one bonus on, and the item goes on to the confirm dialog.
    /// </summary>
    public void ClearItemSubmit()
    {
        Debug.Log("洗练物品");


        Dropdown ddlClear1 = GameObject.Find("ddlClear1").GetComponent<Dropdown>();
        Dropdown ddlClear2 = GameObject.Find("ddlClear2").GetComponent<Dropdown>();


        // Zeroing first means only the two dropdown choices remain set; Luck is cleared as well,
        // although neither dropdown can set it.
        temHumItems.AddAC = 0;
        temHumItems.AddDC = 0;
        temHumItems.AddHP = 0;
        temHumItems.Luck = 0;
        temHumItems.AddEnergy = 0;
        temHumItems.AddStrength = 0;
        temHumItems.AddMP = 0;
        temHumItems.AddDexterity = 0;

        // Both dropdowns use the same index mapping: 0 DC, 1 AC, 2 Energy, 3 MP, 4 Dexterity, 5
        // HP, 6 Strength; any other index sets nothing.
        if (ddlClear1.value == 0)
        {
            temHumItems.AddDC = 1;
        }
        else if (ddlClear1.value == 1)
        {
            temHumItems.AddAC = 1;
        }
        else if (ddlClear1.value == 2)
        {
            temHumItems.AddEnergy = 1;
        }
        else if (ddlClear1.value == 3)
        {
            temHumItems.AddMP = 1;
        }
        else if (ddlClear1.value == 4)
        {
            temHumItems.AddDexterity = 1;

        }
        else if (ddlClear1.value == 5)
        {
            temHumItems.AddHP = 1;

        }
        else if (ddlClear1.value == 6)
        {
            temHumItems.AddStrength = 1;
        }

        // If both dropdowns pick the same index, the same field is set to 1 twice and only one
        // bonus is flagged; for example 0 and 0 give AddDC 1 and nothing else.
        if (ddlClear2.value == 0)
        {
            temHumItems.AddDC = 1;
        }
        else if (ddlClear2.value == 1)
        {
            temHumItems.AddAC = 1;
        }
        else if (ddlClear2.value == 2)
        {
            temHumItems.AddEnergy = 1;
        }
        else if (ddlClear2.value == 3)
        {
            temHumItems.AddMP = 1;
        }
        else if (ddlClear2.value == 4)
        {
            temHumItems.AddDexterity = 1;
        }
        else if (ddlClear2.value == 5)
        {
            temHumItems.AddHP = 1;
        }
        else if (ddlClear2.value == 6)
        {
            temHumItems.AddStrength = 1;
        }
        Text lblClearItemAlertMessage = GameObject.Find("lblClearItemAlertMessage").GetComponent<Text>();

        // The 20-diamond check uses the locally cached balance, and when it fails no confirmation
        // is shown.
        if (GameSettings.humData.nGameDiamond < 20)
        {
            lblClearItemAlertMessage.text = "你的钻石不够！";
        }
        else
        {
            // The item is passed to the shared confirm dialog with the value 8; the flags below
            // then make refining the only active context by clearing every other isIn… flag.
            ShowConfirmFrm(temHumItems, "你确认要洗练<color=red>" + temHumItems.Items.Name + "</color>吗？", 8);

            AppConst.PageIndex = 0;
            isInhumData = false;
            isInPackage = false;
            isInSell = false;
            isInshop = false;
            isInstore = false;
            isInSale = false;
            isInChangeLuck = false;
            isInPowerEquip = false;
            isInClearItem = true;
            isInPowerUpItem = false;
        }
    }

    #endregion

    #region 角色属性点

    /// <summary>
    /// 显示属性加点界面
    /// </summary>
    public void ShowHumAddPointPanel()
    {
        // totalPoints is reloaded from the server's unspent LevelUpPoint each time the panel
        // opens.
        if (PanelHumFullDesc != null)
        {
            PanelHumFullDesc.SetActive(true);
            totalPoints = GameSettings.humData.ablility.LevelUpPoint;
            ShowHumPointInfo();
        }
    }

    /// <summary>
    /// 隐藏属性加点界面
    /// </summary>
    public void HideHumAddPointPanel()
    {
        if (PanelHumFullDesc != null)
        {
            PanelHumFullDesc.SetActive(false);
            // Closing discards any pending allocation, so the next time the panel opens it starts
            // with all four temp counters at zero.
            tempStrengthpoint = 0;
            tempEnergypoint = 0;
            tempDexteritypoint = 0;
            tempVitalitypoint = 0;
        }
    }

    /// <summary>
    /// 显示清除角色属性界面
    /// </summary>
    public void ShowHumClearPointPanel()
    {
        if (PanelConfirmPoint != null)
        {
            // The cost labels are filled as soon as the panel becomes visible.
            PanelConfirmPoint.SetActive(true);
            ShowHumCanClearPoint();
        }
    }

    /// <summary>
    /// 隐藏清除角色属性界面
    /// </summary>
    public void HideHumClearPointPanel()
    {
        if (PanelConfirmPoint != null)
        {
            PanelConfirmPoint.SetActive(false);
        }
    }

    /// <summary>
    /// 显示角色属性点信息
    /// </summary>
    private void ShowHumPointInfo()
    {
        // The labels come from GameSettings.humData, not from totalPoints or the temp counters, so
        // they show the values last received from the server.
        if (GameSettings.humData != null)
        {
            int n = GameSettings.humData.ablility.LevelUpPoint;
            lblLeftPoint.text = "剩余点数:" + GameSettings.humData.ablility.LevelUpPoint;
            lblAddStrengthPoint.text = string.Empty + GameSettings.humData.ablility.Strength;
            lblAddEnergyPoint.text = string.Empty + GameSettings.humData.ablility.Energy;
            lblAddDexterityPoint.text = string.Empty + GameSettings.humData.ablility.Dexterity;
            lblAddVitalityPoint.text = string.Empty + GameSettings.humData.ablility.Vitality;

            // The four plus buttons are enabled only while the cached LevelUpPoint is above zero;
            // with 0 points all four are disabled.
            btnSAdd.interactable = n > 0 ? true : false;
            btnEAdd.interactable = n > 0 ? true : false;
            btnVAdd.interactable = n > 0 ? true : false;
            btnDAdd.interactable = n > 0 ? true : false;
        }
    }

    /// <summary>
    /// 显示可清洗的属性点信息
    /// </summary>
    private void ShowHumCanClearPoint()
    {
        if (GameSettings.humData != null)
        {
            lblCanClearPoint.text = "可以清洗点数：" + GameSettings.humData.ablility.LevelUpPoint;
            // Clearing costs 100 diamonds per unspent point, so 7 points show a cost of 700.
            lblClearNeedDiamond.text = "需要消耗钻石：" + GameSettings.humData.ablility.LevelUpPoint * 100;
        }
    }

    /// <summary>
    /// 清除角色属性点
    /// </summary>
    public void ClearHumPoint()
    {
        // The panel is hidden before the request is sent; the character view is redrawn later by
        // OnGetClearHumPoint when the reply arrives.
        HideHumClearPointPanel();

        Game.SendMessage(Operations.ClearHumPoint(GameSettings.humData.nIdx));

    }

    /// <summary>
    /// 清除临时属性点
    /// </summary>
    private void ClearTempPoint()
    {
        // Resets only the four pending counters and leaves totalPoints as it is, unlike
        // AddHumPointCancle, which first returns the points to the pool.
        tempStrengthpoint = 0;
        tempEnergypoint = 0;
        tempDexteritypoint = 0;
        tempVitalitypoint = 0;
    }


    /// <summary>
    /// 加属性点
    /// </summary>
    public void AddHumPoint()
    {
        // Sends only the pending deltas held in the temp counters, together with the character
        // index; this method does not reset the counters.
        Game.SendMessage(Operations.AddHumPoint(new NakeAbil()
        {
            Idx = GameSettings.humData.nIdx,
            Strength = tempStrengthpoint,
            Dexterity = tempDexteritypoint,
            Vitality = tempVitalitypoint,
            Energy = tempEnergypoint
        }));
    }

    /// <summary>
    /// 取消加属性点
    /// </summary>
    public void AddHumPointCancle()
    {
        // Every pending point goes back to the pool before the counters are zeroed; for example
        // totalPoints 2 with temp strength 3 and temp energy 1 becomes 6.
        totalPoints = totalPoints + tempStrengthpoint + tempEnergypoint + tempDexteritypoint + tempVitalitypoint;

        tempStrengthpoint = 0;
        tempDexteritypoint = 0;
        tempVitalitypoint = 0;
        tempEnergypoint = 0;

        ShowHumPointInfo();
    }


    /// <summary>
    /// Both replies only redraw the character data and do not read the payload.
    /// </summary>
    private void OnGetClearHumPoint(EventBase eb)
    {
        ShowHumDataInfo();
    }

    private void OnGetAddHumPoint(EventBase eb)
    {
        ShowHumDataInfo();
    }
    #endregion

    #region 系统设置

    /// <summary>
    /// 关闭系统设置
    /// </summary>
    public void ClosePanelSystemSettings()
    {
        PanelGameSettings.SetActive(false);
    }

    /// <summary>
    /// 打开系统设置
    /// </summary>
    public void ShowPanelSystemSettings()
    {
        PanelGameSettings.SetActive(true);
    }

    #endregion

    #region 消息

    /// <summary>
    /// 关闭消息界面
    /// </summary>
    public void ClosePanelMessage()
    {
        PanelMessage.SetActive(false);
    }

    /// <summary>
    /// 打开消息界面
    /// </summary>
    public void ShowPanelMessage()
    {
        PanelMessage.SetActive(true);
    }

    /// <summary>
    /// 系统消息
    /// </summary>
    public void ShowPanelSystemMessage()
    {
        // Each of the three tab handlers leaves exactly one of the system, fight and talk panels
        // active.
        PanelSystemMessage.SetActive(true);
        PanelFightMessage.SetActive(false);
        PanelTalkMessage.SetActive(false);
    }

    /// <summary>
    /// 战斗消息
    /// </summary>
    public void ShowPanelFightMessage()
    {
        PanelSystemMessage.SetActive(false);
        PanelFightMessage.SetActive(true);
        PanelTalkMessage.SetActive(false);
    }

    /// <summary>
    /// 聊天消息
    /// </summary>
    public void ShowPanelTalkMessage()
    {
        PanelSystemMessage.SetActive(false);
        PanelFightMessage.SetActive(false);
        PanelTalkMessage.SetActive(true);
    }

    /// <summary>
    /// 发送聊天内容
    /// </summary>
    public void SendSpeakContent()
    {
        // The input field is found by name, so it has to be active for the message to be sent.
        InputField txtTalkMessage = GameObject.Find("txtTalkMessage").GetComponent<InputField>();

        if (txtTalkMessage != null)
        {
            var text = txtTalkMessage.text;
            // Only the exact empty string is rejected with a floating warning; text made only of
            // spaces is still sent.
            if (text == string.Empty)
            {
                UnitySingleton<FlotingTextPanel>.Instance.Emit("<color=yellow>请输入聊天内容!</color>");
                return;
            }
            Game.SendMessage(Operations.SpeakBroadCast(new Speak()
            {
                HumIdx = GameSettings.humData.nIdx,
                SpeakContent = text
            }));
            // The field is cleared right after sending, without waiting for the broadcast to come
            // back.
            txtTalkMessage.text = string.Empty;
        }
    }

    private void OnGetSpeakEventCallback(EventBase eb)
    {
        // Each broadcast is appended to the talk label on its own line, so the log keeps growing
        // with every message received.
        string message = (string)(eb.eventValue);
        lblTalkMessage.text += message + "\n";
    }

    #endregion

    #region 组队副本

    /// <summary>
    /// 关闭组队界面
    /// </summary>
    public void ClosePanelTeam()
    {
        PanelTeamList.SetActive(false);
    }

    /// <summary>
    /// 打开组队界面
    /// </summary>
    public void ShowPanelTeam()
    {
        // The list request goes out when the panel opens, and the loading indicator stays up until
        // OnGetTeamListEventCallback hides it.
        PanelTeamList.SetActive(true);
        Game.SendMessage(Operations.GetTeamList());
        ShowLoading();
    }

    //获取队伍列表数据
    private void OnGetTeamListEventCallback(EventBase eb)
    {
        HideLoading();
        // Also re-enables the create button, which CreateTeam disables while its request is
        // pending.
        btnCreateTeam.GetComponent<Button>().enabled = true;

        List<Team> teamList = (List<Team>)eb.eventValue;

        Debug.Log("获取队伍列表数据:" + teamList.Count);

        // The list is rebuilt from scratch: existing rows are destroyed and one prefab instance is
        // added per team. If the container is not found, nothing is cleared or drawn.
        GameObject teamItem = GameObject.Find("PanelTeamItemList");

        if (teamItem == null)
            return;

        float itemHeight = teamItem.GetComponent<RectTransform>().sizeDelta.y;
        foreach (Transform child in teamItem.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        if (teamList == null)
            return;
        if (teamList != null)
        {
            int i = 0;
            foreach (Team x in teamList)
            {
                GameObject obj = GameObject.Instantiate(teamItemSources) as GameObject;
                // Assigning the parent keeps world placement and can change the local scale, so
                // the scale is set back to 1 right after.
                obj.transform.parent = teamItem.transform;
                RectTransform rect = obj.GetComponent<RectTransform>();
                rect.transform.localScale = new Vector3(1, 1, 1);
                // i is incremented before it is shown, so the first row is labelled "1.".
                i = i + 1;
                foreach (Transform mChild in obj.transform)
                {
                    // Child objects are matched by name, so a child renamed in the prefab keeps
                    // its default text and is not filled.
                    if (mChild.gameObject.name == "TeamId")
                    {
                        mChild.gameObject.GetComponent<Text>().text = i + ".";
                    }
                    if (mChild.gameObject.name == "TeamName")
                    {
                        mChild.gameObject.GetComponent<Text>().text = string.Empty + x.TeamName;
                    }
                    if (mChild.gameObject.name == "TeamPsd")
                    {
                        // Any non-empty password marks the team as needing a password.
                        if (x.TeamPsd == string.Empty)
                        {
                            mChild.gameObject.GetComponent<Text>().text = "不需要密码";
                        }
                        else
                        {
                            mChild.gameObject.GetComponent<Text>().text = "需要密码";
                        }
                    }
                    if (mChild.gameObject.name == "TeamState")
                    {
                        // State 0 is shown as still forming; every other state is shown as
                        // fighting.
                        if (x.State == 0)
                        {
                            mChild.gameObject.GetComponent<Text>().text = "组队中";
                        }
                        else
                        {
                            mChild.gameObject.GetComponent<Text>().text = "战斗中";
                        }
                    }

                    if (mChild.gameObject.name == "TeamLeader")
                    {
                        mChild.gameObject.GetComponent<Text>().text = "队长：" + x.TeamLeader;
                    }
                    if (mChild.gameObject.name == "TeamMember")
                    {
                        string sMemner = string.Empty;
                        // Member names are joined with a trailing space; when TeamMemberIdx is
                        // null the label keeps the prefab's text.
                        if (x.TeamMemberIdx != null)
                        {
                            foreach (HumDataIndex idx in x.TeamMemberIdx)
                            {
                                sMemner = sMemner + idx.sChrName + " ";
                            }
                            mChild.gameObject.GetComponent<Text>().text = "成员：" + sMemner;
                        }
                    }
                    if (mChild.gameObject.name == "btnApply")
                    {
                        // The apply button is hidden when the member list is missing, when the
                        // local character is already in a team, when State is 1, or when three or
                        // more members are listed.
                        if (x.TeamMemberIdx == null)
                        {
                            mChild.gameObject.SetActive(false);
                        }
                        else
                        {
                            if (GameSettings.humData.IsInTeam || x.State == 1 || x.TeamMemberIdx.Count >= 3)//角色已经在队伍里或者队伍里已经由3个人（队长算一个）
                            {
                                mChild.gameObject.SetActive(false);
                            }
                            else
                            {

                                // The click is wired through an added ItemClickCtrl that carries
                                // the team as sender and the button as senderGameObject; both are
                                // passed back to teamitemClick_ItemClickEvent.
                                mChild.gameObject.AddComponent(itemClickCtrl);
                                var itemClick = mChild.gameObject.GetComponent<ItemClickCtrl>();
                                itemClick.sender = x;
                                itemClick.ItemClickEvent += teamitemClick_ItemClickEvent;
                                itemClick.senderGameObject = mChild.gameObject;
                            }
                        }
                    }

                }
            }
        }
    }


    /// <summary>
    /// 组队列表页面物品单击事件
    /// </summary>
    void teamitemClick_ItemClickEvent(object sender, GameObject parent)
    {
        if (sender != null)
        {
            Team team = sender as Team;
            if (team != null)
            {
                // The selected team's TeamLeader field is overwritten with the local character
                // name, so the join request carries this player's name in that field; the same
                // object is kept in teampTeam for SendJionTeam.
                team.TeamLeader = GameSettings.sCharName;
                teampTeam = team;//临时变量,记录选中的队伍
                // Teams with a password go through the password panel; open teams are joined at
                // once and the scenes view is shown.
                if (team.TeamPsd != string.Empty)//需要密码确认
                {
                    ShowPanelConfirmPwd();
                }
                else
                {
                    Game.SendMessage(Operations.JoinTeam(teampTeam));
                    ShowScenes();
                }
            }
        }
        // The clicked button is hidden, so the same row cannot be clicked a second time.
        if (parent != null)
        {
            parent.SetActive(false);
        }
    }

    /// <summary>
    /// 发送加入队伍请求
    /// </summary>
    private void SendJionTeam()
    {
        // The typed password is compared on the client with the TeamPsd received in the list; on a
        // mismatch a message appears and the panel stays open.
        if (txtTeamConfirmPwd.text == teampTeam.TeamPsd)
        {
            Game.SendMessage(Operations.JoinTeam(teampTeam));
            ShowScenes();
            ClosePanelConfirmPwd();
        }
        else
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("组队密码不正确！");
        }
    }

    //获取队伍成员数据
    private void OnGetTeamInfoEventCallback(EventBase eb)
    {
        HideLoading();
        btnCreateTeam.GetComponent<Button>().enabled = true;

        Team team = (Team)eb.eventValue;
        // teampTeam is replaced with whatever the server sent, including null.
        teampTeam = team;//临时变量,记录选中的队伍

        GameObject teamMemberItem = GameObject.Find("PanelTeamMemberItemList");

        if (teamMemberItem == null)
            return;

        // The name label and fight button are reset before any early return, so a null or failed
        // reply leaves the label at "无队伍", which BeginTeamFight checks.
        lblTeamName.text = "无队伍";
        btnTeamFight.SetActive(false);

        float itemHeight = teamMemberItem.GetComponent<RectTransform>().sizeDelta.y;

        foreach (Transform child in teamMemberItem.transform)
        {
            GameObject.Destroy(child.gameObject);
        }

        if (team == null)
            return;

        if (team != null)
        {
            // States -1 and -2 mark failed replies: a message is shown and drawing stops with the
            // member list left empty.
            if (team.State == -1)
            {
                UnitySingleton<FlotingTextPanel>.Instance.Emit("你的组队次数已经用完！");
                return;
            }
            if (team.State == -2)
            {
                UnitySingleton<FlotingTextPanel>.Instance.Emit("组队失败！");
                return;
            }

            int i = 0;

            if (team.TeamMember == null)
                return;

            // Only the leader sees the start-fight button, matched by character name.
            if (team.TeamLeader == GameSettings.sCharName)//如果角色为队长，显示开始战斗按钮
            {
                btnTeamFight.SetActive(true);
            }
            lblTeamName.text = team.TeamName;
            foreach (HumData x in team.TeamMember)
            {
                GameObject obj = GameObject.Instantiate(teamMemberItemSources) as GameObject;
                obj.transform.parent = teamMemberItem.transform;
                RectTransform rect = obj.GetComponent<RectTransform>();
                rect.transform.localScale = new Vector3(1, 1, 1);
                i = i + 1;
                foreach (Transform mChild in obj.transform)
                {
                    if (mChild.gameObject.name == "TeamMemberName")
                    {
                        string state = x.IsOnline ? "[在线]" : "[离线]";
                        // Offline members are drawn in grey; the leader's name is drawn the same
                        // way as any other member's.
                        if (team.TeamLeader == x.sChrName)
                        {
                            if (x.IsOnline)
                            {

                                mChild.gameObject.GetComponent<Text>().text = string.Empty + x.sChrName + string.Empty;
                            }
                            else
                            {
                                mChild.gameObject.GetComponent<Text>().text = "<color=grey>" + x.sChrName + "</color>";
                            }
                        }
                        else
                        {
                            if (x.IsOnline)
                            {
                                mChild.gameObject.GetComponent<Text>().text = string.Empty + x.sChrName;
                            }
                            else
                            {
                                mChild.gameObject.GetComponent<Text>().text = "<color=grey>" + x.sChrName + "</color>";
                            }
                        }
                    }
                    if (mChild.gameObject.name == "TeamMemberLv")
                    {
                        mChild.gameObject.GetComponent<Text>().text = "等级：" + x.ablility.Level;
                    }
                    if (mChild.gameObject.name == "TeamLeader")
                    {
                        // The leader badge is hidden by scaling it to zero rather than by
                        // deactivating it.
                        if (team.TeamLeader == x.sChrName)
                        {
                            mChild.gameObject.GetComponent<RectTransform>().transform.localScale = new Vector3(1, 1, 1);
                        }
                        else
                        {
                            mChild.gameObject.GetComponent<RectTransform>().transform.localScale = new Vector3(0, 0, 0);
                        }
                    }
                    if (mChild.gameObject.name == "TeamMemberIcon")
                    {
                        // btJob is cast to JobTypeEnums and mapped to one of nine portraits; any
                        // unlisted value falls back to headTexture1, the same one used for 未选择.
                        JobTypeEnums job = (JobTypeEnums)x.btJob;
                        Sprite texture;
                        if (job == JobTypeEnums.未选择)
                            texture = headTexture1;
                        else if (job == JobTypeEnums.阿基拉)
                            texture = headTexture2;
                        else if (job == JobTypeEnums.韩智华)
                            texture = headTexture3;
                        else if (job == JobTypeEnums.菲拉洛)
                            texture = headTexture4;
                        else if (job == JobTypeEnums.撒达得)
                            texture = headTexture5;
                        else if (job == JobTypeEnums.邓斯帝诺)
                            texture = headTexture6;
                        else if (job == JobTypeEnums.凯诺)
                            texture = headTexture7;
                        else if (job == JobTypeEnums.露娜莉娜)
                            texture = headTexture8;
                        else if (job == JobTypeEnums.罗贝塔)
                            texture = headTexture9;
                        else
                            texture = headTexture1;
                        mChild.gameObject.GetComponent<Image>().overrideSprite = texture;
                    }
                    if (mChild.gameObject.name == "btnLeave")
                    {
                        // The leave button is kept only on the local character's own row and is
                        // wired to teamMemberitemClick_ItemClickEvent with the team as sender.
                        if (GameSettings.sCharName != x.sChrName)
                        {
                            mChild.gameObject.SetActive(false);
                        }
                        else
                        {
                            mChild.gameObject.AddComponent(itemClickCtrl);
                            var itemClick = mChild.gameObject.GetComponent<ItemClickCtrl>();
                            itemClick.sender = team;
                            itemClick.ItemClickEvent += teamMemberitemClick_ItemClickEvent;
                            itemClick.senderGameObject = mChild.gameObject;
                        }
                    }

                }
            }
        }
    }

    /// <summary>
    /// 队伍成员页面离开按钮单击事件
    /// </summary>
    void teamMemberitemClick_ItemClickEvent(object sender, GameObject parent)
    {
        if (sender != null)
        {
            Team team = sender as Team;
            if (team != null)
            {
                // As with joining, TeamLeader is overwritten with the local name before the leave
                // request is sent, and the character data is then refreshed.
                team.TeamLeader = GameSettings.sCharName;
                Game.SendMessage(Operations.LeaveTeam(team));
                FreshHumData();
            }
        }
        if (parent != null)
        {
            parent.SetActive(false);
        }
    }



    /// <summary>
    /// 创建队伍
    /// </summary>
    public void CreateTeam()
    {
        // A team name is required; the password may be empty, which makes the team open to anyone.
        if (txtTeamName.text != string.Empty)
        {
            // The new team starts in State 0 with the creator as leader and only member, and with
            // empty item and magic dictionaries.
            Team team = new Team();
            team.State = 0;
            team.TeamName = txtTeamName.text;
            team.TeamLeader = GameSettings.sCharName;
            team.TeamMember = new List<HumData>();
            team.TeamMember.Add(GameSettings.humData);

            team.TeamPsd = txtTeamPsd.text;

            team.TeamMemberItemList = new Dictionary<string, List<HumItems>>();
            team.TeamMemberMagics = new Dictionary<string, List<HumMagic>>();

            Game.SendMessage(Operations.CreateTeam(team));

            // The create button stays disabled until a team list or team info reply enables it
            // again.
            btnCreateTeam.GetComponent<Button>().enabled = false;
        }
        else
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("请输入队伍名称！");
        }
    }

    /// <summary>
    /// 开始组队战斗
    /// </summary>
    private void BeginTeamFight()
    {
        // Whether a team is loaded is decided from the label text set by
        // OnGetTeamInfoEventCallback.
        if (lblTeamName.text == "无队伍")
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("请先组队再进入组队副本！");
        }
        else
        {
            ShowFightUI();
            // The team is stored in GameSettings before the request is sent, because
            // ReturnGetTeamMonsterResult reads the members from GameSettings.Team.
            GameSettings.Team = teampTeam;
            Game.SendMessage(Operations.GetLastTeamTowerMonsterName(teampTeam));
            lblFightMessage.text = "开始搜索组队副本里的怪物......\n";
        }
    }

    /// <summary>
    /// 返回怪物信息
    /// </summary>
    private void ReturnGetTeamMonsterResult(EventBase eb)
    {
        if (panelFight != null)
        {
            panelFight.SetActive(false);
        }

        UnitySingleton<FlotingTextPanel>.Instance.Emit("进入【组队副本】！");
        if (panelJJC != null)
        {
            panelJJC.SetActive(false);
        }
        if (PanelGuildFight != null)
        {
            PanelGuildFight.SetActive(false);
        }
        panelFight.SetActive(true);
        fightModule = panelFight.GetComponent<FightModule>();

        // Heros is rebuilt from the team members in list order, so hero slot i always matches
        // TeamMember[i].
        GameSettings.Heros = new List<HumData>();

        foreach (HumData x in GameSettings.Team.TeamMember)
        {
            GameSettings.Heros.Add(x);
        }

        Monster m = (Monster)eb.eventValue;
        if (m != null && fightModule != null)
        {
            fightModule.running = false;
            fightModule.FightType = 2;
            fightModule.teamCheck = false;
            // Every hero slot is first collapsed to zero height and deactivated, then the first
            // Heros.Count slots are restored; HeroRects and Heros need at least as many entries as
            // the team has members.
            for (int i = 0; i < fightModule.HeroRects.Count; i++)
            {
                fightModule.HeroRects[i].GetComponent<RectTransform>().transform.localScale = new Vector3(1, 0, 1);
                fightModule.HeroRects[i].SetActive(false);
            }
            for (int i = 0; i < GameSettings.Heros.Count; i++)
            {
                fightModule.HeroRects[i].GetComponent<RectTransform>().transform.localScale = new Vector3(1, 1, 1);
                fightModule.HeroRects[i].SetActive(true);
                fightModule.Heros[i].Init();
                fightModule.HeroRects[i].name = GameSettings.Team.TeamMember[i].sChrName;
                fightModule.Heros[i].nameText.text = GameSettings.Team.TeamMember[i].sChrName;
                if (GameSettings.Team.TeamLeader == GameSettings.Team.TeamMember[i].sChrName)
                {
                    fightModule.Heros[i].nameText.text += " [队长]";
                }
                fightModule.Heros[i].MagicList = GameSettings.Team.TeamMember[i].HumMagics;
                fightModule.Heros[i].ItemList = GameSettings.Team.TeamMember[i].HumItemList;
                fightModule.Heros[i].JobType = (JobTypeEnums)GameSettings.Team.TeamMember[i].btJob;
            }

            // All monster slots are collapsed and every slot after the first is marked dead, so
            // only slot 0, filled by the loop below, takes part in the fight.
            for (int i = 0; i < fightModule.MonsterRects.Count; i++)
            {
                fightModule.MonsterRects[i].GetComponent<RectTransform>().transform.localScale = new Vector3(1, 0, 1);

                if (i > 0)
                {
                    fightModule.Monsters[i].isDead = true;
                }
            }
            for (int i = 0; i < 1; i++)
            {
                fightModule.Monsters[i].Monster = m;

                // Current HP and MP start at their maximums, both taken from the monster data.
                fightModule.Monsters[i].Ability = new Ability()
                {
                    AC = m.AC,
                    Strength = m.Strength,
                    Blocking = m.Blocking,
                    DC = m.DC,
                    Energy = m.Energy,
                    Hit = m.Hit,
                    Speed = m.Speed,
                    Level = m.Lvl,
                    Vitality = m.Vitality,
                    Dexterity = m.Dexterity,
                    Hp = m.HP,
                    Mp = m.MP,
                    MaxMp = m.MP,
                    MaxHp = m.HP
                };
                fightModule.Monsters[i].Init();
                // The avatar is loaded from Resources at "Monster/" followed by the monster's Idx,
                // so Idx 12 loads "Monster/12".
                fightModule.Monsters[i].AvatarImage.overrideSprite = Resources.Load("Monster/" + m.Idx, typeof(Sprite)) as Sprite;
                fightModule.Monsters[i].nameText.text = m.Name;

                fightModule.MonsterRects[i].GetComponent<RectTransform>().transform.localScale = new Vector3(1, 1, 1);
                fightModule.MonsterRects[i].SetActive(true);

                fightModule.MonsterRects[i].name = m.Name;

            }

            // running is cleared and FightType 2 and teamCheck false are set before StartFight
            // begins the team fight.
            fightModule.StartFight();
        }
    }

    /// <summary>
    /// 检查组队战斗是否继续
    /// </summary>
    private void OnGetCheckTeamFightResult(EventBase eb)
    {
        // Each line of the result is also shown as floating text, and BeginTeamFight is then
        // scheduled by name after three seconds, so the team dungeon continues only while replies
        // carry a message.
        FightMessage fm = (FightMessage)eb.eventValue;
        if (fm != null)
        {


            if (fm.Message != null)
            {
                lblFightMessage.text += fm.Message + "\n";
                string[] msg = fm.Message.Split('\n');
                foreach (var x in msg)
                {
                    UnitySingleton<FlotingTextPanel>.Instance.Emit(x);
                }

                Invoke("BeginTeamFight", 3);


            }
        }
    }


    #endregion

    #region 队伍密码验证

    /// <summary>
    /// 显示队伍密码验证界面
    /// </summary>
    public void ShowPanelConfirmPwd()
    {
        if (panelConfirmPwd != null)
        {
            panelConfirmPwd.SetActive(true);
        }
    }

    /// <summary>
    /// 隐藏队伍密码验证界面
    /// </summary>
    public void ClosePanelConfirmPwd()
    {
        if (panelConfirmPwd != null)
        {
            panelConfirmPwd.SetActive(false);
        }
    }

    #endregion

    #region 转换职业

    /// <summary>
    /// 显示转换职业界面
    /// </summary>
    public void ShowChangeJobPanel()
    {
        if (PanelChangeJob != null)
        {
            PanelChangeJob.SetActive(true);
        }
    }

    /// <summary>
    /// 隐藏转换职业界面
    /// </summary>
    public void CloseChangeJobPanel()
    {
        if (PanelChangeJob != null)
        {
            PanelChangeJob.SetActive(false);
        }
    }

    /// <summary>
    /// 显示转职确认窗口
    /// </summary>
    public void SendChangeJob()
    {
        // At least 1000 cached diamonds are needed, and the dropdown index is compared directly
        // with btJob, so the dropdown order has to follow the job numbering.
        if (GameSettings.humData.nGameDiamond < 1000)
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("你的钻石不够！");
        }
        else
        {

            if (ddlSelectJob.value != GameSettings.humData.btJob)
            {
                panelFight.SetActive(false);
                // A new empty HumItems is passed only to fill the confirm dialog's item argument,
                // together with the value 11.
                ShowConfirmFrm(new HumItems(), "你确认要转换职业吗？这将删除所有技能！", 11);
            }
            else
            {
                UnitySingleton<FlotingTextPanel>.Instance.Emit("你不能选择本职业！");
            }
        }

    }

    private void BeginChangeJob()
    {
        // The local skill list is emptied before the request is sent, in line with the confirm
        // text saying all skills are removed.
        GameSettings.humSkillList = new List<HumMagic>();
        // The chosen job index travels in nIdx, together with the character name.
        HumDataIndex idx = new HumDataIndex()
        {
            nIdx = ddlSelectJob.value,
            sChrName = GameSettings.sCharName
        };
        Game.SendMessage(Operations.ChangeJob(idx));

        // The success message appears right away without waiting for a reply, and ShowDress runs
        // two seconds later through Invoke by name.
        UnitySingleton<FlotingTextPanel>.Instance.Emit("转职完成！");
        Invoke("ShowDress", 2);
    }

    #endregion

    #region 通天塔副本
    /// <summary>
    /// 通天塔扫荡
    /// </summary>
    public void QuickFight()
    {
        // A sweep always starts from tower 1, and the scene and fight panels are hidden even when
        // the diamond check then fails.
        TowerId = 1;
        lblSystemMessage.text = "进入个人副本.....\n";
        isFightEnd = false;
        if (panelScenes != null)
        {
            panelScenes.SetActive(false);
            panelFight.SetActive(false);
        }
        if (GameSettings.humData.nGameDiamond < 10)
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("扫荡需要花费10钻石！");
        }
        else
        {
            // The button is hidden while the request is pending; OnGetCheckQuickTowerFightResult
            // shows it again and clears isInTower.
            btnQuickFight.SetActive(false);
            Game.SendMessage(Operations.TowerQuickFight(new HumFightMonster()
            {
                HumName = GameSettings.humData.sChrName
            }));
            isInTower = true;
            isInGuildTower = false;
        }
    }

    private void OnGetCheckQuickTowerFightResult(EventBase eb)
    {
        // The sweep button comes back whenever a result arrives.
        btnQuickFight.SetActive(true);
        isInTower = false;
        FightMessage fightMessage = (FightMessage)(eb.eventValue);
        if (fightMessage != null && fightMessage.Message != null)
        {
            lblFightMessage.text += fightMessage.Message + "\n";
            var messages = fightMessage.Message.Split('\n');
            foreach (string message in messages)
            {
                UnitySingleton<FlotingTextPanel>.Instance.Emit(message);
            }
        }
    }

    /// <summary>
    /// 进入个人副本
    /// </summary>
    public void EnterTower()
    {
        // A manual run also starts at tower 1, and the city, package and store views are closed
        // first.
        TowerId = 1;
        lblSystemMessage.text = "进入个人副本.....\n";
        isFightEnd = false;
        if (panelScenes != null)
        {
            panelScenes.SetActive(false);
            panelJJC.SetActive(false);
        }
        panelCity.SetActive(false);
        HidePackage();
        HideStore();
        if (GameSettings.humData != null)
        {
            // TowerId is sent as the floor to enter; ContinueTower raises it for each floor that
            // follows.
            Game.SendMessage(Operations.EnterTower(new Tower()
            {
                Id = TowerId,
                HumName = GameSettings.humData.sChrName
            }));
            isInTower = true;
            isInGuildTower = false;
        }
    }

    /// <summary>
    /// 返回个人副本怪物信息
    /// </summary>
    private void ReturnGetTowerMonsterResult(EventBase eb)
    {
        if (panelJJC != null)
        {
            panelJJC.SetActive(false);
        }
        if (PanelGuildFight != null)
        {
            PanelGuildFight.SetActive(false);
        }
        panelFight.SetActive(true);
        fightModule = panelFight.GetComponent<FightModule>();

        GameSettings.Heros = new List<HumData>();
        // Heros holds only the local character, so after all slots are collapsed only hero slot 0
        // is restored.
        GameSettings.Heros.Add(GameSettings.humData);

        Monster m = (Monster)eb.eventValue;
        if (m != null && fightModule != null)
        {
            fightModule.running = false;
            for (int i = 0; i < fightModule.HeroRects.Count; i++)
            {
                fightModule.HeroRects[i].GetComponent<RectTransform>().transform.localScale = new Vector3(1, 0, 1);
                fightModule.HeroRects[i].SetActive(false);
            }
            fightModule.HeroRects[0].GetComponent<RectTransform>().transform.localScale = new Vector3(1, 1, 1);
            fightModule.HeroRects[0].SetActive(true);
            fightModule.Heros[0].Init();
            fightModule.Heros[0].nameText.text = GameSettings.humData.sChrName;

            // As in the team version, every monster slot after the first is marked dead, and only
            // slot 0 receives the returned monster.
            for (int i = 0; i < fightModule.MonsterRects.Count; i++)
            {
                fightModule.MonsterRects[i].GetComponent<RectTransform>().transform.localScale = new Vector3(1, 0, 1);

                if (i > 0)
                {
                    fightModule.Monsters[i].isDead = true;
                }
            }
            for (int i = 0; i < 1; i++)
            {
                fightModule.Monsters[i].Monster = m;

                fightModule.Monsters[i].Ability = new Ability()
                {
                    AC = m.AC,
                    Strength = m.Strength,
                    Blocking = m.Blocking,
                    DC = m.DC,
                    Energy = m.Energy,
                    Hit = m.Hit,
                    Speed = m.Speed,
                    Level = m.Lvl,
                    Vitality = m.Vitality,
                    Dexterity = m.Dexterity,
                    Hp = m.HP,
                    Mp = m.MP,
                    MaxMp = m.MP,
                    MaxHp = m.HP
                };
                fightModule.Monsters[i].Init();
                fightModule.Monsters[i].AvatarImage.overrideSprite = Resources.Load("Monster/" + m.Idx, typeof(Sprite)) as Sprite;
                fightModule.Monsters[i].nameText.text = m.Name;

                fightModule.MonsterRects[i].GetComponent<RectTransform>().transform.localScale = new Vector3(1, 1, 1);
                fightModule.MonsterRects[i].SetActive(true);

                fightModule.MonsterRects[i].name = m.Name;
            }

            // StartTowerFight sets FightType 3 and shows "进入【个人副本】！".
            fightModule.StartTowerFight();
        }
    }

    /// <summary>
    /// 检查个人副本战斗是否继续
    /// </summary>
    private void OnGetCheckTowerFightResult(EventBase eb)
    {
        FightMessage fightMessage = (FightMessage)(eb.eventValue);

        // Only a reply that carries a message schedules ContinueTower after three seconds; a null
        // or message-less reply ends the loop here.
        if (fightMessage != null && fightMessage.Message != null)
        {
            lblFightMessage.text += fightMessage.Message + "\n";
            var messages = fightMessage.Message.Split('\n');
            foreach (string message in messages)
            {
                UnitySingleton<FlotingTextPanel>.Instance.Emit(message);
            }
            //发送下一关消息
            Invoke("ContinueTower", 3);
        }
    }

    public void ContinueTower()
    {
        // A negative TowerFightCount ends the tower run and returns to scene auto-fight.
        if (GameSettings.humData.TowerFightCount < 0)
        {
            lblSystemMessage.text = "个人副本战斗已经失败！";
            // On failure both tower flags are cleared, the fight is ended and automatic scene
            // fighting starts again.
            isInGuildTower = false;
            isInTower = false;
            EndFight();
            ScenesAutoFight();
            return;
        }
        if (GameSettings.humData != null)
        {
            // Each call moves up one floor, so after floor 1 the next request is for floor 2.
            TowerId = TowerId + 1;
            Game.SendMessage(Operations.EnterTower(new Tower()
            {
                Id = TowerId,
                HumName = GameSettings.humData.sChrName
            }));
            isInTower = true;
        }
    }

    #endregion

    #region 攻城战

    private void ShowShabakeSignList()
    {

        // The request is sent only when the panel exists; OnGetShabakeSignListResult draws the
        // reply.
        if (PanelShabakeSignList != null)
        {
            PanelShabakeSignList.SetActive(true);
            Game.SendMessage(Operations.GetShabakeSignList());
        }
    }

    private void OnGetShabakeSignListResult(EventBase eb)
    {
        List<ShaBakeSign> teamList = (List<ShaBakeSign>)eb.eventValue;

        // Only the first three entries in the order received can join the siege; if the player's
        // guild is among them, canEnterShabakeFight becomes true, and this method never sets it
        // back to false.
        int i = 0;
        foreach (var m in teamList)
        {
            i++;
            if (i <= 3)//前三名可以参加攻城战
            {
                if (m.GuildName == GameSettings.humData.GuildName)
                {
                    canEnterShabakeFight = true;
                }
            }
        }

        // Rows are rebuilt the same way as the team list: old children are destroyed, one prefab
        // is added per entry, and the rows are numbered from 1.
        GameObject teamItem = GameObject.Find("PanelShabakeSignItemList");

        if (teamItem == null)
            return;

        float itemHeight = teamItem.GetComponent<RectTransform>().sizeDelta.y;
        foreach (Transform child in teamItem.transform)
        {
            GameObject.Destroy(child.gameObject);
        }
        if (teamList == null)
            return;
        if (teamList != null)
        {
            int i2 = 0;
            foreach (ShaBakeSign x in teamList)
            {
                GameObject obj = GameObject.Instantiate(shabakeSignItemSources) as GameObject;
                obj.transform.parent = teamItem.transform;
                RectTransform rect = obj.GetComponent<RectTransform>();
                rect.transform.localScale = new Vector3(1, 1, 1);
                i2 = i2 + 1;
                foreach (Transform mChild in obj.transform)
                {

                    if (mChild.gameObject.name == "GuildIdx")
                    {
                        mChild.gameObject.GetComponent<Text>().text = i2 + ".";
                    }
                    if (mChild.gameObject.name == "GuildName")
                    {
                        mChild.gameObject.GetComponent<Text>().text = string.Empty + x.GuildName;
                    }
                    if (mChild.gameObject.name == "GuildRes")
                    {
                        mChild.gameObject.GetComponent<Text>().text = "军团资源：" + x.Res;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 捐献攻城战竞标资源
    /// </summary>
    public void DotationShabakeSignRes(string resNum)
    {
        // DayOfWeek casts Sunday to 0; on Sunday bids close at 19:30 device local time, so 19:29
        // passes while 19:30 or 20:05 is refused, and every other day passes.
        int week = (int)DateTime.Now.DayOfWeek;

        if (week == 0)
        {
            if (DateTime.Now.Hour > 19 || (DateTime.Now.Hour == 19 && DateTime.Now.Minute >= 30))
            {
                UnitySingleton<FlotingTextPanel>.Instance.Emit("竞标时间已过！");
                return;
            }
        }

        // Null or empty input returns without a message.
        if (resNum == null || resNum == string.Empty)
        {
            return;
        }
        else
        {
            // The starting value 1 is overwritten by TryParse either way; "500" sends Res 500, and
            // text that does not parse, such as "abc", sends nothing and shows no message.
            int res = 1;
            if (int.TryParse(resNum, out res))
            {
                Game.SendMessage(Operations.DotationShabakeSignRes(new ShaBakeSign()
                {
                    GuildName = GameSettings.humData.GuildName,
                    Res = res
                }));
            }
        }
    }
    #endregion


}
