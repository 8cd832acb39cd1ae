/*
 * Enemy fighter whose data comes from GameSettings.Enemys, at the index held in the Position
 * string. Init copies name, ability, items, magic and job from that entry, then runs the base
 * setup and picks a head sprite. Each Update, while the module runs, first does the base update
 * and then syncs BuffList with the timed boosts recorded on the enemy's HumData. ChoseTarget picks
 * a random living hero from the module. ShakeByAttack pulses the shake transform's scale.
 */
using System;
using Components.Entities;
using System.Collections.Generic;
using UnityEngine.UI;
using Components.Enumerations;
using DG.Tweening;
using UnityEngine;

public class FightEnemy : FightPerson
{
    //位置
    public string Position;
    /// <summary>
    /// Each flag is set when BuffList already holds the matching buff id. Nothing here clears them,
    /// so once a flag is true it stays true for this object.
    /// </summary>
    private bool hasDC;
    private bool hasMC;
    private bool hasSC;
    private bool hasHP;
    private bool hasMP;
    private bool hasDouble;
    private bool hasFour;
    /// <summary>
    /// AddSpicificBuff overwrites this each call by parsing HumData.nExpTime. A failed parse yields
    /// DateTime.MinValue, so no exp buff is added.
    /// </summary>
    DateTime doubleTime = DateTime.Now;

    public FightEnemy()
    {

    }

    /// <summary>
    /// This getter has side effects. It copies the entry's ability into Ability, or deactivates the
    /// object when Position is past the list end. For example, with 3 enemies and Position "3",
    /// Count - 1 is 2, which is less than 3, so the object hides and the getter returns null.
    /// Position must parse as an int, or int.Parse throws.
    /// </summary>
    public HumData HumData
    {
        get
        {
            if (GameSettings.Enemys == null)
            {
                return null;
            }
            if (GameSettings.Enemys.Count - 1 < int.Parse(Position))
            {
                gameObject.SetActive(false);
                return null;
            }
            else
            {
                Ability = GameSettings.Enemys[int.Parse(Position)].ablility;
                return GameSettings.Enemys[int.Parse(Position)];
            }
        }
    }

    public void OnEnable()
    {
        base.OnEnable();
    }

    /// <summary>
    /// Init returns early when there is no entry. Null item or magic lists are replaced with empty
    /// ones, so later code can iterate them.
    /// </summary>
    public void Init()
    {
        if (HumData == null)
        {
            return;
        }
        Ability = GameSettings.Enemys[int.Parse(Position)].ablility;
        name = GameSettings.Enemys[int.Parse(Position)].sChrName;
        Name = name;
        AttackSound = "sound/zhanshi_weapon";
        ItemList = HumData.HumItemList;
        MagicList = HumData.HumMagics;
        if (MagicList == null)
        {
            MagicList = new List<HumMagic>();
        }
        if (ItemList == null)
        {
            ItemList = new List<HumItems>();
        }
        ActorType = ActorTypeEnums.Enemy;
        // btJob is cast straight to the enum; the value is not range-checked.
        JobType = (JobTypeEnums)HumData.btJob;
        dBodyLuck = (int)HumData.dBodyLuck;

        base.Init();
        // Jobs 0 to 8 map to headTexture1 to headTexture9. Any other job leaves the sprite
        // unchanged.
        if (headIcon != null)
        {
            if (HumData.btJob == 0)
            {
                headIcon.GetComponent<Image>().sprite = headTexture1;
            }
            else if (HumData.btJob == 1)
            {
                headIcon.GetComponent<Image>().sprite = headTexture2;
            }
            else if (HumData.btJob == 2)
            {
                headIcon.GetComponent<Image>().sprite = headTexture3;
            }
            else if (HumData.btJob == 3)
            {
                headIcon.GetComponent<Image>().sprite = headTexture4;
            }
            else if (HumData.btJob == 4)
            {
                headIcon.GetComponent<Image>().sprite = headTexture5;
            }
            else if (HumData.btJob == 5)
            {
                headIcon.GetComponent<Image>().sprite = headTexture6;
            }
            else if (HumData.btJob == 6)
            {
                headIcon.GetComponent<Image>().sprite = headTexture7;
            }
            else if (HumData.btJob == 7)
            {
                headIcon.GetComponent<Image>().sprite = headTexture8;
            }
            else if (HumData.btJob == 8)
            {
                headIcon.GetComponent<Image>().sprite = headTexture9;
            }
        }
    }

    //选择目标
    override public FightPerson ChoseTarget()
    {
        // Only heroes with HP above zero are candidates. Random.Range with int bounds excludes the
        // upper bound, so 3 living heroes give an index of 0, 1 or 2. The pet, if any, is aimed at
        // the same hero; with no living hero, null is returned.
        FightHero[] heros = Module.GetComponentsInChildren<FightHero>();
        List<FightHero> herosInAlive = new List<FightHero>();
        for (int i = 0; i < heros.Length; i++)
        {
            if (heros[i].HP > 0)
            {
                herosInAlive.Add(heros[i]);
            }
        }
        if (herosInAlive.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, herosInAlive.Count);
            FightHero hero = herosInAlive[index];
            thetarget = hero;
            if (Pet != null)
            {
                Pet.thetarget = hero;
            }
            return hero;
        }
        return null;
    }


    void Awake()
    {
        this.Type = "hero";
        // BuffList is created here so that AddSpicificBuff can read it on the first Update.
        this.BuffList = new List<Buff>();
    }



    void Start()
    {

    }

    public void Update()
    {
        // While the module is not running, neither the base update nor the buff sync happens.
        if (this.Module.running)
        {
            base.Update();
            AddSpicificBuff();
        }
    }

    /// <summary>
    /// Maps each future timestamp on HumData to a buff id. DCTime maps to 9, EnergyTime to 10,
    /// DexterityTime to 11, HPTime to 7 and MPTime to 8. An unexpired nExpTime with exp rate 2 maps
    /// to 1, and with rate 4 to 2. The first loop marks the ids already present; the second block
    /// adds only the missing ones with their EndTime, so repeated calls each frame do not duplicate
    /// buffs.
    /// </summary>
    private void AddSpicificBuff()
    {
        if (HumData == null)
        {
            return;
        }

        DateTime.TryParse(this.HumData.nExpTime, out doubleTime);

        foreach (Buff buff in BuffList)
        {
            if (HumData.DCTime > DateTime.Now && buff.Id == 9)
                this.hasDC = true;
            if (HumData.EnergyTime > DateTime.Now && buff.Id == 10)
                this.hasMC = true;
            if (HumData.DexterityTime > DateTime.Now && buff.Id == 11)
                this.hasSC = true;
            if (HumData.HPTime > DateTime.Now && buff.Id == 7)
                this.hasHP = true;
            if (HumData.MPTime > DateTime.Now && buff.Id == 8)
                this.hasMP = true;
            if (doubleTime > DateTime.Now)
            {
                if (this.HumData.nExpRate == 2 && buff.Id == 1)
                    this.hasDouble = true;
                if (this.HumData.nExpRate == 4 && buff.Id == 2)
                    this.hasFour = true;
            }
        }
        if (HumData.DCTime > DateTime.Now && hasDC == false)
            BuffList.Add(new Buff()
            {
                Id = 9,
                EndTime = HumData.DCTime
            });
        if (HumData.EnergyTime > DateTime.Now && hasMC == false)
            BuffList.Add(new Buff()
            {
                Id = 10,
                EndTime = HumData.EnergyTime
            });
        if (HumData.DexterityTime > DateTime.Now && hasSC == false)
            BuffList.Add(new Buff()
            {
                Id = 11,
                EndTime = HumData.DexterityTime
            });
        if (HumData.HPTime > DateTime.Now && hasHP == false)
            BuffList.Add(new Buff()
            {
                Id = 7,
                EndTime = HumData.HPTime
            });
        if (HumData.MPTime > DateTime.Now && hasMP == false)
            BuffList.Add(new Buff()
            {
                Id = 8,
                EndTime = HumData.MPTime
            });
        // The exp buffs exclude each other. If either id 1 or id 2 is present, neither is added.
        if (doubleTime > DateTime.Now && hasDouble == false && hasFour == false)
        {
            if (this.HumData.nExpRate == 2)
                BuffList.Add(new Buff()
                {
                    Id = 1,
                    EndTime = doubleTime
                });
            if (this.HumData.nExpRate == 4)
                BuffList.Add(new Buff()
                {
                    Id = 2,
                    EndTime = doubleTime
                });
        }
    }

    public void UseAttack()
    {
        base.UseAttack();
    }

    public void ShakeByAttack()
    {
        Quaternion rot = this.transform.localRotation;
        Sequence q1 = DOTween.Sequence();
        // Scales up to 1.3 over 0.2 s, then back to 1.0 over 0.2 s, played once. Only
        // ShakeTransform changes; this object's own transform is untouched.
        q1.Append(this.ShakeTransform.transform.DOScale(1.3f, 0.2f));
        q1.Append(this.ShakeTransform.transform.DOScale(1.0f, 0.2f));
        q1.SetLoops(1, LoopType.Yoyo);
    }

}
