/*
 * Drives three areas of the main game UI: the seven recharge reward chests, the recharge store
 * with its weixin and store-based purchase flows, and the guild panel group. Requests go to the
 * server through Game.SendMessage using Operations builders. The On... handlers receive EventBase
 * replies and update buttons, labels and the purchase mask. A weixin purchase runs in order: a
 * product click parses the amount, a pay-log request is sent, its reply calls the native payment,
 * the result builds a receipt saved in GameSettings and sent for checking, and the check reply
 * clears that receipt and hides the mask. Fields such as iapMoney, iapLogID, prepayidStr and
 * GameSettings.receipt carry state between these steps.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Chat;
using UnityEngine;
using UnityEngine.UI;
using Components.Entities;
using UnityEngine.Purchasing;

public partial class GameMainControl : MonoBehaviour, IChatClientListener, IStoreListener
{
    /// <summary>
    /// Updates the seven reward chest buttons from a server reply. Each state starts at -1, so a
    /// level missing from the reply is treated like an unavailable chest.
    /// </summary>
    private void OnGetMoneyRewardList(EventBase eb)
    {
        int state1 = -1;
        int state2 = -1;
        int state3 = -1;
        int state4 = -1;
        int state5 = -1;
        int state6 = -1;
        int state7 = -1;
        // A null event value disables all seven buttons. A non-null value must be a
        // List<ReWardSign>: any other type makes the as-cast yield null, and the foreach then
        // throws.
        if (eb.eventValue != null)
        {
            List<ReWardSign> rwsigns = eb.eventValue as List<ReWardSign>;
            // Levels outside 1–7 are ignored. If one level appears twice, the later entry's State
            // wins.
            foreach (ReWardSign rws in rwsigns)
            {
                if (rws.RewardLevel == 1)
                {
                    state1 = rws.State;
                }
                if (rws.RewardLevel == 2)
                {
                    state2 = rws.State;
                }
                if (rws.RewardLevel == 3)
                {
                    state3 = rws.State;
                }
                if (rws.RewardLevel == 4)
                {
                    state4 = rws.State;
                }
                if (rws.RewardLevel == 5)
                {
                    state5 = rws.State;
                }
                if (rws.RewardLevel == 6)
                {
                    state6 = rws.State;
                }
                if (rws.RewardLevel == 7)
                {
                    state7 = rws.State;
                }
            }
            // Per chest, -1 disables the button, 0 enables it and starts an endless shake, and 1
            // swaps in the opened sprite and disables it. Any other state leaves the button
            // exactly as it was.
            if (state1 == -1) { btnGetReward1.enabled = false; }
            if (state1 == 0) { btnGetReward1.enabled = true; DoShake(btnGetReward1.GetComponent<Transform>()); }
            if (state1 == 1)
            {
                btnGetReward1.GetComponent<Image>().sprite = GetSpriteResources("baoxiang1open", "UI");
                btnGetReward1.enabled = false;
            }

            if (state2 == -1) { btnGetReward2.enabled = false; }
            if (state2 == 0) { btnGetReward2.enabled = true; DoShake(btnGetReward2.GetComponent<Transform>()); }
            if (state2 == 1)
            {
                btnGetReward2.GetComponent<Image>().sprite = GetSpriteResources("baoxiang2open", "UI");
                btnGetReward2.enabled = false;
            }

            if (state3 == -1) { btnGetReward3.enabled = false; }
            if (state3 == 0) { btnGetReward3.enabled = true; DoShake(btnGetReward3.GetComponent<Transform>()); }
            if (state3 == 1)
            {
                btnGetReward3.GetComponent<Image>().sprite = GetSpriteResources("baoxiang3open", "UI");
                btnGetReward3.enabled = false;
            }

            if (state4 == -1) { btnGetReward4.enabled = false; }
            if (state4 == 0) { btnGetReward4.enabled = true; DoShake(btnGetReward4.GetComponent<Transform>()); }
            if (state4 == 1)
            {
                btnGetReward4.GetComponent<Image>().sprite = GetSpriteResources("baoxiang4open", "UI");
                btnGetReward4.enabled = false;
            }

            if (state5 == -1) { btnGetReward5.enabled = false; }
            if (state5 == 0) { btnGetReward5.enabled = true; DoShake(btnGetReward5.GetComponent<Transform>()); }
            if (state5 == 1)
            {
                btnGetReward5.GetComponent<Image>().sprite = GetSpriteResources("baoxiang5open", "UI");
                btnGetReward5.enabled = false;
            }

            if (state6 == -1) { btnGetReward6.enabled = false; }
            if (state6 == 0) { btnGetReward6.enabled = true; DoShake(btnGetReward6.GetComponent<Transform>()); }
            if (state6 == 1)
            {
                btnGetReward6.GetComponent<Image>().sprite = GetSpriteResources("baoxiang6open", "UI");
                btnGetReward6.enabled = false;
            }

            if (state7 == -1) { btnGetReward7.enabled = false; }
            if (state7 == 0) { btnGetReward7.enabled = true; DoShake(btnGetReward7.GetComponent<Transform>()); }
            if (state7 == 1)
            {
                btnGetReward7.GetComponent<Image>().sprite = GetSpriteResources("baoxiang7open", "UI");
                btnGetReward7.enabled = false;
            }
        }
        else
        {
            btnGetReward1.enabled = false;
            btnGetReward2.enabled = false;
            btnGetReward3.enabled = false;
            btnGetReward4.enabled = false;
            btnGetReward5.enabled = false;
            btnGetReward6.enabled = false;
            btnGetReward7.enabled = false;
        }
    }

    /// <summary>
    /// Builds a preview item for the reward level boxed in sender and opens the item description
    /// panel for it. The cast throws InvalidCastException unless sender is a boxed int.
    /// </summary>
    private void DescrRewardItem(object sender, UnityEngine.GameObject parent)
    {
        // These context flags are set before ShowItemDesc runs, so that method sees this preview
        // state rather than a package, store or sale context.
        isInPackage = false;
        isInstore = false;
        isInSale = false;
        isShowOtherDress = true;
        isInhumData = true;


        int rewardLevel = (int)sender;
        // A fresh HumItems is built on every call, replacing any item previously held in
        // temHumItems.
        temHumItems = new HumItems();
        temHumItems.Items = new Items();
        if (rewardLevel == 1)
        {
            temHumItems.Items.Name = "阿比特(随机属性)";
            temHumItems.Items.Source = 3;
            temHumItems.Items.Job = -1;
            temHumItems.Items.StdMode = 10;
            temHumItems.Items.Desc = "以雷电裁剪的铠甲";
        }
        if (rewardLevel == 2)
        {
            temHumItems.Items.Name = "泪痕裤(随机属性)";
            temHumItems.Items.Source = 6;
            temHumItems.Items.Job = -1;
            temHumItems.Items.StdMode = 51;
            temHumItems.Items.Desc = "传说是女神的眼泪制作的裤子";
        }
        if (rewardLevel == 3)
        {
            temHumItems.Items.Name = "依理逆斯";
            temHumItems.Items.Source = 37;
            temHumItems.Items.Job = -1;
            temHumItems.Items.StdMode = 11;
            temHumItems.Items.Desc = "接受我的复仇之力量吧！增加物理攻击10%";
        }
        if (rewardLevel == 4)
        {
            temHumItems.Items.Name = "依理逆斯的愤怒";
            temHumItems.Items.Source = 38;
            temHumItems.Items.Job = -1;
            temHumItems.Items.StdMode = 16;
            temHumItems.Items.Desc = "借助我的力量喷出愤怒之火！增加魔法攻击10%,防御10%";
        }
        if (rewardLevel == 5)
        {
            temHumItems.Items.Name = "依理逆斯的意志";
            temHumItems.Items.Source = 39;
            temHumItems.Items.Job = -1;
            temHumItems.Items.StdMode = 51;
            temHumItems.Items.Desc = "给信任我的人无限的力量！增加物理攻击10%,防御10%";
        }
        // Level 6 picks a weapon by the character's btJob: 0, 1, 8 and 6 each get their own item.
        // Any other job value falls back to the same item as job 1.
        if (rewardLevel == 6)
        {
            if (GameSettings.humData.btJob == 0)
            {
                temHumItems.Items.Name = "战神之长枪";
                temHumItems.Items.Source = 29;
                temHumItems.Items.Job = 0;
                temHumItems.Items.StdMode = 3;
                temHumItems.Items.StdMode = 53;
                temHumItems.Items.Strength = 1000;
                temHumItems.Items.Dexterity = 1000;
                temHumItems.Items.Vitality = 500;
                temHumItems.Items.Desc = "上来! 我是无敌战神";
            }
            else if (GameSettings.humData.btJob == 1)
            {
                temHumItems.Items.Name = "地神魔杖";
                temHumItems.Items.Source = 28;
                temHumItems.Items.Job = 1238;
                temHumItems.Items.StdMode = 1;
                temHumItems.Items.Strength = 1000;
                temHumItems.Items.Energy = 2000;
                temHumItems.Items.Vitality = 500;
                temHumItems.Items.Desc = "和我作对的都滚回到地府中 ";
            }
            else if (GameSettings.humData.btJob == 8)
            {
                temHumItems.Items.Name = "复仇女神之弓";
                temHumItems.Items.Source = 30;
                temHumItems.Items.Job = 578;
                temHumItems.Items.StdMode = 1;
                temHumItems.Items.Strength = 1000;
                temHumItems.Items.Dexterity = 1000;
                temHumItems.Items.Vitality = 500;
                temHumItems.Items.Desc = "我怨恨的人, 只有用死来赎罪.";
            }
            else if (GameSettings.humData.btJob == 6)
            {
                temHumItems.Items.Name = "风神之剑";
                temHumItems.Items.Source = 27;
                temHumItems.Items.Job = 4527;
                temHumItems.Items.StdMode = 5;
                temHumItems.Items.Strength = 1000;
                temHumItems.Items.Dexterity = 1000;
                temHumItems.Items.Vitality = 500;
                temHumItems.Items.Desc = "借助风的力量，讨伐一切敌人.";
            }
            else
            {
                temHumItems.Items.Name = "地神魔杖";
                temHumItems.Items.Source = 28;
                temHumItems.Items.Job = 1238;
                temHumItems.Items.StdMode = 1;
                temHumItems.Items.Strength = 1000;
                temHumItems.Items.Energy = 2000;
                temHumItems.Items.Vitality = 500;
                temHumItems.Items.Desc = "和我作对的都滚回到地府中 ";
            }
        }
        if (rewardLevel == 7)
        {
            temHumItems.Items.Name = "依理逆斯的盾牌";
            temHumItems.Items.Source = 40;
            temHumItems.Items.StdMode = 53;
            temHumItems.Items.Dexterity = 1000;
            temHumItems.Items.Vitality = 2000;
            temHumItems.Items.Desc = "攻击我吧.我会让你们明白你们的无能！增加防御10%,减少怪物攻击20%";
        }
        // Every level from 3 upward, including values above 7, gets the same fixed block of extra
        // stats. Levels 1 and 2 keep only the base fields set above.
        if (rewardLevel >= 3)
        {
            //稀有属性
            temHumItems.AddAC = 3000;
            temHumItems.AddDC = 3000;
            temHumItems.AddHP = 30000;
            temHumItems.AddMP = 30000;
            temHumItems.AddStrength = 3000;
            temHumItems.AddEnergy = 3000;
            temHumItems.AddDexterity = 3000;
            temHumItems.AddVitality = 3000;
            temHumItems.Hit = 5;
            temHumItems.MagicHit = 5;
            temHumItems.DCRate = 5;
            temHumItems.MCRate = 5;
            temHumItems.CritRate = 5;
            temHumItems.MCritRate = 5;
            temHumItems.DCDamageRate = 5;
            temHumItems.MCDamageRate = 5;
            temHumItems.Luck = 1;
        }
        panelItemDesc.SetActive(true);
        ShowItemDesc();
    }

    /// <summary>
    /// Shakes the transform only along y, up to 10 units, over 3 seconds with 10 vibrations and 90
    /// degrees of randomness, without snapping. SetLoops(-1) repeats it forever, so it runs until
    /// the tween is killed elsewhere.
    /// </summary>
    public void DoShake(Transform tf)
    {
        if (tf != null)
        {
            Tweener tweener = tf.DOShakePosition(3f, new Vector3(0, 10f, 0), 10, 90f, false).SetLoops(-1);
        }
    }

    /// <summary>
    /// Sends a claim request for one chest level, tagged with the current character's nIdx.
    /// </summary>
    private void GetMoneyReward(int rewardLevel)
    {
        ReWardSign rws = new ReWardSign();
        rws.RewardLevel = rewardLevel;
        rws.HumIdx = GameSettings.humData.nIdx;

        OperationRequest op = Operations.GetMoneyReward(rws);
        Game.SendMessage(op);
    }

    /// <summary>
    /// Opens the recharge panel, closes the VIP and sign panels, clears the last result text and
    /// fills the progress slider. It then requests the chest states and rebuilds the product list.
    /// </summary>
    public void ShowIap()
    {
        panelVip.SetActive(false);
        panelSign.SetActive(false);
        panelIap.SetActive(true);
        HideIapMask();
        lblIAPResult.text = string.Empty;
        txtTotalBuyDiamondNum.text = "您已经累计充值了" + GameSettings.humData.nBindDiamond + "钻石！";

        //总奖励额
        int totalReward = 1000;
        //可用奖励额
        int availableReward = 0;

        // Each tier sets both values, so the initial 1000 and 0 are always overwritten. Example:
        // nBindDiamond 800 gives 800 of 7000, so the slider shows 100*800/7000 ≈ 11.43.
        if (GameSettings.humData.nBindDiamond <= 1000)
        {
            availableReward = GameSettings.humData.nBindDiamond;
            totalReward = 7000;
        }
        else if (GameSettings.humData.nBindDiamond <= 5000)
        {
            // The quotient is cast to int before it is multiplied, so the added term is 0 below
            // the tier's upper bound and 1 at it. For example, 3000 gives 2500 of 17500, and
            // exactly 5000 gives 5000.
            availableReward = 2500 + (int)((float)GameSettings.humData.nBindDiamond / 5000) * 2500;
            totalReward = 17500;
        }
        else if (GameSettings.humData.nBindDiamond <= 25000)
        {
            availableReward = 16666 + (int)((float)GameSettings.humData.nBindDiamond / 25000) * 8333;
            totalReward = 85333;
        }
        else if (GameSettings.humData.nBindDiamond <= 50000)
        {
            availableReward = 37500 + (int)((float)GameSettings.humData.nBindDiamond / 50000) * 12500;
            totalReward = 87500;
        }
        else if (GameSettings.humData.nBindDiamond <= 100000)
        {
            availableReward = 80000 + (int)((float)GameSettings.humData.nBindDiamond / 100000) * 20000;
            totalReward = 140000;
        }
        else if (GameSettings.humData.nBindDiamond <= 150000)
        {
            availableReward = 125000 + (int)((float)GameSettings.humData.nBindDiamond / 150000) * 25000;
            totalReward = 175000;
        }
        else if (GameSettings.humData.nBindDiamond <= 200000)
        {
            availableReward = 171428 + (int)((float)GameSettings.humData.nBindDiamond / 200000) * 28571;
            totalReward = 200000;
        }
        else
        {
            availableReward = 200000;
            totalReward = 200000;
        }
        if (SliderTotalDiamond != null)
        {
            // The value is a percentage from 0 to 100, computed in float, so the slider's range
            // must match it.
            SliderTotalDiamond.value = Convert.ToSingle(100f * availableReward / totalReward);
        }
        Game.SendMessage(Operations.GetMoneyRewardList(GameSettings.sCharName));
        LoadProductItemList();
    }

    public void CloseIap()
    {
        panelIap.SetActive(false);
    }

    private void ShowIapMask()
    {
        panelIapMask.SetActive(true);
    }

    private void HideIapMask()
    {
        panelIapMask.SetActive(false);
    }

    /// <summary>
    /// Receives the payment result as a string code: "0" means success, "-2" means cancelled, and
    /// anything else is shown as a failure.
    /// </summary>
    public void weixinpayResult(string s)
    {
        if (s == "0")
        {
            Debug.Log("微信支付成功: ");
            lblIAPResult.text = "微信支付成功！";
            // Wraps the weixin result in an AppleReceipt: TransactionID is the prepay id, and
            // Payload is the sign stored earlier in GameSettings.receipt. The JSON then replaces
            // that stored value.
            AppleReceipt receipt = new AppleReceipt();
            receipt.Store = "weixin";
            receipt.TransactionID = prepayidStr;
            receipt.Payload = GameSettings.receipt;

            string json = UnityEngine.JsonUtility.ToJson(receipt);
            GameSettings.receipt = json;
            // The receipt is saved before it is sent, so it stays in the settings until
            // OnReturnCheckIAPResult clears it.
            GameSettings.SaveXMLSettings();
            SendReceiptDataToServer(GameSettings.iapLogId, json);
        }
        else if (s == "-2")
        {
            lblIAPResult.text = "支付取消";
        }
        else
        {
            lblIAPResult.text = "支付失败";
        }

    }

    /// <summary>
    /// Rebuilds the product rows from ProductList. Each key is the row label and each value is a
    /// numeric string used for the bonus text and the price.
    /// </summary>
    private void LoadProductItemList()
    {
        // GameObject.Find returns only active objects, so the list is left untouched when the
        // panel is hidden or missing.
        GameObject productItermList = GameObject.Find("PanelProductItemList");
        if (productItermList == null)
        {
            return;
        }
        RectTransform tTransform = productItermList.GetComponent<RectTransform>();

        float tHeight = tTransform.sizeDelta.y;

        foreach (Transform child in productItermList.transform)
        {
            // Destroy is deferred to the end of the frame, so the old rows still exist while the
            // new ones are added.
            Destroy(child.gameObject);
        }
        foreach (KeyValuePair<string, string> item in ProductList)
        {
            GameObject itemplate = Instantiate(productItemSources);
            // Setting parent keeps the world transform, which changes the local scale under a
            // scaled UI. The next line resets it to 1.
            itemplate.transform.parent = productItermList.transform;
            RectTransform temProtrans = itemplate.GetComponent<RectTransform>();

            temProtrans.transform.localScale = new Vector3(1, 1, 1);

            foreach (Transform child in itemplate.transform)
            {
                if (child.gameObject.name == "imgyuanbao" && item.Key == "双倍月卡")
                {
                    child.gameObject.GetComponent<Image>().overrideSprite = GetSpriteResources("919", "Items");
                    RectTransform spriteTran = child.gameObject.GetComponent<RectTransform>();
                    spriteTran.sizeDelta = new Vector2(46, 61);
                }
                if (child.gameObject.name == "lblyuanbao")
                {
                    child.gameObject.GetComponent<Text>().text = string.Empty + item.Key;
                }
                if (child.gameObject.name == "lblsend")
                {

                    // The bonus applies only to listed amounts, e.g. "1180" shows 60 bonus
                    // diamonds. Other numbers, and values that fail TryParse, leave the label
                    // empty.
                    string tsss = item.Value;
                    int tyuanbao;
                    int tyumi = 0;
                    bool ishas = false;
                    if (int.TryParse(tsss, out tyuanbao))
                    {
                        if (tyuanbao == 500)
                        {
                            tyumi = 25;
                            ishas = true;
                        }
                        if (tyuanbao == 1180)
                        {
                            tyumi = 60;
                            ishas = true;
                        }
                        if (tyuanbao == 1980)
                        {
                            tyumi = 120;
                            ishas = true;
                        }
                        if (tyuanbao == 5180)
                        {
                            tyumi = 300;
                            ishas = true;
                        }
                        if (tyuanbao == 6480)
                        {
                            tyumi = 400;
                            ishas = true;
                        }
                    }
                    if (ishas)
                    {
                        child.gameObject.GetComponent<Text>().text = "赠送" + tyumi + "钻石";
                    }
                    else
                    {
                        child.gameObject.GetComponent<Text>().text = string.Empty;
                    }
                }
                if (child.gameObject.name == "lblprice")
                {
                    // Integer division by 10 gives the yuan price, e.g. "1180" shows ￥118.
                    // int.Parse throws on a non-numeric value, unlike the TryParse used for the
                    // bonus.
                    child.gameObject.GetComponent<Text>().text = "￥" + int.Parse(item.Value) / 10;
                }
                if (child.gameObject.name == "btnBuyyuanbao")
                {
                    child.gameObject.SetActive(true);
                    child.gameObject.AddComponent(itemClickCtrl);
                    ItemClickCtrl ItemClickCtrl1 = child.gameObject.GetComponent<ItemClickCtrl>();
                    // The click sender is the key with "钻石" removed, e.g. "500钻石" becomes "500",
                    // which the click handler parses as the amount.
                    ItemClickCtrl1.sender = item.Key.Replace("钻石", string.Empty);
                    ItemClickCtrl1.senderGameObject = child.gameObject;
                    ItemClickCtrl1.ItemClickEvent += new ItemClick(productitemClick_ItemClickEvent);
                }
            }
        }
    }

    /// <summary>
    /// Shows the mask first so that no other purchase can be started. On success the mask stays up
    /// until a later result handler hides it.
    /// </summary>
    private void productitemClick_ItemClickEvent(object sender, UnityEngine.GameObject parent)
    {
        if (sender != null)
        {
            ShowIapMask();
            try
            {
                Debug.Log("购买商品：" + sender.ToString());
                // A sender that is not a number, such as a key with no "钻石" amount, throws here
                // and lands in the catch block, which shows an error and removes the mask.
                int buyNumber = int.Parse(sender.ToString().Trim());
                BuyYuanbao(buyNumber);
            }
            catch (Exception ex)
            {
                lblIAPResult.text = "商品购买异常！";
                Debug.Log(ex.ToString());
                HideIapMask();
            }
        }
    }

    /// <summary>
    /// 购买元宝
    /// </summary>
    /// <param name="num"></param>
    public void BuyYuanbao(int num)
    {
        IAPLog log = new IAPLog();
        log.GoodsId = (num + "钻石");
        log.HumIdx = GameSettings.humDataIdx;
        log.Money = num;
        iapMoney = num;
        log.TransactionID = "weixin";
        Game.SendMessage(Operations.CreateWeixinPaylog(log));
        Debug.Log("请求订单编号");
    }

    /// <summary>
    /// Requests a store pay-log for the fixed 300 monthly-card amount. iapMoney is set so that
    /// OnGetCreateIAPLogResult can continue with it.
    /// </summary>
    public void BuyYueka()
    {
        IAPLog log = new IAPLog();
        log.GoodsId = "月卡";
        log.HumIdx = GameSettings.humDataIdx;
        log.Money = 300;
        iapMoney = 300;
        Game.SendMessage(Operations.CreateIAPlog(log));
        Debug.Log("请求订单编号");
    }
    /// <summary>
    /// Continues only when the server returned a positive log id and an amount is pending. A
    /// non-numeric event value makes int.Parse throw.
    /// </summary>
    private void OnGetCreateIAPLogResult(EventBase eb)
    {
        iapLogID = int.Parse(eb.eventValue.ToString());
        Debug.Log("iapLogId:" + iapLogID);
        Debug.Log("iapMoney:" + iapMoney);
        if (iapLogID > 0 && iapMoney > 0)
        {
            BeginBuyIAPItem(iapMoney);
        }
        else
        {
            lblIAPResult.text = "无法产生订单编号，请稍后再试。";
            HideIapMask();
        }
    }
    /// <summary>
    /// Parses the weixin order JSON. An empty reply, or a prepayid of "FALSE", shows the order
    /// error and removes the mask.
    /// </summary>
    private void OnGetCreateWeixinPayLogResult(EventBase eb)
    {
        string weixinpay = eb.eventValue.ToString();
        if (weixinpay != string.Empty)
        {
            WeixinPay weixinpayobj = JsonUtility.FromJson<WeixinPay>(weixinpay);
            if (weixinpayobj.prepayid != "FALSE")
            {
                payloadStr = weixinpayobj.sign;
                prepayidStr = weixinpayobj.prepayid;
                // The noncestr field carries the server's log id, so it must be numeric. Both the
                // field and GameSettings keep it for SendReceiptDataToServer.
                iapLogID = int.Parse(weixinpayobj.noncestr);
                GameSettings.iapLogId = iapLogID;
                // The sign is stored as the pending receipt, and weixinpayResult later puts it
                // into the receipt's Payload.
                GameSettings.receipt = weixinpayobj.sign;
                // The last two entries are the GameObject name and the method name
                // weixinpayResult, passed with the order fields to the native call. Renaming that
                // method breaks the link.
                object[] obj = new object[] { weixinpayobj.prepayid, weixinpayobj.noncestr, weixinpayobj.timestamp, weixinpayobj.sign, "GameLogic", "weixinpayResult" };
                Activity.Call("WeiChatPayReq", obj);
            }
            else
            {
                lblIAPResult.text = "无法产生订单编号，请稍后再试。";
                HideIapMask();
            }
        }
        else
        {
            lblIAPResult.text = "无法产生订单编号，请稍后再试。";
            HideIapMask();
        }
    }
    private void BeginBuyIAPItem(int num)
    {
        // productMoney is ten times the amount, e.g. 500 gives 5000.
        productMoney = num * 10;
        string buyNumber = "60钻石";
        switch (num)
        {
            case 60:
                buyNumber = "60钻石";
                break;
            case 500:
                buyNumber = "500钻石";
                break;
            case 1180:
                buyNumber = "1180钻石";
                break;
            case 1980:
                buyNumber = "1980钻石";
                break;
            case 5180:
                buyNumber = "5180钻石";
                break;
            case 6480:
                buyNumber = "6480钻石";
                break;
            default:
                buyNumber = "10钻石";
                break;
        }
        try
        {
        }
        catch (Exception ex)
        {
            Debug.Log("购买商品失败. " + ex);
            Debug.Log("购买商品失败！");
            HideIapMask();
        }
    }
    private bool IsInitialized()
    {
        return true;
    }
    #region IStoreListener
    /// <summary>
    /// Keeps the store controller. The first product is selected only when the catalog has any
    /// products.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_Controller = controller;
        if (m_Controller.products.all.Length > 0)
        {
            m_SelectedItemIndex = 0;
        }
    }

    private void OnDeferred(Product item)
    {
        Debug.Log("购买延迟: " + item.definition.id);
    }

    /// <summary>
    /// Saves the log id and receipt before sending them for checking. Returning Complete tells
    /// Unity IAP that the purchase is finished.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("购买成功: " + e.purchasedProduct.definition.id);
        m_PurchaseInProgress = false;
        GameSettings.iapLogId = iapLogID;
        GameSettings.receipt = e.purchasedProduct.receipt;
        GameSettings.SaveXMLSettings();
        SendReceiptDataToServer(iapLogID, e.purchasedProduct.receipt);
        return PurchaseProcessingResult.Complete;

    }

    /// <summary>
    /// Sends nothing when the log id is 0 or less, e.g. after OnReturnCheckIAPResult has reset
    /// GameSettings.iapLogId. The parameter hides the field of the same name.
    /// </summary>
    private void SendReceiptDataToServer(int iapLogID, string receipt)
    {
        if (iapLogID > 0)
        {
            CDK cdk = new CDK();
            cdk.sCharName = GameSettings.sCharName;
            cdk.cdk = receipt;
            cdk.Id = iapLogID;
            Game.SendMessage(Operations.CheckIAP(cdk));
        }
    }

    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        Debug.Log("购买失败: " + item.definition.id);
        Debug.Log(r);
        HideIapMask();
        m_PurchaseInProgress = false;
    }

    /// <summary>
    /// Only three failure reasons get specific handling. Any other value logs just the generic
    /// line.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("内购初始化失败!");
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                lblIAPResult.text = "您的手机已经禁用支付，请检查是否允许支付!";
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                Debug.Log("没有可供购买的物品!");
                lblIAPResult.text = "没有可供购买的商品!";
                break;
        }
    }
    #endregion



    /// <summary>
    /// The event value must be a bool. Whatever the result, the saved log id and receipt are
    /// cleared and saved, and the mask is hidden.
    /// </summary>
    private void OnReturnCheckIAPResult(EventBase eb)
    {
        bool IAPResult = (bool)eb.eventValue;
        if (IAPResult)
        {
            lblIAPResult.text = "购买成功！";
            FreshHumData();
            // The first successful purchase sets firstBuy once, saves it, and hides the first-buy
            // VIP button.
            if (!GameSettings.firstBuy)
            {
                GameSettings.firstBuy = true;
                GameSettings.SaveXMLSettings();
                btnFirstBuyVip.SetActive(false);
            }
        }
        else
        {
            lblIAPResult.text = "购买失败，请和客服联系！";
        }
        GameSettings.iapLogId = 0;
        GameSettings.receipt = string.Empty;
        GameSettings.SaveXMLSettings();
        HideIapMask();
    }
    /// <summary>
    /// Each guild Show method activates one sub-panel and deactivates the others, checking each for
    /// null. PanelGuild itself is not checked.
    /// </summary>
    public void ShowGuildPanel()
    {
        PanelGuild.SetActive(true);
        if (PanelGuildHelp != null)
        {
            PanelGuildHelp.SetActive(true);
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
        if (PanelGuildTower != null)
        {
            PanelGuildTower.SetActive(false);
        }
        if (PanelShabake != null)
        {
            PanelShabake.SetActive(false);
        }
        if (PanelShabakeSignList != null)
        {
            PanelShabakeSignList.SetActive(false);
        }
        if (PanelShabakeFight != null)
        {
            PanelShabakeFight.SetActive(false);
        }
    }

    public void HideGuildPanel()
    {
        PanelGuild.SetActive(false);
    }
    //创建新军团
    public void CreateNewGuild(string guildName)
    {
        if (guildName != string.Empty)
        {
            Guild newguild = new Guild();
            newguild.GuildName = guildName;
            newguild.GuildMaster = GameSettings.sCharName;
            newguild.Num = 1;
            OperationRequest op = Operations.CreateNewGuild(newguild);
            Game.SendMessage(op);
        }
        else
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("请输入军团名称！");
        }
    }
    /// <summary>
    /// Requests the character's guild member list and shows the tower button only to a guild
    /// master.
    /// </summary>
    public void ShowGuildTower()
    {
        if (PanelGuildTower != null)
        {
            PanelGuildTower.SetActive(true);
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
        if (PanelShabake != null)
        {
            PanelShabake.SetActive(false);
        }
        if (PanelShabakeSignList != null)
        {
            PanelShabakeSignList.SetActive(false);
        }
        if (PanelShabakeFight != null)
        {
            PanelShabakeFight.SetActive(false);
        }
        OperationRequest op = Operations.GetGuildPersonListByPersonName(GameSettings.sCharName);
        Game.SendMessage(op);
        if (GameSettings.humData.IsGuildMaster)
        {
            btnGuildTower.SetActive(true);
        }
        else
        {
            btnGuildTower.SetActive(false);
        }

    }
    //显示军团服务帮助
    public void ShowGuildHelp()
    {
        if (PanelGuildHelp != null)
        {
            PanelGuildHelp.SetActive(true);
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
        if (PanelGuildTower != null)
        {
            PanelGuildTower.SetActive(false);
        }
        if (PanelShabake != null)
        {
            PanelShabake.SetActive(false);
        }
        if (PanelShabakeSignList != null)
        {
            PanelShabakeSignList.SetActive(false);
        }
        if (PanelShabakeFight != null)
        {
            PanelShabakeFight.SetActive(false);
        }
    }
    //显示军团列表
    public void ShowGuildList()
    {
        if (PanelGuildHelp != null)
        {
            PanelGuildHelp.SetActive(false);
        }
        // The list request and loading indicator are sent only when the list panel exists.
        if (PanelGuildList != null)
        {
            PanelGuildList.SetActive(true);
            OperationRequest op = Operations.GetGuildList();
            Game.SendMessage(op);
            ShowLoading();
        }
        if (PanelGuildApplyList != null)
        {
            PanelGuildApplyList.SetActive(false);
        }
        if (PanelGuildPersonList != null)
        {
            PanelGuildPersonList.SetActive(false);
        }
        if (PanelGuildTower != null)
        {
            PanelGuildTower.SetActive(false);
        }
        if (PanelShabake != null)
        {
            PanelShabake.SetActive(false);
        }
        if (PanelShabakeSignList != null)
        {
            PanelShabakeSignList.SetActive(false);
        }
        if (PanelShabakeFight != null)
        {
            PanelShabakeFight.SetActive(false);
        }
    }
    //显示军团申请列表
    public void ShowGuildApplyList()
    {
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
            PanelGuildApplyList.SetActive(true);
            OperationRequest op = Operations.GetGuildApplyList(GameSettings.sCharName);
            Game.SendMessage(op);
            ShowLoading();
        }
        if (PanelGuildPersonList != null)
        {
            PanelGuildPersonList.SetActive(false);
        }
        if (PanelGuildTower != null)
        {
            PanelGuildTower.SetActive(false);
        }
        if (PanelShabake != null)
        {
            PanelShabake.SetActive(false);
        }
        if (PanelShabakeSignList != null)
        {
            PanelShabakeSignList.SetActive(false);
        }
        if (PanelShabakeFight != null)
        {
            PanelShabakeFight.SetActive(false);
        }
    }
    //显示成员列表
    public void ShowGuildPersonListByPersonName()
    {
        if (PanelGuildPersonList != null)
        {
            PanelGuildPersonList.SetActive(true);
            OperationRequest op = Operations.GetGuildPersonListByPersonName(GameSettings.sCharName);
            Game.SendMessage(op);
            ShowLoading();
        }
    }
}
