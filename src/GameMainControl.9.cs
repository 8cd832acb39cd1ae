/*
 * Drives the guild screens, the guild tower fight, the treasure draw, GM feedback and some result
 * popups. Requests go out through Game.SendMessage with payloads built by Operations, and replies
 * come back as EventBase callbacks whose eventValue holds a bool, a list or a model object. List
 * callbacks find a named container with GameObject.Find, clear it, clone a row prefab for each
 * item and fill the row's children by matching their names. Row buttons get an ItemClickCtrl whose
 * sender holds that row's model, so each click handler knows which guild, application or member
 * was clicked. Shared state lives in GameSettings (character name, GuildId, GuildPersons, Heros)
 * and in fields such as GuildTowerId, isInGuildTower and isInTower. The guild member list must be
 * loaded before a guild tower fight starts, because the fight builds its team from
 * GameSettings.GuildPersons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Components.Entities;
using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using UnityEngine.UI;
using DG.Tweening;
using Components.Enumerations;
using System.Linq;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using UnityEngine.Purchasing;
#region
using ExitGames.Client.Photon.Chat;
using AuthenticationValues = ExitGames.Client.Photon.Chat.AuthenticationValues;
#endregion

public partial class GameMainControl : MonoBehaviour, IChatClientListener, IStoreListener
{
    /// <summary>
    /// Shows the Shabake panel and hides each other guild sub-panel. Each panel is null-checked, so
    /// a panel left unassigned in the inspector is skipped instead of throwing. It then asks for
    /// the member list and the sign-up list; their data arrives later through events, not from
    /// these calls.
    /// </summary>
    public void ShowShabake()
    {
        if (PanelShabake != null)
        {
            PanelShabake.SetActive(true);
        }
        if (PanelGuildTower != null)
        {
            PanelGuildTower.SetActive(false);
        }
        if (PanelGuildHelp != null)
        {
            PanelGuildHelp.SetActive(false);
        }
        if (PanelGuildList != null)
        {
            PanelGuildList.SetActive(false);
        }
        if (PanelGuildApplyList != null)
        {
            PanelGuildApplyList.SetActive(false);
        }
        if (PanelGuildPersonList != null)
        {
            PanelGuildPersonList.SetActive(false);
        }
        if (PanelShabakeSignList != null)
        {
            PanelShabakeSignList.SetActive(false);
        }
        if (PanelShabakeFight != null)
        {
            PanelShabakeFight.SetActive(false);
        }

        ShowGuildPersonListByPersonName();
        //获取报名名单
        Game.SendMessage(Operations.GetShabakeSignList());
    }
    /// <summary>
    /// 返回创建军团结果
    /// </summary>
    /// <param name="eb"></param>
    private void ReturnCreateNewGuildResult(EventBase eb)
    {
        // eventValue is cast straight to bool, so the event must carry a boolean; any other
        // payload throws InvalidCastException before a message is shown.
        var isOK = (bool)(eb.eventValue);
        if (isOK)
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("创建军团成功！");
            // On success the guild list is requested again, so the list can be rebuilt with the
            // new guild in it.
            Game.SendMessage(Operations.GetGuildList());
        }
        else
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("创建军团失败！");
        }
    }

    /// <summary>
    /// Rebuilds the guild rows from a List&lt;Guild&gt; payload. Loading is hidden first, so the
    /// spinner goes away even when the container is missing. Old rows are destroyed before the null
    /// check, so a null payload leaves an empty list. Each row gets a 1-based index, its text
    /// fields and buttons that depend on the player's level and on whether the player leads that
    /// guild.
    /// </summary>
    private void OnGetGuildListEventCallback(EventBase eb)
    {
        HideLoading();
        List<Guild> gs = (List<Guild>)(eb.eventValue);
        // GameObject.Find returns only active objects, so if the guild list panel is closed the
        // callback stops here and nothing is drawn.
        GameObject lv = GameObject.Find("PanelGuildItemList");

        if (lv == null)
            return;

        float cy = lv.GetComponent<RectTransform>().sizeDelta.y;

        foreach (Transform childs in lv.transform)
        {//清掉原来的游戏物体

            // Destroy takes effect at the end of the frame, so the old children are still attached
            // while this loop runs and enumerating the transform stays valid.
            Destroy(childs.gameObject);
        }
        if (gs == null)
        {
            return;
        }

        if (gs != null)
        {
            int i = 0;
            foreach (Guild g in gs)
            {
                //实例化新的克隆对象  
                GameObject item1 = Instantiate(guildItemSources) as GameObject;
                // Assigning parent keeps the world transform, which can leave a canvas-dependent
                // scale on the clone; the scale is reset to 1 right after for that reason.
                item1.transform.parent = lv.transform;
                RectTransform itemrt1 = item1.GetComponent<RectTransform>();
                itemrt1.transform.localScale = new Vector3(1, 1, 1);
                // Incremented before the fields are filled, so the first guild shows "1.", the
                // second "2." and so on.
                i = i + 1;
                foreach (Transform childs in item1.transform)
                {
                    // Children are matched by exact GameObject name, so a renamed child in the
                    // prefab keeps its prefab text and gets no handler.
                    if (childs.gameObject.name == "GuildIdx")
                    {
                        childs.gameObject.GetComponent<Text>().text = i + ".";
                    }
                    if (childs.gameObject.name == "GuildName")
                    {
                        childs.gameObject.GetComponent<Text>().text = string.Empty + g.GuildName;
                    }
                    if (childs.gameObject.name == "GuildLevel")
                    {
                        childs.gameObject.GetComponent<Text>().text = "等级：" + g.Level;
                    }
                    if (childs.gameObject.name == "GuildNum")
                    {
                        childs.gameObject.GetComponent<Text>().text = "团员数：" + g.Num;
                    }
                    if (childs.gameObject.name == "GuildMaster")
                    {
                        childs.gameObject.GetComponent<Text>().text = "团长：" + g.GuildMaster;
                    }
                    if (childs.gameObject.name == "GuildRes")
                    {
                        childs.gameObject.GetComponent<Text>().text = "军团资源：" + g.GuildRes;
                    }
                    if (childs.gameObject.name == "GuildLimit")
                    {
                        childs.gameObject.GetComponent<Text>().text = "入团最低等级：" + g.LimitLevel;
                    }
                    if (childs.gameObject.name == "btnApply")
                    {
                        // Apply button rules: hidden when the guild's LimitLevel is above the
                        // player's level (limit 30 with level 25 hides it, while 30 with 30 still
                        // allows applying). Otherwise a player who is not this guild's master gets
                        // an apply handler, and the master gets the same button relabelled to
                        // disband.
                        if(g.LimitLevel>GameSettings.humData.ablility.Level)
                        {
                            childs.gameObject.SetActive(false);
                        
                        }
                        else if (g.GuildMaster != GameSettings.sCharName)
                        {
                            // itemClickCtrl tells AddComponent which component to add. The new
                            // ItemClickCtrl is then fetched so the Guild can be stored as sender,
                            // and the click handler receives that sender along with the button
                            // object.
                            childs.gameObject.AddComponent(itemClickCtrl);
                            ItemClickCtrl ctrl = childs.gameObject.GetComponent<ItemClickCtrl>();
                            ctrl.sender = g;
                            ctrl.ItemClickEvent += guilditemClick_ItemClickEvent;
                            ctrl.senderGameObject = childs.gameObject;
                        }
                        else
                        {
                            // Only the label changes; the button itself is the same, and it now
                            // routes to the disband handler instead of the apply handler.
                            childs.gameObject.GetComponentInChildren<Text>().text = "解散军团";
                            childs.gameObject.AddComponent(itemClickCtrl);
                            ItemClickCtrl ctrl = childs.gameObject.GetComponent<ItemClickCtrl>();
                            ctrl.sender = g;
                            ctrl.ItemClickEvent += guilditemReleaseClick_ItemClickEvent;
                            ctrl.senderGameObject = childs.gameObject;
                        }
                    }
                    // Added for every guild whatever the level or ownership, so any player can
                    // open a guild's member list.
                    if (childs.gameObject.name == "btnShowGuildPersons")
                    {
                        childs.gameObject.AddComponent(itemClickCtrl);
                        ItemClickCtrl ctrl = childs.gameObject.GetComponent<ItemClickCtrl>();
                        ctrl.sender = g;
                        ctrl.ItemClickEvent += ShowGuildPersonListClick_ItemClickEvent;
                        ctrl.senderGameObject = childs.gameObject;
                    }
                }
            }
        }
    }

    #region 军团申请
    /// <summary>
    /// Sends a join request for the Guild held as sender, stamped with the current character name,
    /// State 0 and local time. It then hides the clicked button, so that row cannot send a second
    /// request until the list is rebuilt. The button is hidden even when sender is not a Guild.
    /// </summary>
    private void guilditemClick_ItemClickEvent(object sender, GameObject parent)
    {
        if (sender != null)
        {
            Guild guild = sender as Guild;

            if (guild != null)
            {
                Game.SendMessage(Operations.ApplyJionAGuild(new GuildApplication()
                {
                    GuildId = guild.Id,
                    PersonName = GameSettings.sCharName,
                    State = 0,
                    CreateTime = DateTime.Now
                }));
            }

        }
        if (parent != null)
        {
            parent.SetActive(false);
        }
    }
    #endregion

    #region 解散军团
    /// <summary>
    /// Does not disband at once. It builds a GuildApplication with State -1 and passes it to
    /// ShowConfirmFrm along with the value 7, so the request depends on the confirmation dialog.
    /// RealseGuild below is the method that sends such an application.
    /// </summary>
    private void guilditemReleaseClick_ItemClickEvent(object sender, GameObject parent)
    {
        if (sender != null)
        {
            Guild guild = sender as Guild;

            if (guild != null)
            {
                GuildApplication ga = new GuildApplication();
                ga.GuildId = guild.Id;
                ga.PersonName = GameSettings.sCharName;
                ga.State = -1;
                ga.CreateTime = DateTime.Now;
                ShowConfirmFrm(ga, "你确认要解散<color=red>" + guild.GuildName + "</color>军团吗？", 7);

            }

        }
    }
    #endregion

    #region 军团成员列表
    /// <summary>
    /// Opens the member panel before requesting, because the member callback finds its row
    /// container with GameObject.Find, which only sees active objects. Loading stays visible until
    /// that callback calls HideLoading.
    /// </summary>
    private void ShowGuildPersonListClick_ItemClickEvent(object sender, GameObject parent)
    {
        if (sender != null)
        {
            Guild guild = sender as Guild;

            if (guild != null)
            {
                if (PanelGuildPersonList != null)
                {
                    PanelGuildPersonList.SetActive(true);
                }
                Game.SendMessage(Operations.GetGuildPersonList(guild.Id));
                ShowLoading();
            }

        }

    }
    #endregion

    #region 申请通知

    /// <summary>
    /// 返回申请军团结果
    /// </summary>
    /// <param name="eb"></param>
    private void OnGetApplyJoinAGuildResultCallback(EventBase eb)
    {
        // Only reports the outcome; nothing is refreshed, and the apply button hidden on click
        // stays hidden either way.
        var isOK = (bool)(eb.eventValue);
        if (isOK)
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("申请加入军团成功！");
        }
        else
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("申请加入军团失败！每个军团只能申请一次，如果已经是军团成员不能再申请！");
        }
    }

    /// <summary>
    /// 允许申请
    /// </summary>
    /// <param name="eb"></param>
    private void OnGetAllowGuildApplyResultCallback(EventBase eb)
    {
        // On success the application list for the current character is fetched again, so the
        // approved row is redrawn without its operation button.
        var isOK = (bool)(eb.eventValue);
        if (isOK)
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("申请通过成功！");
            Game.SendMessage(Operations.GetGuildApplyList(GameSettings.sCharName));
        }
        else
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("申请通过失败！");
        }
    }

    /// <summary>
    /// Rebuilds the application rows. Unlike the guild list, a null payload, a missing prefab or a
    /// missing container all return before the old rows are cleared, so the previous rows stay on
    /// screen. Each row shows the Id, applicant, date and a state label. Its button approves the
    /// application, except on rows that are already approved.
    /// </summary>
    private void OnGetGuildApplyListEventCallback(EventBase eb)
    {
        HideLoading();
        List<GuildApplication> gs = (List<GuildApplication>)(eb.eventValue);
        if (gs == null)
        {
            return;
        }
        GameObject lv = GameObject.Find("PanelGuildApplyItemList");

        // guildApplyItemSources is the row prefab cloned for each application.
        if (guildApplyItemSources == null)
        {
            return;
        }
        if (lv == null)
            return;

        float cy = lv.GetComponent<RectTransform>().sizeDelta.y;

        foreach (Transform childs in lv.transform)
        {//清掉原来的游戏物体

            Destroy(childs.gameObject);
        }
        if (gs != null)
        {
            int i = 1;
            foreach (GuildApplication g in gs)
            {
                //实例化新的克隆对象  
                GameObject item1 = Instantiate(guildApplyItemSources) as GameObject;
                item1.transform.parent = lv.transform;
                RectTransform itemrt1 = item1.GetComponent<RectTransform>();
                itemrt1.transform.localScale = new Vector3(1, 1, 1);
                foreach (Transform childs in item1.transform)
                {
                    if (childs.gameObject.name == "Id")
                    {
                        childs.gameObject.GetComponent<Text>().text = g.Id.ToString();
                    }
                    i = i + 1;

                    if (childs.gameObject.name == "PersonName")
                    {
                        childs.gameObject.GetComponent<Text>().text = string.Empty + g.PersonName;
                    }
                    if (childs.gameObject.name == "CreateTime")
                    {
                        // ToShortDateString follows the current culture, so the date format
                        // depends on the device locale.
                        childs.gameObject.GetComponent<Text>().text = string.Empty + g.CreateTime.ToShortDateString();
                    }
                    if (childs.gameObject.name == "State")
                    {
                        // Only states 0, 1 and 2 have labels; any other value leaves the State
                        // text empty.
                        string state = string.Empty;
                        if (g.State == 0)
                        {
                            state = "申请中";
                        }
                        else if (g.State == 1)
                        {
                            state = "申请通过";
                        }
                        else if (g.State == 2)
                        {
                            state = "申请被拒绝";
                        }
                        childs.gameObject.GetComponent<Text>().text = state;
                    }
                    if (childs.gameObject.name == "btnApplyOperation")
                    {
                        // Only approved rows (State 1) lose the button. Pending (0) and rejected
                        // (2) rows both keep it, and clicking it on either one approves that
                        // application.
                        if (g.State == 1)
                        {
                            childs.gameObject.SetActive(false);
                        }
                        else
                        {
                            childs.gameObject.AddComponent(itemClickCtrl);
                            ItemClickCtrl ctrl = childs.gameObject.GetComponent<ItemClickCtrl>();
                            ctrl.sender = g;
                            ctrl.ItemClickEvent += guildApplyitemClick_ItemClickEvent;
                            ctrl.senderGameObject = childs.gameObject;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Changes the clicked application to State 1 on the object the row holds, then sends it as the
    /// approval. The button is hidden after any click, even when sender is not a GuildApplication.
    /// </summary>
    private void guildApplyitemClick_ItemClickEvent(object sender, GameObject parent)
    {
        if (sender != null)
        {
            GuildApplication guild = sender as GuildApplication;

            if (guild != null)
            {
                guild.State = 1;
                Game.SendMessage(Operations.GuildApplyOperation(guild));
            }
        }
        if (parent != null)
        {
            parent.SetActive(false);
        }
    }
    #endregion

    #region 军团成员
    /// <summary>
    /// Stores the member list in GameSettings.GuildPersons before any UI lookup, so the guild tower
    /// fight can build its team even when the member panel is closed. The player's own row also
    /// sets GameSettings.GuildId, which donations read. Operation buttons depend on whether the
    /// current player is the master.
    /// </summary>
    private void OnGetGuildPersonListEventCallback(EventBase eb)
    {
        HideLoading();
        List<GuildPerson> gs = (List<GuildPerson>)(eb.eventValue);
        if (gs == null)
        {
            return;
        }
        GameSettings.GuildPersons = gs;
        Debug.Log("获取军团成员列表数据:" + gs.Count);
        GameObject lv = GameObject.Find("PanelGuildPersonItemList");

        if (lv == null)
            return;
        if (guildPersonItemSources == null)
        {
            return;
        }

        float cy = lv.GetComponent<RectTransform>().sizeDelta.y;

        foreach (Transform childs in lv.transform)
        {//清掉原来的游戏物体

            Destroy(childs.gameObject);
        }
        // The master is the first member whose Title equals the master title text. With no such
        // member isMaster stays false, so no row gets an expel button and the player's own row
        // offers quitting.
        GuildPerson guildMaster = gs.Find(x => x.Title == "团长");
        bool isMaster = false;
        if (guildMaster != null && guildMaster.PersonName == GameSettings.sCharName)
        {
            isMaster = true;
        }

        if (gs != null)
        {
            int i = 1;
            foreach (GuildPerson g in gs)
            {
                //实例化新的克隆对象  
                GameObject item1 = Instantiate(guildPersonItemSources) as GameObject;
                item1.transform.parent = lv.transform;
                RectTransform itemrt1 = item1.GetComponent<RectTransform>();
                itemrt1.transform.localScale = new Vector3(1, 1, 1);
                foreach (Transform childs in item1.transform)
                {
                    if (childs.gameObject.name == "Id")
                    {
                        // i starts at 1 and goes up after each member, so rows are numbered 1, 2,
                        // 3 in list order.
                        childs.gameObject.GetComponent<Text>().text = string.Empty + i;
                    }

                    if (childs.gameObject.name == "PersonName")
                    {
                        string isOnlineMark = g.PersonData.IsOnline?"[在线]":"[离线]";
                        if (g.PersonData.IsOnline)
                        {
                            childs.gameObject.GetComponent<Text>().text = g.PersonName;
                        }
                        else
                        {
                            // Offline members are greyed with a rich-text color tag around the
                            // name; online names are shown plain.
                            childs.gameObject.GetComponent<Text>().text = "<color=grey>" + g.PersonName + " </color>";
                        }
                    }
                    if (childs.gameObject.name == "CreateTime")
                    {
                        // Whole days since the member's LoginTime, truncated toward zero: a login
                        // 2.9 days ago shows 2, and one earlier today shows 0.
                        childs.gameObject.GetComponent<Text>().text = string.Empty + (int)(DateTime.Now - g.PersonData.LoginTime).TotalDays + "天前";
                    }
                    if (childs.gameObject.name == "Title")
                    {
                        childs.gameObject.GetComponent<Text>().text = g.Title;
                    }

                    if (childs.gameObject.name == "GuildRes")
                    {
                        childs.gameObject.GetComponent<Text>().text = string.Empty + g.SendRes;
                    }
                    if (childs.gameObject.name == "btnPersonShow")
                    {
                        childs.gameObject.AddComponent(itemClickCtrl);
                        ItemClickCtrl ctrl = childs.gameObject.GetComponent<ItemClickCtrl>();
                        ctrl.sender = g;
                        ctrl.ItemClickEvent += guildPersonitemClick_ItemShowClickEvent;
                        ctrl.senderGameObject = childs.gameObject;
                    }
                    if (childs.gameObject.name == "btnPersonOperation")
                    {
                        // On the player's own row, the master gets no button and anyone else gets
                        // a quit button. On other rows, only the master gets a button, which
                        // expels that member. Both cases use the same delete handler with the
                        // row's GuildPerson as sender.
                        if (g.PersonName == GameSettings.sCharName)
                        {
                            //赋值军团ID
                            GameSettings.GuildId = g.GuildId;
                            if (isMaster)
                            {
                                childs.gameObject.SetActive(false);
                            }
                            else
                            {
                                childs.gameObject.SetActive(true);
                                childs.gameObject.GetComponentInChildren<Text>().text = "退会";
                                childs.gameObject.AddComponent(itemClickCtrl);
                                ItemClickCtrl ctrl = childs.gameObject.GetComponent<ItemClickCtrl>();
                                ctrl.sender = g;
                                ctrl.ItemClickEvent += guildPersonitemClick_ItemClickEvent;
                                ctrl.senderGameObject = childs.gameObject;
                            }
                        }
                        else
                        {
                            if (isMaster)
                            {
                                childs.gameObject.SetActive(true);
                                childs.gameObject.AddComponent(itemClickCtrl);
                                ItemClickCtrl ctrl = childs.gameObject.GetComponent<ItemClickCtrl>();
                                ctrl.sender = g;
                                ctrl.ItemClickEvent += guildPersonitemClick_ItemClickEvent;
                                ctrl.senderGameObject = childs.gameObject;
                            }
                            else
                            {
                                childs.gameObject.SetActive(false);
                            }
                        }

                    }
                }
                i = i + 1;
            }
        }
    }
    /// <summary>
    /// Sends a delete for the member held as sender. It serves both a master expelling someone and
    /// a player quitting. The list is refreshed only when a later delete result reports success.
    /// </summary>
    private void guildPersonitemClick_ItemClickEvent(object sender, GameObject parent)
    {
        if (sender != null)
        {
            GuildPerson person = sender as GuildPerson;

            if (person != null)
            {

                Debug.Log("删除工会成员：" + person.PersonName);
                Game.SendMessage(Operations.GuildPersonDelete(person));
            }

        }
        if (parent != null)
        {
            parent.SetActive(false);
        }
    }

    private void guildPersonitemClick_ItemShowClickEvent(object sender, GameObject parent)
    {
        if (sender != null)
        {
            GuildPerson person = sender as GuildPerson;

            if (person != null)
            {

                Debug.Log("查看军团成员：" + person.PersonName);
                // Asks for the member's character data by name, with nIndx set to 0.
                Game.SendMessage(Operations.GetOtherUserHumData(new HumInfo() { nIndx = 0, sChrName = person.PersonName }));
            }

        }

    }
    /// <summary>
    /// Sends the same delete request as guildPersonitemClick_ItemClickEvent, logging a quit
    /// message, and hides the clicked button.
    /// </summary>
    private void guildPersonitemClickCancle_ItemClickEvent(object sender, GameObject parent)
    {
        if (sender != null)
        {
            GuildPerson person = sender as GuildPerson;

            if (person != null)
            {
                Debug.Log("退出军团：" + person.PersonName);
                Game.SendMessage(Operations.GuildPersonDelete(person));
            }

        }
        if (parent != null)
        {
            parent.SetActive(false);
        }
    }

    private void OnGetGuildPersonDeleteEventCallback(EventBase eb)
    {
        var isOK = (bool)(eb.eventValue);
        if (isOK)
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("成员删除成功！");
            // On success the member list is requested by the current character's name, so the
            // rows, totals and GameSettings.GuildPersons are updated.
            Game.SendMessage(Operations.GetGuildPersonListByPersonName(GameSettings.sCharName));
        }
        else
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("成员删除失败！");
        }
    }

    /// <summary>
    /// 捐赠军团资源
    /// </summary>
    /// <param name="type">捐赠类型:0-军团资源；1-军团钻石资源</param>
    /// <param name="resNum">捐赠数量</param>
    public void DotationGuildRes(int type, string resNum)
    {
        // Null or empty text is ignored. Text that int.TryParse rejects, such as "12a" or a number
        // beyond int.MaxValue, sends nothing. Negative text like "-5" parses and is sent
        // unchanged.
        if (resNum == null || resNum == string.Empty)
            return;
        // The 1 is overwritten by TryParse, which sets num to 0 on failure; num is only used when
        // parsing succeeds.
        int num = 1;
        if (int.TryParse(resNum, out num))
        {
            GuildPerson guildPerson = new GuildPerson();
            guildPerson.GuildId = GameSettings.GuildId;
            guildPerson.PersonName = GameSettings.sCharName;
            guildPerson.SendRes = num;
            // Any type other than 0 takes the diamond path, so a type of 2 also donates diamonds.
            if (type == 0)//军团资源
            {
                Game.SendMessage(Operations.GuildDotationByGold(guildPerson));
            }
            else//军团钻石
            {
                Game.SendMessage(Operations.GuildDotationByDiamond(guildPerson));
            }
        }
    }

    /// <summary>
    /// 捐赠成功回调
    /// </summary>
    /// <param name="eb"></param>
    private void OnGetGuildDonateEventCallback(EventBase eb)
    {
        // lblGuildMessage must exist and be active when this event arrives, because a null from
        // Find makes GetComponent throw before the result is shown.
        Text lblGuildMessage = GameObject.Find("lblGuildMessage").GetComponent<Text>();
        var isOK = (bool)(eb.eventValue);
        if (isOK)
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("捐赠成功！");
            // Refreshing the member list updates the donor's GuildRes column after a successful
            // donation.
            Game.SendMessage(Operations.GetGuildPersonListByPersonName(GameSettings.sCharName));

        }
        else
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("捐赠失败！");
        }
    }
    #endregion

    /// <summary>
    /// 解散军团
    /// </summary>
    /// <param name="ga"></param>
    private void RealseGuild(GuildApplication ga)
    {
        // Sends a disband request for the guild in ga; guilditemReleaseClick_ItemClickEvent builds
        // such an application with State -1.
        Game.SendMessage(Operations.RealseGuild(ga));
    }

    #region 系统消息
    //踢下线消息
    private void OnGetForceExistCallback(EventBase eb)
    {
        Debug.Log("该角色已经在另外一台设备登陆，或者使用加速工具，自动停止战斗！");
        // ServerStopFight is set before EndFight, so the fight stops as forced, and the message is
        // appended to the system log rather than replacing it.
        ServerStopFight = true;
        lblSystemMessage.text += "该角色已经在另外一台设备登陆，或者使用加速工具，自动停止战斗！\n";
        EndFight();
    }
    #endregion

    #region 藏宝箱
    public void ShowDrawPanel()
    {
        if (panelDraw != null)
        {
            panelDraw.SetActive(true);
        }
    }
    public void HideDrawPanel()
    {
        if (panelDraw != null)
        {
            panelDraw.SetActive(false);
        }
    }

    public void StartDraw()
    {
        // The draw button is hidden once the request is sent and comes back when the draw result
        // arrives, so a player cannot start another draw while a reply is pending.
        Game.SendMessage(Operations.StartDraw(GameSettings.humData.nIdx));
        if (btnStartDraw != null)
        {
            btnStartDraw.SetActive(false);
        }
    }

    private void OnGetDrawEventCallback(EventBase eb)
    {
        if (btnStartDraw != null)
        {
            // The button is re-enabled before the label lookup, so it comes back even if the label
            // cannot be found.
            btnStartDraw.SetActive(true);
        }
        Text lblDrawMessage = GameObject.Find("lblDrawMessage").GetComponent<Text>();
        // The payload must be a string; it replaces the label text instead of adding to it.
        string message = (string)(eb.eventValue);
        lblDrawMessage.text = message;

    }
    #endregion

    #region 客服反馈
    /// <summary>
    /// 显示GM面板
    /// </summary>
    public void ShowGMPanel()
    {
        if (panelGM != null)
        {
            panelGM.SetActive(true);
        }
    }

    /// <summary>
    /// 隐藏GM面板
    /// </summary>
    public void HideGMPanel()
    {
        if (panelGM != null)
        {
            panelGM.SetActive(false);
        }
    }

    /// <summary>
    /// 发送GM反馈信息
    /// </summary>
    public void SendGMMessage()
    {
        // The input field is looked up on every send and stored in txtGMMessage. Find only sees
        // active objects, so the GM panel must be open.
        txtGMMessage = GameObject.Find("txtGMMessage").GetComponent<InputField>();

        if (txtGMMessage != null)
        {
            var text = txtGMMessage.text;
            // Only an exactly empty string is rejected; text made only of spaces is still sent.
            if (text == string.Empty)
            {
                UnitySingleton<FlotingTextPanel>.Instance.Emit("<color=yellow>请输入反馈内容!</color>");
                return;
            }
            Game.SendMessage(Operations.SendGMMessage(new GMMessage()
            {
                HumIdx = GameSettings.humData.nIdx,
                AddTime = DateTime.Now,
                Message = text
            }));
            btnSendGM.SetActive(false);

        }
    }

    private void OnGetGMMessageEventCallback(EventBase eb)
    {
        var isOK = (bool)(eb.eventValue);
        if (isOK)
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("提交成功！");
        }
        else
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("提交失败！");
        }
    }
    #endregion

    #region 军团副本
    /// <summary>
    /// Starts a guild tower run at the current GuildTowerId. It clears isFightEnd, hides the scene,
    /// arena, city, guild, package and store views, then requests entry. Entry is sent and the
    /// flags are set only when character data exists; without it the panels stay hidden and nothing
    /// is sent.
    /// </summary>
    public void EnterGuildTower()
    {
        lblSystemMessage.text = "进入军团副本.....\n";
        isFightEnd = false;
        if (panelScenes != null)
        {
            // panelJJC is hidden inside the panelScenes check, so it keeps its state when
            // panelScenes is unassigned.
            panelScenes.SetActive(false);
            panelJJC.SetActive(false);
        }
        panelCity.SetActive(false);
        PanelGuild.SetActive(false);
        HidePackage();
        HideStore();
        if (GameSettings.humData != null)
        {
            Game.SendMessage(Operations.EnterGuildTower(new GuildTower()
            {
                Id = GuildTowerId,
                HumName = GameSettings.humData.sChrName

            }));
            // Entering the guild tower clears the normal tower flag, so the two modes are not both
            // active.
            isInGuildTower = true;
            isInTower = false;
        }
    }

    /// <summary>
    /// Handles the guild tower monster reply. It swaps the normal fight panels for PanelGuildFight
    /// and builds the team from GameSettings.GuildPersons. Then it either ends the run when the
    /// monster is named "-1", or sets up a one-monster fight and starts it. Without a stored member
    /// list it shows an error and returns, leaving the guild fight panel open.
    /// </summary>
    private void ReturnGetGuildMonsterResult(EventBase eb)
    {

        if (panelHumData != null)
        {
            panelHumData.SetActive(false);
        }
        if (panelFight != null)
        {
            panelFight.SetActive(false);
        }
        if (panelJJC != null)
        {
            panelJJC.SetActive(false);
        }
        UnitySingleton<FlotingTextPanel>.Instance.Emit("进入【军团副本】！");
        PanelGuildFight.SetActive(true);
        // fightModule now points at the guild fight panel's module, so later fight calls in the
        // class act on this panel.
        fightModule = PanelGuildFight.GetComponent<FightModule>();

        Monster monsterData = (Monster)(eb.eventValue);
        if (GameSettings.GuildPersons == null)
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("军团信息获取失败！");
            return;
        }
        // The team is rebuilt on each floor with one HumData per member, in list order, so hero
        // slot i always matches member i.
        GameSettings.Heros = new List<HumData>();
        foreach (var p in GameSettings.GuildPersons)
        {
            GameSettings.Heros.Add(p.PersonData);
        }


        if (monsterData != null)
        {
            // A monster named "-1" ends the run: both tower flags are cleared, EndFight runs and
            // ScenesAutoFight is called before returning.
            if (monsterData.Name == "-1")
            {
                lblSystemMessage.text = "军团副本战斗已经失败！";
                isInGuildTower = false;
                isInTower = false;
                EndFight();

                ScenesAutoFight();
                return;

            }
            if (fightModule != null)
            {
                // The module is stopped while it is set up, with FightType set to 4 and teamCheck
                // off. Every hero slot is first collapsed to zero height and hidden, so slots
                // beyond the member count stay invisible.
                fightModule.running = false;
                fightModule.FightType = 4;
                fightModule.teamCheck = false;
                for (var i = 0; i < fightModule.HeroRects.Count; i++)
                {
                    fightModule.HeroRects[i].GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0f, 1f);
                    fightModule.HeroRects[i].SetActive(false);
                }
                // Shows the first Heros.Count slots at 0.6 scale and fills each from member i:
                // position, name with a master tag, magics, items and job. With 3 members, slots 0
                // to 2 show and the rest stay hidden. HeroRects and Heros need at least one slot
                // per member.
                for (var i = 0; i < GameSettings.Heros.Count; i++)
                {
                    fightModule.HeroRects[i].GetComponent<RectTransform>().localScale = new Vector3(0.6f, 0.6f, 1f);
                    fightModule.HeroRects[i].SetActive(true);
                    //刷新队友数据
                    fightModule.Heros[i].Position = i.ToString();
                    fightModule.Heros[i].Init();
                    fightModule.Heros[i].isInGuild = true;
                    fightModule.HeroRects[i].name = GameSettings.Heros[i].sChrName;
                    fightModule.Heros[i].nameText.text = GameSettings.Heros[i].sChrName;
                    if (GameSettings.Heros[i].IsGuildMaster)
                    {
                        fightModule.Heros[i].nameText.text += " [团长]";
                    }
                    fightModule.Heros[i].MagicList = GameSettings.Heros[i].HumMagics;
                    fightModule.Heros[i].ItemList = GameSettings.Heros[i].HumItemList;
                    fightModule.Heros[i].JobType = (JobTypeEnums)(GameSettings.Heros[i].btJob);

                }


                // Every monster slot is collapsed, and every slot except index 0 is marked dead,
                // so only slot 0 is left to fill with monsterData below.
                for (var i = 0; i < fightModule.MonsterRects.Count; i++)
                {
                    fightModule.MonsterRects[i].GetComponent<RectTransform>().localScale = new Vector3(1f, 0f, 1f);
                    if (i > 0)
                    {
                        fightModule.Monsters[i].isDead = true;
                    }
                }
                for (int i = 0; i < 1; i++)
                {
                    //怪物数据初始化
                    fightModule.Monsters[i].Monster = monsterData;
                    // Copies the monster's stats and starts it at full health and mana, because
                    // MaxHp and MaxMp are set to the same HP and MP values.
                    fightModule.Monsters[i].Ability = new Ability()
                    {
                        AC = monsterData.AC,
                        Strength = monsterData.Strength,
                        Blocking = monsterData.Blocking,
                        DC = monsterData.DC,
                        Energy = monsterData.Energy,
                        Hit = monsterData.Hit,
                        Speed = monsterData.Speed,
                        Level = monsterData.Lvl,
                        Vitality = monsterData.Vitality,
                        Dexterity = monsterData.Dexterity,
                        Hp = monsterData.HP,
                        Mp = monsterData.MP,
                        MaxMp = monsterData.MP,
                        MaxHp = monsterData.HP
                    };
                    fightModule.Monsters[i].Init();
                    // Loads the sprite from Resources at Monster/ followed by the monster's Idx;
                    // if no sprite exists the load gives null, and the image shows its normal
                    // sprite.
                    fightModule.Monsters[i].AvatarImage.overrideSprite = Resources.Load<Sprite>("Monster/" + monsterData.Idx);

                    fightModule.Monsters[i].nameText.text = monsterData.Name;
                    fightModule.MonsterRects[i].GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                    fightModule.MonsterRects[i].SetActive(true);
                    fightModule.MonsterRects[i].name = monsterData.Name;

                }

                //开始战斗
               fightModule.StartFight();
            }
        }
    }

    private void OnGetCheckGuildTowerFightResult(EventBase eb)
    {
        // Appends the floor's message to the fight log, floats each line on its own, then calls
        // ContinueGuildTower after 3 seconds. A null message schedules nothing, so the run stops
        // at this floor.
        FightMessage fightMessage = (FightMessage)(eb.eventValue);

        if (fightMessage != null && fightMessage.Message != null)
        {
            lblFightMessage.text += fightMessage.Message + "\n";
            var messages = fightMessage.Message.Split('\n');
            foreach (string message in messages)
            {
                UnitySingleton<FlotingTextPanel>.Instance.Emit(message);
            }
            //发送下一关消息
            Invoke("ContinueGuildTower", 3);
        }
    }

    /// <summary>
    /// Advances to the next floor. A negative TowerFightCount ends the run the same way as a "-1"
    /// monster. Otherwise GuildTowerId goes up by one before the request, so a run that began at
    /// floor 1 asks for 2, then 3, and so on.
    /// </summary>
    public void ContinueGuildTower()
    {

        if (GameSettings.humData.TowerFightCount < 0)
        {

            lblSystemMessage.text = "军团副本战斗已经失败！";
            isInGuildTower = false;
            isInTower = false;
            EndFight();
            ScenesAutoFight();
            return;
        }
        if (GameSettings.humData != null)
        {
            GuildTowerId = GuildTowerId + 1;
            Game.SendMessage(Operations.EnterGuildTower(new GuildTower()
            {
                Id = GuildTowerId,
                HumName = GameSettings.humData.sChrName

            }));
            isInGuildTower = true;
        }

    }
    #endregion
    /// <summary>
    /// 洗练光标处理
    /// </summary>
    public void ShowClearItemCursor()
    {
    }
    /// <summary>
    /// 洗练处理结果
    /// </summary>
    /// <param name="eb"></param>
    void OnClearItemResult(EventBase eb)
    {
        // The alert label must be active when this result arrives. On success the package is
        // redrawn through ShowPackage(false), so the item's updated state is shown.
        Text lblAlertMessage = GameObject.Find("lblClearItemAlertMessage").GetComponent<Text>();
        var isOK = (bool)(eb.eventValue);
        if (isOK)
        {
            lblAlertMessage.text = "洗练成功！";
            ShowPackage(false);
        }
        else
        {
            lblAlertMessage.text = "洗练失败！";
        }
    }
}
