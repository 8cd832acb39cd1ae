/*
 * Drives the character screens of the game client: it fills the stat panel, switches between the
 * main panels, saves the settings screen and requests auto-selling, shows the bag, equipped slots
 * and storage grid, and handles using, equipping, buying and taking items out of storage. User
 * actions send requests through Game.SendMessage with an Operations builder. Server replies arrive
 * in the On…EventCallback methods, which redraw from the static GameSettings state, mainly
 * humData, humPackageList, humDressList and humStoreList. The panel-switching methods show one
 * panel, hide the rest, and reset the shared isIn… flags that record which screen is open.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Components.Entities;
using Components.Enumerations;
using ExitGames.Client.Photon.Chat;
using UnityEngine.Purchasing;

public partial class GameMainControl : MonoBehaviour, IChatClientListener, IStoreListener
{
	private void OnSpeedHackDetected()
	{
	}

	/// <summary>
	/// Vector2.zero puts the cursor hotspot at the texture's top-left corner, and CursorMode.Auto
	/// lets Unity use a hardware cursor where the platform supports one.
	/// </summary>
	private void SetGameCursor()
	{
		Cursor.SetCursor(cursorTexture, Vector2.zero, CursorMode.Auto);
	}
	
	/// <summary>
	/// The event payload is not read; the panel is redrawn from whatever GameSettings.humData holds
	/// at that moment.
	/// </summary>
	private void OnGetHumDataEventCallback(EventBase eb)
	{
		ShowHumDataInfo();
	}
	
	private void ShowHumDataInfo()
	{
		// Both name labels are set on every call, even when the check below skips the rest of the
		// panel.
		lblCharName.text = GameSettings.sCharName;
		lblHumCharName.text = GameSettings.sCharName;
		// The stats are drawn only when humData belongs to the selected character name, so data
		// for another character leaves the previous stat labels as they were.
		if (GameSettings.sCharName == GameSettings.humData.sChrName)
		{
			lblLevel.text = string.Empty + GameSettings.humData.ablility.Level;
			ShowHumPointInfo();

			lblJob.text = "职业：" + GetJobString((JobTypeEnums) GameSettings.humData.btJob, GameSettings.humData.ablility,
				               false);
			lblDC.text = "攻击：" + GameSettings.humData.ablility.DC + string.Empty;
			lblAC.text = "防御：" + GameSettings.humData.ablility.AC + string.Empty;
			lblSC.text = "法伤：" + GameSettings.humData.ablility.SC;
			lblMC.text = "魔法暴击：" + GameSettings.humData.ablility.MCritRate + "%";
			lblMAC.text = "物理暴击：" + GameSettings.humData.ablility.CritRate + "%";
			lblMaxHP.text = GameSettings.humData.ablility.MaxHp + string.Empty;
			lblMaxMP.text = GameSettings.humData.ablility.MaxMp + string.Empty;
			lblHit.text = "命中：" + GameSettings.humData.ablility.Hit;
			lblBlocking.text = "闪避：" + GameSettings.humData.ablility.Blocking;
			lblSpeed.text = "攻速：" + GameSettings.humData.ablility.Speed;
			lblLuck.text = "幸运：" + GameSettings.humData.dBodyLuck.ToString();

			// btJob values 0 to 8 pick humBgTexture1 to humBgTexture9, and sizeDelta is set to the
			// texture's pixel size so the image shows at native size; any other job value keeps
			// the previous sprite and size.
			if (GameSettings.humData.btJob == 0)
			{
				humBg.GetComponent<Image>().overrideSprite = humBgTexture1;
				RectTransform rectTransform = humBg.GetComponent<RectTransform>();
				rectTransform.sizeDelta = new Vector2(humBgTexture1.texture.width, humBgTexture1.texture.height);
			}
			else if (GameSettings.humData.btJob == 1)
			{
				humBg.GetComponent<Image>().overrideSprite = humBgTexture2;
				RectTransform rectTransform = humBg.GetComponent<RectTransform>();
				rectTransform.sizeDelta = new Vector2(humBgTexture2.texture.width, humBgTexture2.texture.height);
			}
			else if (GameSettings.humData.btJob == 2)
			{
				humBg.GetComponent<Image>().overrideSprite = humBgTexture3;
				RectTransform rectTransform = humBg.GetComponent<RectTransform>();
				rectTransform.sizeDelta = new Vector2(humBgTexture3.texture.width, humBgTexture3.texture.height);
			}
			else if (GameSettings.humData.btJob == 3)
			{
				humBg.GetComponent<Image>().overrideSprite = humBgTexture4;
				RectTransform rectTransform = humBg.GetComponent<RectTransform>();
				rectTransform.sizeDelta = new Vector2(humBgTexture4.texture.width, humBgTexture4.texture.height);
			}
			else if (GameSettings.humData.btJob == 4)
			{
				humBg.GetComponent<Image>().overrideSprite = humBgTexture5;
				RectTransform rectTransform = humBg.GetComponent<RectTransform>();
				rectTransform.sizeDelta = new Vector2(humBgTexture5.texture.width, humBgTexture5.texture.height);
			}
			else if (GameSettings.humData.btJob == 5)
			{
				humBg.GetComponent<Image>().overrideSprite = humBgTexture6;
				RectTransform rectTransform = humBg.GetComponent<RectTransform>();
				rectTransform.sizeDelta = new Vector2(humBgTexture6.texture.width, humBgTexture6.texture.height);
			}
			else if (GameSettings.humData.btJob == 6)
			{
				humBg.GetComponent<Image>().overrideSprite = humBgTexture7;
				RectTransform rectTransform = humBg.GetComponent<RectTransform>();
				rectTransform.sizeDelta = new Vector2(humBgTexture7.texture.width, humBgTexture7.texture.height);
			}
			else if (GameSettings.humData.btJob == 7)
			{
				humBg.GetComponent<Image>().overrideSprite = humBgTexture8;
				RectTransform rectTransform = humBg.GetComponent<RectTransform>();
				rectTransform.sizeDelta = new Vector2(humBgTexture8.texture.width, humBgTexture8.texture.height);
			}
			else if (GameSettings.humData.btJob == 8)
			{
				humBg.GetComponent<Image>().overrideSprite = humBgTexture9;
				RectTransform rectTransform = humBg.GetComponent<RectTransform>();
				rectTransform.sizeDelta = new Vector2(humBgTexture9.texture.width, humBgTexture9.texture.height);
			}

			if (lblGoldNum != null)
			{
				lblGoldNum.text = string.Empty + GameSettings.humData.nGold;
			}

			lblDiamondNum.text = string.Empty + GameSettings.humData.nGameDiamond;
			lblBindDiamondNum.text = string.Empty + GameSettings.humData.nBindDiamond;
			lblrongyu.text = string.Empty + GameSettings.humData.nIncSpell;
			// Cached in a field so that other members of the class can read the experience cap
			// after this redraw.
			maxExp = GameSettings.humData.ablility.MaxExp;

			// GameObject.Find returns only active objects, so an image that is already inactive is
			// not found here and SetActive(true) below does not run for it.
			vipNum = GameObject.Find("imgVipNum");
			imgVip = GameObject.Find("imgVIP");

			if (vipNum != null)
			{
				vipNum.SetActive(true);
				// The path is built from the VIP level, so level 3 loads the sprite
				// "VIPNum/VipNum3" from a Resources folder.
				vipNum.GetComponent<Image>().overrideSprite =
					Resources.Load<Sprite>("VIPNum/VipNum" + GetVipLevel(GameSettings.humData.nBindGold));
			}

			// Shows the current nBindGold over the value GetNextVipNum returns for the current VIP
			// level, in the form "current/next".
			lblVip.text = GameSettings.humData.nBindGold + "/" +
			              GetNextVipNum(GetVipLevel(GameSettings.humData.nBindGold));

			if (imgVip != null)
			{
				imgVip.SetActive(true);
			}

			ShowHumImgLvl(GameSettings.humData.ablility.Level);
		}
	}

	/// <summary>
	/// Draws the level as one sprite per decimal digit, loading "VIPNum/&lt;digit&gt;" for each
	/// digit image; levels above 1000 match no branch and leave the digit images unchanged.
	/// </summary>
	private void ShowHumImgLvl(int level)
	{
		if (level <= 9)
		{
			imgLvNum1.SetActive(true);

			imgLvNum1.SetActive(false);

			imgLvNum2.SetActive(false);

			imgLvNum3.SetActive(false);

			// One digit: level 7 loads "VIPNum/7" into imgLvNum0.
			imgLvNum0.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("VIPNum/" + level);
		}
		else if (level <= 99)
		{
			imgLvNum1.SetActive(true);

			imgLvNum1.SetActive(true);

			imgLvNum2.SetActive(false);

			imgLvNum3.SetActive(false);

			// Two digits: for level 57, 57 / 10 = 5 goes to imgLvNum0 and 57 % 10 = 7 goes to
			// imgLvNum1.
			imgLvNum0.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("VIPNum/" + level / 10);
			imgLvNum1.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("VIPNum/" + level % 10);
		}
		else if (level <= 999)
		{
			imgLvNum1.SetActive(true);

			imgLvNum1.SetActive(true);

			imgLvNum2.SetActive(true);

			imgLvNum3.SetActive(false);

			// Three digits: for level 345, 345 / 100 = 3, (345 % 100) / 10 = 4 and (345 % 100) %
			// 10 = 5 fill imgLvNum0 to imgLvNum2.
			imgLvNum0.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("VIPNum/" + level / 100);
			imgLvNum1.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("VIPNum/" + ((level % 100) / 10));
			imgLvNum2.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("VIPNum/" + ((level % 100) % 10));
		}
		else if (level == 1000)
		{
			imgLvNum1.SetActive(true);

			imgLvNum1.SetActive(true);

			imgLvNum2.SetActive(true);

			imgLvNum3.SetActive(true);

			// Exactly 1000 is spelled out as the digits 1, 0, 0, 0 across the four images.
			imgLvNum0.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("VIPNum/" + 1);
			imgLvNum1.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("VIPNum/" + 0);
			imgLvNum2.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("VIPNum/" + 0);
			imgLvNum3.GetComponent<Image>().overrideSprite = Resources.Load<Sprite>("VIPNum/" + 0);
		}
	}

	/// <summary>
	/// Maps each of the nine JobTypeEnums members to its display name; any other value, including a
	/// raw btJob cast that matches no member, falls to the default text.
	/// </summary>
	private string GetJobString(JobTypeEnums job, Ability ablility, bool isOther)
	{
		switch (job)
		{
			case JobTypeEnums.朴真熙:
				return "战士";
			case JobTypeEnums.阿基拉:
				return "法师";
			case JobTypeEnums.韩智华:
				return "牧师";
			case JobTypeEnums.凯诺:
				return "神枪手";
			case JobTypeEnums.撒达得:
				return "剑士";
			case JobTypeEnums.罗贝塔:
				return "弓箭手";
			case JobTypeEnums.菲拉洛:
				return "魔导师";
			case JobTypeEnums.邓斯帝诺:
				return "刺客";
			case JobTypeEnums.露娜莉娜:
				return "魔武士";
			default:
				return "神秘职业";
		}
	}

	public void CloseBroadCastUI()
	{
		// Null-checked, so this can be called even when no broadcast panel is assigned.
		if (panelBroadCast != null)
		{
			panelBroadCast.SetActive(false);
		}
	}

	/// <summary>
	/// Copies the stored GameSettings flags into the settings toggles, and the sell level and
	/// fight-monster count into input fields found by name. A field that is missing or inactive is
	/// skipped.
	/// </summary>
	private void BindSettings()
	{
		checkBlue.isOn = GameSettings.sellBlue ? true : false;
		checkWhite.isOn = GameSettings.sellWhite ? true : false;
		checkYellow.isOn = GameSettings.sellYellow ? true : false;
		checkBook.isOn = GameSettings.sellBook ? true : false;
		checkSound.isOn = GameSettings.soundOn ? true : false;
		checkMusic.isOn = GameSettings.musicOn ? true : false;
		checkButtom.isOn = GameSettings.sellButtom ? true : false;
		GameObject txtItemLevel = GameObject.Find("txtItemLevel");
		if (txtItemLevel != null)
		{
			txtItemLevel.GetComponent<InputField>().text = GameSettings.sellLevel.ToString();
		}

		GameObject txtFightMonsterCount = GameObject.Find("txtFightMonsterCount");
		if (txtFightMonsterCount != null)
		{
			txtFightMonsterCount.GetComponent<InputField>().text = GameSettings.fightMonsterCount.ToString();
		}
	}

	/// <summary>
	/// Reads the settings screen back into GameSettings, sends an auto-sell request built from it,
	/// then persists everything with SaveXMLSettings. autoSellOut ends up true exactly when at
	/// least one of the five sell toggles is on.
	/// </summary>
	public void SaveSettings()
	{
		bool isAutoSellOut = false;
		if (checkBlue.isOn)
		{
			GameSettings.sellBlue = true;
			isAutoSellOut = true;
		}
		else
		{
			GameSettings.sellBlue = false;
		}

		if (checkWhite.isOn)
		{
			GameSettings.sellWhite = true;
			isAutoSellOut = true;
		}
		else
		{
			GameSettings.sellWhite = false;
		}

		if (checkYellow.isOn)
		{
			GameSettings.sellYellow = true;
			isAutoSellOut = true;
		}
		else
		{
			GameSettings.sellYellow = false;
		}

		if (checkBook.isOn)
		{
			GameSettings.sellBook = true;
			isAutoSellOut = true;
		}
		else
		{
			GameSettings.sellBook = false;
		}

		if (checkButtom.isOn)
		{
			GameSettings.sellButtom = true;
			isAutoSellOut = true;
		}
		else
		{
			GameSettings.sellButtom = false;
		}

		if (isAutoSellOut)
		{
			GameSettings.autoSellOut = true;
		}
		else
		{
			GameSettings.autoSellOut = false;
		}

		GameSettings.soundOn = checkSound.isOn ? true : false;
		GameSettings.musicOn = checkMusic.isOn ? true : false;
		GameObject txtItemLevel = GameObject.Find("txtItemLevel");
		// Stays 0 when the field is absent; it only feeds GameSettings.sellLevel when the text
		// parses.
		int itemLevel = 0;
		if (txtItemLevel != null)
		{
			string itemLevelStr = txtItemLevel.GetComponent<InputField>().text;
			// If the text does not parse, the stored sell level is kept, and the request built
			// below sends that stored level.
			if (int.TryParse(itemLevelStr, out itemLevel))
			{
				GameSettings.sellLevel = itemLevel;
			}
		}

		// The class codes are appended in the order white 0, blue 1, yellow 2, book 4, then bottom
		// 3, followed by the level. For example, white and book checked with sellLevel 5 builds
		// "0,4,LV5," and TrimEnd turns it into "0,4,LV5".
		if (GameSettings.autoSellOut)
		{
			string classType = string.Empty;
			if (GameSettings.sellWhite)
			{
				classType += "0,";
			}

			if (GameSettings.sellBlue)
			{
				classType += "1,";
			}

			if (GameSettings.sellYellow)
			{
				classType += "2,";
			}

			if (GameSettings.sellBook)
			{
				classType += "4,";
			}

			if (GameSettings.sellButtom)
			{
				classType += "3,";
			}

			classType += "LV" + GameSettings.sellLevel + ",";
			classType = classType.TrimEnd(',');
			if (classType.Length == 0)
			{
				classType = "-1";
			}

			Debug.Log(classType);
			// Calls the string overload of AutoSellItem, not the parameterless one below, which
			// reads a different set of toggles.
			AutoSellItem(classType);
		}
		else
		{
			// With every sell toggle off, only the level part is sent, for example "LV5".
			AutoSellItem("LV" + GameSettings.sellLevel);
		}


		GameObject txtFightMonsterCount = GameObject.Find("txtFightMonsterCount");
		if (txtFightMonsterCount != null)
		{
			string fightMonsterCount = txtFightMonsterCount.GetComponent<InputField>().text;
			int count = 0;
			// Text that does not parse keeps the stored count. A parsed value is clamped: 0
			// becomes 1, 7 becomes 3, and 2 stays 2.
			if (int.TryParse(fightMonsterCount, out count))
			{
				GameSettings.fightMonsterCount = count;
				GameSettings.fightMonsterCount = GameSettings.fightMonsterCount == 0 ? 1 : GameSettings.fightMonsterCount;
				GameSettings.fightMonsterCount = GameSettings.fightMonsterCount > 3 ? 3 : GameSettings.fightMonsterCount;
			}
		}

		// Runs after every GameSettings field above has been updated, so the saved file holds the
		// new values.
		GameSettings.SaveXMLSettings();
		UnitySingleton<FlotingTextPanel>.Instance.Emit("设置保存成功！");
	}

	/// <summary>
	/// Builds an auto-sell request from the checkc… toggles rather than from GameSettings, using
	/// the same class codes with no level suffix. Blue and yellow give "1,2", and nothing checked
	/// gives "-1". The list travels in the sChrName field of HumDataIndex next to the character
	/// index.
	/// </summary>
	public void AutoSellItem()
	{
		string classType = string.Empty;
		if (checkcWhite.isOn)
		{
			classType += "0,";
		}

		if (checkcBlue.isOn)
		{
			classType += "1,";
		}

		if (checkcYellow.isOn)
		{
			classType += "2,";
		}

		if (checkcBook.isOn)
		{
			classType += "4,";
		}

		if (checkcButtom.isOn)
		{
			classType += "3,";
		}

		classType = classType.TrimEnd(',');
		if (classType.Length == 0)
		{
			classType = "-1";
		}

		Game.SendMessage(Operations.AutoSellItems(new HumDataIndex { nIdx = GameSettings.humDataIdx, sChrName = classType }));
	}

	public void GetAutoFightResult()
	{
		Debug.Log("获取离线经验");
		// Only sends the request; the reply is handled by OnGetAutoFightResultEventCallback.
		Game.SendMessage(Operations.GetAutoFightResult(GameSettings.sCharName));
	}

	/// <summary>
	/// Shows the server's text as a yellow rich-text floating message. If both the bag list and the
	/// skill list are already loaded, it goes straight to ScenesAutoFight; otherwise it requests
	/// the bag and the skill list instead.
	/// </summary>
	private void OnGetAutoFightResultEventCallback(EventBase eb)
	{
		string value = (string) eb.eventValue;
		UnitySingleton<FlotingTextPanel>.Instance.Emit("<color=yellow>【系统】：" + value + "</color>");
		if (GameSettings.humPackageList != null && GameSettings.humSkillList != null)
		{
			ScenesAutoFight();
		}
		else
		{
			ShowPackageInfo();
			GetHumSkillList();
		}
	}

	/// <summary>
	/// Sets the flags so only isInhumData is true, then, only if panelHumData exists, shows it and
	/// hides the other panels. It ends with ShowDress, which asks the server for equipment so the
	/// equipped slots can refresh when the reply arrives.
	/// </summary>
	public void ShowHumdataUI()
	{
		isInhumData = true;
		isInPackage = false;
		isInshop = false;
		isInstore = false;
		isInSell = false;
		if (panelHumData != null)
		{
			panelHumData.SetActive(true);

			panelItemDesc.SetActive(false);
			packageUI.SetActive(false);
			storeUI.SetActive(false);
			shopUI.SetActive(false);
			panelScenes.SetActive(false);
			panelSkill.SetActive(false);
			panelTopLevel.SetActive(false);
			panelCity.SetActive(false);
			panelMineral.SetActive(false);
			panelVip.SetActive(false);
			panelTuijian.SetActive(false);
			PanelGuild.SetActive(false);
			panelSign.SetActive(false);
			panelHelp.SetActive(false);
			panelJJC.SetActive(false);
			panelSale.SetActive(false);
			panelGM.SetActive(false);
			panelCDK.SetActive(false);
			PanelTeamList.SetActive(false);
			CloseIap();
			PanelGameSettings.SetActive(false);
			ShowDress();
		}
	}

	public void ShowFightUI()
	{
		if (panelFight != null)
		{
			panelHumData.SetActive(false);
			// The guild-tower flag decides which of the two fight panels is shown; the other one
			// is hidden.
			if (isInGuildTower)
			{
				PanelGuildFight.SetActive(true);
				panelFight.SetActive(false);
			}
			else
			{
				PanelGuildFight.SetActive(false);
				panelFight.SetActive(true);
			}

			panelJJC.SetActive(false);
			PackagePanel.SetActive(false);
			storeUI.SetActive(false);
			shopUI.SetActive(false);
			panelScenes.SetActive(false);
			panelSkill.SetActive(false);
			panelTopLevel.SetActive(false);
			panelMineral.SetActive(false);
			panelCity.SetActive(false);
			PanelGuild.SetActive(false);
			HideJJCList();
			panelVip.SetActive(false);
			panelTuijian.SetActive(false);
			CloseIap();
			panelSale.SetActive(false);
			panelGM.SetActive(false);
			panelCDK.SetActive(false);
			PanelTeamList.SetActive(false);
			PanelGameSettings.SetActive(false);
		}
	}

	/// <summary>
	/// Shows panelFight and hides panelScenes along with the other panels, then calls
	/// ShowPanelMessage. It does nothing when panelScenes is not assigned.
	/// </summary>
	public void ShowScenes()
	{
		if (panelScenes != null)
		{
			Debug.Log("ShowScenes");
			panelHumData.SetActive(false);
			panelFight.SetActive(true);
			PackagePanel.SetActive(false);
			storeUI.SetActive(false);
			shopUI.SetActive(false);
			panelScenes.SetActive(false);
			panelJJC.SetActive(false);
			PanelGuildFight.SetActive(false);
			panelSkill.SetActive(false);
			panelTopLevel.SetActive(false);
			panelCity.SetActive(false);
			panelItemDesc.SetActive(false);
			panelVip.SetActive(false);
			panelTuijian.SetActive(false);
			PanelGuild.SetActive(false);
			PanelTeamList.SetActive(false);
			CloseIap();
			panelSale.SetActive(false);
			panelGM.SetActive(false);
			panelCDK.SetActive(false);
			PanelGameSettings.SetActive(false);
			ShowPanelMessage();
		}
	}

	public void HideScenes()
	{
		panelScenes.SetActive(false);
	}

	public void EnterScenes()
	{
		// Allows one accepted entry per 20000 ms (20 s). The timestamp is updated only when a call
		// passes, so with an entry at t=0, a call at t=15 s is rejected and a call at t=21 s goes
		// through.
		if ((DateTime.Now - lastEnterScenesTime).TotalMilliseconds < 20000)
		{
			UnitySingleton<FlotingTextPanel>.Instance.Emit("不能频繁切换副本！");
			return;
		}

		lastEnterScenesTime = DateTime.Now;
		btnEnterSecen.SetActive(false);
		panelScenes.SetActive(true);
		btnEndFight.SetActive(true);

		// Asks for the team info and shows the loading indicator; nothing here hides it again.
		Game.SendMessage(Operations.GetHumTeamInfo(GameSettings.sCharName));

		ShowLoading();
	}

	/// <summary>
	/// Sends both the character index and the current name. It sends nothing when humData has not
	/// been loaded yet.
	/// </summary>
	private void ShowDress()
	{
		if (GameSettings.humData != null)
		{
			Game.SendMessage(Operations.GetUserDressInfo(
				new HumDataIndex { nIdx = GameSettings.humData.nIdx, sChrName = GameSettings.sCharName }));
		}
	}

	public void ShowPackageInfo()
	{
		if (GameSettings.humData != null)
		{
			Game.SendMessage(Operations.GetUserPackageInfo(new HumDataIndex { nIdx = GameSettings.humData.nIdx }));
		}
	}

	/// <summary>
	/// The bag request goes out before the panels are switched; the reply redraws the bag later
	/// through a callback. With showUI false, PackagePanel is still shown but packageUI stays
	/// hidden and isInPackage is false.
	/// </summary>
	public void ShowPackage(bool showUI = true)
	{
		if (GameSettings.humData != null)
		{
			Game.SendMessage(Operations.GetUserPackageInfo(new HumDataIndex { nIdx = GameSettings.humData.nIdx }));
		}

		panelVip.SetActive(false);
		panelTuijian.SetActive(false);
		packageUI.SetActive(showUI);
		isInhumData = false;
		isInPackage = showUI;
		isInSell = false;
		isInshop = false;
		isInstore = false;
		panelHumData.SetActive(false);
		PackagePanel.SetActive(true);
		storeUI.SetActive(false);
		shopUI.SetActive(false);
		panelScenes.SetActive(false);
		panelSkill.SetActive(false);
		panelTopLevel.SetActive(false);
		panelCity.SetActive(false);
		panelItemDesc.SetActive(false);
		panelMineral.SetActive(false);
		panelPowerEquipItem.SetActive(false);
		PanelGuild.SetActive(false);
		CloseIap();
		panelSale.SetActive(false);
		panelGM.SetActive(false);
		panelCDK.SetActive(false);
		PanelTeamList.SetActive(false);
		PanelGameSettings.SetActive(false);
		isShowOtherDress = false;
	}

	/// <summary>
	/// Switches to the storage panel, sets isInstore as the only true flag, and only sends the
	/// storage request; nothing here draws the grid. It reads humData.nIdx without a null check, so
	/// it expects the character data to be loaded.
	/// </summary>
	public void ShowStore()
	{
		isInPackage = false;
		panelHumData.SetActive(false);
		PackagePanel.SetActive(false);
		storeUI.SetActive(true);
		shopUI.SetActive(false);
		panelScenes.SetActive(false);
		panelSkill.SetActive(false);
		panelTopLevel.SetActive(false);
		panelCity.SetActive(false);
		panelItemDesc.SetActive(false);
		panelMineral.SetActive(false);
		panelPowerEquipItem.SetActive(false);
		PanelGuild.SetActive(false);
		panelSale.SetActive(false);
		panelGM.SetActive(false);
		panelCDK.SetActive(false);
		PanelTeamList.SetActive(false);
		PanelGameSettings.SetActive(false);
		CloseIap();
		isInstore = true;
		isInshop = false;
		isInSell = false;
		isInhumData = false;
		isInSale = false;
		HumDataIndex humDataIndex = new HumDataIndex();
		humDataIndex.nIdx = GameSettings.humData.nIdx;
		Game.SendMessage(Operations.GetUserStoreInfo(humDataIndex.nIdx));
	}

	private void OnGetPackageItemsEventCallback(EventBase eb)
	{
		ShowPackageItems();
		FreshHumData();
	}

	/// <summary>
	/// When the list is not empty, it is always stored as humPackageAndDressList. The bag and
	/// equipment lists are rebuilt only if the first item's HumIdx matches the current character
	/// index. An empty reply redraws from the existing lists, which it does not clear.
	/// </summary>
	private void OnGetPackageAndDressItemsEventCallback(EventBase eb)
	{
		List<HumItems> humItems = (List<HumItems>) eb.eventValue;
		if (humItems.Count > 0)
		{
			GameSettings.humPackageAndDressList = humItems;
			if (humItems[0].HumIdx != GameSettings.humDataIdx)
			{
				return;
			}
		}
		else
		{
			ShowPackageItems();
			ShowDressItems(false);
			return;
		}

		// Fresh lists replace the old ones instead of being appended to, so items gone from the
		// reply drop out of both views.
		GameSettings.humPackageList = new List<HumItems>();
		GameSettings.humDressList = new List<HumItems>();
		foreach (HumItems item in humItems)
		{
			// StoreWhere 0 means bag, and any positive StoreWhere is an equipment slot number;
			// items with Count 0 or less, or a negative StoreWhere, go into neither list.
			if (item.StoreWhere == 0 && item.Count > 0) //背包
			{
				GameSettings.humPackageList.Add(item);
			}
			else if (item.StoreWhere > 0 && item.Count > 0) //穿在身上的装备
			{
				GameSettings.humDressList.Add(item);
			}
		}

		ShowPackageItems();
		ShowDressItems(false);
		FreshHumData();
	}

	/// <summary>
	/// Resets all 15 equipment slots and then binds each item in the chosen list to its slot.
	/// isOther switches to the "Other"-prefixed object names and to otherHumDressList.
	/// </summary>
	private void ShowDressItems(bool isOther)
	{
		if (isOther)
		{
			GameObject imgWeaponPackage = GameObject.Find("imgOtherItem14");

			if (imgWeaponPackage != null)
			{
				imgWeaponPackage.GetComponent<Image>().enabled = false;
			}
		}
		else
		{
			GameObject imgWeaponPackage = GameObject.Find("imgItem14");

			if (imgWeaponPackage != null)
			{
				imgWeaponPackage.GetComponent<Image>().enabled = false;
			}
		}

		// Each slot index 1 to 15 is cleared before binding, so a slot that is now empty keeps no
		// sprite from an earlier draw.
		for (int i = 1; i <= 15; i++)
		{
			GameObject goDress = null;
			if (isOther)
			{
				goDress = GameObject.Find("OtherDress" + i);
			}
			else
			{
				goDress = GameObject.Find("Dress" + i);
			}

			if (goDress != null)
			{
				SpriteRenderer weapon = goDress.GetComponentInChildren<SpriteRenderer>();
				weapon.enabled = false;
			}

			GameObject goDressMask = null;
			GameObject goDressSource = null;
			GameObject previewDressLock = null;
			if (isOther)
			{
				goDressMask = GameObject.Find("OtherDressMask" + i);
				goDressSource = GameObject.Find("OtherDressSource" + i);
			}
			else
			{
				goDressMask = GameObject.Find("DressMask" + i);
				goDressSource = GameObject.Find("DressSource" + i);
			}

			// Expects a matching source object to exist whenever the mask object is found, since
			// the source is used without its own null check.
			if (goDressMask != null)
			{
				goDressMask.GetComponentInChildren<Image>().overrideSprite = whiteDressTexture;
				goDressSource.GetComponentInChildren<Image>().overrideSprite = whiteDressTexture;
			}

			// The lock object name has no "Other" prefix, so both modes reset the same lock
			// objects; a scale of 0 makes them invisible.
			previewDressLock = GameObject.Find("DressLock" + i);
			if (previewDressLock != null)
			{
				previewDressLock.GetComponentInChildren<RectTransform>().localScale = new Vector3(0, 0, 1);
			}
		}


		List<HumItems> dressList = new List<HumItems>();
		if (isOther)
		{
			dressList = GameSettings.otherHumDressList;
		}
		else
		{
			dressList = GameSettings.humDressList;
		}

		if (dressList != null)
		{
			// StoreWhere is passed as the slot number, matching the Dress1 to Dress15 names
			// cleared above.
			foreach (HumItems hItem in dressList)
			{
				BindDress(hItem.StoreWhere, hItem.Items.Source, hItem, isOther);
			}
		}
	}

	/// <summary>
	/// Splits storage into pages. Page 0 holds the first 48 items. A VIP level above 6 unlocks page
	/// 1, holding items from index 48 on, with (VIP − 6) × 8 grid cells, so VIP 8 gives 16 cells.
	/// At VIP 6 or below, the whole list is shown in 48 cells and both page buttons are hidden.
	/// </summary>
	private void ShowStoreItems()
	{
		HideLoading();
		tempStoreList.Clear();
		int count = 0;
		foreach (HumItems item in GameSettings.humStoreList)
		{
			if (count < 48)
			{
				tempStoreList.Add(item);
			}

			count++;
		}

		if (GetVipLevel(GameSettings.humData.nBindGold) > 6)
		{
			if (iStorePageIndex == 1)
			{
				btnStoreNext.SetActive(false);
				btnStoreLast.SetActive(true);
				GridNumCount = (GetVipLevel(GameSettings.humData.nBindGold) - 6) * 8;
				int no = 0;
				tempStoreList.Clear();
				foreach (HumItems item in GameSettings.humStoreList)
				{
					if (no >= 48)
					{
						tempStoreList.Add(item);
					}

					no++;
				}
			}
			else
			{
				btnStoreNext.SetActive(true);
				btnStoreLast.SetActive(false);
				GridNumCount = 48;
			}
		}
		else
		{
			GridNumCount = 48;
			btnStoreNext.SetActive(false);
			btnStoreLast.SetActive(false);
			tempStoreList = GameSettings.humStoreList;
		}

		// Removing the handler before adding it keeps exactly one subscription per button, however
		// many times the grid is redrawn, because delegates built from the same method and target
		// compare equal.
		ItemClickCtrl lastButton = btnStoreLast.GetComponent<ItemClickCtrl>();
		lastButton.ItemClickEvent -= new ItemClick(GetLastStoreListPage);
		lastButton.ItemClickEvent += new ItemClick(GetLastStoreListPage);

		ItemClickCtrl nextButton = btnStoreNext.GetComponent<ItemClickCtrl>();
		nextButton.ItemClickEvent -= new ItemClick(GetNextStoreListPage);
		nextButton.ItemClickEvent += new ItemClick(GetNextStoreListPage);

		BindGridItem(tempStoreList, -1);
	}

	/// <summary>
	/// Both page handlers set iStorePageIndex and redraw, and that index is what ShowStoreItems
	/// uses to pick the page.
	/// </summary>
	private void GetLastStoreListPage(object sender, GameObject parent)
	{
		iStorePageIndex = 0;
		ShowStoreItems();
	}

	private void GetNextStoreListPage(object sender, GameObject parent)
	{
		iStorePageIndex = 1;
		ShowStoreItems();
	}

	private void OnGetDressItemsEventCallback(EventBase eb)
	{
		ShowDressItems(false);
		FreshHumData();
	}

	private void OnGetStoreItemsEventCallback(EventBase eb)
	{
		ShowStoreItems();
	}

	public void HideStore()
	{
		// Clears isInstore together with hiding the panel.
		isInstore = false;
		storeUI.SetActive(false);
	}

	public void HidePackage()
	{
		Debug.Log("close");
		packageUI.SetActive(false);
	}

	/// <summary>
	/// Allows at most one use per 1000 ms. The timestamp is set before the switch, so a StdMode
	/// that matches no case still starts the cooldown. Mode 0 and 13 items are used directly, the
	/// listed equipment modes are checked for job and level and then equipped, and mode 4 items are
	/// checked the same way and then used.
	/// </summary>
	private void UseItemLogic(HumItems humItems)
	{
		if ((DateTime.Now - lastUseItemTime).TotalMilliseconds < 1000)
		{
			return;
		}

		lastUseItemTime = DateTime.Now;
		switch (humItems.Items.StdMode)
		{
			case 0 :
			case 13:
				Game.SendMessage(Operations.UseItem(humItems));
				break;

			case 1:
			case 2:
			case 3:
			case 5:
			case 6:
			case 10:
			case 11:
			case 15:
			case 16:
			case 17:
			case 19:
			case 20:
			case 21:
			case 22:
			case 23:
			case 24:
			case 26:
			case 30:
			case 50:
			case 51:
			case 52:
			case 53:
			case 54:
			case 56:
				// Job and level are checked here before the request goes out; a character at level
				// 30 trying an item with NeedLevel 35 only gets the floating message.
				bool canDress = CanDress(GameSettings.humData.btJob, humItems.Items.Job);
				JobTypeEnums temp = (JobTypeEnums) GameSettings.humData.btJob;

				if (canDress)
				{
					if (GameSettings.humData.ablility.Level >= humItems.Items.NeedLevel)
					{
						Game.SendMessage(Operations.DressItem(humItems));
					}
					else
					{
						UnitySingleton<FlotingTextPanel>.Instance.Emit("你等级不够，穿不上这件装备！");
					}
				}
				else
				{
					UnitySingleton<FlotingTextPanel>.Instance.Emit("你不能使用该职业装备！");
				}

				break;

			case 4:
				bool isCanUse = false;

				// Books require the item's Job to equal the character's job exactly, unlike
				// equipment, which goes through CanDress.
				if (humItems.Items.Job == GameSettings.humData.btJob)
				{
					isCanUse = true;
				}

				if (isCanUse)
				{
					if (GameSettings.humData.ablility.Level >= humItems.Items.NeedLevel)
					{
						Game.SendMessage(Operations.UseItem(humItems));
					}
					else
					{
						UnitySingleton<FlotingTextPanel>.Instance.Emit("你等级不够，无法学习该技能！");
					}
				}
				else
				{
					UnitySingleton<FlotingTextPanel>.Instance.Emit("你不能学该职业书籍！");
				}

				break;
		}
	}

	/// <summary>
	/// Sends the purchase, then lowers the local balance at once by Price × Count, so price 200 and
	/// count 3 subtract 600. IsInShop 1 charges gold, 3 charges nIncSpell, and any other value
	/// charges game diamonds. Only the gold label is refreshed here.
	/// </summary>
	private void BuyItem(HumItems humItems)
	{
		humItems.HumIdx = GameSettings.humDataIdx;
		Game.SendMessage(Operations.BuyItemInShop(humItems));
		if (humItems.Items.IsInShop == 1)
		{
			GameSettings.humData.nGold -= humItems.Items.Price * humItems.Count;
		}
		else if (humItems.Items.IsInShop == 3)
		{
			GameSettings.humData.nIncSpell -= humItems.Items.Price * humItems.Count;
		}
		else
		{
			GameSettings.humData.nGameDiamond -= humItems.Items.Price * humItems.Count;
		}

		lblGoldNum.text = string.Empty + GameSettings.humData.nGold;

		isInshop = true;
	}

	/// <summary>
	/// A type of -1 fits every job. Otherwise the job number is looked for as a substring of the
	/// type's decimal digits, so type 123 fits jobs 1, 2 and 3 (and 12) but not job 5.
	/// </summary>
	private bool CanDress(int job, int type)
	{
		if (type == -1)
		{
			return true;
		}

		string typeStr = type.ToString();

		if (typeStr.Contains(job.ToString()))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Sends the take-out request for temHumItems, which must already hold the selected item, then
	/// calls ShowStore, which switches back to the storage view and requests its contents again.
	/// </summary>
	public void OnClickPutItemOutStore()
	{
		panelItemDesc.SetActive(false);
		Game.SendMessage(Operations.PutItemOutStore(temHumItems));
		ShowStore();
	}
}
