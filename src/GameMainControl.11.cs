/*
 * Drives the guild siege screen, the start of monster and guild-member fights, the intake of fight
 * messages, the loading spinner and a throttled per-frame status refresh. A siege entry runs in
 * three steps. EnterShabakeCity stores a position and sets beginEnterShabekeCity, then asks for
 * the city state. OnGetShabakeCityResult either claims an unoccupied position or asks for the
 * rival guild's members, and OnGetOtherGuildPersones then starts a one-on-one fight on the JJC
 * panel. ContinueFight asks the server for a random monster, and ReturnGetMonsterResult fills the
 * fight panel with it. Update pumps chat every frame and runs the tick work only once the interval
 * has passed.
 */
using UnityEngine;
using Components.Entities;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using DG.Tweening;
using UnityEngine.Purchasing;
using ExitGames.Client.Photon.Chat;

public partial class GameMainControl : MonoBehaviour, IChatClientListener, IStoreListener
{
	#region 沙巴克攻城战
	/// <summary>
	/// 显示沙巴克攻城战界面
	/// </summary>
	private void ShowShabakeFight()
	{
		// If canEnterShabakeFight is false, only a floating message is shown and the panel stays
		// closed.
		if (!canEnterShabakeFight)
		{
			UnitySingleton<FlotingTextPanel>.Instance.Emit("只有报名竞标前3名的军团才可以参加基地争夺战！");
			return;
		}
		// Once the panel is shown, its contents are refreshed by OnGetShabakeCityResult when the
		// server replies.
		if (PanelShabakeFight != null)
		{
			PanelShabakeFight.SetActive(true);
			//主动刷新
			Game.SendMessage(Operations.GetShabakeCity());
		}

	}

	/// <summary>
	/// 获取沙巴克攻城战信息回调
	/// </summary>
	private void OnGetShabakeCityResult(EventBase eb)
	{
		ShaBakeCity sbc = (ShaBakeCity)eb.eventValue;
		// The cached city is read later by the button logic and by the entry attempt in this same
		// method.
		GameSettings.shabakeCity = sbc;
		// GameObject.Find only returns active objects, so a missing label means the guild panel is
		// closed. Opening the panel makes the labels findable for the second lookup. Resetting
		// beginEnterShabekeCity means no entry attempt is made in this call.
		GameObject obj = GameObject.Find("lblhuanggong");
		if (obj == null)
		{
			//显示沙巴克攻城战界面
			PanelGuild.SetActive(true);
			panelJJC.SetActive(false);
			beginEnterShabekeCity = false;
		}
		obj = GameObject.Find("lblhuanggong");
		Text t = obj.GetComponent<Text>();
		if (t != null)
		{
			t.text = "皇宫[" + sbc.CityCenterOwner + "]";
		}
		// These lookups are used without a null check on the GameObject, so the labels must exist
		// once the guild panel is open.
		t = GameObject.Find("lblchengmeng").GetComponent<Text>();
		if (t != null)
		{
			t.text = "城门[" + sbc.CityDoorOwner + "]";
		}
		t = GameObject.Find("lbldixiadao").GetComponent<Text>();
		if (t != null)
		{
			t.text = "地下道[" + sbc.CityDownOwner + "]";
		}

		// The attack button shows whenever the owner is not the player's guild; the unoccupied
		// marker also differs from a guild name, so it shows too.
		if (GameSettings.shabakeCity.CityCenterOwner == "未占领" || GameSettings.shabakeCity.CityCenterOwner != GameSettings.humData.GuildName)
		{
			btnFighHuanggong.SetActive(true);
		}
		else
		{
			btnFighHuanggong.SetActive(false);
		}
		if (GameSettings.shabakeCity.CityDoorOwner == "未占领" || GameSettings.shabakeCity.CityDoorOwner != GameSettings.humData.GuildName)
		{
			btnFighChengmen.SetActive(true);
		}
		else
		{
			btnFighChengmen.SetActive(false);
		}
		if (GameSettings.shabakeCity.CityDownOwner == "未占领" || GameSettings.shabakeCity.CityDownOwner != GameSettings.humData.GuildName)
		{
			btnFighDixiadao.SetActive(true);
		}
		else
		{
			btnFighDixiadao.SetActive(false);
		}
		// Position 0 is the palace, 1 is the gate and any other value is the tunnel. An unoccupied
		// position is claimed and entered. A rival-held position triggers a request for that
		// guild's members. A position the own guild holds sends nothing. The flag is not cleared
		// here, so later refreshes repeat the attempt.
		if (beginEnterShabekeCity)
		{
			//此时修改该位置的占领者，还台的自动判断为自己的军团，进而直接进入战斗
			if (GameSettings.ShabakeCityPositon == 0)
			{
				if (GameSettings.shabakeCity.CityCenterOwner == "未占领")
				{
					// The cached city is edited before sending, so the enter request carries the
					// player's guild as the new owner.
					GameSettings.shabakeCity.CityCenterOwner = GameSettings.humData.GuildName;
					Game.SendMessage(Operations.EnterShabakeCity(GameSettings.shabakeCity));
				}
				else if(GameSettings.shabakeCity.CityCenterOwner != GameSettings.humData.GuildName)
				{
					//获取敌对方军团成员
					Game.SendMessage(Operations.GetOtherGuildPersones(GameSettings.shabakeCity.CityCenterOwner));
				}
			}
			else if (GameSettings.ShabakeCityPositon == 1)
			{
				if (GameSettings.shabakeCity.CityDoorOwner == "未占领")
				{
					GameSettings.shabakeCity.CityDoorOwner = GameSettings.humData.GuildName;
					Game.SendMessage(Operations.EnterShabakeCity(GameSettings.shabakeCity));
				}
				else if (GameSettings.shabakeCity.CityDoorOwner != GameSettings.humData.GuildName)
				{
					Game.SendMessage(Operations.GetOtherGuildPersones(GameSettings.shabakeCity.CityDoorOwner));
				}
			}
			else
			{
				if (GameSettings.shabakeCity.CityDownOwner == "未占领")
				{
					GameSettings.shabakeCity.CityDownOwner = GameSettings.humData.GuildName;
					Game.SendMessage(Operations.EnterShabakeCity(GameSettings.shabakeCity));
				}
				else if (GameSettings.shabakeCity.CityDownOwner != GameSettings.humData.GuildName)
				{
					Game.SendMessage(Operations.GetOtherGuildPersones(GameSettings.shabakeCity.CityDownOwner));
				}
			}
		}
	}
	/// <summary>
	/// 进入沙巴克
	/// </summary>
	/// <param name="positon">进入的位置</param>
	private void EnterShabakeCity(int positon,GameObject obj)
	{
		// Hiding the clicked button stops the same entry from being requested twice.
		obj.SetActive(false);
		// The position is kept globally because the server reply is handled later in
		// OnGetShabakeCityResult.
		GameSettings.ShabakeCityPositon = positon;
		//进入沙巴克
		beginEnterShabekeCity = true;
		//主动刷新
		RefreshShabakeCity();
	}

	/// <summary>
	/// 刷新当前城池
	/// </summary>
	private void RefreshShabakeCity()
	{
		// This is the same request ShowShabakeFight sends; its reply arrives in
		// OnGetShabakeCityResult.
		Game.SendMessage(Operations.GetShabakeCity());
	}

	/// <summary>
	/// 获取对面军团的人员回调
	/// </summary>
	private void OnGetOtherGuildPersones(EventBase eb)
	{
		// Both indices start at 0, so each side opens with its first member.
		GameSettings.firstGuildPersonIdx = 0;
		GameSettings.sencendGuildPersonIdx = 0;
		List<GuildPerson> gps = (List<GuildPerson>)eb.eventValue;
		GameSettings.OtherGuildPersons = gps;
		// With an empty member list nothing changes: no panels switch and no fight starts.
		if (gps.Count > 0)
		{
			// Every other screen is closed so that only the JJC panel stays visible for the guild
			// fight.
			PanelGuild.SetActive(false);

			panelFight.SetActive(false);
			panelJJC.SetActive(true);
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
			CloseIap();

			// Coroutines are stopped before the new fight is set up, and isFightEnd is set.
			isFightEnd = true;
			StopAllCoroutines(); //停止回血循环
			//开始战斗
			//英雄从GameSetting c#中取值
			List<HumData> hds = new List<HumData>();
			//第一个人打
			hds.Add(GameSettings.GuildPersons[GameSettings.firstGuildPersonIdx].PersonData);
			// The hero side holds exactly one entry, taken from GuildPersons at
			// firstGuildPersonIdx.
			GameSettings.Heros = hds;

			// With all mode flags cleared, OnGetContinueFightEventCallback sends the next continue
			// to ContinueFight.
			isinJJC = false;
			isInTower = false;
			isInGuildTower = false;
			GameSettings.Enemys.Clear();
			// Enemys holds exactly one entry, so the loop below turns on just one enemy slot.
			GameSettings.Enemys.Add(GameSettings.OtherGuildPersons[GameSettings.sencendGuildPersonIdx].PersonData);

			fightModule = panelJJC.GetComponent<FightModule>();
			if (fightModule != null)
			{
				for (int i = 0; i < fightModule.HeroRects.Count; i++)
				{
					// A slot is hidden by setting its Y scale to 0 and making it inactive; only
					// slot 0 is then restored.
					fightModule.HeroRects[i].GetComponent<RectTransform>().localScale = new Vector3(1, 0, 1);
					fightModule.HeroRects[i].SetActive(false);
				}
				fightModule.HeroRects[0].GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
				fightModule.HeroRects[0].SetActive(true);
				fightModule.Heros[0].Init();
				fightModule.Heros[0].nameText.text = GameSettings.Heros[0].sChrName;
				for (int i = 0; i < fightModule.EnemyRects.Count; i++)
				{
					// Enemy slots are collapsed but left active; the used ones get their scale
					// back below.
					fightModule.EnemyRects[i].GetComponent<RectTransform>().localScale = new Vector3(1, 0, 1);
				}
				for (int i = 0; i < GameSettings.Enemys.Count; i++)
				{
					fightModule.EnemyRects[i].SetActive(true);
					fightModule.Enemys[i].Init();
					fightModule.Enemys[i].nameText.text = GameSettings.Enemys[i].sChrName;

					fightModule.EnemyRects[i].GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
					fightModule.EnemyRects[i].name = GameSettings.Enemys[i].sChrName;
				}



				// The fight starts only if panelJJC has a FightModule; otherwise the panels switch
				// but no fight runs.
				fightModule.StartGuildPersonFight();

			}
		}
	}

	#endregion


	Sprite GetSpriteResources(string resName, string path)
	{
		// The sprite loads from "path/resName" under Resources; Resources.Load returns null when
		// nothing matches.
		Sprite s = Resources.Load<Sprite>(path + "/" + resName);
		return s;
	}


	private void FreshHumData()
	{
		// ContinueFight calls this when humData is null instead of starting a fight.
		Game.SendMessage(Operations.GetUserHumData(new HumInfo() { sChrName = GameSettings.sCharName }));
	}

	//创建loading动画
	private void CreateLoadingTween()
	{
		if (loadingImg != null)
		{
			// The fill runs from its current value to 0 over 1.5 s, linear, repeating forever as a
			// yoyo. Each step flips fillClockwise so the arc alternates direction. It is paused at
			// once and the image hidden until ShowLoading.
			loadingImg.DOFillAmount(0f, 1.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo).OnStepComplete(delegate()
			{
				loadingImg.fillClockwise = !loadingImg.fillClockwise;
			}).Pause();
			loadingImg.enabled = false;
		}
	}

	private void ShowLoading()
	{
		if (loadingImg != null)
		{
			loadingImg.enabled = true;
			// PlayAll and PauseAll act on every DOTween tween, not only the spinner.
			DOTween.PlayAll();
		}
	}

	private void HideLoading()
	{
		if (loadingImg != null)
		{
			loadingImg.enabled = false;
			DOTween.PauseAll();
		}
	}
	/// <summary>
	/// 收到战斗消息(战斗开始)
	/// </summary>
	void OnGetFightMessageEventCallback(EventBase eb)
	{
		List<FightMessage> fms = (List<FightMessage>)eb.eventValue;
		// The list is read at index 0, so each batch must hold at least one entry.
		Debug.Log("战斗信息行数：" + fms.Count + " " + fms[0].DropMessage);
		// Setting ServerStopFight skips the enqueue below; the next Update tick then disconnects
		// the peer.
		if(fms[0].DropMessage!=null &&fms[0].DropMessage.Contains("战斗信息异常"))
		{
			ServerStopFight = true;
			UnitySingleton<FlotingTextPanel>.Instance.Emit("战斗信息异常,强制离线！");
			lblSystemMessage.text+="战斗信息异常,强制离线！\n";
			//如果出现战斗信息异常，那么应进入离线状态，不再让游戏继续
		}
		if (!ServerStopFight)
		{
			// The batch is queued for later playback, and stopping coroutines halts the HP
			// regeneration loop.
			fightListQueque.Enqueue(fms);
			StopAllCoroutines(); //停止回血循环
		}
	}
	/// <summary>
	/// 收到继续升级指令
	/// </summary>
	void OnGetContinueFightEventCallback(EventBase eb)
	{
		// Guild tower is checked before tower, and normal monster fighting is the fallback.
		if (isInGuildTower)
		{
			ContinueGuildTower();
		}
		else if (isInTower)
		{
			ContinueTower();
		}
		else
		{
			ContinueFight();
		}
	}

	void AutoSellItem(string colors)
	{
		// The colors string is sent as the item-clear settings for this character.
		Game.SendMessage(Operations.SaveItemClearSettings(new ItemClearSettings() { sChrName = GameSettings.sCharName, Settings = colors }));
	}

	#region 人形消息显示/打怪


	/// <summary>
	/// 继续战斗(初始战斗启动)
	/// </summary>
	void ContinueFight()
	{
		// With no character data, a refresh is requested and no fight starts in this call.
		if (GameSettings.humData == null)
		{
			//人物属性数据为空时，重新请求获得一次
			FreshHumData();
			return;
		}
		if (GameSettings.monsterList == null)
			return;
		if (GameSettings.monsterList.Count >= 1)
		{
			HumFightMonster hfm = new HumFightMonster();
			hfm.HumName = GameSettings.sCharName;
			// The seed is the tick count cast to int. Next picks an index in [0, Count), so 3
			// monsters give 0 to 2.
			System.Random rd = new System.Random((int)System.DateTime.Now.Ticks);
			int idx = rd.Next(0, GameSettings.monsterList.Count);
			hfm.MonsterName = GameSettings.monsterList[idx].MonsterName;
			hfm.MonsterLvl = GameSettings.monsterList[idx].MonsterLevel;
			Debug.Log("怪物等级：" + hfm.MonsterLvl);
			Game.SendMessage(Operations.FightWithMonsterIOS(hfm));
			// The map code of the chosen monster becomes the current map.
			GameSettings.curMapCode = GameSettings.monsterList[idx].MapCode;


			// The fight log is reset and the scrollbar set to 1.
			lblFightMessage.text = "开始搜索新的怪物......\n";
			fightMessageSB.value = 1f;
		}
	}

	void ReturnGetMonsterResult(EventBase eb)
	{
		//把两人PK界面隐藏
		PanelGuildFight.SetActive(false);

		// The hero list is rebuilt on every monster result, so a clone from an earlier fight does
		// not carry over.
		List<HumData> hds = new List<HumData>();
		hds.Add(GameSettings.humData);
		GameSettings.Heros = hds;
		#region 如果职业是道士，添加召唤兽
		// Job 5 adds a clone. AC, DC, Hp and SC are divided by 10, Mp and MaxMp by 2, and MaxHp is
		// Hp/2. For Hp 1000 and Mp 200 that gives Hp 100, MaxHp 500 and Mp 100.
		if (GameSettings.humData.btJob == 5)
		{
			HumData humpet = new HumData();
			humpet.sChrName = GameSettings.humData.sChrName + "[分身]";
			humpet.ablility = new Ability()
			{
				AC = GameSettings.humData.ablility.AC / 10,
				DC = GameSettings.humData.ablility.DC / 10,
				Hp = GameSettings.humData.ablility.Hp / 10,
				Mp = GameSettings.humData.ablility.Mp/2,
				MaxHp = GameSettings.humData.ablility.Hp/2,
				MaxMp = GameSettings.humData.ablility.Mp/2,
				SC = GameSettings.humData.ablility.SC / 10,

				Speed = GameSettings.humData.ablility.Speed,
				Blocking = GameSettings.humData.ablility.Blocking,
				Hit = GameSettings.humData.ablility.Hit,
				MagicHit = GameSettings.humData.ablility.MagicHit,
				Strength = GameSettings.humData.ablility.Strength,
				Dexterity = GameSettings.humData.ablility.Dexterity,
				Vitality = GameSettings.humData.ablility.Vitality,
				Energy = GameSettings.humData.ablility.Energy
			};
			humpet.btJob = GameSettings.humData.btJob;
			humpet.HumMagics = new List<Components.Entities.HumMagic>();
			humpet.HumItemList = GameSettings.humData.HumItemList;

			//追加召唤兽
			GameSettings.Heros.Add(humpet);
		
		}
		#endregion

		// The module comes from panelFight; a null monster leaves the hero setup unused and starts
		// nothing.
		fightModule = panelFight.GetComponent<FightModule>();
		Monster monster = (Monster)eb.eventValue;
		if (monster != null)
		{
			GameSettings.TotalFightCount = 0;
			if (fightModule != null)
			{
				for (int i = 0; i < fightModule.HeroRects.Count; i++)
				{
					fightModule.HeroRects[i].GetComponent<RectTransform>().localScale = new Vector3(1, 0, 1);
					fightModule.HeroRects[i].SetActive(false);
				}
				fightModule.HeroRects[0].GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
				fightModule.HeroRects[0].SetActive(true);
				fightModule.Heros[0].Init();
				if (GameSettings.humData.btJob == 5)
				{
					// The clone slot is initialized and linked as PetObj to hero 0, then made
					// inactive again.
					fightModule.HeroRects[1].SetActive(true);
					fightModule.Heros[1].Init();
					fightModule.Heros[1].nameText.text = GameSettings.humData.sChrName + "[分身]";
					fightModule.Heros[0].PetObj = fightModule.Heros[1];
					fightModule.HeroRects[1].SetActive(false);
				}
				fightModule.Heros[0].nameText.text = GameSettings.humData.sChrName;

				// Every monster slot is collapsed and marked dead, then only the first
				// fightMonsterCount are revived.
				for (int i = 0; i < fightModule.MonsterRects.Count; i++)
				{
					fightModule.MonsterRects[i].GetComponent<RectTransform>().localScale = new Vector3(1, 0, 1);

					fightModule.Monsters[i].isDead = true;
				}

				// The count is clamped to at most 3 and 0 becomes 1, so 5 gives 3 and 2 stays 2. A
				// negative value is unchanged and the loop runs zero times.
				GameSettings.fightMonsterCount = (GameSettings.fightMonsterCount == 0) ? 1 : GameSettings.fightMonsterCount;
				GameSettings.fightMonsterCount = (GameSettings.fightMonsterCount > 3) ? 3 : GameSettings.fightMonsterCount;
				GameSettings.fightMonsterNum = GameSettings.fightMonsterCount;
				for (int i = 0; i < GameSettings.fightMonsterCount; i++)
				{
					fightModule.Monsters[i].isDead = false;
					fightModule.Monsters[i].Monster = monster;
					 // Each slot gets its own Ability, with Hp and MaxHp both set from HP so
					 // monsters start at full health.
					 fightModule.Monsters[i].Ability = new Ability {
						 AC=monster.AC,
						 Strength=monster.Strength,
						 Blocking=monster.Blocking,
						 DC=monster.DC,
						 Energy=monster.Energy,
						 Hit=monster.Hit,
						 Speed=monster.Speed,
						 Level=monster.Lvl,
						 Vitality=monster.Vitality,
						 Dexterity=monster.Dexterity,
						 Hp=monster.HP,
						 Mp=monster.MP,
						 MaxMp=monster.MP,
						 MaxHp=monster.HP
					 };
					fightModule.Monsters[i].Init();
					// The portrait loads from Monster/<Idx> in Resources.
					fightModule.Monsters[i].AvatarImage.overrideSprite = Resources.Load("Monster/" + monster.Idx, typeof(Sprite)) as Sprite;
					fightModule.Monsters[i].nameText.text = monster.Name;
					fightModule.MonsterRects[i].GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
					fightModule.MonsterRects[i].SetActive(true);
					fightModule.MonsterRects[i].name = monster.Name;

				}
				// FightType is set to 0 before StartFight is called.
				fightModule.FightType = 0;
				fightModule.StartFight();
			}
			
		}
	}

	/// <summary>
	/// 请求战斗信息	
	/// </summary>
	void ReturnCheckFightResult(EventBase eb)
	{
		FightMessage fb = (FightMessage)eb.eventValue;
		if (fb != null)
		{
			if (fb.Message != null)
			{
				// The whole message is appended to the log, and each newline-separated line also
				// floats on screen.
				lblFightMessage.text += fb.Message + "\n";

				var msgs = fb.Message.Split('\n');
				for (var i = 0; i < msgs.Length; i++)
				{
					UnitySingleton<FlotingTextPanel>.Instance.Emit(msgs[i]);
				}
			}
		}
	}
	#endregion

	public void ShowCDKBtn()
	{
		// Each call increments the counter, and from the fifth call on the CDK and share buttons
		// are shown.
		xitongbtnCount++;
		if(xitongbtnCount>=5&&btnCDk!=null)
		{
			btnCDk.SetActive(true);
			btnShareGame.SetActive(true);
		}
	}

	void Update()
	{
		#region  chatcheck

		if (chatClient != null)
		{
			    // Chat is serviced on every frame, outside the tick throttle below.
			    chatClient.Service();
		}

		#endregion

		// The unchecked difference stays correct when Environment.TickCount wraps. The body runs
		// once the current tick passes NextSendTickCount and reschedules at the end, so with
		// SendIntervalMs 1000 it runs about once per second.
		if (unchecked(Environment.TickCount - this.NextSendTickCount) > 0)
		{
			EventDispatcher.Instance().OnTick();
			// While ServerStopFight stays true, every tick shows the message again and disconnects
			// again.
			if (ServerStopFight)
			{
				lblSystemMessage.text = "该角色已经在另外一台设备登陆，或者使用加速工具，自动停止战斗！";
				UnitySingleton<FlotingTextPanel>.Instance.Emit("该角色已经在另外一台设备登陆，或者使用加速工具，自动停止战斗！");
				if (Game.instance != null)
				{
					Game.peer.Disconnect();
				}
			}
			// After a reconnect, fighting resumes only once encryption is established.
			// hasReConnected is cleared only then, so later ticks retry.
			if (Game.hasReConnected && Game.isConnected)
			{
				if (!ServerStopFight)
				{
					if (Game.isEncryptionEstablished)
					{
						ContinueFight();
						Game.hasReConnected = false;
					}
				}
				else if (Game.instance != null)
				{
					Game.peer.Disconnect();
				}
			}

			if (GameSettings.humData != null)
			{
				if (txtTotalBuyDiamondNum != null)
				{
					txtTotalBuyDiamondNum.text = "您已经累计充值了" + GameSettings.humData.nBindDiamond.ToString() + "钻石！";
				}
				int totalFightCount = GameSettings.humData.TotalFightCount;
				if (totalFightCount < 0)
				{
					totalFightCount = 0;
				}
				string lbldes = string.Empty;
				// Each active boost adds its remaining time. The int cast truncates, so 2.9 days
				// shows as 2.
				if (GameSettings.humData.MonthTime >= System.DateTime.Now)
				{
					lbldes += "双倍月卡还剩" + (int)(GameSettings.humData.MonthTime - System.DateTime.Now).TotalDays + "天,";
				}
				if (GameSettings.humData.DCTime >= System.DateTime.Now)
				{
					lbldes += "攻击力增效还剩" + (int)(GameSettings.humData.DCTime - System.DateTime.Now).TotalMinutes + "分钟,";
				}
				if (GameSettings.humData.EnergyTime >= System.DateTime.Now)
				{
					lbldes += "魔力增效还剩" + (int)(GameSettings.humData.EnergyTime - System.DateTime.Now).TotalMinutes + "分钟,";
				}
				if (GameSettings.humData.HPTime >= System.DateTime.Now)
				{
					lbldes += "体力增效还剩" + (int)(GameSettings.humData.HPTime - System.DateTime.Now).TotalMinutes + "分钟,";
				}
				if (GameSettings.humData.DexterityTime >= System.DateTime.Now)
				{
					lbldes += "敏捷增效还剩" + (int)(GameSettings.humData.DexterityTime - System.DateTime.Now).TotalMinutes + "分钟,";
				}
				if (GameSettings.humData.StrengthTime >= System.DateTime.Now)
				{
					lbldes += "力量增效还剩" + (int)(GameSettings.humData.StrengthTime - System.DateTime.Now).TotalMinutes + "分钟,";
				}
				if (GameSettings.humData.VitalityTime >= System.DateTime.Now)
				{
					lbldes += "骨气增效还剩" + (int)(GameSettings.humData.VitalityTime - System.DateTime.Now).TotalMinutes + "分钟,";
				}
				if (GameSettings.humData.MPTime >= System.DateTime.Now)
				{
					lbldes += "魔法增效还剩" + (int)(GameSettings.humData.MPTime - System.DateTime.Now).TotalMinutes + "分钟,";
				}
				if (GameSettings.humData.AveExp > 0)
				{
					lbldes += "副本每分钟获取" + GameSettings.humData.AveExp + "基础经验[不含双倍],";
				}
				if(GameSettings.humData.AveCoin>0)
				{
					lbldes += "平均每小时获取" + GameSettings.humData.AveCoin  + "水币,";
				}
				DateTime expTime;
				// An nExpTime that fails to parse leaves the rate segment out.
				if (DateTime.TryParse(GameSettings.humData.nExpTime, out expTime))
				{
					if (expTime > DateTime.Now)
					{
						lbldes += GameSettings.humData.nExpRate + "倍还剩" + (int)(expTime - DateTime.Now).TotalMinutes + "分钟";
					}
				}
				lblTotalFightSeconds.text = lbldes;
				if (GameSettings.humData.ablility != null)
				{
					lblExp.text = GameSettings.humData.ablility.Exp.ToString() + "/" + GameSettings.humData.ablility.MaxExp;
					if (SliderhumExp != null)
					{
						// This is a percentage from 0 to 100; Exp 250 of MaxExp 1000 gives 25.
						SliderhumExp.value = Convert.ToSingle(100 * ((float)GameSettings.humData.ablility.Exp) / ((float)GameSettings.humData.ablility.MaxExp));
					}
					if (SliderVip != null)
					{
						// VIP progress is nBindGold as a percentage of the value GetNextVipNum
						// returns for the current VIP level.
						SliderVip.value = Convert.ToSingle(100 * ((float)GameSettings.humData.nBindGold) / ((float)GetNextVipNum(GetVipLevel(GameSettings.humData.nBindGold))));

					}
					lblVipNow.text = "" + GetVipLevel(GameSettings.humData.nBindGold);
				}
			}
			this.NextSendTickCount = Environment.TickCount + this.SendIntervalMs;
		}
	}


	void OnApplicationQuit()
	{
		// Both the game peer and the chat client are disconnected on quit.
		if (Game.instance != null)
		{
			Game.peer.Disconnect();
		}
		if (chatClient != null)
		{
			chatClient.Disconnect();
		}
	}

	void OnApplicationFocus()
	{
		//是否应该重新连接
		if (lblFightMessage == null)
			return;
		// This repeats the reconnect check from Update so that fighting resumes when the app
		// regains focus.
		if (Game.hasReConnected && Game.isConnected)
		{
			if (!ServerStopFight)
			{
				if (Game.isEncryptionEstablished)
				{
					ContinueFight();
					Game.hasReConnected = false;
				}
			}
			else if (Game.instance != null)
			{
				Game.peer.Disconnect();
			}
		}
	}


}
