/*
 * Drives the main game screen's item, shop, fight, ranking, other-player and skill panels. Public
 * methods switch panels and mode flags, and send requests through Game.SendMessage. Event
 * callbacks then read the results from GameSettings and rebuild the UI by instantiating prefabs
 * under panels found by name. BindDress and BindGridItem both use GetAddPoint to pick the colour
 * of an item's mask. Clickable rows get an ItemClickCtrl whose sender holds the record the click
 * handler casts back.
 */
using UnityEngine;
using UnityEngine.UI;
using Components.Entities;
using System.Collections.Generic;
using System;
using Components.Enumerations;
using UnityEngine.Purchasing;
    public partial class GameMainControl : MonoBehaviour, ExitGames.Client.Photon.Chat.IChatClientListener, IStoreListener
    {
        /// <summary>
        /// Fills one equipment slot on either the player's own panel or the other-player panel.
        /// isOther switches every name lookup to the "Other" prefix, and dressIndex is appended to
        /// each name, so slot 3 uses Dress3, DressMask3, DressLock3 and DressSource3. The slot gets
        /// a click control carrying dressIndex, a coloured mask from GetAddPoint, a lock mark and
        /// the item picture. GameObject.Find returns only active objects, so the slot objects must
        /// be active when this runs.
        /// </summary>
        public void BindDress(int dressIndex,int itemSourceID, HumItems item, bool isOther)
        {
            GameObject DressSlot = null;
            if (isOther)
                DressSlot = GameObject.Find("OtherDress" + dressIndex);
            else
                DressSlot = GameObject.Find("Dress" + dressIndex);

            GameObject DressMask = null;
            if (isOther)
                DressMask = GameObject.Find("OtherDressMask" + dressIndex);
            else
                DressMask = GameObject.Find("DressMask" + dressIndex);

            // The grade is computed once and picks the mask colour below: 0 white, 1 green, 2
            // yellow, 3 red, 4 or more pink.
            int addPoint = GetAddPoint(item);
            if (DressSlot != null)
            {
                DressSlot.AddComponent(itemClickCtrl);
                ItemClickCtrl ctrl = DressSlot.GetComponent<ItemClickCtrl>();
                if (ctrl != null)
                {
                    // sender holds the boxed slot number, and DressItemClick_ItemClickEvent casts
                    // it back to int, so it must stay an int.
                    ctrl.sender = dressIndex;
                    ctrl.senderGameObject = DressSlot;
                    // Removing the handler before adding it keeps DressItemClick_ItemClickEvent
                    // subscribed once on the control that GetComponent returns, even when the same
                    // slot is bound again.
                    ctrl.ItemClickEvent -= DressItemClick_ItemClickEvent;
                    ctrl.ItemClickEvent += DressItemClick_ItemClickEvent;
                }

                DressMask.GetComponentInChildren<Image>().overrideSprite = whiteDressTexture;
                SpriteRenderer txtLevel = DressSlot.GetComponentInChildren<SpriteRenderer>();
                Animator ani = DressSlot.GetComponentInChildren<Animator>();

                if (addPoint == 0)
                {
                    DressMask.GetComponentInChildren<Image>().overrideSprite = whiteDressTexture;
                    txtLevel.enabled = false;
                }
                else if (addPoint == 1)
                {
                    txtLevel.enabled = false;
                    DressMask.GetComponentInChildren<Image>().overrideSprite = greenDressTexture;
                }
                else if (addPoint == 2)
                {
                    txtLevel.enabled = false;
                    DressMask.GetComponentInChildren<Image>().overrideSprite = yellowDressTexture;
                }
                else if (addPoint == 3)
                {
                    txtLevel.enabled = false;
                    DressMask.GetComponentInChildren<Image>().overrideSprite = redDressTexture;
                }
                else if (addPoint >= 4)
                {
                    txtLevel.enabled = false;
                    DressMask.GetComponentInChildren<Image>().overrideSprite = pinkDressTexture;
                }
            }

            // The lock mark is hidden by scaling it to zero rather than by deactivating it, which
            // keeps it findable by name on the next bind.
            GameObject dressLock = GameObject.Find((isOther ? "OtherDressLock" : "DressLock") + dressIndex);
            if (dressLock != null)
            {
                RectTransform rectLock = dressLock.GetComponent<RectTransform>();
                // The lock mark shows when the owned item has Locked == 1 or its item definition
                // has IsInShop == 4; every other combination scales it away.
                if (item.Locked == 1 || item.Items.IsInShop==4)
                {
                    rectLock.localScale = new Vector3(1, 1, 1);
                }
                else
                {
                    rectLock.localScale = new Vector3(0, 0, 1);
                }
            }

            //挂载物品图片
            Sprite itemSprite = GetSpriteResources(string.Empty + itemSourceID, "Items");
            // The picture is loaded from itemSourceID rather than from the item record, so the
            // caller decides which image the slot shows.
            if (DressSlot != null)
            {
                // The own-panel name is looked up first and replaced when isOther is set; gameItem
                // is used without a null check, so the matching source image object must exist and
                // be active.
                GameObject gameItem = GameObject.Find("DressSource" + dressIndex);
                if (isOther)
                    gameItem = GameObject.Find("OtherDressSource" + dressIndex);
                gameItem.GetComponent<Image>().overrideSprite = itemSprite;
            }
        }

        /// <summary>
        /// 打开我的背包
        /// </summary>
        public void ShowPackageItems()
        {
            // The package grid always shows 42 cells, blank past the end of the list. The value
            // stays in GridNumCount, so later binds such as the shop callback reuse it until it is
            // set again.
            HideLoading();
            GridNumCount = 42;
            isInSale = false;
            BindGridItem(GameSettings.humPackageList, 0);
        }

        /// <summary>
        /// Grades an item by the strongest stat group that has a positive sum. Groups are checked
        /// from strongest to weakest, so the first match wins: rate stats give 4, hit and DC/MC
        /// rates give 3, attribute bonuses give 2, and flat AC/DC/HP/MP bonuses give 1. No match or
        /// a null item gives 0. For example, an item with CritRate 5 and AddHP 20 returns 4, while
        /// one with only AddHP 20 returns 1.
        /// </summary>
        private int GetAddPoint(HumItems items)
        {
            if (items != null)
            {
                if (items.DCDamageRate+ items.MCDamageRate+ items.CritRate+ items.MCritRate+ items.ReducedDamageRate > 0)
                {
                    return 4;
                }
                else
                if (items.Hit + items.MagicHit + items.DCRate + items.MCRate > 0)
                {
                    return 3;
                }
                else
                if (items.AddDexterity + items.AddEnergy + items.AddStrength + items.AddVitality + items.PowerEnergy + items.PowerStrength + items.PowerDexterity + items.PowerVitality> 0)
                {
                    return 2;
                }
                else
                if (items.AddAC + items.AddDC + items.PowerDC + items.PowerAC + items.AddMP + items.AddHP + items.PowerHP + items.PowerMP > 0)
                {
                    return 1;
                }
            }
            return 0;
        }

      
        /// <summary>
        /// Rebuilds one of three item panels from a list: storeWhere 0 picks the package panel, -2
        /// the shop panel and any other value the store panel. It always creates GridNumCount
        /// cells. Cells past the end of the list stay empty with no click control, and so do all
        /// cells when the list is null. Shop mode also uses the shop prefab and shows item names
        /// instead of counts.
        /// </summary>
        private void BindGridItem(List<HumItems> humItemsList,int storeWhere)
        {
            GameObject PackagePanel =null;
            if (storeWhere == 0)
            {
                PackagePanel = GameObject.Find("PanelPackageItemList");
            }
            else if (storeWhere == -2)
            {
                PackagePanel = GameObject.Find("PanelShopItemList");
            }
            else
            { 
                PackagePanel = GameObject.Find("PanelStoreItemList");    
            }
            if (PackagePanel != null)
            {
                // Destroy removes the old cells only at the end of the frame, so for the rest of
                // this call the panel still holds them alongside the new ones.
                foreach (Transform child in PackagePanel.transform)
                {
                    Destroy(child.gameObject);
                }

                for (int i=0;i< GridNumCount; i++)
                {                
                   GameObject itemPrefab=null;
                   if (storeWhere == -2)
                   {
                       itemPrefab=Instantiate(shopgridItemSources) as GameObject;
                   }
                   else
                   {
                       itemPrefab=Instantiate(gridItemSources) as GameObject;
                   }
                    
                    itemPrefab.transform.parent = PackagePanel.transform;
                    RectTransform itemRect = itemPrefab.GetComponent<RectTransform>();
                    // Assigning transform.parent above keeps the prefab's world scale, so the
                    // local scale is forced back to 1 and the cell takes its size from the panel
                    // rather than from the parent's scale.
                    itemRect.transform.localScale = new Vector3(1, 1,1);


                    SpriteRenderer txtLevel = itemPrefab.GetComponentInChildren<SpriteRenderer>();
                    Animator ani = itemPrefab.GetComponentInChildren<Animator>();
                    if (txtLevel != null)
                    {
                        txtLevel.enabled = false;
                    }
                    Sprite itemSprite =whiteTexture ;
                    if (humItemsList != null)
                    {
                      

                        // Cells beyond the list stay bare prefabs: the continue skips the click
                        // control, count, price, picture, mask and lock. A list of 10 in a 42-cell
                        // grid therefore gives 32 blank cells.
                        if (i >= humItemsList.Count)
                            continue;

                        itemSprite = whiteTexture;
                        var itemData = humItemsList[i];
                        // Same grade mapping as BindDress but with the grid textures: 0 white, 1
                        // green, 2 yellow, 3 red, 4 or more pink.
                        int addPoint = GetAddPoint(itemData);
                        if (addPoint == 0)
                        {
                            itemSprite = whiteTexture;
                            txtLevel.enabled = false;
                        }
                        else if (addPoint == 1)
                        {
                            txtLevel.enabled = false;
                            itemSprite = greenTexture;
                        }
                        else if (addPoint == 2)
                        {
                            txtLevel.enabled = false;
                            itemSprite = yellowTexture;
                        }
                        else if (addPoint == 3)
                        {
                            if (txtLevel != null)
                            {
                                txtLevel.enabled = false;
                            }
                            itemSprite = redTexture;
                        }
                        else if (addPoint >= 4)
                        {
                            if (txtLevel != null)
                            {
                                txtLevel.enabled = false;
                            }
                            itemSprite = pinkTexture;
                        }

                        // Each cell is a fresh instance, so the handler is added only once here;
                        // the sender is the HumItems record that gridItemClick_ItemClickEvent
                        // casts back.
                        itemPrefab.gameObject.AddComponent(itemClickCtrl);
                        ItemClickCtrl ctrl = itemPrefab.gameObject.GetComponent<ItemClickCtrl>();
                        if (ctrl!=null)
                        {
                               ctrl.sender = itemData;
                               ctrl.senderGameObject = itemPrefab.gameObject;
                               ctrl.ItemClickEvent += gridItemClick_ItemClickEvent;
                        }

                        //加载物品数量
                        foreach (Transform t in itemPrefab.transform)
                        {
                            // Children are matched by exact name, so renaming a child in the
                            // prefab silently drops its part of the binding.
                            if (t.gameObject.name == "Text")
                            {
                                // Outside the shop a count shows only when it is above 1, so a
                                // single item keeps the prefab's default text; in the shop the
                                // same field shows the item name instead.
                                if (itemData.Count > 1 && storeWhere != -2)
                                {
                                    t.gameObject.GetComponent<Text>().text = string.Empty + itemData.Count;
                                }
                                else if(storeWhere==-2)
                                {
                                    t.gameObject.GetComponent<Text>().text = string.Empty + itemData.Items.Name;
                                }
                            }

                            if (t.gameObject.name=="txtPrice")
                            {
                                // The price label depends on IsInShop: 1 shows Price, 2 and 3 show
                                // Stock with different currency suffixes, and any other value
                                // leaves the prefab text unchanged.
                                if (itemData.Items.IsInShop==1)
                                {
                                    t.gameObject.GetComponent<Text>().text = string.Empty +itemData.Items.Price+"金币";
                                }else  if (itemData.Items.IsInShop == 2)
                                {
                                     // For ItemIdx 835 the item's Stock is set to 10 before
                                     // display, so that entry's label always reads 10.
                                     if(itemData.ItemIdx==835)
                                     {
                                          itemData.Items.Stock=10;
                                     }
                                    t.gameObject.GetComponent<Text>().text = string.Empty + itemData.Items.Stock + "钻石";
                                }
                                else if (itemData.Items.IsInShop == 3)
                                {
                                    t.gameObject.GetComponent<Text>().text = string.Empty + itemData.Items.Stock + "荣誉";
                                }
                                
                            }
                            //加载物品图片
                            if (t.gameObject.name == "ImageItem")
                            {
                                // The picture is loaded from the Items resources, using the
                                // definition's Source number converted to text as the name.
                                Sprite itemImageSource = GetSpriteResources(string.Empty + itemData.Items.Source, "Items");                             
                                t.gameObject.GetComponentInChildren<Image>().overrideSprite = itemImageSource; 
                            }

                            if (t.gameObject.name == "ImageMask")
                            {
                                t.gameObject.GetComponentInChildren<Image>().overrideSprite = itemSprite;
                            }
                            if (t.gameObject.name == "ImageLock")
                            {
                                // Same lock rule as BindDress: full scale for Locked == 1 or
                                // IsInShop == 4, otherwise collapsed to zero scale.
                                if(itemData.Items.IsInShop==4|| itemData.Locked == 1)
                                {
                                    t.gameObject.GetComponentInChildren<RectTransform>().localScale = new Vector3(1, 1, 1);
                                }
                                else
                                {
                                    t.gameObject.GetComponentInChildren<RectTransform>().localScale = new Vector3(0, 0, 1);
                                }                            
                            }
                        }
                    }
                }//for
            }
        }


        /// <summary>
        /// Handles clicks on a grid cell; a sender that is not a HumItems is ignored. The clicked
        /// item is put in temHumItems and the description panel is activated before ShowItemDesc
        /// runs.
        /// </summary>
        private void gridItemClick_ItemClickEvent(object sender,GameObject parent)
        {
            if (sender!=null)
            {
                HumItems item = sender as HumItems;
                if (item != null)
                {
                    temHumItems = item;
                    panelItemDesc.SetActive(true);
                    ShowItemDesc();
                }
            }
        }


        /// <summary>
        /// Unequips the slot whose number BindDress stored as the sender. The cast to int throws if
        /// the sender is not a boxed int, and the number is passed on as text.
        /// </summary>
        private void DressItemClick_ItemClickEvent(object sender,GameObject parent)
        {
            if (sender != null)
            {
                int dressIndex = (int)sender;
                DressDownItem(dressIndex.ToString());
            }
        }
        /// <summary>
        /// 获取商店物品 普通显示
        /// </summary>
        public void ShowShop()
        {          
            // Only the shop flag stays set; package, sell and store modes are cleared so the flags
            // record the shop as the current screen.
            isInshop = true;
            isInPackage = false;
            isInSell = false;
            isInstore = false;
            // The panel switch below does not wait for the reply, and the grid is filled later by
            // a callback. ShowShopItemsByStdMode sends the same request with a caller-chosen
            // number instead of 4.
            Game.SendMessage(Operations.GetShopInfo(4));
            panelHumData.SetActive(false);
            PackagePanel.SetActive(false);
            storeUI.SetActive(false);
            shopUI.SetActive(true);
            this.panelScenes.SetActive(false);
            this.panelSkill.SetActive(false);
            panelTopLevel.SetActive(false);
            panelCity.SetActive(false);       
            panelItemDesc.SetActive(false);         
            HideJJCList();
            panelMineral.SetActive(false);
            lblBuyItemsMessage.text = string.Empty;
        }
        /// <summary>
        /// Binds GameSettings.shopItemsList in shop mode (-2) with the current GridNumCount, which
        /// this callback does not set.
        /// </summary>
        private void OnGetShopItemsEventCallback(EventBase eb)
        {
            HideLoading();
            BindGridItem(GameSettings.shopItemsList,-2);
        }
        /// <summary>
        /// 获取商店物品 根据类型切换显示
        /// </summary>
        public void ShowShopItemsByStdMode(string stdMode)
        {                      
            // int.Parse throws a FormatException when stdMode is not a whole number, and in that
            // case the shop flag is not set.
            Game.SendMessage(Operations.GetShopInfo(int.Parse(stdMode)));
            this.isInshop = true;
        }
        /// <summary>
        /// Only the shop flag and panel are reset; the other mode flags keep the values ShowShop
        /// gave them.
        /// </summary>
        public void HideShop()
        {
            this.isInshop = false;
            shopUI.SetActive(false);
        }

        /// <summary>
        /// 选择副本点击
        /// </summary>
        /// <param name="mapIndex"></param>
        public void SelectSecen(string mapIndex)
        {
            // Rejects a selection made within 2000 ms of the last one that passed this check. For
            // example, a pick 1.5 s after the previous one is refused, while one at 2.1 s passes.
            // lastFightTime is updated before the fight-state test below, so a selection refused
            // there still restarts the 2-second window.
            if ((DateTime.Now-lastFightTime).TotalMilliseconds<2000)
            {
                UnitySingleton<FlotingTextPanel>.Instance.Emit("不能频繁切换副本！");
                return;
            }
            lastFightTime = DateTime.Now;
            this.isInTower = false;
            isInGuildTower = false;
            isinJJC = false;
            // int.Parse throws for non-numeric input after lastFightTime and the mode flags have
            // already changed.
            MapIndex = int.Parse(mapIndex);
            // The map is remembered per job: btJob 0 to 7 write lastMapIndex through
            // lastMapIndex7, and any other value, including 8, writes lastMapIndex8. The settings
            // are saved afterwards.
            if (GameSettings.humData.btJob == 0)
            {
                GameSettings.lastMapIndex = MapIndex;
            }
            else if (GameSettings.humData.btJob == 1)
            {
                GameSettings.lastMapIndex1 = MapIndex;
            }else if (GameSettings.humData.btJob == 2)
            {
                GameSettings.lastMapIndex2 = MapIndex;
            }
            else if (GameSettings.humData.btJob == 3)
            {
                GameSettings.lastMapIndex3 = MapIndex;
            }
            else if (GameSettings.humData.btJob == 4)
            {
                GameSettings.lastMapIndex4 = MapIndex;
            }
            else if (GameSettings.humData.btJob == 5)
            {
                GameSettings.lastMapIndex5 = MapIndex;
            }
            else if (GameSettings.humData.btJob == 6)
            {
                GameSettings.lastMapIndex6 = MapIndex;
            }
            else if (GameSettings.humData.btJob == 7)
            {
                GameSettings.lastMapIndex7 = MapIndex;
            }
            else
            {
                GameSettings.lastMapIndex8 = MapIndex;
            }
            GameSettings.SaveXMLSettings();
            //修改按钮状态
            this.btnEnterSecen.SetActive(false);
            this.btnEndFight.SetActive(true);
            //进入游戏界面
            if (this.panelScenes != null)
            {
                this.panelScenes.SetActive(false);
            }
            // A new fight starts only when the fight label shows an idle state. That means empty
            // (as EndFight leaves it), exactly the search text StartFight writes, the trimmed
            // default label, or text containing either of the two listed phrases. Any other text
            // refuses the choice. The buttons above are switched before this test, whatever its
            // result.
            if (lblFightMessage.text == string.Empty || lblFightMessage.text == "开始搜索新的怪物......\n" || lblFightMessage.text.Trim()=="战斗信息" || lblFightMessage.text.Contains("天梯")|| lblFightMessage.text.Contains("竞技场次数"))
            {
                StartFight();
            }
            else
            {
                UnitySingleton<FlotingTextPanel>.Instance.Emit("战斗未结束，不能选择新副本，请先退出副本！");
            }
        }

        /// <summary>
        /// Disables only the Button component, so the object stays visible but stops reacting.
        /// GameObject.Find returns only active objects, so an inactive button is skipped without
        /// error.
        /// </summary>
        private void HideButton(string btnName)
        {
            GameObject btn = GameObject.Find(btnName);
            if (btn != null)
            {
                btn.GetComponent<Button>().enabled = false;
            }
        }

        /// <summary>
        /// Re-enables the Button component; like HideButton, it does nothing when no active object
        /// has this name.
        /// </summary>
        private void ShowButton(string btnName)
        {
            GameObject btn = GameObject.Find(btnName);
            if (btn != null)
            {
                btn.GetComponent<Button>().enabled = true;
            }
        }

        public void StartFight()
        {
            // The search text is written first, and it is one of the idle texts SelectSecen
            // accepts, so a later map selection can start a fight even when this call returns
            // early.
            this.lblFightMessage.text = "开始搜索新的怪物......\n";
            if (GameSettings.humData == null)
            {
                // Without character data this call starts no fight; it calls FreshHumData instead.
                FreshHumData();
                return;
            }
            this.isFightEnd = false;
            isinJJC = false;
            fightModule = this.panelFight.GetComponent<FightModule>();
            if (fightModule != null)
            {
                // The fight module is stopped before the monster request is sent and is not
                // restarted here; OnGetMonsterInMapEventCallback resumes through ContinueFight.
                fightModule.running = false;
                if (GameSettings.humData != null)
                {
                    // The request carries MIMID 0, an empty monster name and the selected MapIndex
                    // as text.
                    Game.SendMessage(Operations.GetMonsterInMap(new MonsterInMap { MIMID = 0, MapCode = MapIndex.ToString(), MonsterName =string.Empty }));
                }
            }
        }

        /// <summary>
        /// 结束战斗
        /// </summary>
        public void EndFight()
        {
            Debug.Log("停止战斗");
            // Clears the fight state so the next SelectSecen finds an empty fight label and may
            // start. monsterList is set to null rather than emptied, so code reading it must
            // handle null.
            this.isFightEnd = true;       
            this.lblFightMessage.text = string.Empty;
            this.MonsterHp = 0;
            this.MonsterLife = 0;
            this.PetHp = 0;
            this.PetLife = 0;
            this.PetMp = 0;
            this.MonsterMaxMp = 0;    
            this.lblMonsterName.text = string.Empty;
            GameSettings.monsterList = null;          
            this.btnEnterSecen.SetActive(true);
            btnEndFight.SetActive(false);


            if (fightModule!=null)
            {
                fightModule.running = false;
            }
        }

        /// <summary>
        /// 获取角色的怪物的数据
        /// </summary>
        /// <param name="eb"></param>
        private void OnGetMonsterInMapEventCallback(EventBase eb)
        {
            // All handling of the monster reply is left to ContinueFight.
            ContinueFight();
                          
        }

        /// <summary>
        /// The ranking panel opens and the other-player panel closes even without character data.
        /// The request and the loading indicator happen only when humData is set; otherwise the
        /// list keeps its previous rows.
        /// </summary>
        public void GetTopLevel()
        {
            panelTopLevel.SetActive(true);
            panelOtherHumdata.SetActive(false);
            if (GameSettings.humData != null)
            {
                Game.SendMessage(Operations.GetTopLevelHumData());
                ShowLoading();
            }
        }

        /// <summary>
        /// Rebuilds the ranking list from GameSettings.topLevelHumData, one JJCItemSources row per
        /// entry. A null list leaves the panel empty because the old rows are destroyed first. The
        /// list panel is found by name without a null check, so it must be active when the reply
        /// arrives.
        /// </summary>
        private void OnGetTopHumDataEventCallback(EventBase eb)
        {
            HideLoading();
            Debug.Log("获取排行榜数据");
            GameObject gameItem = GameObject.Find("PanelTopLevelItemList");
            float gameItemHistory = gameItem.GetComponent<RectTransform>().sizeDelta.y;
            foreach (Transform child in gameItem.transform)
            {
                Destroy(child.gameObject);
            }
            if (GameSettings.topLevelHumData != null)
            {
                foreach (HumData data in GameSettings.topLevelHumData)
                {
                   var  topLevelItem = Instantiate(JJCItemSources) as GameObject;
                    topLevelItem.transform.parent = gameItem.transform;
                    RectTransform rTTop = topLevelItem.GetComponent<RectTransform>();
                    rTTop.transform.localScale = new Vector3(1, 1, 1);
                    //显示数据
                    foreach (Transform child in topLevelItem.transform)
                    {
                        if (child.gameObject.name == "HumName")
                        {
                            child.gameObject.GetComponent<Text>().text = string.Empty + data.sChrName;
                        }
                        if (child.gameObject.name=="HeadVip")
                        {
                            // The VIP badge sprite is named "vip" plus the level that GetVipLevel
                            // computes from nBindGold, and is loaded from the UI resources.
                            child.gameObject.GetComponent<Image>().overrideSprite = GetSpriteResources("vip"+GetVipLevel(data.nBindGold),"UI");
                        }
                        if (child.gameObject.name == "HumPKPoint")
                        {
                            child.gameObject.GetComponent<Text>().text = "等级：" + data.ablility.Level;
                        }

                        if (child.gameObject.name == "HeadIcon")
                        {
                            Sprite itemSprite = null;
                            // Each listed job maps to its own head texture; any other value falls
                            // back to headTexture1, the same as the first job.
                            JobTypeEnums jobTypeEnums = (JobTypeEnums)data.btJob;
                            if (jobTypeEnums == JobTypeEnums.希达尔)
                            { 
                                itemSprite = headTexture1;
                            }
                            else if (jobTypeEnums == JobTypeEnums.阿基拉)
                            {
                                itemSprite = headTexture2;
                            }
                            else if (jobTypeEnums == JobTypeEnums.韩智华)
                            {
                                itemSprite = headTexture3;
                            }
                            else if (jobTypeEnums == JobTypeEnums.菲拉洛)
                            {
                                itemSprite = headTexture4;
                            }
                            else if (jobTypeEnums == JobTypeEnums.撒达得)
                            {
                                itemSprite = headTexture5;
                            }
                            else if (jobTypeEnums == JobTypeEnums.邓斯帝诺)
                            {
                                itemSprite = headTexture6;
                            }
                            else if (jobTypeEnums == JobTypeEnums.凯诺)
                            {
                                itemSprite = headTexture7;
                            }
                            else if (jobTypeEnums == JobTypeEnums.露娜莉娜)
                            {
                                itemSprite = headTexture8;
                            }
                            else if (jobTypeEnums == JobTypeEnums.罗贝塔)
                            {
                                itemSprite = headTexture9;
                            }
                            else
                            {
                                itemSprite = headTexture1;
                            }
                         
                            child.gameObject.GetComponent<Image>().overrideSprite = itemSprite;
                        }
                       
                        if (child.gameObject.name == "btnPK")
                        {
                            // The row for the player's own character, matched by name against
                            // GameSettings.sCharName, gets no button. Every other row gets a view
                            // button whose click control carries that row's character name.
                            if (data.sChrName==GameSettings.sCharName)
                            {
                              child.gameObject.SetActive(false);
                            }
                            else
                            {
                                child.gameObject.GetComponentInChildren<Text>().text = "查看";
                                child.gameObject.SetActive(true);
                                child.gameObject.AddComponent(itemClickCtrl);
                                ItemClickCtrl ctrl = child.gameObject.GetComponent<ItemClickCtrl>();
                                ctrl.sender = data.sChrName;
                                ctrl.ItemClickEvent += topLevelitemClick_ItemClickEvent;
                            }
                           
                        }
                    }
                }
            }  
        }

        private void topLevelitemClick_ItemClickEvent(object sender, GameObject parent)
        {
            if (sender != null)
            {
                // The sender is the character name stored on the row's button, so the request
                // identifies the player by name, with nIndx left at 0.
                string name = sender.ToString();
                Game.SendMessage(Operations.GetOtherUserHumData(new HumInfo { nIndx = 0, sChrName = name }));
            }            
        }

        /// <summary>
        /// Shows the other-player panel and renders GameSettings.otherHumData, which
        /// ShowOtherHumDataInfo reads without a null check.
        /// </summary>
        private void OnGetOtherHumData(EventBase eb)
        {
           if (panelOtherHumdata!=null)
           {
                panelOtherHumdata.SetActive(true);
           }

            ShowOtherHumDataInfo(GameSettings.otherHumData);
            
        }


        /// <summary>
        /// Closes the other-player panel and clears isShowOtherDress, which
        /// OnGetOtherDressItemsEventCallback sets when the other player's equipment is shown.
        /// </summary>
        public void HideOthereHumdataPanel()
        {
            panelOtherHumdata.SetActive(false);
            isShowOtherDress = false;
        }

        /// <summary>
        /// Fills the other-player stat labels from the given record, then sets the job's body image
        /// and finally requests that player's equipment. The equipment request reads
        /// GameSettings.otherHumData rather than the parameter, so both must refer to the same
        /// player, as they do when OnGetOtherHumData calls this.
        /// </summary>
        private void ShowOtherHumDataInfo(HumData other)
        {
            lblOtherCharName.text = other.sChrName;
            lblOtherLevel.text = "等级：" + other.ablility.Level;
            lblOtherJob.text = "职业：" + GetJobString((JobTypeEnums)other.btJob, other.ablility, true);
            lblOtherAC.text = "防御：" + other.ablility.AC;
            lblOtherMAC.text = "幸运：" + other.dBodyLuck;
            lblOtherDC.text = "物攻：" + other.ablility.DC;
            lblOtherSC.text = "PK防：" + other.ablility.PKAC;
            lblOtherMC.text = "魔攻：" + other.ablility.SC;
            lblOtherHit.text = "命中：" + other.ablility.Hit;
            lblOtherBlocking.text = "闪避：" + other.ablility.Blocking;
            lblOtherSpeed.text = "攻速：" + other.ablility.Speed;

            // Each job 0 to 8 sets its own background, sized to half the texture's pixel size, so
            // an 800 by 1200 texture gives a 400 by 600 image. Any other btJob leaves the previous
            // background and size.
            if (other.btJob == 0)
            {
                otherhumBg.GetComponent<Image>().overrideSprite = humBgTexture1;
                RectTransform t = otherhumBg.GetComponent<RectTransform>();
                t.sizeDelta = new Vector2(humBgTexture1.texture.width/2, humBgTexture1.texture.height /2);
            }
            else if (other.btJob == 1)
            {
                otherhumBg.GetComponent<Image>().overrideSprite = humBgTexture2;
                RectTransform t = otherhumBg.GetComponent<RectTransform>();
                t.sizeDelta = new Vector2(humBgTexture2.texture.width / 2,humBgTexture2.texture.height / 2);
            }
            else if (other.btJob == 2)
            {
                otherhumBg.GetComponent<Image>().overrideSprite = humBgTexture3;
                RectTransform t = otherhumBg.GetComponent<RectTransform>();
                t.sizeDelta = new Vector2(humBgTexture3.texture.width / 2, humBgTexture3.texture.height / 2);
            }
            else if (other.btJob == 3)
            {
                otherhumBg.GetComponent<Image>().overrideSprite = humBgTexture4;
                RectTransform t = otherhumBg.GetComponent<RectTransform>();
                t.sizeDelta = new Vector2(humBgTexture4.texture.width / 2,humBgTexture4.texture.height / 2);
            }
            else if (other.btJob == 4)
            {
                otherhumBg.GetComponent<Image>().overrideSprite = humBgTexture5;
                RectTransform t = otherhumBg.GetComponent<RectTransform>();
                t.sizeDelta = new Vector2(humBgTexture5.texture.width / 2, humBgTexture5.texture.height / 2);
            }
            else if (other.btJob == 5)
            {
                otherhumBg.GetComponent<Image>().overrideSprite = humBgTexture6;
                RectTransform t = otherhumBg.GetComponent<RectTransform>();
                t.sizeDelta = new Vector2(humBgTexture6.texture.width / 2,humBgTexture6.texture.height / 2);
            }
            else if (other.btJob == 6)
            {
                otherhumBg.GetComponent<Image>().overrideSprite = humBgTexture7;
                RectTransform t = otherhumBg.GetComponent<RectTransform>();
                t.sizeDelta = new Vector2(humBgTexture7.texture.width / 2, humBgTexture7.texture.height / 2);
            }
            else if (other.btJob == 7)
            {
                otherhumBg.GetComponent<Image>().overrideSprite = humBgTexture8;
                RectTransform t = otherhumBg.GetComponent<RectTransform>();
                t.sizeDelta = new Vector2(humBgTexture8.texture.width / 2, humBgTexture8.texture.height / 2);
            }
            else if (other.btJob == 8)
            {
                otherhumBg.GetComponent<Image>().overrideSprite = humBgTexture9;
                RectTransform t = otherhumBg.GetComponent<RectTransform>();
                t.sizeDelta = new Vector2(humBgTexture9.texture.width / 2, humBgTexture9.texture.height / 2);
            }           

            ShowOtherDress();
        }

        //获取显示英雄物品
        private void ShowOtherDress()
        {
            // Requests equipment by the stored player index with an empty name; nothing is sent
            // when no other player has been loaded.
            if (GameSettings.otherHumData != null)
            {
                Game.SendMessage(Operations.GetOtherUserDressInfo(new HumDataIndex { nIdx =GameSettings.otherHumData.nIdx, sChrName = string.Empty }));
            }
        }


        private void OnGetOtherDressItemsEventCallback(EventBase eb)
        {
            // The flag is set before ShowDressItems(true) builds the other-player slots.
            isShowOtherDress = true;
            ShowDressItems(true);
        }

        public void HideTopLevel()
        {
            // Closing the ranking panel also clears the other-equipment flag but does not
            // deactivate panelOtherHumdata itself.
            isShowOtherDress = false;
            panelTopLevel.SetActive(false);
        }

        public void SaveItemInStore()
        {
            // Toggles store-saving mode and clears the store, shop, sell and data-view modes.
            // Pressing twice turns saving on and then off, while the other modes stay cleared.
            this.isSaveInStore = isSaveInStore == false ? true : false;
            this.isInstore = false;
            isInshop = false;
            isInSell = false;
            isInhumData = false;
        }

        public void SellItem()
        {
             // Toggles sell mode without clearing the other modes. The cursor changes only on the
             // Windows and macOS players and the Windows editor; on other platforms, including the
             // macOS editor, only the flag changes.
             isInSell=isInSell== false ? true : false;
            if (Application.platform == RuntimePlatform.WindowsPlayer
              || Application.platform == RuntimePlatform.OSXPlayer
              || Application.platform == RuntimePlatform.WindowsEditor)
            {
                //点击出售打开切换光标
                if (!isInSell)
                {
                    Cursor.SetCursor(cursorTexture, Vector2.zero, CursorMode.Auto);//恢复光标
                }
                else
                {
                    Cursor.SetCursor(storeCursorTexture, Vector2.zero, CursorMode.Auto);//显示出售光标
                }
            }
        }

        /// <summary>
        /// 获取角色技能列表
        /// </summary>
        public void GetHumSkillList()
        {
            // Requests the skill list by the stored character index; nothing is sent without
            // character data.
            if (GameSettings.humData!=null)
            {
                    Game.SendMessage(Operations.GetSkillList(new HumDataIndex { nIdx = GameSettings.humDataIdx }));
            }
        }

        public void ShowSkillList()
        {
            // The panel opens first. With character data, the current skill list is sent as an
            // update before a fresh list is requested, so the update goes out ahead of the request
            // whose reply rebuilds the panel.
            this.panelSkill.SetActive(true);
            if (GameSettings.humData!=null)
            {
                HumDataIndex index = new HumDataIndex();
                index.nIdx = GameSettings.humDataIdx;             
                Game.SendMessage(Operations.UpdateHumMagicTrainPoint(GameSettings.humSkillList));
                Game.SendMessage(Operations.GetSkillList(index));
            } 
        }

        public void HideSkillList()
        {
           this.panelSkill.SetActive(false);
        }

        /// <summary>
        /// Rebuilds the skill rows from GameSettings.humSkillList. GameObject.Find skips inactive
        /// objects, so a reply that arrives while the list panel is inactive is ignored.
        /// </summary>
        private void OnGetSkillListEventCallback(EventBase eb)
        {
            Debug.Log("获取技能数据");
            GameObject gameItem = GameObject.Find("PanelSkillItemList");
            if (gameItem==null)
            {
                return;
            }
            float gameItemHistory = gameItem.GetComponent<RectTransform>().sizeDelta.y;
            foreach (Transform child in gameItem.transform)
            {
                Destroy(child.gameObject);
            }
            if (GameSettings.humSkillList != null)
            {
                foreach (HumMagic data in GameSettings.humSkillList)
                {
                    var skillItem = Instantiate(skillItemSources) as GameObject;
                    skillItem.transform.parent = gameItem.transform;
                    RectTransform rtBind = skillItem.GetComponent<RectTransform>();
                    rtBind.transform.localScale = new Vector3(1, 1, 1);
                    //显示数据
                    foreach (Transform child in skillItem.transform)
                    {
                        if (child.gameObject.name == "SkillName")
                        {
                            int mgLevel = 0;
                            if (data.TrainLevel == 0)
                            {
                                mgLevel = data.MagicInfo.L1Train;
                            }
                            else if (data.TrainLevel == 1)
                            {
                                mgLevel = data.MagicInfo.L2Train;
                            }
                            else if (data.TrainLevel == 2)
                            {
                                mgLevel = data.MagicInfo.L3Train;
                            }
                            // The label shows the skill name followed by NeedL1 as the required
                            // level.
                            child.gameObject.GetComponent<Text>().text = string.Empty + data.MagicInfo.MagicName + "  需要等级："+ data.MagicInfo.NeedL1;
                        }
                        if (child.gameObject.name == "SkillLevel")
                        {
                            child.gameObject.GetComponent<Text>().text = string.Empty + data.MagicInfo.Descr;
                        }
                        if (child.gameObject.name == "SkillIcon")
                        {
                            Sprite itemSprite = GetSpriteResources(string.Empty + data.MagicID, "Magic");
                            // A missing icon keeps the prefab's default image.
                            if (itemSprite != null)
                            {
                                child.gameObject.GetComponent<Image>().overrideSprite = itemSprite;
                            }
                        }
                        if (child.gameObject.name == "Toggle")
                        {
                              // The toggle starts on only for IsInUse == 1; the click control
                              // added next carries the HumMagic record to
                              // skillitemClick_ItemClickEvent.
                              child.gameObject.GetComponent<Toggle>().isOn = data.IsInUse==1?true:false;
                            
                                child.gameObject.AddComponent(itemClickCtrl);
                                ItemClickCtrl ctrl = child.gameObject.GetComponent<ItemClickCtrl>();
                                ctrl.sender = data;
                                ctrl.ItemClickEvent += skillitemClick_ItemClickEvent;

                        }
                    }
                }
            }
        }
    }
