using Components.Entities;
using ExitGames.Client.Photon.Chat;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public partial class GameMainControl : MonoBehaviour, IChatClientListener, IStoreListener
{
    /// <summary>
    /// Order matters: FindGameObject must run first because the panels and btnEndFight hidden below
    /// are fields it is expected to fill; calling SetActive on them earlier would throw on null
    /// references.
    /// </summary>
    void Start () {
        FindGameObject();
        CreateLoadingTween();

        // The lookup is by scene object name, so renaming "imgItem14" in the scene silently skips
        // this step instead of failing; the null check keeps Start running when the object is
        // absent.
        GameObject demonhead = GameObject.Find("imgItem14");
        if (demonhead != null)
        {
            demonhead.GetComponent<Image>().enabled = false;//开始禁用妖王头象
        }
        // Each template is loaded once here and reused for every list row. Resources.Load returns
        // null for a missing asset and the "as" cast gives null for a wrong type, so a bad name
        // only fails later, when a list is built from the template.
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

        panelJJCList.SetActive(false);
        packageUI.SetActive(false);
        shopUI.SetActive(false);
        panelTopLevel.SetActive(false);
        panelSkill.SetActive(false);
        // The fight state starts as ended and the queue starts empty, so the first fight message
        // received after registration begins a fresh fight instead of being treated as part of one
        // already running.
        isFightEnd = true;
        btnEndFight.SetActive(false);
        fightListQueque = new Queue<List<FightMessage>>();

        // All listeners are registered before any request is sent further down, so no server reply
        // to those requests can arrive with no handler attached. Every event name string must
        // exactly match the one the dispatcher fires, or the callback is never called.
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
        EventDispatcher.Instance().RegistEventListener("OnReturnCheckIAPResult", OnReturnCheckIAPResult);
        EventDispatcher.Instance().RegistEventListener("OnGetCreateIAPLogResult", OnGetCreateIAPLogResult);
        EventDispatcher.Instance().RegistEventListener("OnGetCreateWeixinPayLogResult", OnGetCreateWeixinPayLogResult);
        // The event names below mix "On..." and "Return..." prefixes; the string used here is what
        // counts, not the callback name, and e.g. "OnGetTeamMonsterResult" is routed to
        // ReturnGetTeamMonsterResult.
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
        EventDispatcher.Instance().RegistEventListener("OnGetJJCOtherHumDressList", OnGetJJCOtherDressItemsEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetOtherSkillList", OnGetOtherSkillListEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetJJCOtherHumData", OnGetJJCOtherHumData);
        EventDispatcher.Instance().RegistEventListener("ReturnCheckJJCFightResult", ReturnCheckJJCFightResult);
        EventDispatcher.Instance().RegistEventListener("OnGetClearHumPoint", OnGetClearHumPoint);
        EventDispatcher.Instance().RegistEventListener("OnGetAddHumPoint", OnGetAddHumPoint);
        
       EventDispatcher.Instance().RegistEventListener("OnGetTeamList", OnGetTeamListEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetTeamInfo", OnGetTeamInfoEventCallback);
        EventDispatcher.Instance().RegistEventListener("OnGetTeamMonsterResult", ReturnGetTeamMonsterResult);//获取组队BOSS
        EventDispatcher.Instance().RegistEventListener("OnGetCheckTeamFightResult", OnGetCheckTeamFightResult);
        EventDispatcher.Instance().RegistEventListener("OnGetTowerMonsterResult", ReturnGetTowerMonsterResult);
        EventDispatcher.Instance().RegistEventListener("OnGetCheckTowerFightResult", OnGetCheckTowerFightResult);
        EventDispatcher.Instance().RegistEventListener("OnGetMakeSpecialResult",OnGetMakeSpecialResult);
        EventDispatcher.Instance().RegistEventListener("OnGetGuildMonsterResult", ReturnGetGuildMonsterResult);
        EventDispatcher.Instance().RegistEventListener("OnGetCheckGuildTowerFightResult", OnGetCheckGuildTowerFightResult);
        EventDispatcher.Instance().RegistEventListener("OnGetGMMessageResult", OnGetGMMessageEventCallback);

        
       EventDispatcher.Instance().RegistEventListener("OnGetCheckQuickTowerFightResult", OnGetCheckQuickTowerFightResult);
        EventDispatcher.Instance().RegistEventListener("OnGetMakeXunzhangResult",OnGetMakeXunzhangResult);
        EventDispatcher.Instance().RegistEventListener("OnGetMakeSpecialUpResult",OnGetMakeSpecialUpResult);

        
        EventDispatcher.Instance().RegistEventListener("OnGetShabakeSignListResult",OnGetShabakeSignListResult);
        EventDispatcher.Instance().RegistEventListener("OnGetShabakeCityResult", OnGetShabakeCityResult);
        EventDispatcher.Instance().RegistEventListener("OnGetOtherGuildPersones", OnGetOtherGuildPersones);


        EventDispatcher.Instance().RegistEventListener("OnGetTuijianNum", OnGetTuijianNum);
        EventDispatcher.Instance().RegistEventListener("OnGetTuijianReward", OnGetTuijianReward);
        EventDispatcher.Instance().RegistEventListener("OnGetMoneyRewardList", OnGetMoneyRewardList);

        // Everything that shows or requests character data depends on humData. When it is null,
        // only the system message is scheduled and no auto-fight or login broadcast happens.
        if (GameSettings.humData != null)
        {
            // Life, MP and experience are copied into local fields so the display can change
            // during fights without touching the stored character data.
            humLife = GameSettings.humData.ablility.Hp;
            HumMp = GameSettings.humData.ablility.Mp;
            humExpValue = GameSettings.humData.ablility.Exp;
            GameSettings.humDataIdx = GameSettings.humData.nIdx;
            ShowHumDataInfo();
            ShowPackageInfo();
            GetHumSkillList();
            // Deferred by 0.1 s instead of called directly, so the dress display runs on a later
            // frame rather than inside Start.
            Invoke("ShowDress", 0.1f);

            // The auto-fight request waits 7 s when sCharName is empty and 5 s otherwise. Both
            // delays are longer than the 0.1 s dress delay and the 1 s system message delay, so
            // those always run first.
            if (GameSettings.sCharName == string.Empty)
            {
                Invoke("GetAutoFightResult", 7f);
            }
            else
            {
                Invoke("GetAutoFightResult", 5f);
            }

            // The login broadcast uses the name from humData rather than sCharName, which can be
            // empty here.
            Game.SendMessage(Operations.BroadCoastUserLogin(GameSettings.humData.sChrName));
            // MapID 0 is passed in the map list request; the reply comes back through the
            // listeners registered above.
            Game.SendMessage(Operations.GetMapList(new Map { MapID = 0 }));
        }
        // Scheduled outside the humData check, so the system message shows after 1 s even when no
        // character data is loaded.
        Invoke("ShowSystemMessage", 1);

    }
}
