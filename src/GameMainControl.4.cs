/*
 * Drives the item detail popup for the shop, storage, package, equipped-gear and auction views.
 * The click handlers send server operations or open sub-panels for the item held in temHumItems.
 * CheckItemDescButtonState rewires and shows or hides the popup's buttons according to whichever
 * isIn* flag is set, or hides them all when isShowOtherDress is true. FormatItemsTips fills in the
 * name, icon, stats, quality frame and price. When a non-equipped item is shown on the main panel,
 * it calls GetSameTypeItem. That method renders the player's equipped item of the same slot into a
 * second "Now" panel for comparison by calling FormatItemsTips again with showNow set.
 */
using System;
using System.Collections.Generic;
using Components;
using Components.Entities;
using DG.Tweening;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Chat;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class GameMainControl : MonoBehaviour, IChatClientListener, IStoreListener
{
    #region 商城界面

    /// <summary>
    /// Sends the put-in-storage operation for the item currently in temHumItems and closes the
    /// popup, then calls ShowPackage(true).
    /// </summary>
    public void OnClickPutItemInStore()
    {
        panelItemDesc.SetActive(false);
        Game.SendMessage(Operations.PutItemInStore(temHumItems));
        ShowPackage(true);
    }


    /// <summary>
    /// Unequips the item currently shown, logging its Idx first. Unlike storing, no follow-up view
    /// call is made here.
    /// </summary>
    public void OnClickDressOutItem()
    {
        Debug.Log("卸下物品的编号:" + temHumItems.Idx);
        panelItemDesc.SetActive(false);
        Game.SendMessage(Operations.DressOutItem(temHumItems));
    }


    /// <summary>
    /// Selling goes through ShowConfirmFrm with the prompt text and mode 1 instead of sending an
    /// operation, so nothing is sold until that confirm frame acts on temHumItems.
    /// </summary>
    public void OnClickSellItem()
    {
        panelItemDesc.SetActive(false);
        ShowConfirmFrm(temHumItems, "你确定要卖出这个物品吗？", 1);
    }


    /// <summary>
    /// Buys one unit of the shown item. IsInShop selects both the price field and the balance it is
    /// checked against: 1 compares Price with gold, 2 compares Stock with diamonds, 3 compares
    /// HonorPrice with nIncSpell, and 4 compares Stock with bound diamonds. For example, with
    /// IsInShop 1, Price 500 and nGold 300, the red "not enough gold" text is emitted and BuyItem
    /// is not called. Any other IsInShop value does nothing beyond closing the popup.
    /// </summary>
    public void OnClickBuyItem()
    {
        panelItemDesc.SetActive(false);
        // Forces the count to 1 so the item passed to BuyItem always carries a single unit,
        // whatever count it held before.
        temHumItems.Count = 1;

        if (temHumItems.Items.IsInShop == 1)
        {
            if (temHumItems.Items.Price <= GameSettings.humData.nGold)
            {
                BuyItem(temHumItems);
                UnitySingleton<FlotingTextPanel>.Instance.Emit("【" + temHumItems.Items.Name + "】购买成功！");
            }
            else
            {
                UnitySingleton<FlotingTextPanel>.Instance.Emit("<color=red>你的金币不够！</color>");
            }
        }

        // Diamond purchases read their price from Stock, not Price; FormatItemsTips shows the same
        // field as the price label for this currency.
        if (temHumItems.Items.IsInShop == 2)
        {
            if (temHumItems.Items.Stock <= GameSettings.humData.nGameDiamond)
            {
                BuyItem(temHumItems);
                UnitySingleton<FlotingTextPanel>.Instance.Emit("【" + temHumItems.Items.Name + "】购买成功！");
            }
            else
            {
                UnitySingleton<FlotingTextPanel>.Instance.Emit("<color=red>你的钻石不够！</color>");
            }
        }

        // Honor purchases are paid from nIncSpell, compared against HonorPrice.
        if (temHumItems.Items.IsInShop == 3)
        {
            if (temHumItems.Items.HonorPrice <= GameSettings.humData.nIncSpell)
            {
                BuyItem(temHumItems);
                UnitySingleton<FlotingTextPanel>.Instance.Emit("【" + temHumItems.Items.Name + "】购买成功！");
            }
            else
            {
                UnitySingleton<FlotingTextPanel>.Instance.Emit("<color=red>你的荣誉值不够！</color>");
            }
        }

        // Bound-diamond purchases also read their price from Stock, checked against nBindDiamond
        // instead of nGameDiamond.
        if (temHumItems.Items.IsInShop == 4)
        {
            if (temHumItems.Items.Stock <= GameSettings.humData.nBindDiamond)
            {
                BuyItem(temHumItems);
                UnitySingleton<FlotingTextPanel>.Instance.Emit("【" + temHumItems.Items.Name + "】购买成功！");
            }
            else
            {
                UnitySingleton<FlotingTextPanel>.Instance.Emit("<color=red>你的绑定钻石不够！</color>");
            }
        }
    }


    /// <summary>
    /// Hands the item to UseItemLogic, then hides the popup again through HideItemDesc.
    /// </summary>
    public void OnClickUseItem()
    {
        panelItemDesc.SetActive(false);
        UseItemLogic(temHumItems);
        HideItemDesc();
    }


    /// <summary>
    /// Opens the change-luck panel and hides the popup; the item is not passed along here.
    /// </summary>
    public void OnClickChangeLuckItem()
    {
        ShowChangeLuckPanel();
        HideItemDesc();
    }


    /// <summary>
    /// Opens the equipment-strengthening panel and hides the popup.
    /// </summary>
    public void OnClickPowerEquipItem()
    {
        ShowPowerEquipPanel();
        HideItemDesc();
    }


    /// <summary>
    /// 商城界面点击物品弹出的界面
    /// </summary>
    private void CheckItemDescButtonState()
    {
        //穿上
        var btnDressOn = GameObject.Find("btnDressOnItem").GetComponent<Button>();
        // Every button is looked up by name on each call, and GameObject.Find only returns active
        // objects, so the popup must be active before this runs. Buttons are hidden by setting X
        // scale to 0 rather than deactivating them, which keeps them findable on the next call.
        // Listeners are removed before adding so that reopening the popup does not stack handlers.
        var btnDressOnLayout = btnDressOn.GetComponent<RectTransform>();
        // The dress button is cleared here but only gets a handler inside a context branch below.
        // When viewing another player or an auction item, it keeps no listener.
        btnDressOn.onClick.RemoveAllListeners();

        var btnPutItemInstore = GameObject.Find("btnPutItemInstore").GetComponent<Button>();
        btnPutItemInstore.onClick.RemoveAllListeners();
        btnPutItemInstore.onClick.AddListener(() => { OnClickPutItemInStore(); });
        var btnPutItemInstoreLayout = btnPutItemInstore.GetComponent<RectTransform>();

        //售卖
        var btnSellOutItem = GameObject.Find("btnSellOutItem").GetComponent<Button>();
        var btnSellOutItemLayout = btnSellOutItem.GetComponent<RectTransform>();
        btnSellOutItem.onClick.RemoveAllListeners();
        btnSellOutItem.onClick.AddListener(() => { OnClickSellItem(); });


        //拍卖
        var btnShowPutItemInSale = GameObject.Find("btnShowPutItemInSale").GetComponent<Button>();
        var btnShowPutItemInSaleLayout = btnShowPutItemInSale.GetComponent<RectTransform>();
        btnShowPutItemInSale.onClick.RemoveAllListeners();
        btnShowPutItemInSale.onClick.AddListener(() => { ShowpanelPutItemInSale(); });
        // The label is reset to the auction text on every call because the sale branch relabels
        // this button and rebinds it to bidding. Without the reset, that text would carry over to
        // other contexts.
        btnShowPutItemInSale.GetComponentInChildren<Text>().text = "拍卖";


        //转运
        var btnChangeLuckItemInSale = GameObject.Find("btnChangeLuckItem").GetComponent<Button>();
        var btnChangeLuckItemLayout = btnChangeLuckItemInSale.GetComponent<RectTransform>();
        btnChangeLuckItemInSale.onClick.RemoveAllListeners();
        btnChangeLuckItemInSale.onClick.AddListener(() => { OnClickChangeLuckItem(); });

        //强化
        var btnPowerEquipItem = GameObject.Find("btnPowerEquipItem").GetComponent<Button>();
        var btnPowerEquipItemLayout = btnPowerEquipItem.GetComponent<RectTransform>();
        btnPowerEquipItem.onClick.RemoveAllListeners();
        btnPowerEquipItem.onClick.AddListener(() => { OnClickPowerEquipItem(); });

        //分解
        var btnStartClearItem = GameObject.Find("btnStartClearItem").GetComponent<Button>();
        var btnStartClearItemItemLayout = btnStartClearItem.GetComponent<RectTransform>();
        btnStartClearItem.onClick.RemoveAllListeners();
        btnStartClearItem.onClick.AddListener(() => { OnClickClearItem(); });


        // When viewing another player's gear, every action button is collapsed, so the popup is
        // read-only.
        if (isShowOtherDress)
        {
            Debug.Log("isShowOtherDress");
            btnPutItemInstoreLayout.transform.localScale = new Vector3(0, 1, 1);
            btnSellOutItemLayout.transform.localScale = new Vector3(0, 1, 1);
            btnDressOnLayout.transform.localScale = new Vector3(0, 1, 1);

            btnShowPutItemInSaleLayout.transform.localScale = new Vector3(0, 1, 1);
            btnChangeLuckItemLayout.transform.localScale = new Vector3(0, 1, 1);
            btnPowerEquipItemLayout.transform.localScale = new Vector3(0, 1, 1);
            btnStartClearItemItemLayout.transform.localScale = new Vector3(0, 1, 1);
        }
        else
        {
            // These are the defaults for the player's own items; each context branch below
            // overrides them.
            btnPutItemInstoreLayout.transform.localScale = new Vector3(1, 1, 1);
            btnSellOutItemLayout.transform.localScale = new Vector3(1, 1, 1);
            btnDressOnLayout.transform.localScale = new Vector3(1, 1, 1);

            btnShowPutItemInSaleLayout.transform.localScale = new Vector3(1, 1, 1);
            btnChangeLuckItemLayout.transform.localScale = new Vector3(0, 1, 1);
            btnPowerEquipItemLayout.transform.localScale = new Vector3(1, 1, 1);
            btnStartClearItemItemLayout.transform.localScale = new Vector3(0, 1, 1);
            // The flags are tested in the order storage, shop, package, equipped, auction. If more
            // than one is set, only the first matching branch applies.
            if (isInstore)
            {
                btnDressOn.GetComponentInChildren<Text>().text = "取出";
                btnPutItemInstoreLayout.transform.localScale = new Vector3(0, 1, 1);
                btnSellOutItemLayout.transform.localScale = new Vector3(0, 1, 1);
                btnShowPutItemInSaleLayout.transform.localScale = new Vector3(0, 1, 1);

                // In storage, the dress button is repurposed as "take out" and its label is
                // changed to match.
                btnDressOn.onClick.AddListener(() => { OnClickPutItemOutStore(); });


                btnChangeLuckItemLayout.transform.localScale = new Vector3(0, 1, 1);
                btnPowerEquipItemLayout.transform.localScale = new Vector3(0, 1, 1);
                btnStartClearItemItemLayout.transform.localScale = new Vector3(0, 1, 1);
            }
            else if (isInshop)
            {
                btnPutItemInstoreLayout.transform.localScale = new Vector3(0, 1, 1);
                btnSellOutItemLayout.transform.localScale = new Vector3(0, 1, 1);
                btnShowPutItemInSaleLayout.transform.localScale = new Vector3(0, 1, 1);
                btnDressOn.GetComponentInChildren<Text>().text = "购买";
                // In the shop, the dress button becomes "buy", and OnClickBuyItem decides the
                // currency from IsInShop.
                btnDressOn.onClick.AddListener(() => { OnClickBuyItem(); });

                btnChangeLuckItemLayout.transform.localScale = new Vector3(0, 1, 1);
                btnPowerEquipItemLayout.transform.localScale = new Vector3(0, 1, 1);
                btnStartClearItemItemLayout.transform.localScale = new Vector3(0, 1, 1);
            }
            else if (isInPackage)
            {
                btnPutItemInstoreLayout.transform.localScale = new Vector3(1, 1, 1);
                btnSellOutItemLayout.transform.localScale = new Vector3(1, 1, 1);
                btnShowPutItemInSaleLayout.transform.localScale = new Vector3(1, 1, 1);
                btnDressOn.GetComponentInChildren<Text>().text = "使用";
                // In the package, the dress button becomes "use", and store, sell and auction stay
                // visible.
                btnDressOn.onClick.AddListener(() => { OnClickUseItem(); });
                if (temHumItems.Items.StdMode == 5 || temHumItems.Items.StdMode == 6 ||
                    (temHumItems.Items.StdMode >= 19 && temHumItems.Items.StdMode <= 24) ||
                    temHumItems.Items.StdMode == 26 || temHumItems.Items.StdMode == 30 ||
                    temHumItems.Items.StdMode == 51 || temHumItems.Items.StdMode == 53 ||
                    temHumItems.Items.StdMode == 50 ||
                    temHumItems.Items.StdMode == 52 || temHumItems.Items.StdMode == 15 || temHumItems.Items.StdMode == 11 || temHumItems.Items.StdMode == 10)
                {
                    btnChangeLuckItemLayout.transform.localScale = new Vector3(0, 1, 1);
                }
                else
                {
                    btnChangeLuckItemLayout.transform.localScale = new Vector3(0, 1, 1);
                }


                // The strengthen button is shown only for ItemID 41 through 110 inclusive. For
                // example, 41 and 110 show it, while 40 and 111 hide it.
                if(temHumItems.Items.ItemID >= 41 && temHumItems.Items.ItemID <= 110){
                    btnPowerEquipItemLayout.transform.localScale = new Vector3(1, 1, 1);
                }else{
                    btnPowerEquipItemLayout.transform.localScale = new Vector3(0, 1, 1);
                }
                btnStartClearItemItemLayout.transform.localScale = new Vector3(0, 1, 1);
            }

            else if (isInhumData)
            {
                // For equipped items, the only action offered is unequip through the dress button.
                Debug.Log("isInhumData");

                btnPutItemInstoreLayout.transform.localScale = new Vector3(0, 1, 1);
                btnSellOutItemLayout.transform.localScale = new Vector3(0, 1, 1);
                btnShowPutItemInSaleLayout.transform.localScale = new Vector3(0, 1, 1);
                btnDressOn.GetComponentInChildren<Text>().text = "卸下";
                btnDressOn.onClick.AddListener(() => { OnClickDressOutItem(); });

                btnChangeLuckItemLayout.transform.localScale = new Vector3(0, 1, 1);
                btnPowerEquipItemLayout.transform.localScale = new Vector3(0, 1, 1);
                btnStartClearItemItemLayout.transform.localScale = new Vector3(0, 1, 1);
            }
            else if (isInSale)
            {
                // In the auction view, the dress button is hidden and the auction button is the
                // only candidate action.
                btnDressOnLayout.transform.localScale = new Vector3(0, 1, 1);
                btnPutItemInstoreLayout.transform.localScale = new Vector3(0, 1, 1);
                btnSellOutItemLayout.transform.localScale = new Vector3(0, 1, 1);

                btnShowPutItemInSaleLayout.transform.localScale = new Vector3(1, 1, 1);
                btnChangeLuckItemLayout.transform.localScale = new Vector3(0, 1, 1);
                btnPowerEquipItemLayout.transform.localScale = new Vector3(0, 1, 1);
                btnStartClearItemItemLayout.transform.localScale = new Vector3(0, 1, 1);
                // The seller is compared by character name. Another player's listing rebinds the
                // auction button to BuySaleItem with the bid label, removing the
                // ShowpanelPutItemInSale handler added above. The player's own listing hides the
                // button entirely.
                if (temSale.Saler != GameSettings.humData.sChrName)
                {
                    btnShowPutItemInSale.GetComponentInChildren<Text>().text = "拍下";
                    btnShowPutItemInSale.onClick.RemoveAllListeners();
                    btnShowPutItemInSale.onClick.AddListener(() => { BuySaleItem(); });
                }
                else
                {
                    btnShowPutItemInSaleLayout.transform.localScale = new Vector3(0, 1, 1);
                }
            }
        }
    }

    private void ShowItemDesc()
    {
        // The buttons are configured before the text is filled, since both rely on the same
        // context flags and temHumItems.
        CheckItemDescButtonState();

        // Items that are not equipped pass isDress false, which makes FormatItemsTips also render
        // the equipped item of the same slot for comparison. Equipped items pass true and skip it.
        if (isInPackage || isInshop || isInstore || isInSale)
        {
            FormatItemsTips(temHumItems, false);
        }
        else
        {
            FormatItemsTips(temHumItems, true);
        }


        if (GameSettings.humData.ablility.Level < temHumItems.Items.NeedLevel)
        {
        }
    }

    /// <summary>
    /// Only deactivates the popup; the context flags and temHumItems are left as they are.
    /// </summary>
    public void HideItemDesc()
    {
        panelItemDesc.SetActive(false);
    }

    #endregion


    #region 分解界面

    /// <summary>
    /// Opens the dismantle panel; the item is not passed along here.
    /// </summary>
    public void OnClickClearItem()
    {
        ShowClearItemPanel();
    }

    /// <summary>
    /// Resets one grid cell by looking only at its direct children. A child named "Text" is
    /// emptied, and one named "ImageItem" gets the default item sprite as its override. Children
    /// with any other name are left untouched.
    /// </summary>
    private void ClearGrid(GameObject gridItem)
    {
        foreach (Transform transform in gridItem.transform)
        {
            if (transform.gameObject.name == "Text")
            {
                transform.gameObject.GetComponent<Text>().text = string.Empty;
            }

            if (transform.gameObject.name == "ImageItem")
            {
                transform.gameObject.GetComponentInChildren<Image>().overrideSprite = defaultItemTexture;
            }
        }
    }

    #endregion

    /// <summary>
    /// DressIndex is the slot number as a string and is matched against each item's StoreWhere. The
    /// list searched is the other player's gear when isShowOtherDress is set, and the player's own
    /// gear otherwise.
    /// </summary>
    public void DressDownItem(string DressIndex)
    {
        if (GameSettings.humData != null)
        {
            var tempList = new List<HumItems>();
            if (isShowOtherDress)
            {
                tempList = GameSettings.otherHumDressList;
            }
            else
            {
                tempList = GameSettings.humDressList;
            }

            foreach (var item in tempList)
            {
                // int.Parse runs on every iteration, so a non-numeric DressIndex throws
                // FormatException on the first item. Only the first item in the matching slot is
                // shown; if no item matches, the popup is not opened.
                if (item.StoreWhere == int.Parse(DressIndex))
                {
                    // The popup is activated before ShowItemDesc runs, because the button and
                    // label lookups inside it use GameObject.Find, which needs active objects.
                    panelItemDesc.SetActive(true);
                    isInhumData = true;
                    temHumItems = item;
                    ShowItemDesc();

                    break;
                }
            }
        }
    }


    /// <summary>
    /// Fills either the main detail panel or, with showNow true, the comparison "Now" panel. Each
    /// UI element is first found under its main name and then replaced by its Now-named
    /// counterpart, so both panels share this one code path. isDress false on the main panel
    /// triggers the comparison lookup at the end.
    /// </summary>
    private void FormatItemsTips(HumItems item, bool isDress, bool showNow = false)
    {
        // The comparison background is hidden on every main-panel call and shown only by the
        // nested showNow call. If no equipped item of the same slot exists, it stays hidden.
        if (ImageNowbg != null)
        {
            if (showNow)
            {
                ImageNowbg.SetActive(true);
            }
            else
            {
                ImageNowbg.SetActive(false);
            }
        }


        var txtItemName = GameObject.Find("lblItemName").GetComponent<Text>();

        var ImageItemIcon = GameObject.Find("ImageItemIcon").GetComponent<Image>();
        if (showNow)
        {
            txtItemName = GameObject.Find("lblItemNowName").GetComponent<Text>();
            ImageItemIcon = GameObject.Find("ImageItemNowIcon").GetComponent<Image>();
        }

        // The icon sprite is loaded from the "Items" resources using the item's Source value
        // converted to a string.
        var iconObject = GetSpriteResources("" + item.Items.Source, "Items");
        ImageItemIcon.sprite = iconObject;

        txtItemName.text = "" + item.Items.Name + "";
        var txtItemDesc = GameObject.Find("txtItemDesc").GetComponent<Text>();
        var lblItemFightNum = GameObject.Find("lblItemFightNum").GetComponent<Text>();
        var lblItemPrice = GameObject.Find("lblItemPrice").GetComponent<Text>();

        if (showNow)
        {
            txtItemDesc = GameObject.Find("txtItemNowDesc").GetComponent<Text>();
            lblItemFightNum = GameObject.Find("lblItemNowFightNum").GetComponent<Text>();
            lblItemPrice = GameObject.Find("lblItemNowPrice").GetComponent<Text>();
        }


        // For these StdMode values, the stat line is cleared and the star display is not touched.
        if (item.Items.StdMode == 0 || item.Items.StdMode == 4 || item.Items.StdMode == 7 || item.Items.StdMode == 31 ||
            item.Items.StdMode == 13)
        {
            lblItemFightNum.text = String.Empty;
        }
        else
        {
            // The five enhancement values are shown joined with dashes only when their sum is
            // positive. For example, MakeCount 2 with the others 0, 1, 0 and 3 gives "2-0-1-0-3"
            // and sets the star count to 6.
            if (item.MakeCount + item.PowerDexterity + item.PowerEnergy + item.PowerVitality + item.PowerStrength > 0)
            {
                lblItemFightNum.text = "" + item.MakeCount + "-" + item.PowerDexterity + "-" + item.PowerEnergy + "-" +
                                       item.PowerVitality + "-" + item.PowerStrength;
            }
            else
            {
                lblItemFightNum.text = String.Empty;
            }

            var imgStarList = GameObject.Find("imgStarList").GetComponent<Stars>();
            if (showNow)
            {
                imgStarList = GameObject.Find("imgStarNowList").GetComponent<Stars>();
            }

            if (imgStarList != null)
            {
                imgStarList.number = item.MakeCount + item.PowerDexterity + item.PowerEnergy + item.PowerVitality +
                                     item.PowerStrength;
            }
        }

        // The flow-light effect object may not exist, hence the null check. When it exists, its
        // sprite renderer is switched off on every call.
        GameObject ImageItemFlowLight = GameObject.Find("zhuoyueFlowLight");
        if (showNow)
        {
            ImageItemFlowLight = GameObject.Find("zhuoyueNowFlowLight");
        }

        SpriteRenderer spriteRenderer = null;
        Animator animator = null;
        if (ImageItemFlowLight != null)
        {
            spriteRenderer = ImageItemFlowLight.GetComponent<SpriteRenderer>();
            animator = ImageItemFlowLight.GetComponentInChildren<Animator>();
            spriteRenderer.enabled = false;
        }

        if (showNow)
        {
            // ImageItemIconMask is a shared field that is reassigned each time, so after a
            // comparison render it refers to the Now panel's mask.
            ImageItemIconMask = GameObject.Find("ImageItemNowIconMask").GetComponent<Image>();
        }
        else
        {
            ImageItemIconMask = GameObject.Find("ImageItemIconMask").GetComponent<Image>();
        }

        if (ImageItemIconMask != null)
        {
            // The quality frame comes from GetAddPoint: 0 white, 1 green, 2 yellow, 3 red, and 4
            // or more pink. A negative value matches none of these and leaves the previous sprite
            // in place.
            int addPoint = GetAddPoint(item);
            if (addPoint == 0)
            {
                ImageItemIconMask.sprite = whiteTexture;
            }

            if (addPoint == 1)
            {
                ImageItemIconMask.sprite = greenTexture;
            }

            if (addPoint == 2)
            {
                ImageItemIconMask.sprite = yellowTexture;
            }

            if (addPoint == 3)
            {
                ImageItemIconMask.sprite = redTexture;
            }

            if (addPoint >= 4)
            {
                ImageItemIconMask.sprite = pinkTexture;
            }
        }

        txtItemDesc.text = string.Empty;
        txtItemDesc.text = GetItemTips(item);

        if (lblItemPrice != null)
        {
            // Price is the default label; the shop branches below overwrite it for the diamond,
            // honor and bound-diamond currencies.
            lblItemPrice.text = "" + item.Items.Price + "";
        }


        // All four currency icons of the target panel are hidden first, so the branches below only
        // have to switch on the relevant one.
        if (showNow)
        {
            imgNowGoldIcon.gameObject.SetActive(false);
            imgNowDiamondIcon.gameObject.SetActive(false);
            imgNowBindDiamondIcon.gameObject.SetActive(false);
            imgNowRongYuIcon.gameObject.SetActive(false);
        }
        else
        {
            imgGoldIcon.gameObject.SetActive(false);
            imgDiamondIcon.gameObject.SetActive(false);
            imgBindDiamondIcon.gameObject.SetActive(false);
            imgRongYuIcon.gameObject.SetActive(false);
        }


        if (isInshop)
        {
            // For IsInShop 0, only the comparison panel turns its gold icon on.
            if (item.Items.IsInShop == 0)
            {
                if (showNow)
                {
                    imgNowGoldIcon.gameObject.SetActive(true);
                }
            }

            //金币
            if (item.Items.IsInShop == 1)
            {
                if (showNow)
                {
                    imgNowGoldIcon.gameObject.SetActive(true);
                }
                else
                {
                    imgGoldIcon.gameObject.SetActive(true);
                }
            }

            //元宝
            if (item.Items.IsInShop == 2)
            {
                // Diamond prices display Stock, matching the field OnClickBuyItem checks for this
                // currency.
                lblItemPrice.text = "" + item.Items.Stock + "";
                if (showNow)
                {
                    imgNowDiamondIcon.gameObject.SetActive(true);
                }
                else
                {
                    imgDiamondIcon.gameObject.SetActive(true);
                }
            }

            //荣誉
            if (item.Items.IsInShop == 3)
            {
                lblItemPrice.text = "" + item.Items.HonorPrice + "";
                if (showNow)
                {
                    imgNowRongYuIcon.gameObject.SetActive(true);
                }
                else
                {
                    imgRongYuIcon.gameObject.SetActive(true);
                }
            }

            //绑定元宝
            if (item.Items.IsInShop == 4)
            {
                lblItemPrice.text = "" + item.Items.Stock + "";
                if (showNow)
                {
                    imgNowBindDiamondIcon.gameObject.SetActive(true);
                }
                else
                {
                    imgBindDiamondIcon.gameObject.SetActive(true);
                }
            }
        }
        else if (isInSale)
        {
            // In the auction view, the main panel shows Price next to the diamond icon, while the
            // comparison panel only shows its gold icon.
            if (showNow)
            {
                imgNowGoldIcon.gameObject.SetActive(true);
            }
            else
            {
                lblItemPrice.text = "" + item.Items.Price + "";
                // An item whose ItemIdx is 835 has its displayed price replaced with the fixed
                // text "10".
                if (item.ItemIdx == 835)
                {
                    lblItemPrice.text = "10";
                }

                imgDiamondIcon.gameObject.SetActive(true);
            }
        }
        else
        {
            // In every other context, the gold icon is shown, and on the main panel the diamond
            // icon is explicitly kept off.
            if (showNow)
            {
                imgNowGoldIcon.gameObject.SetActive(true);
            }
            else
            {
                imgGoldIcon.gameObject.SetActive(true);
                imgDiamondIcon.gameObject.SetActive(false);
            }
        }


        // The comparison lookup runs only for a non-equipped item on the main panel. The nested
        // call passes isDress true and showNow true, so it cannot trigger another lookup.
        if (!isDress)
        {
            var stdMode = item.Items.StdMode;
            if (!showNow)
            {
                GetSameTypeItem(stdMode);
            }
        }
    }

    /// <summary>
    /// Maps the StdMode to an equipment slot through GetItemDressIndex, then renders the first of
    /// the player's own equipped items in that slot into the Now panel. It always searches
    /// humDressList, even when another player's gear is being viewed. If the list is null or
    /// nothing occupies the slot, nothing is rendered.
    /// </summary>
    private void GetSameTypeItem(int stdMode)
    {
        var dressIndex = GetItemDressIndex(stdMode);
        if (GameSettings.humDressList != null)
        {
            foreach (var item in GameSettings.humDressList)
            {
                if (item.StoreWhere == dressIndex)
                {
                    FormatItemsTips(item, true, true);
                    break;
                }
            }
        }
    }
}
