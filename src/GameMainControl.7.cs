/*
 * Drives the auction house, the daily sign-in panel, the crafting and upgrade requests, the
 * equipment transfer panel and switching between the city panels. Public methods run from the UI
 * and send a request through Game.SendMessage. The matching private OnGet...Result handlers read
 * the reply from EventBase.eventValue and refresh the UI. An auction search first asks for a total
 * count, then for one page of results, and then rebuilds the rows. The methods share the search
 * filters in AppConst, the selected item and sale in temHumItems and temSale, and the mode flags
 * such as isInSale, which decide how clicks and tooltips behave.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;
using Components;
using Components.Entities;
using ExitGames.Client.Photon.Chat;
using UnityEngine.Purchasing;

public partial class GameMainControl : MonoBehaviour, IChatClientListener, IStoreListener
{
    
    #region 拍卖
    /// <summary>
    /// 在拍卖行搜索物品
    /// </summary>
    public void SearchSaleListBySaleType( )
    {
        // Resets the filters for a fresh search. The category is set to -1 instead of a category
        // id, and paging goes back to the first page.
        AppConst.SaleType = -1;
        AppConst.PageIndex = 0;
        if( txtSaleItemLevel.text != string.Empty )
        {
            // If the text does not parse, TryParse writes 0 into AppConst.ItemLevel. An empty box
            // instead gives the default of 1000 below.
            Int32.TryParse( txtSaleItemLevel.text , out AppConst.ItemLevel );
        }
        else
        {
            AppConst.ItemLevel = 1000;
        }
        if( txtSaleItemName.text != string.Empty )
        {
            AppConst.ItemName = txtSaleItemName.text;
        }
        else
        {
            AppConst.ItemName = string.Empty;
        }
        // Only the total count is requested here. OnGetSaleListCountResult then asks for the page
        // itself, and OnGetSaleListResult builds the rows and hides the loading indicator.
        Game.SendMessage( Operations.GetSaleListTotalCount( new SaleType( ) { TypeId = AppConst.SaleType  , PageIndex = 0, ItemLevel = AppConst.ItemLevel ,ItemName =AppConst.ItemName} ) );
        ShowLoading();
    }
    /// <summary>
    /// 显示拍卖行某类型物品
    /// </summary>
    public void SearchSaleListByType( int type )
    {
        // Only the category and page are reset. The level and name filters left by the last
        // SearchSaleListBySaleType call still apply to this request.
        AppConst.SaleType = type;
        AppConst.PageIndex = 0;
        Game.SendMessage( Operations.GetSaleListTotalCount( new SaleType( ) {TypeId=AppConst.SaleType,PageIndex=0,ItemLevel=AppConst.ItemLevel,ItemName=AppConst.ItemName} ) );
        ShowLoading();
    }
    /// <summary>
    /// 关闭拍卖行列表
    /// </summary>
    public void ClosePanelSale()
    {
        panelSale.SetActive( false );
        // Clearing isInSale makes item tooltips and descriptions use the normal inventory mode
        // again instead of the auction mode.
        isInSale = false;
    }
    /// <summary>
    /// 拍卖行物品
    /// </summary>
    /// <param name="eb"></param>
    private void OnGetSaleListResult( EventBase eb )
    {
        // Runs when one page arrives, after a count result or a paging click. It closes the
        // loading indicator that those requests opened.
        HideLoading();
        FreshHumData();
        var saleList = ( List<Sale> )eb.eventValue;
        Debug.Log( "获取拍卖行数据" );
        // GameObject.Find only returns active objects, so if the auction panel was closed before
        // the reply arrived, nothing is rebuilt.
        var go = GameObject.Find( "PanelSaleItemList" );
        if( go == null )
        {
            return;
        }
        // Resets the paging buttons from the PageIndex this page was requested for and from the
        // count stored by the last count result.
        GetSalePageInfo( AppConst.PageIndex , SaleTotalCount );
        //拍卖行容器高度
        float saleListItemControlHeight = go.GetComponent<RectTransform>().sizeDelta.y;
        
        // Removes the previous page's rows. Destroy takes effect at the end of the frame, so the
        // old rows still exist while the new ones are added.
        foreach( Transform child in go.transform )
        {
            GameObject.Destroy( child.gameObject );
        }
        if( saleList != null )
        {
            int index = 0;
            foreach( var saleitem in saleList )
            {
                HumItems itemHum = saleitem.HumItems;
                var go1 = GameObject.Instantiate( saleItemSources );
                // Each row is named by its position in the received list, starting at "0".
                go1.name = index.ToString();
                ++index;
                //item自动布局的高度计算应该按照itemList的index来计算
                go1.transform.parent = go.transform;
                var rectTransform = go1.GetComponent<RectTransform>();
                rectTransform.transform.localScale = new Vector3( 1 , 1 , 1 );
                // Fills each row by matching child names, so a prefab child with any other name is
                // left untouched.
                foreach( Transform item in go1.transform )
                {
                    //物品名
                    if( item.gameObject.name == "ItemName" )
                    {
                        item.gameObject.GetComponent<Text>().text = saleitem.HumItems.Items.Name + " 数量：" + saleitem.HumItems.Count;
                    }
                    //物品价格
                    if( item.gameObject.name == "ItemPrice" )
                    {
                        item.gameObject.GetComponent<Text>().text = string.Empty + saleitem.Diamond + string.Empty;
                    }
                    //物品卖家
                    if( item.gameObject.name == "ItemSaler" )
                    {
                        item.gameObject.GetComponent<Text>().text = "卖家：" + saleitem.Saler;
                    }

                    //物品图片
                    if( item.gameObject.name == "ItemIcon" )
                    {
                        // Loads the icon by the item's Source number from the "Items" sprite
                        // group. Clicking the icon opens the item description through
                        // saleitemShowClick_ItemClickEvent.
                        var itemResources = GetSpriteResources( string.Empty + saleitem.HumItems.Items.Source , "Items" );
                        item.gameObject.GetComponent<Image>().overrideSprite = itemResources;
                        item.gameObject.AddComponent( itemClickCtrl );
                        var clickCtrl = item.gameObject.GetComponent<ItemClickCtrl>();
                        clickCtrl.sender = saleitem;
                        clickCtrl.ItemClickEvent += saleitemShowClick_ItemClickEvent;
                    }
                    //物质遮罩
                    if( item.gameObject.name == "ItemMask" )
                    {
                        var spriteMask = item.gameObject.GetComponent<SpriteRenderer>();
                        var animatorMask = item.gameObject.GetComponent<Animator>();
                        // Only the SpriteRenderer is switched off. The Animator that was read is
                        // left as it is.
                        if( spriteMask != null )
                        {
                            spriteMask.enabled = false;
                        }
                    }
                    //物质图标背景
                    if( item.gameObject.name == "ItemIconbg" )
                    {
                        var texture = whiteTexture;
                        // The background colour follows GetAddPoint: 0 white, 1 green, 2 yellow, 3
                        // red, and 4 or more pink. A negative value keeps the white default set
                        // above.
                        var addPoint = GetAddPoint( itemHum );
                        if( addPoint == 0 )
                        {
                            texture = whiteTexture;
                        }
                        else if( addPoint == 1 )
                        {
                            texture = greenTexture;
                        }
                        else if( addPoint == 2 )
                        {
                            texture = yellowTexture;
                        }
                        else if( addPoint == 3 )
                        {
                            texture = redTexture;
                        }
                        else if( addPoint >= 4 )
                        {
                            texture = pinkTexture;
                        }
                        item.gameObject.GetComponent<Image>().sprite = texture;
                    }
                    //购买按钮
                    if( item.gameObject.name == "btnBuy" )
                    {
                        item.gameObject.AddComponent( itemClickCtrl );
                        var clickCtrl = item.gameObject.GetComponent<ItemClickCtrl>();
                        // The seller is matched to the player by character name. An item that is
                        // not the player's gets the bid action.
                        if(saleitem.Saler==GameSettings.humData.sChrName )
                        {
                            // The player's own listing cannot be taken back in its first 24 hours
                            // and gets no click handler during that time. For example, 5.5 hours
                            // after listing, TotalHours truncates to 5 and the button reads 剩19小时.
                            if( (DateTime.Now - saleitem.AddTime).TotalHours < 24 )
                            {
                                item.gameObject.GetComponentInChildren<Text>().text = "剩" + (24-(int) (DateTime.Now - saleitem.AddTime).TotalHours)+ "小时";
                            }
                            else
                            {
                                // After 24 hours the button becomes a retrieve action that sends
                                // CancleSaleItem with this sale. It also passes the button object,
                                // so the handler can hide the button.
                                item.gameObject.GetComponentInChildren<Text>().text = "取回";
                                clickCtrl.sender = saleitem;
                                clickCtrl.ItemClickEvent += CancleSaleItem;
                                clickCtrl.senderGameObject = item.gameObject;
                            }
                        }
                        else
                        {
                            item.gameObject.GetComponentInChildren<Text>().text = "拍下";
                            clickCtrl.sender = saleitem;
                            clickCtrl.ItemClickEvent += saleitemClick_ItemClickEvent;
                            clickCtrl.senderGameObject = item.gameObject;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// The same hover handler serves inventory and auction items. isInSale picks which tooltip
    /// builder reads the sender.
    /// </summary>
    private void itemClick_MouseEnterEvent( object sender )
    {
        if( !isInSale )
        {
            ShowItemToolTips( sender );
        }
        else
        {
            ShowSaleItemToolTips( sender );
        }
    }
    /// <summary>
    /// 退出自己物品
    /// </summary>
    /// <param name="sender"></param>
    private void itemClick_MouseExitEvent( object sender )
    {
        // Hiding always uses key "0", whatever item the pointer left.
        HideItemToolTips( "0" );
    }

    private void DressitemClick_MouseEnterEvent( object sender )
    {
        // The sender must be a boxed int holding the dressed slot index, or the cast throws. The
        // tooltip is keyed by that index as text.
        int index = ( int )( sender );
        ShowDressItemToolTips( index.ToString() );
    }
    /// <summary>
    /// 获取拍卖行物品总数
    /// </summary>
    /// <param name="eb"></param>
    private void OnGetSaleListCountResult( EventBase eb )
    {
        // The reply is the number of listings that match the current filters. It is stored for the
        // later page build and the paging buttons.
        SaleTotalCount = ( int )eb.eventValue;
        Debug.Log( "总数为：" + SaleTotalCount );
        // With 10 or fewer listings there is only one page, so a page index left over from an
        // earlier search is reset to 0.
        if( SaleTotalCount <= 10 )
        {
            AppConst.PageIndex = 0;
        }
        GetSalePageInfo( AppConst.PageIndex , SaleTotalCount );
        var saleType = new SaleType( );
        saleType.PageIndex = AppConst.PageIndex;
        saleType.TypeId = AppConst.SaleType;
        saleType.ItemLevel = AppConst.ItemLevel;
        saleType.ItemName = AppConst.ItemName;
        Debug.Log( "获取类型为：" + saleType.TypeId + "页数为:" + saleType.PageIndex );
        // Requests the page for the same filters that produced the count. OnGetSaleListResult
        // handles the reply.
        Game.SendMessage( Operations.GetSaleList( saleType ) );
    }

    /// <summary>
    /// Works with a fixed page size of 10. It shows or hides the previous and next buttons and
    /// stores the target page index in each button's sender.
    /// </summary>
    private void GetSalePageInfo( int pageIndex , int TotalCount )
    {
        //上一页下一页全部页数
        //显示上一页
        var clickCtrlBtnLast = btnLast.GetComponent<ItemClickCtrl>();
        // This runs for every count reply and page reply. Removing the handler before adding it
        // keeps exactly one subscription, so a click sends only one request.
        clickCtrlBtnLast.ItemClickEvent -= GetLastSaleListPage;
        clickCtrlBtnLast.ItemClickEvent += GetLastSaleListPage;

        //显示下一页
        var clickCtrlBtnNext = btnNext.GetComponent<ItemClickCtrl>();
        clickCtrlBtnNext.ItemClickEvent -= GetNextSaleListPage;
        clickCtrlBtnNext.ItemClickEvent += GetNextSaleListPage;

        double pageSumIndex = 0;
        //总数
        if( TotalCount > 0 )
        {
            // Rounds the page count up. For example, 25 listings give 2.5 and then 3 pages, while
            // 20 listings give exactly 2 pages and are not rounded.
            pageSumIndex = TotalCount/10d;
        }
        //得到分页总数
        if( pageSumIndex > ( int ) pageSumIndex )
        {
            pageSumIndex += 1;
        }
        // With at most one page, both buttons are hidden and their targets reset to 0. The checks
        // below can still turn a button back on for a page index beyond the first.
        if( pageSumIndex<=1 )
        {
            clickCtrlBtnLast.sender = 0;
            clickCtrlBtnNext.sender = 0;
            btnLast.SetActive( false );
            btnNext.SetActive( false );
        }else
        {
            btnLast.SetActive( true );
            btnNext.SetActive( true );
        }
        if( pageIndex == 0 )
        {
            btnLast.SetActive( false );
        }else
        {
            int lastIndex = pageIndex - 1;
            clickCtrlBtnLast.sender = lastIndex;
            btnLast.SetActive( true );
        }
        // On page 2 of 3 pages (index 2 == 3 - 1) next is hidden. With no listings the page count
        // is 0, which also hides it.
        if( pageIndex == ( int )pageSumIndex-1 || (int)pageSumIndex==0 )
        {
            btnNext.SetActive( false );
        }
        else
        {
            int nextIndex = pageIndex + 1;
            clickCtrlBtnNext.sender = nextIndex;
            btnNext.SetActive( true );
        }
    }
    /// <summary>
    /// 获取上一页拍卖行数据
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="parent"></param>
    private void GetLastSaleListPage( object sender , GameObject parent )
    {
        // The sender is the page index that GetSalePageInfo stored, one below the current page.
        // Negative values are clamped to the first page.
        AppConst.PageIndex = (int) sender;
        if( AppConst.PageIndex<0 )
        {
            AppConst.PageIndex = 0;
            btnLast.SetActive( false );
        }
        var salType = new SaleType( ) {PageIndex= AppConst.PageIndex,TypeId=AppConst.SaleType,ItemName=AppConst.ItemName,ItemLevel=AppConst.ItemLevel };
        // Paging sends the page request directly and skips the count request, so SaleTotalCount
        // from the last search still drives the buttons.
        Game.SendMessage( Operations.GetSaleList( salType ) );
        ShowLoading();
    }

    /// <summary>
    /// 获取下页拍卖行数据
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="parent"></param>
    private void GetNextSaleListPage( object sender , GameObject parent )
    {
        // The sender is the next page index stored by GetSalePageInfo. The request carries the
        // same category, name and level filters as the search.
        AppConst.PageIndex = ( int ) sender;
        if( AppConst.PageIndex < 0 )
        {
            AppConst.PageIndex = 0;
            btnLast.SetActive( false );
        }
        var salType = new SaleType( ) {PageIndex = AppConst.PageIndex,TypeId =AppConst.SaleType,ItemName = AppConst.ItemName,ItemLevel=AppConst.ItemLevel };
        Game.SendMessage( Operations.GetSaleList( salType ) );
        ShowLoading();
    }

    /// <summary>
    /// 查看物品信息
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="parent"></param>
    private void saleitemShowClick_ItemClickEvent( object sender , GameObject parent )
    {
        // Opens the description for an auction listing. Setting isInSale and clearing isInhumData
        // puts the description into sale mode, and temSale keeps the listing for later actions.
        if( sender != null  )
        {
            var sale = sender as Sale;
            if( sale != null  )
            {
                panelItemDesc.SetActive( true );
                isInhumData = false;
                isInSale = true;
                temHumItems = sale.HumItems;
                temSale = sale;
                // Writes the asking price into the item's Price field before the description is
                // built. This changes the Items instance that this Sale holds.
                temHumItems.Items.Price = sale.Diamond;
                ShowItemDesc( );
            }
        }
    }
    private void saleitemClick_ItemClickEvent( object sender , GameObject senderGameObject )
    {
        if( sender != null  )
        {
            var sale = sender as Sale;
            if( sale != null  )
            {
                // Keeps the selected listing in temHumItems and temSale, which BuySaleItem reads.
                // The confirm dialog is opened with mode 0 and shows the price in red.
                temHumItems = sale.HumItems;
                temSale = sale;
                ShowConfirmFrm( temHumItems , "你确认要拍下该物品么？这将花费" +"<color=red>"+sale.Diamond+"</color>"+ "钻石" , 0 );
               
            }
        }
    }
    /// <summary>
    /// 拍下物品
    /// </summary>
    private void BuySaleItem()
    {
        // Checks are made on the client in this order: an item must be selected, the player may
        // not buy their own listing, and the player's diamonds must cover the price.
        if( temHumItems != null )
        {
            if( temSale.Saler==GameSettings.humData.sChrName )
            {
                UnitySingleton<FlotingTextPanel>.Instance.Emit( "不能拍下自己的物品！" );
            }
            else if( GameSettings.humData.nGameDiamond >= temSale.Diamond )
            {
                // Marks the player's index as the buyer before the sale is sent. The result of the
                // purchase is not handled in this method.
                temSale.Buyer = GameSettings.humData.nIdx;
                Game.SendMessage( Operations.BuySaleItem( temSale ) );
                panelItemDesc.SetActive( false );
            }
            else
            {
                UnitySingleton<FlotingTextPanel>.Instance.Emit( "你的钻石不足！" );
            }
            
        }
    }

    /// <summary>
    /// 取回物品（拍卖和邮递）
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="senderGameObject"></param>
    private void CancleSaleItem( object sender , GameObject senderGameObject )
    {
        
        if( senderGameObject != null )
        {
            // Hides the button before the request is sent, so the same listing cannot be sent
            // again from this row.
            senderGameObject.SetActive( false );
        }
        if( sender != null  )
        {
            var sale = sender as Sale;
            if( sale != null  )
            {
                Game.SendMessage( Operations.CancleSaleItem( sale ) );

            }
        }
    }
    #endregion

    #region 拍卖行其他操作

    /// <summary>
    /// 上架物品
    /// </summary>
    public void PutItemToSale( )
    {
        Debug.Log( "PutItemToSale" );
        // Validation stops at the first failure. The order is: bound item, quantity of at least 1,
        // price of at least 1, at least 1 diamond for the fee, and quantity within the stack.
        if( temHumItems.Locked == 1 )
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("<color=yellow>绑定的装备不能拍卖!</color>");
            return;
        }
        var sale = new Sale();
        var itemInSale = new HumItems( );
        // The alert label is found by name, so the listing panel must be active when this runs.
        var alertMessage = GameObject.Find( "lblItemSaleAlertMessage" ).GetComponent<Text>();
        int numInSale = 0;
        int priceInSale = 0;
        if( txtItemInSaleNum.text!=string.Empty )
        {
            numInSale = Convert.ToInt32( txtItemInSaleNum.text.Trim( ) );
        }
        if( txtItemInSalePrice.text != string.Empty )
        {
            priceInSale = Convert.ToInt32(txtItemInSalePrice.text.Trim());
        }
        if( numInSale < 1 )
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit( "数量必须大于等于1" );
            return;
        }
        if( priceInSale < 1 )
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit( "价格必须大于等于1" );
            return;
        }
        if( GameSettings.humData.nGameDiamond < 1 )
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit( "手续费需要1钻石" );
            return;
        }
        if( numInSale > temHumItems.Count )
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit( "数量超过了该物品的数目" );
            return;
        }
        // Listing the whole stack sends the existing item object marked with StoreWhere -3. A
        // partial listing splits the stack instead.
        if( numInSale == temHumItems.Count )
        {
            temHumItems.StoreWhere = -3;
            sale.HumItems = temHumItems;
        }
        else
        {
            // Takes the listed amount off the local stack and sends a new item with the same ids
            // and only that amount. For example, listing 3 from a stack of 10 leaves 7 locally and
            // sends a count of 3.
            temHumItems.Count -= numInSale;
            itemInSale.HumIdx = temHumItems.HumIdx;
            itemInSale.Idx = temHumItems.Idx;
            itemInSale.IsNew = true;
            itemInSale.ItemIdx = temHumItems.ItemIdx;
            itemInSale.Items = temHumItems.Items;
            itemInSale.StoreWhere = -11;    //-11表示拍卖行
            itemInSale.Count = numInSale;
            sale.HumItems = itemInSale;
            
        }
        sale.Diamond = priceInSale;
        sale.Saler = GameSettings.humData.sChrName;
        // The listing time comes from the client clock. OnGetSaleListResult uses it for the
        // 24-hour retrieve rule.
        sale.AddTime = DateTime.Now;
        Game.SendMessage(Operations.PutItemInSale(sale));
        ClosepanelPutItemInSale();
        panelItemDesc.SetActive(false);
        // ShowPanelCity hides panelSale among others, so ShowPanelSale has to come after it to
        // reopen the auction view.
        ShowPanelCity();
        ShowPanelSale();
        AppConst.PageIndex = 0;

        // Clears every other item mode and leaves auction mode on, so later hovers and clicks use
        // the auction behaviour.
        isInhumData = false;
        isInPackage = false;
        isInSell = false;
        isInshop = false;
        isInstore = false;
        isInSale = true;
    }

    /// <summary>
    /// 显示上架拍卖行物品panel
    /// </summary>
    public void ShowpanelPutItemInSale( )
    {
        // Rejects bound items and StdMode 13 or 43 before the listing panel opens, using the same
        // message as PutItemToSale for bound items.
        if( temHumItems.Locked == 1 )
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("<color=yellow>绑定的装备不能拍卖!</color>");
            return;
        }
        if( temHumItems.Items.StdMode == 13 || temHumItems.Items.StdMode == 43 )
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit( "<color=yellow>特殊物品不能拍卖!</color>" );
            return;
        }
        HideItemDesc();
        panelPutItemInSale.SetActive(true);
        if (temHumItems != null)
        {
            // The icon image is found by name, which only works because the panel was activated
            // just above.
            var imageSaleItem = GameObject.Find("ImageSaleItemIcon").GetComponent<Image>();
            var itemResources = GetSpriteResources(string.Empty + temHumItems.Items.Source, "Items");
            imageSaleItem.overrideSprite = itemResources;
            RectTransform imageSaleItemRectTransform = GameObject.Find("ImageSaleItemIcon").GetComponent<RectTransform>();
            // Sizes the icon to the pixel size of the sprite's texture.
            imageSaleItemRectTransform.sizeDelta = new Vector2(itemResources.texture.width, itemResources.texture.height);
            // Pre-fills the quantity with the whole stack, so confirming without editing lists
            // every unit.
            txtItemInSaleNum.text = temHumItems.Count.ToString();
           
        }
    }
    /// <summary>
    /// 关闭上架拍卖行物品panel
    /// </summary>
    public void ClosepanelPutItemInSale( )
    {
        panelPutItemInSale.SetActive( false );
    }

    /// <summary>
    /// Toggles auction mode and turns off sell and transfer modes. Only Windows and macOS
    /// standalone players and the Windows editor change the cursor, to show which mode is active.
    /// </summary>
    public void SaleItem()
    {
        isInSale = isInSale ? false : true;
        isInSell = false;
        isInChangeLuck = false;
        //windows player, os x player or windows editor
        if( Application.platform == RuntimePlatform.WindowsPlayer
           || Application.platform == RuntimePlatform.OSXPlayer
           || Application.platform == RuntimePlatform.WindowsEditor )
        {
            if(!isInSale )
            {
                Cursor.SetCursor(cursorTexture, new Vector2(0, 0), CursorMode.Auto);
            }
            else
            {
                Cursor.SetCursor(saleCursorTexture, new Vector2(0, 0), CursorMode.Auto);
            }
        }
    }
    #endregion

    #region

    /// <summary>
    /// Shows the city panel and hides the other main panels. Callers that want one of those panels
    /// must open it after this call, as PutItemToSale does.
    /// </summary>
    public void ShowPanelCity()
    {
        panelCity.SetActive(true);
        panelMineral.SetActive(false);
        panelPowerEquipItem.SetActive(false);
        panelSale.SetActive(false);
        HideJJCList();
        storeUI.SetActive(false);
        shopUI.SetActive(false);
        panelScenes.SetActive(false);
        panelSkill.SetActive(false);
        panelTopLevel.SetActive(false);
        panelItemDesc.SetActive(false);
        panelPowerEquipItem.SetActive(false);
        CloseIap();
        PanelGuild.SetActive(false);
        panelGM.SetActive(false);
        panelSign.SetActive(false);
        panelClearItem.SetActive(false);
        panelHelp.SetActive(false);
        PanelTeamList.SetActive(false);
        panelVip.SetActive(false);
        PanelMessage.SetActive(false);
        PanelGameSettings.SetActive(false);
    }

    private void ClosePanelCity()
    {
        panelCity.SetActive(false);
    }
    #endregion

    #region 人物管理
    public void ReturnHumList()
    {
        // Loads the scene at build index 1 asynchronously. No progress or completion is tracked
        // here.
        SceneManager.LoadSceneAsync(1);
    }
    #endregion

    #region
   
    private void OnGetSignResult(EventBase eb)
    {
        // The sign-in reply is only a success flag. On success the character data is refreshed to
        // show the new items, and on failure a once-per-day message is shown.
        bool result = (bool)eb.eventValue;
        if (result == true)
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("领取物品成功！");
            FreshHumData();
        }
        else
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("每天只能领取一次！");
        }

    }
    public void HumSign()
    {
        // The request carries only the character index. The server decides whether a reward can
        // still be claimed today.
        Game.SendMessage(Operations.HumSign(new HumSign() { HumIdx = GameSettings.humData.nIdx }));
    }

    /// <summary>
    /// 显示签到界面
    /// </summary>
    public void ShowPanelSign()
    {
        panelSign.SetActive(true);
         GameObject imgVIPItem1 = GameObject.Find("imgVIPItem1"); //6转
         GameObject imgVIPItem2 = GameObject.Find("imgVIPItem2");//幸运
         // These four objects are cached in fields on first use. GameObject.Find skips inactive
         // objects, so after they are hidden below they could not be found again by name.
         if (imgVIPItem3 == null) imgVIPItem3 = GameObject.Find("imgVIPItem3");//特戒
         if (imgVIPItem4 == null) imgVIPItem4 = GameObject.Find("imgVIPItem4");//中阶瓶
         GameObject txtVipItemNum1 = GameObject.Find("txtVipItemNum1");
         GameObject txtVipItemNum2 = GameObject.Find("txtVipItemNum2");
        if (txtVipItemNum3 == null) txtVipItemNum3 = GameObject.Find("txtVipItemNum3");
        if (txtVipItemNum4 == null) txtVipItemNum4 = GameObject.Find("txtVipItemNum4");
        // The VIP level is derived from nBindGold by GetVipLevel. Every reward count below follows
        // from this level or from the character level.
        int vipLevel = GetVipLevel(GameSettings.humData.nBindGold);
        int itemNum2 = 0;
        if (vipLevel == 1 || vipLevel == 2)
         {
             itemNum2 = 0;
         }
         else if (vipLevel == 3 || vipLevel == 4)
         {
             itemNum2 = 0;
         }
         else if(vipLevel >= 5)
         {
             // Only VIP 5 and above gets this reward, and the label shows ten times the excess
             // over 4. For example, VIP 7 gives 3 and shows 30.
             itemNum2 = vipLevel - 4;
         }
        txtVipItemNum2.GetComponent<Text>().text = (itemNum2 * 10) + string.Empty;
        int itemNum1 = 2;
        // The count rises by 5 for each band of 100 levels. For example, level 99 gives 10, level
        // 350 gives 25, and level 1000 gives 55. Above 1000 the initial value of 2 is kept.
        if(GameSettings.humData.ablility.Level < 100)
        {
            itemNum1 = 10;
        }
        else if (GameSettings.humData.ablility.Level <= 200)
        {
            itemNum1 = 15;
        }else if (GameSettings.humData.ablility.Level <= 300)
        {
            itemNum1 = 20;
        }
        else if (GameSettings.humData.ablility.Level <= 400)
        {
            itemNum1 = 25;
        }
        else if (GameSettings.humData.ablility.Level <= 500)
        {
            itemNum1 = 30;
        } else if (GameSettings.humData.ablility.Level <= 600)
        {
            itemNum1 = 35;
        }
        else if (GameSettings.humData.ablility.Level <= 700)
        {
            itemNum1 = 40;
        }
        else if (GameSettings.humData.ablility.Level <= 800)
        {
            itemNum1 = 45;
        }
        else if (GameSettings.humData.ablility.Level <= 900)
        {
            itemNum1 = 50;
        }
        else if (GameSettings.humData.ablility.Level <= 1000)
        {
            itemNum1 = 55;
        }
        
        txtVipItemNum1.GetComponent<Text>().text = itemNum1+string.Empty;


        // VIP 3 or 4 gives 2, each level from 5 to 9 gives one less than its level minus 1 (5
        // gives 3, 9 gives 7), VIP 10 and above gives 8, and lower levels keep 1.
        int itemNum3 = 1;
        if (vipLevel == 3 || vipLevel == 4)
        {
             itemNum3 = 2;
        }
        if (vipLevel == 5)
        {
            itemNum3 = 3;
        }
        if (vipLevel == 6)
        {
            itemNum3 = 4;
        }
        if (vipLevel == 7)
        {
            itemNum3 = 5;
        }
        if (vipLevel == 8)
        {
            itemNum3 = 6;
        }
        if (vipLevel == 9)
        {
            itemNum3 = 7;
        }
        if (vipLevel >= 10)
        {
            itemNum3 = 8;
        }
        // The last two rewards are hidden below VIP 5. From VIP 5 the fourth count is the VIP
        // level minus 4, the same base as the second reward.
        if(vipLevel<5)
        {
            imgVIPItem3.SetActive( false );
            imgVIPItem4.SetActive( false );
        }else
        {
            imgVIPItem3.SetActive( true );
            imgVIPItem4.SetActive( true );
            txtVipItemNum3.GetComponent<Text>().text = itemNum3 + string.Empty;
            txtVipItemNum4.GetComponent<Text>().text = (vipLevel - 4) + string.Empty;

        }
        
    }
    /// <summary>
    /// 关闭签到界面
    /// </summary>
    public void ClosePanelSign()
    {
        panelSign.SetActive(false);
    }
    #endregion

    #region 装备



    #region 翅膀合成，转生
    private void OnGetMakeFlyResult(EventBase eb)
    {
        // A successful wing craft refreshes the package with ShowPackage(true). The other crafting
        // results below use false.
        bool result = (bool)eb.eventValue;
        if (result)
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("<color=yellow>合成翅膀成功！</color>");
            ShowPackage(true);
        }
        else
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("<color=red>合成翅膀失败！</color>");
            
        }
    }
    /// <summary>
    /// 合成翅膀
    /// </summary>
    public void MakeFly(int type)
    {
        // The type selects which craft to perform. Its values come from the UI buttons that call
        // this method.
        Game.SendMessage(Operations.MakeFly(new MakeFly() { HumIdx = GameSettings.humData.nIdx,Type=type }));
    }
    #endregion

    #region 合成书籍
    /// <summary>
    /// 合成书籍
    /// </summary>
    public void GatherBook()
    {
        // The 50-diamond check runs only on the client. Its message goes to the mineral panel
        // label instead of the floating text used by the other crafts.
        if (GameSettings.humData.nGameDiamond < 50)
        {
            lblDigMineral.text = "合成书籍需要50钻石！";
        }
        else
        {
            Game.SendMessage(Operations.MakeBook(GameSettings.humData.nIdx));
        }
    }
    //专精合成
    private void OnGetMakeBookResult(EventBase eb)
    {
        bool result = (bool)eb.eventValue;
        if (result)
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("<color=yellow>合成书籍成功！</color>");
            ShowPackage(false);
            
        }
        else
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("<color=red>你合成书籍失败！</color>");
        }

    }

    #endregion

    #region 合成装备碎片
    /// <summary>
    /// 合成装备碎片
    /// </summary>
    public void GatherEqip()
    {
        // Unlike the book, ring and upgrade crafts, this request is sent without a diamond check
        // on the client.
        Game.SendMessage(Operations.MakeEquip(GameSettings.humData.nIdx));
    }
    //合成碎片
    private void OnGetMakeEquipResult(EventBase eb)
    {
        bool result = (bool)eb.eventValue;
        if (result)
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("<color=yellow>合成碎片成功！</color>");
            ShowPackage(false);
           
        }
        else
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("<color=red>合成碎片失败！</color>");
        }
    }
    #endregion

    #region 合成特戒
    public void GatherSpecial()
    {
        // Requires at least 50 game diamonds on the client. Bound diamonds are not counted here.
        if (GameSettings.humData.nGameDiamond < 50)
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("合成特戒需要50钻石！");
        }
        else
        {
            Game.SendMessage(Operations.MakeSpecial(GameSettings.humData.nIdx));
        }
    }
    private void OnGetMakeSpecialResult(EventBase eb)
    {
        bool result = (bool)eb.eventValue;
        if (result)
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("<color=yellow>合成特戒成功！</color>");
            ShowPackage(false);
        }
        else
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("<color=red>合成特戒失败！</color>");
        }
    }
    #endregion

    #region 特戒升级
    public void GatherSpecialUp()
    {
        // Uses the same 50 game-diamond check as the craft above before the request is sent.
        if (GameSettings.humData.nGameDiamond < 50)
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("特戒升级需要50钻石！");
        }
        else
        {
            Game.SendMessage(Operations.MakeSpecialUp(GameSettings.humData.nIdx));
        }
    }
    private void OnGetMakeSpecialUpResult(EventBase eb)
    {
        bool result = (bool)eb.eventValue;
        if (result)
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("<color=yellow>特戒升级成功！</color>");
            ShowPackage( false );
        }
        else
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("<color=red>特戒升级失败！</color>");
        }
    }
    #endregion

    #region 培养装备
    /// <summary>
    /// 培养装备
    /// </summary>
    public void GatherXunzhang()
    {
        // The dropdown is found by name, so its panel must be active. Its selected index is sent
        // as nIdx together with the character name.
        Dropdown ddlXunzhang = GameObject.Find("ddlXunzhang").GetComponent<Dropdown>();
        // Each attempt needs at least 100 nIncSpell on the client.
        if (GameSettings.humData.nIncSpell < 100)
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit(" 特戒培养需要100荣誉一次！");
        }
        else
        {
            Game.SendMessage(Operations.MakeXunzhang(new HumDataIndex() { sChrName = GameSettings.humData.sChrName, nIdx = ddlXunzhang.value }));
        }
    }
    private void OnGetMakeXunzhangResult(EventBase eb)
    {
        bool result = (bool)eb.eventValue;
        if (result)
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("<color=yellow> 特戒培养成功！</color>");
            // A success refreshes the equipped-item view instead of the package.
            ShowDress( );
        }
        else
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("<color=red> 特戒培养失败！</color>");
        }
    }

    #endregion

    #region 传承
    /// <summary>
    /// 传承
    /// </summary>
    public void ChangeLuckItem()
    {
        // Toggles transfer mode and turns off sell and auction modes. The cursor changes only on
        // the desktop platforms listed below.
        isInChangeLuck = isInChangeLuck ? false : true;
        isInSell = false;
        isInSale = false;
        //windows player, os x player or windows editor
        if( Application.platform == RuntimePlatform.WindowsPlayer
            || Application.platform == RuntimePlatform.OSXPlayer
            || Application.platform == RuntimePlatform.WindowsEditor )
        {
            if( !isInChangeLuck )
            {
                Cursor.SetCursor( cursorTexture , new Vector2( 0 , 0 ) , CursorMode.Auto );
            }
            else
            {
                Cursor.SetCursor( changeLuckCursorTexture , new Vector2( 0 , 0 ) , CursorMode.Auto );
            }
        }
    }

    public void ChangeItemLuckToNewItem()
    {
        // Passes if either balance is at least 50. For example, 10 game diamonds with 60 bound
        // diamonds is enough, and only 40 of each is rejected.
        if (GameSettings.humData.nGameDiamond < 50&& GameSettings.humData.nBindDiamond < 50)
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("<color=red>传承需要50钻石[绑钻]！</color>");
            return;
        }
        // Opens the confirm dialog in mode 3 for the selected target item. The mode flags below
        // are set as soon as the dialog opens, before any answer.
        ShowConfirmFrm(temHumItems, "你确认要把幸运值/强化传承到" + "<color=red>"+ temHumItems.Items.Name +"</color>"+ "上吗？", 3);
         
        AppConst.PageIndex = 0;

        isInhumData = false;
        isInPackage = false;
        isInSell = false;
        isInshop = false;
        isInstore = false;
        isInSale = false;
        isInChangeLuck = true;

    }
  
    /// <summary>
    /// 传承面板
    /// </summary>
    public void ShowChangeLuckPanel()
    {
        if (panelChangeLuckItem != null)
        {
            panelChangeLuckItem.SetActive(true);

            if (temHumItems != null)
            {
                // The icons are found by name, so they depend on the panel being activated above.
                var imageChangeLuckItem = GameObject.Find("ImageChangeLuckItemIcon").GetComponent<Image>();
                var itemResources = GetSpriteResources(string.Empty + temHumItems.Items.Source, "Items");
                imageChangeLuckItem.overrideSprite = itemResources;
                RectTransform imageChangeLuckItemRectTransform = GameObject.Find("ImageChangeLuckItemIcon").GetComponent<RectTransform>();
                imageChangeLuckItemRectTransform.sizeDelta = new Vector2(itemResources.texture.width, itemResources.texture.height);

                GameObject imageOldLuckItem = GameObject.Find("ImageOldLuckItemIcon");

                bool isFind = false;
                HumItems luckItems = null;
                int dressOnIndex = 1;

                // ringindex receives the out value of IfDressOnSameItem but is not read
                // afterwards.
                string ringindex = "0";
                // Maps the target item's StdMode to the StoreWhere number of the matching equipped
                // slot. Kinds that allow two slots check with GameData.IfDressOnSameItem and
                // choose between slot 6 or 7, or slot 3 or 5.
                switch (temHumItems.Items.StdMode)
                {
                    case 5:
                        dressOnIndex = 8;
                        break;
                    case 6:
                        dressOnIndex = 8;
                        break;
                    //头盔
                    case 10:
                        dressOnIndex = 4;
                        break;
                    //头盔
                    case 11:
                        dressOnIndex = 4;
                        break;
                    //武器
                    case 15:
                        dressOnIndex = 1;
                        break;
                    //武器
                    case 16:
                        dressOnIndex = 1;
                        break;
                    //项链
                    case 17:
                        dressOnIndex = 8;
                        break;
                    case 19://戒指1
                        dressOnIndex = 2;
                        break;
                    case 20://戒子2
                        dressOnIndex = 2;
                        break;
                    case 21://戒子3
                        dressOnIndex = 2;
                        break;
                    case 22:
                        if (GameData.IfDressOnSameItem(6, out ringindex))
                        {
                            dressOnIndex = 6;
                        }
                        else
                        {
                            dressOnIndex = 7;
                        }
                        break;
                    case 23:
                        if (GameData.IfDressOnSameItem(6, out ringindex))
                        {
                            dressOnIndex = 6;
                        }
                        else
                        {
                            dressOnIndex = 7;
                        }
                        break;//手镯2
                    case 24:
                        if (GameData.IfDressOnSameItem(3, out ringindex))
                        {
                            dressOnIndex = 3;
                        }
                        else
                        {
                            dressOnIndex = 5;
                        }
                        break;
                    case 26:
                        if (GameData.IfDressOnSameItem(3, out ringindex))
                        {
                            dressOnIndex = 3;
                        }
                        else
                        {
                            dressOnIndex = 5;
                        }
                        break;
                    case 30:
                        dressOnIndex = 10;
                        break;
                    case 50:
                        dressOnIndex = 11;
                        break;
                    case 51:
                        dressOnIndex = 12;
                        break;
                    case 52:
                        dressOnIndex = 9;
                        break;
                    case 53:
                        dressOnIndex = 13;
                        break;
                    case 54:
                        dressOnIndex = 14;
                        break;
                    case 56:
                        dressOnIndex = 15;
                        break;
                    default:
                        // Any StdMode not listed maps to 30, which is then looked up like any
                        // other slot number.
                        dressOnIndex = 30;//简化处理
                        break;
                }
                Debug.Log("StoreWhere:" + dressOnIndex);
                // Takes the first equipped item whose StoreWhere matches the slot. If none
                // matches, the old-item icon keeps its previous sprite and only a warning is
                // shown.
                foreach( HumItems item in GameSettings.humDressList )
                {
                    if( item.StoreWhere == dressOnIndex )
                    {
                        luckItems = item;
                        isFind = true;
                        break;
                    }
                }
                if( isFind )
                {
                    imageOldLuckItem.GetComponent<Image>().overrideSprite = GetSpriteResources( string.Empty + luckItems.Items.Source , "Items");
                }
                else
                {
                    UnitySingleton<FlotingTextPanel>.Instance.Emit( "<color=yellow>没有对应的装备可以传承！</color>" );
                }
            }
        }

    }

    /// <summary>
    /// 传承面板关闭
    /// </summary>
    public void CloseChangeLuckPanel()
    {
        panelChangeLuckItem.SetActive(false);
        // Closing the panel refreshes the package with ShowPackage(true).
        ShowPackage(true);
    }
    private void OnChangeLuckResult(EventBase eb)
    {
        // The transfer reply is only a success flag, and neither branch refreshes the item views.
        bool result = (bool)eb.eventValue;
        if (result)
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("<color=yellow>传承成功！</color>");
        }
        else
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("<color=red>传承失败！</color>");
        }
    }

    #endregion

    #region 强化装备
    /// <summary>
    /// 强化面板
    /// </summary>
    public void ShowPowerEquipPanel()
    {
        if (panelPowerEquipItem != null)
        {
            // Hides the item description so the two panels do not overlap. Nothing happens if the
            // panel reference is missing.
            panelItemDesc.SetActive(false);
            panelPowerEquipItem.SetActive(true);
        }
    }

    /// <summary>
    /// 强化面板关闭
    /// </summary>
    public void ClosePowerEquipPanel()
    {
        panelPowerEquipItem.SetActive(false);
    }

    /// <summary>
    /// 强化光标
    /// </summary>
    public void ShowPowerEquipCursor()
    {
        // Toggles upgrade mode and turns off sell, auction and transfer modes. The cursor changes
        // only on the desktop platforms listed below.
        isInPowerEquip = isInPowerEquip ? false : true;
        isInSell = false;
        isInSale = false;
        isInChangeLuck = false;
        //windows player, os x player or windows editor
        if( Application.platform == RuntimePlatform.WindowsPlayer
            || Application.platform == RuntimePlatform.OSXPlayer
            || Application.platform == RuntimePlatform.WindowsEditor )
        {
            if( !isInPowerEquip )
            {
                Cursor.SetCursor( cursorTexture , new Vector2( 0 , 0 ) , CursorMode.Auto );
            }
            else
            {
                Cursor.SetCursor( powerEquipCursorTexture , new Vector2( 0 , 0 ) , CursorMode.Auto );
            }
        }
    }

    /// <summary>
    /// 强化装备
    /// </summary>
    public void PowerEquipSubmit()
    {
        // Sends the item currently held in temHumItems. That item must be selected first, for
        // example through a click in upgrade mode.
        Game.SendMessage(Operations.PowerEquipItem(temHumItems));
    }

    private void OnPowerEquipItemResult(EventBase eb)
    {
        // The reply is the upgraded item, or null on failure. On success it replaces temHumItems,
        // so the next upgrade starts from the new state.
        HumItems result = (HumItems)eb.eventValue;
        if (result != null)
        {
            temHumItems = result;
            UnitySingleton<FlotingTextPanel>.Instance.Emit("<color=yellow>强化装备成功！</color>");
            ShowPackage(false);
        }
        else
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("<color=red>强化装备失败！</color>");
        }
    }
    #endregion

    #endregion

    #region 矿场
    public void ShowMineral()
    {
        // Clears the message left by an earlier craft, such as the diamond warning from
        // GatherBook.
        lblDigMineral.text = string.Empty;
        panelHumData.SetActive(false);
        PackagePanel.SetActive(false);
        storeUI.SetActive(false);
        shopUI.SetActive(false);
        panelScenes.SetActive(false);
        panelSkill.SetActive(false);
        panelTopLevel.SetActive(false);
        panelMineral.SetActive(true);
        panelItemDesc.SetActive(false);
        // The book tab is the one shown each time the mineral panel opens.
        ShowPanelMakeBook();
        
    }
    public void HideMineral()
    {
        panelMineral.SetActive(false);
    }

    /// <summary>
    /// 合成页签：显示选中的合成面板，隐藏其它面板，并标记其页签按钮
    /// </summary>
    private void ShowPanelMake(GameObject panel, GameObject btn)
    {
        // The two arrays run in parallel: the panel at index i belongs to the tab button at index
        // i, so any new tab must be added to both at the same index.
        GameObject[] panels = { PanelMakeFly, PanelMakeFlyUP, PanelMakeBook, PanelMakeEquip, PanelMakeWeapone, PanelMakeSpecial, PanelMakeSpecialUp, PanelMakeXunzhang };
        GameObject[] btns = { btnShowMakeFly, btnShowMakeFlyUp, btnShowMakeBook, btnShowMakeEquip, btnShowMakeWeapone, btnShowMakeSpecial, btnShowMakeSpecialUp, btnShowMakeXunzhang };
        for (int i = 0; i < panels.Length; i++)
        {
            // Only the panel that matches the argument stays active. A panel that is not in the
            // list leaves all eight hidden and every tab unselected.
            panels[i].SetActive(panels[i] == panel);
            btns[i].GetComponent<Image>().overrideSprite = btns[i] == btn ? selectTexture : noSelectTexture;
        }
    }

    public void ShowPanelMakeFly()
    {
        ShowPanelMake(PanelMakeFly, btnShowMakeFly);
    }

    public void ShowPanelMakeFlyUp()
    {
        ShowPanelMake(PanelMakeFlyUP, btnShowMakeFlyUp);
    }

    public void ShowPanelMakeBook()
    {
        ShowPanelMake(PanelMakeBook, btnShowMakeBook);
    }

    public void ShowPanelMakeEquip()
    {
        ShowPanelMake(PanelMakeEquip, btnShowMakeEquip);
    }

    public void ShowPanelMakeWeapone()
    {
        ShowPanelMake(PanelMakeWeapone, btnShowMakeWeapone);
    }

    public void ShowPanelMakeSpecial()
    {
        ShowPanelMake(PanelMakeSpecial, btnShowMakeSpecial);
    }

    public void ShowPanelMakeSpecialUp()
    {
        ShowPanelMake(PanelMakeSpecialUp, btnShowMakeSpecialUp);
    }

    public void ShowPanelMakeXunzhang()
    {
        ShowPanelMake(PanelMakeXunzhang, btnShowMakeXunzhang);
    }
    #endregion
}
