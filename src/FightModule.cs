/*
 * Runs one battle scene. It finds heroes, rival heroes and monsters among its active children, and
 * each frame while running it compares their summed HP to decide a win or loss once per fight
 * type. A decision calls OnWin or OnLose, which send results through Game.SendMessage and advance
 * shared GameSettings counters and indexes. Type 0 monster fights then restart after a delay with
 * a new random monster, while type 5 guild base fights chain pairings and move on to the next
 * member of whichever guild lost.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using Components;
using Components.Entities;
using Components.Enumerations;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;


public class FightModule : MonoBehaviour
{
    /// <summary>
    /// 战斗类型 0-副本 1-竞技场 2-组队副本 3-个人 4-军团 5-军团基地争夺
    /// </summary>
    public int FightType;
    /// <summary>
    /// Gates the win/lose checks in Update; FightHero also reads it before running its per-frame
    /// update.
    /// </summary>
    public bool running;
    /// <summary>
    /// One-shot flags, one per fight type: once a result is decided the flag stays set, so OnWin or
    /// OnLose runs only once until a Start method or FinishFight clears it.
    /// </summary>
    private bool jjcCheck;
    private bool check;
    public bool teamCheck;
    public bool guildCheck;
    public bool gonghuiCheck;
	public bool personFightCheck;
    //记录结算前的人物血量和服务器战斗中需要使用
    private int lastWeHp;
    private int lastWeMp;
    private int lastEnemyHp;
    private int lastEnemyMp;
    /// <summary>
    /// Request object reused for monster results of types 0, 3 and 4 and for the new-monster
    /// request in FinishFight.
    /// </summary>
    HumFightMonster hfm = new HumFightMonster();

    //记录本次战斗的胜利方
    private bool weWin = true;

    public List<GameObject> MonsterRects;
    /// <summary>
    /// FinishGuildPersonFight hides, shows and rescales these slot objects; EnemyRects is paired by
    /// index with Enemys.
    /// </summary>
    public List<GameObject> HeroRects;
    public List<GameObject> EnemyRects;

    /// <summary>
    /// 总算生命
    /// </summary>
    public int WeHP
    {
        get
        {
            // Adds the HP of heroes not marked dead: heroes at 120, 0 (dead) and 30 give 150.
            int hp = 0;
            new List<FightHero>(Heros).ForEach(a =>
            {
                if (!a.isDead)
                    hp += a.HP;
            });
            return hp;
        }
    }

    /// <summary>
    /// 总算魔法
    /// </summary>
    public int WeMP
    {
        get
        {
            // Unlike WeHP, MP is summed over dead heroes too.
            int mp = 0;
            new List<FightHero>(Heros).ForEach(a => { mp += a.MP; });
            return mp;
        }
    }

    public int EnemyHP
    {
        get
        {
            int hp = 0;
            new List<FightEnemy>(Enemys).ForEach(a =>
            {
                if (!a.isDead)
                    hp += a.HP;
            });
            return hp;
        }
    }

    public int EnemyMP
    {
        get
        {
            int mp = 0;
            new List<FightEnemy>(Enemys).ForEach(a => { mp += a.MP; });
            return mp;
        }
    }

    public int MonsterHP
    {
        get
        {
            int hp = 0;
            new List<FightMonster>(Monsters).ForEach(a =>
            {
                if (!a.isDead)
                    hp += a.HP;
            });
            return hp;
        }
    }

    public FightHero[] Heros
    {
        // GetComponentsInChildren without includeInactive returns only active fighters, so hidden
        // slots drop out of the totals and the target lists.
        get { return GetComponentsInChildren<FightHero>(); }
    }

    public FightEnemy[] Enemys
    {
        get { return GetComponentsInChildren<FightEnemy>(); }
    }

    public FightMonster[] Monsters
    {
        get { return GetComponentsInChildren<FightMonster>(); }
    }

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// 战斗逻辑
    /// </summary>
    void Update()
    {
        //战斗开始运行
        if (this.running)
        {
            // A win needs the foe total at or below zero and strictly below ours, so ours is at
            // least 1. A loss needs ours at or below zero and the foe's above it. If both totals
            // reach 0 in the same frame, neither branch fires and the check stays open.
            if (this.FightType == 0 && !check)
            {
                //战斗胜利
                if (this.MonsterHP <= 0 && this.MonsterHP < this.WeHP)
                {
                    check = true;
                    OnWin();
                    // Only type 0 schedules FinishFight here; types 1 to 4 only report their
                    // result.
                    StartCoroutine(FinishFight());
                }

                //战斗失败
                if (this.WeHP <= 0 && this.MonsterHP > this.WeHP)
                {
                    check = true;

                    OnLose();
                    StartCoroutine(FinishFight());
                }
            }
            if (FightType == 2 && !teamCheck)
            {
                if (this.MonsterHP <= 0 && this.MonsterHP < this.WeHP)
                {
                    teamCheck = true;

                    OnWin();
                }

                //战斗失败
                if (this.WeHP <= 0 && this.MonsterHP > this.WeHP)
                {
                    teamCheck = true;
                    OnLose();
                }
            }
            // Arena and guild base fights compare against rival heroes instead of monsters.
            if (FightType == 1 && !jjcCheck)
            {
                if (this.EnemyHP <= 0 && this.EnemyHP < this.WeHP)
                {
                    jjcCheck = true;

                    OnWin();
                }

                //战斗失败
                if (this.WeHP <= 0 && this.EnemyHP > this.WeHP)
                {
                    jjcCheck = true;
                    OnLose();
                }
            }
			if (FightType == 3 && !personFightCheck)
			{
				if (this.MonsterHP <= 0 && this.MonsterHP < this.WeHP)
				{
					personFightCheck = true;
					
					OnWin();
				}
				
				//战斗失败
				if (this.WeHP <= 0 && this.MonsterHP > this.WeHP)
				{
					personFightCheck = true;
					OnLose();
				}
			}
            if (FightType == 4 && !gonghuiCheck)
            {
                if (this.MonsterHP <= 0 && this.MonsterHP < this.WeHP)
                {
                    gonghuiCheck = true;

                    OnWin();
                }

                //战斗失败
                if (this.WeHP <= 0 && this.MonsterHP > this.WeHP)
                {
                    gonghuiCheck = true;
                    OnLose();
                }
            }
            if (FightType == 5 && !guildCheck)
            {
                if (this.EnemyHP <= 0 && this.EnemyHP < this.WeHP)
                {
                    guildCheck = true;
                    // After the rival guild's last member the battle is over: no next pairing.
                    bool next = GameSettings.sencendGuildPersonIdx < GameSettings.OtherGuildPersons.Count - 1;

                    // next is read before OnWin because OnWin moves sencendGuildPersonIdx on. With
                    // three rivals and index 1, next is 1 < 2, true; reading it after the
                    // increment would give 2 < 2 and skip the final pairing.
                    OnWin();
                    weWin = true;
                    // Our surviving hero's HP and MP are stored so FinishGuildPersonFight can
                    // carry them into the next pairing.
                    lastWeHp = this.WeHP;
                    lastWeMp = this.WeMP;
                    if (next)
                        StartCoroutine(FinishGuildPersonFight());
                }

                //战斗失败
                if (this.WeHP <= 0 && this.EnemyHP > this.WeHP)
                {
                    guildCheck = true;
                    // After our guild's last member the battle is over: no next pairing.
                    bool next = GameSettings.firstGuildPersonIdx < GameSettings.GuildPersons.Count - 1;
                    OnLose(); 
                    weWin = false;                
                    // Likewise, the winning rival's HP and MP carry over when we lose.
                    lastEnemyHp = this.EnemyHP;
                    lastEnemyMp = this.EnemyMP;
                    if (next)
                        StartCoroutine(FinishGuildPersonFight());
                }
            }
        }
    }

    public void StartFight()
    {
        // Clears the flags used by types 0, 2 and 4; FightType itself is left as it is.
        running = true;
        check = false;
        gonghuiCheck = false;
        teamCheck = false;
        // Logs and returns without activating the scene when no active monster is found.
        if (Monsters.Length <= 0)
        {
            Debug.LogError("没有怪物");
            return;
        }
        this.gameObject.SetActive(true);
    }
    public void StartTowerFight()
    {
        // Fixes the type to 3 so Update uses the personFightCheck branch.
        FightType = 3;
		running = true;
		personFightCheck = false;
		if (Monsters.Length <= 0)
		{
			Debug.LogError("没有怪物");
			return;
		}
		this.gameObject.SetActive(true);
		UnitySingleton<FlotingTextPanel>.Instance.Emit("进入【个人副本】！");
    }
    public void StartJJCFight()
    {
        FightType = 1;
        running = true;
        jjcCheck = false;
        if (Enemys.Length <= 0)
        {
            Debug.LogError("没有对手");
            return;
        }
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// Entry point for each guild base pairing; FinishGuildPersonFight calls it again for the next
    /// pair.
    /// </summary>
    public void StartGuildPersonFight()
    {
        UnitySingleton<FlotingTextPanel>.Instance.Emit("开始军团基地争夺战！");
        FightType = 5;
        running = true;
        guildCheck = false;
        if (Enemys.Length <= 0)
        {
            Debug.LogError("没有对手");
            return;
        }
        this.gameObject.SetActive(true);
    }

    IEnumerator FinishFight()
    {
        // Waits 4 s, then stops the fight, re-initialises every fighter and asks the server for
        // fresh player data.
        yield return new WaitForSeconds(4f);
        this.running = false;
        this.ReSet();
		//重置人物数据
		this.FreshHumData();
        FightType = 0;
        // With a non-empty monster list, check is cleared so Update can judge the next fight, and
        // a random monster is requested; otherwise the scene stays stopped.
        if (GameSettings.monsterList != null && GameSettings.monsterList.Count >= 1)
        {
            check = false;
            hfm.HumName = GameSettings.sCharName;
            // The cast keeps the low 32 bits of the current tick count as the seed.
            System.Random ran = new System.Random((int)System.DateTime.Now.Ticks);
            // Next excludes its upper bound, so three monsters give 0, 1 or 2.
            int ranMonster = ran.Next(0, GameSettings.monsterList.Count);
            hfm.MonsterName = GameSettings.monsterList[ranMonster].MonsterName;
            Game.SendMessage(Operations.FightWithMonsterIOS(hfm));
            GameObject lblMessage = GameObject.Find("lblFightMessage");
            if (lblMessage != null)
            {
                lblMessage.GetComponent<Text>().text = "开始搜索新的怪物......\n";
            }
        }
        
    }

    IEnumerator FinishGuildPersonFight()
    {
        yield return new WaitForSeconds(6f);
        // Takes the pairing selected by the indexes that OnWin or OnLose advanced: one member of
        // our guild against one member of the rival guild.
        GameSettings.Heros = new List<HumData>() { GameSettings.GuildPersons[GameSettings.firstGuildPersonIdx].PersonData };
        GameSettings.Enemys.Clear();
        GameSettings.Enemys.Add(GameSettings.OtherGuildPersons[GameSettings.sencendGuildPersonIdx].PersonData);
        this.running = false;
        //添加战斗数据
        FightType = 5;
        running = true;
        // Every hero slot is hidden and flattened to zero height, then only slot 0 is restored, so
        // Heros[0] below is the single active hero.
        for (int i = 0; i < HeroRects.Count; i++)
        {
            this.HeroRects[i].GetComponent<RectTransform>().localScale = new Vector3(1, 0, 1);
            this.HeroRects[i].SetActive(false);
        }
        this.HeroRects[0].GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        this.HeroRects[0].SetActive(true);
        Heros[0].Init();
        Heros[0].nameText.text = GameSettings.Heros[0].sChrName;
        // HP and MP are written after Init, so the winner keeps what it had at the end of the last
        // pairing.
        if(weWin)
        {
           Heros[0].HP = lastWeHp;
           Heros[0].MP = lastWeMp;
        }

        for (int j = 0; j < EnemyRects.Count; j++)
        {
            this.EnemyRects[j].GetComponent<RectTransform>().localScale = new Vector3(1, 0, 1);
        }
        // Enemy slot i is shown for enemy i, so EnemyRects needs at least as many entries as
        // GameSettings.Enemys.
        for (int i = 0; i < GameSettings.Enemys.Count; i++)
        {
            this.EnemyRects[i].SetActive(true);
            this.Enemys[i].Init();
            this.Enemys[i].nameText.text = GameSettings.Enemys[i].sChrName;
            this.EnemyRects[i].GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            this.EnemyRects[i].name = GameSettings.Enemys[i].sChrName;
        }
        if(!weWin)
        {
           Enemys[0].HP = lastEnemyHp;
           Enemys[0].MP = lastEnemyMp;
        }
        UnitySingleton<FlotingTextPanel>.Instance.Emit("开始进行下一组对战......");
        // Restarts the checks with guildCheck cleared and the type set to 5.
        StartGuildPersonFight();
    }

    /// <summary>
    /// Requests the player's current data from the server by character name.
    /// </summary>
    private void FreshHumData()
    {
        HumInfo hi = new HumInfo();
        hi.sChrName = GameSettings.sCharName;
        Game.SendMessage(Operations.GetUserHumData(hi));
    }

    /// <summary>
    /// Heroes and enemies re-run Init from GameSettings; monsters use their own Reset.
    /// </summary>
    public void ReSet()
    {
        foreach (var hero in Heros)
        {
            hero.Init();
        }
        foreach (var enemy in Enemys)
        {
            enemy.Init();
        }
        foreach (var monster in Monsters)
        {
            monster.Reset();
        }
    }

    /// <summary>
    /// MonsterName packs fields joined by '+'. For example, a name A with count 3 and monster
    /// number 2 gives "A+3+2". Type 0 reports the fought monster's level.
    /// </summary>
    public void OnWin()
    {
        if (this.FightType == 0)
        {
            //打怪胜利发包到服务器检查
            hfm.HumName = GameSettings.sCharName;
            hfm.MonsterName = this.Monsters[0].Monster.Name + "+" + GameSettings.TotalFightCount + "+" + GameSettings.fightMonsterNum;
            hfm.MonsterLvl = this.Monsters[0].Monster.Lvl;
            Debug.Log("发送战斗结果到服务器检查" + hfm.HumName + "vs" + hfm.MonsterName + " Lv:" + hfm.MonsterLvl);
            Game.SendMessage(Operations.CheckFightResult(hfm));
            // After reporting, types 0 to 4 set TotalFightCount back to 0.
            GameSettings.TotalFightCount = 0;
        }
        if (this.FightType == 1)
        {
            HumFightHum jjc = new HumFightHum();
            jjc.HumName = GameSettings.humData.sChrName;
            // The rival's name carries "+true" for a win; OnLose sends "+false".
            jjc.OtherHumName = GameSettings.otherHumData.sChrName + "+true";
            Game.SendMessage(Operations.CheckJJCFightResult(jjc));
            GameSettings.TotalFightCount = 0;
        }
        if (this.FightType == 2)
        {
            //组队战斗胜利发包到服务器检查
            HumFightMonster hfm = new HumFightMonster();
            hfm.HumName = string.Empty;
            // Names are joined with commas and the trailing one is trimmed: heroes A and B give
            // "A,B".
            foreach (HumData hd in GameSettings.Heros)
            {
                hfm.HumName += (hd.sChrName + ",");
            }
            hfm.HumName = hfm.HumName.TrimEnd(',');
            hfm.TeamId = GameSettings.Team.Id;
            hfm.MonsterName = this.Monsters[0].Monster.Name + "+" + GameSettings.TotalFightCount;
            // Only the team leader reports; every member still resets the fight count.
            if (GameSettings.Team.TeamLeader == GameSettings.humData.sChrName)
            {
                Debug.Log("发送组队战斗结果到服务器检查" + hfm.HumName + "vs" + hfm.MonsterName);
                Game.SendMessage(Operations.CheckTeamFightResult(hfm));
            }
            GameSettings.TotalFightCount = 0;
        }
        if (this.FightType == 3)
        {
            //打怪胜利发包到服务器检查
            hfm.HumName = GameSettings.sCharName;
            // Tower results always use 1 as the last field and level 0.
            hfm.MonsterName = this.Monsters[0].Monster.Name + "+" + GameSettings.TotalFightCount + "+" + 1;
            hfm.MonsterLvl = 0;
            Debug.Log("发送个人副本战斗结果到服务器检查" + hfm.HumName + "vs" + hfm.MonsterName);
            Game.SendMessage(Operations.CheckTowerFightResult(hfm));
            GameSettings.TotalFightCount = 0;
        }
        if (this.FightType == 4)
        {
            // Only the guild master reports a guild tower win.
            if (GameSettings.humData.IsGuildMaster)
            {
                //打怪胜利发包到服务器检查
                hfm.HumName = GameSettings.sCharName;
                hfm.MonsterName = this.Monsters[0].Monster.Name + "+" + GameSettings.TotalFightCount + "+" + 1;
                hfm.MonsterLvl = 0;
                Debug.Log("发送军团副本战斗结果到服务器检查" + hfm.HumName + "vs" + hfm.MonsterName);
                Game.SendMessage(Operations.CheckGuildTowerFightResult(hfm));
            }
            GameSettings.TotalFightCount = 0;
        }
        else if (this.FightType == 5)
        {
            // Moves on to the next rival: index 0 of three becomes 1. At the last rival the guild
            // has won, and the city part chosen by ShabakeCityPositon (0 center, 1 door, any other
            // value CityDownOwner) passes to our guild.
            if (GameSettings.sencendGuildPersonIdx < GameSettings.OtherGuildPersons.Count - 1)
            {
                GameSettings.sencendGuildPersonIdx++;
                
            }
            else
            {
                UnitySingleton<FlotingTextPanel>.Instance.Emit("军团战斗胜利！");
                if (GameSettings.ShabakeCityPositon == 0)
                {
                    GameSettings.shabakeCity.CityCenterOwner = GameSettings.humData.GuildName;
                    Game.SendMessage(Operations.EnterShabakeCity(GameSettings.shabakeCity));
                }
                else if (GameSettings.ShabakeCityPositon == 1)
                {
                    GameSettings.shabakeCity.CityDoorOwner = GameSettings.humData.GuildName;
                    Game.SendMessage(Operations.EnterShabakeCity(GameSettings.shabakeCity));
                }
                else
                {
                    GameSettings.shabakeCity.CityDownOwner = GameSettings.humData.GuildName;
                    Game.SendMessage(Operations.EnterShabakeCity(GameSettings.shabakeCity));
                }
            }
        }
    }

    /// <summary>
    /// A loss in types 2 to 4 asks the server for the monsters of the job's last normal map.
    /// Type 0 only shows the message.
    /// </summary>
    public void OnLose()
    {
        UnitySingleton<FlotingTextPanel>.Instance.Emit("战斗失败！");
        // Last map per job slot; Math.Min caps btJob at 8, so job 3 uses lastMapIndex3 and job 10
        // falls back to lastMapIndex8.
        int[] lastMaps = { GameSettings.lastMapIndex, GameSettings.lastMapIndex1, GameSettings.lastMapIndex2, GameSettings.lastMapIndex3, GameSettings.lastMapIndex4, GameSettings.lastMapIndex5, GameSettings.lastMapIndex6, GameSettings.lastMapIndex7, GameSettings.lastMapIndex8 };
        if (this.FightType == 1)
        {
            HumFightHum jjc = new HumFightHum();
            jjc.HumName = GameSettings.humData.sChrName;
            jjc.OtherHumName = GameSettings.otherHumData.sChrName + "+false";
			Game.SendMessage(Operations.CheckJJCFightResult(jjc));
        }
        if (this.FightType == 2)
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("离开【组队副本】，继续普通副本的战斗！");
            MonsterInMap clientRequest = new MonsterInMap();
            clientRequest.MIMID = 0;
            clientRequest.MapCode = lastMaps[Math.Min(GameSettings.humData.btJob, 8)].ToString();
            clientRequest.MonsterName = string.Empty;
            Game.SendMessage(Operations.GetMonsterInMap(clientRequest));
        }
        if (this.FightType == 3)
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("离开【个人副本】，继续普通副本的战斗！");
            MonsterInMap clientRequest = new MonsterInMap();
            clientRequest.MIMID = 0;
            clientRequest.MapCode = lastMaps[Math.Min(GameSettings.humData.btJob, 8)].ToString();
            clientRequest.MonsterName = string.Empty;
            Game.SendMessage(Operations.GetMonsterInMap(clientRequest));
        }
        if (this.FightType == 4)
        {
            UnitySingleton<FlotingTextPanel>.Instance.Emit("离开【军团副本】，继续普通副本的战斗！");
            MonsterInMap clientRequest = new MonsterInMap();
            clientRequest.MIMID = 0;
            clientRequest.MapCode = lastMaps[Math.Min(GameSettings.humData.btJob, 8)].ToString();
            clientRequest.MonsterName = string.Empty;
            Game.SendMessage(Operations.GetMonsterInMap(clientRequest));
        }
        if (this.FightType == 5)
        {
            // Our next member takes over: index 0 of two becomes 1. After our last member, the
            // city part goes to the guild of the first enemy.
            if (GameSettings.firstGuildPersonIdx < GameSettings.GuildPersons.Count-1)
            {
                GameSettings.firstGuildPersonIdx++;
            }
            else
            {
                UnitySingleton<FlotingTextPanel>.Instance.Emit("军团战斗失败！");
                if(GameSettings.ShabakeCityPositon == 0)
                {
                    GameSettings.shabakeCity.CityCenterOwner = GameSettings.Enemys[0].GuildName;
                    Game.SendMessage(Operations.EnterShabakeCity(GameSettings.shabakeCity));
                }
                else if (GameSettings.ShabakeCityPositon == 1)
                {
                    GameSettings.shabakeCity.CityDoorOwner = GameSettings.Enemys[0].GuildName;
                    Game.SendMessage(Operations.EnterShabakeCity(GameSettings.shabakeCity));
                }
                else
                {
                    GameSettings.shabakeCity.CityDownOwner = GameSettings.Enemys[0].GuildName;
                    Game.SendMessage(Operations.EnterShabakeCity(GameSettings.shabakeCity));
                }
            }
        }
    }
}
