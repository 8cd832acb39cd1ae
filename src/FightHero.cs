/*
 * Drives one hero slot in a fight. Position picks an entry of GameSettings.Heros, and that entry's
 * data fills the hero's ability, items, magics, job and head icon before the shared FightPerson
 * setup runs. While the owning FightModule is running, each frame runs the base update and then
 * adds a buff for each timed boost in the hero data that the buff list does not hold yet. Target
 * choice picks a random living monster or rival, depending on the module's fight type, and hands
 * the same target to the pet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Components;
using Components.Entities;
using Components.Enumerations;
using UnityEngine;
using UnityEngine.UI;

public class FightHero : FightPerson
{
    /// <summary>
    /// Holds a decimal index into GameSettings.Heros; every use goes through int.Parse, so a
    /// non-numeric value throws.
    /// </summary>
    public string Position;
    private HumData humData;
    /// <summary>
    /// These flags are set while scanning the buff list when a matching buff already exists; they
    /// are fields, so they keep their value across frames.
    /// </summary>
    private bool hasDC = false;
    private bool hasStrength = false;
    private bool hasAC = false;
    private bool hasEngery = false;
    private bool hasDexterity = false;
    private bool hasVitality = false;
    private bool hasDouble = false;
    private bool hasFour = false;
    /// <summary>
    /// Expiry of the double or quadruple experience rate, re-read from HumData.nExpTime on every
    /// buff pass.
    /// </summary>
    private DateTime doubleTime = DateTime.Now;

    public List<HumData> ThisFormation
    {
        get { return GameSettings.Heros; }
    }


    public HumData HumData
    {
        // Returns null when there is no formation or Position is past its end: Position "2" with
        // two heroes gives Count - 1 = 1 < 2. Otherwise it also copies the entry's ability into
        // Ability on every read.
        get
        {
            if (this.ThisFormation == null)
            {
                return null;
            }
            if (this.ThisFormation.Count - 1 < int.Parse(Position))
            {
                return null;
            }
            this.Ability = ThisFormation[int.Parse(Position)].ablility;
            return this.ThisFormation[int.Parse(Position)];
        }

        set { this.humData = value; }
    }


    void Awake()
    {
        Type = "hero";
        this.BuffList = new List<Buff>();
    }

    // Use this for initialization
    void Start()
    {
    }

    public void OnEnable()
    {
        base.OnEnable();
    }

    public void Init()
    {
        if (HumData == null)
        {
            return;
        }
        // Ability, name and lists come from the formation entry first; the next block swaps in the
        // player's own data and the magic list in use from GameData when the names match.
        Ability = GameSettings.Heros[int.Parse(Position)].ablility;

        name = GameSettings.Heros[int.Parse(Position)].sChrName;


        Name = name;
        AttackSound = "sound/zhanshi_weapon";
        ItemList = HumData.HumItemList;
        MagicList = HumData.HumMagics;
        //如果是本人数据
        if (name == GameSettings.humData.sChrName)
        {
            Ability = GameSettings.humData.ablility;
            ItemList = GameSettings.humData.HumItemList;
            MagicList = GameData.GetHumMagicListInUse();
        }

        // After these checks the lists are never null once Init has passed the HumData test.
        if (MagicList == null)
            MagicList = new List<HumMagic>();
        if (ItemList == null)
            ItemList = new List<HumItems>();

        ActorType = ActorTypeEnums.Hero;
        JobType = (JobTypeEnums)HumData.btJob;

        dBodyLuck = (int)HumData.dBodyLuck;
        // Runs after Ability, lists, actor type, job and luck are set, so the base setup sees the
        // hero's values.
        base.Init();

        if (headIcon != null)
        {
            // btJob 0 to 8 picks headTexture1 to headTexture9; any other value leaves the current
            // sprite.
            if (HumData.btJob == 0)
                headIcon.GetComponent<Image>().sprite = headTexture1;
            else if (HumData.btJob == 1)
                headIcon.GetComponent<Image>().sprite = headTexture2;
            else if (HumData.btJob == 2)
                headIcon.GetComponent<Image>().sprite = headTexture3;
            else if (HumData.btJob == 3)
                headIcon.GetComponent<Image>().sprite = headTexture4;
            else if (HumData.btJob == 4)
                headIcon.GetComponent<Image>().sprite = headTexture5;
            else if (HumData.btJob == 5)
                headIcon.GetComponent<Image>().sprite = headTexture6;
            else if (HumData.btJob == 6)
                headIcon.GetComponent<Image>().sprite = headTexture7;
            else if (HumData.btJob == 7)
                headIcon.GetComponent<Image>().sprite = headTexture8;
            else if (HumData.btJob == 8)
                headIcon.GetComponent<Image>().sprite = headTexture9;
        }
    }


    /// <summary>
    /// 更新
    /// </summary>
    public void Update()
    {
        if (Module.running)
        {
            base.Update();
            this.AddSpicificBuff();
        }
    }

    //添加客户端特有的Buff
    private void AddSpicificBuff()
    {
        if (this.HumData == null)
            return;
        // TryParse sets doubleTime to DateTime.MinValue when nExpTime does not parse, which keeps
        // the experience buffs out.
        DateTime.TryParse(HumData.nExpTime, out doubleTime);
        // First pass: flag each boost that is still active and already present as a buff. HP and
        // vitality both map to id 12, and energy and MP both map to id 7, so one buff of that id
        // covers both timers.
        foreach (var buff in this.BuffList)
        {


            if (HumData.DCTime > DateTime.Now && buff.Id == 3)
            {
                hasDC = true;
            }
            if (HumData.ACTime > DateTime.Now && buff.Id == 2)
            {
                hasAC = true;
            }
            if (HumData.StrengthTime > DateTime.Now && buff.Id == 4)
            {
                hasStrength = true;
            }
            if (HumData.EnergyTime > DateTime.Now && buff.Id == 7)
            {
                hasEngery = true;
            }
            if (HumData.DexterityTime > DateTime.Now && buff.Id == 6)
            {
                hasDexterity = true;
            }
            if (HumData.HPTime > DateTime.Now && buff.Id == 12)
            {
                hasVitality = true;
            }
            if (HumData.VitalityTime > DateTime.Now && buff.Id == 12)
            {
                hasVitality = true;
            }
            if (HumData.MPTime > DateTime.Now && buff.Id == 7)
            {
                hasEngery = true;
            }
            // Id 13 marks an experience rate of 2 and id 14 a rate of 4.
            if (this.doubleTime > System.DateTime.Now)
            {
                if (HumData.nExpRate == 2 && buff.Id == 13)
                {
                    hasDouble = true;
                }
                if (HumData.nExpRate == 4 && buff.Id == 14)
                {
                    hasFour = true;
                }
            }
        }

        // Second pass: add a buff that ends at the boost's expiry for each active boost not
        // flagged above. For example, a DC boost still running with no id 3 buff in the list adds
        // Id 3 with EndTime set to DCTime.
        if (HumData.DCTime > DateTime.Now && !hasDC)
        {
            this.BuffList.Add(new Buff { Id = 3, EndTime = HumData.DCTime});
        }
        if (HumData.ACTime > DateTime.Now && !hasAC)
        {
            this.BuffList.Add(new Buff { Id = 2, EndTime = HumData.ACTime });
        }
        if (HumData.StrengthTime > DateTime.Now && !hasStrength)
        {
            this.BuffList.Add(new Buff { Id = 4, EndTime = HumData.StrengthTime });
        }
        if (HumData.EnergyTime > DateTime.Now && !hasEngery)
        {
            this.BuffList.Add(new Buff { Id = 7, EndTime = HumData.EnergyTime });
        }
        if (HumData.DexterityTime > DateTime.Now && !hasDexterity)
        {
            this.BuffList.Add(new Buff { Id = 6, EndTime = HumData.DexterityTime });
        }
        if (HumData.HPTime > DateTime.Now && !hasVitality)
        {
            this.BuffList.Add(new Buff { Id = 12, EndTime = HumData.HPTime });
        }
        if (HumData.MPTime > DateTime.Now && !hasEngery)
        {
            this.BuffList.Add(new Buff { Id = 7, EndTime = HumData.MPTime});
        }
        // Neither experience buff is added when either one already exists; a rate other than 2 or
        // 4 adds nothing.
        if (this.doubleTime > System.DateTime.Now && !hasDouble && !hasFour)
        {
            if (HumData.nExpRate == 2)
            {
                this.BuffList.Add(new Buff { Id = 13, EndTime = doubleTime });
            }
            if (HumData.nExpRate == 4)
            {
                this.BuffList.Add(new Buff { Id = 14, EndTime = doubleTime});
            }
        }
    }

    public void UseAttack()
    {
        base.UseAttack();
    }


    public override FightPerson ChoseTarget()
    {
        // Types 0, 2, 3 and 4 fight monsters; every other type, such as arena 1 or guild base 5,
        // fights rival heroes.
        if (this.Module.FightType == 0 || this.Module.FightType == 2 || this.Module.FightType == 3 || this.Module.FightType == 4)
        {
            FightMonster[] monsters = this.Module.GetComponentsInChildren<FightMonster>();
            //存活的怪物
            List<FightMonster> tempMonsters = new List<FightMonster>();
            for (int i = 0; i < monsters.Length; i++)
            {
                if (monsters[i].HP > 0)
                {
                    tempMonsters.Add(monsters[i]);
                }
            }
            //判断是否有存活的怪物
            if (tempMonsters.Count > 0)
            {
                //随机生成对象
                int m = UnityEngine.Random.Range(0, tempMonsters.Count);
                // Random.Range with int bounds excludes the upper bound, so m is a valid index,
                // e.g. 0 to 2 for three living monsters; null is returned when none is alive.
                FightMonster target = tempMonsters[m];
                this.thetarget = target;
                // The pet, when present, gets the same target as the hero.
                if (this.Pet != null)
                {
                    this.Pet.thetarget = target;
                }
                return target;
            }
            return null;
        }
        else
        {
            FightEnemy[] enemys = this.Module.GetComponentsInChildren<FightEnemy>();
            //存活的对手
            List<FightEnemy> tempEnemys = new List<FightEnemy>();
            for (int i = 0; i < enemys.Length; i++)
            {
                if (enemys[i].HP > 0)
                {
                    tempEnemys.Add(enemys[i]);
                }
            }
            //判断是否有存活的对手
            if (tempEnemys.Count > 0)
            {
                //随机生成对象
                int m = UnityEngine.Random.Range(0, tempEnemys.Count);
                FightEnemy target = tempEnemys[m];
                this.thetarget = target;
                if (this.Pet != null)
                {
                    this.Pet.thetarget = target;
                }
                return target;
            }
            return null;
        }
    }

    public void ShakeByAttack()
    {
    }
}
