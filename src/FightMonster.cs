/*
 * Drives one monster slot in a fight. Assigning Monster sets its name and attack sound, and
 * enabling it sets the actor type and names the object by slot. Target choice picks a random
 * living hero.
 */
using System.Collections.Generic;
using Components.Entities;
using Components.Enumerations;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

public class FightMonster : FightPerson
{
    /// <summary>
    /// 位置 范围是2到0
    /// </summary>
    public int Position;


    public Image AvatarImage;

    private Monster monster;
    private FightPerson target;

    public Monster Monster
    {
        get { return monster; }
        set
        {
            monster = value;
            // The sound path is built under sound/, so a Sound of "x" gives "sound/x".
            AttackSound = "sound/" + value.Sound;
            Name = value.Name;
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    public void OnEnable()
    {
        // Position indexes the module's active monsters; a null entry stops setup before
        // base.OnEnable runs.
        var list = this.Module.Monsters;

        if (list[Position] == null)
        {
            return;
        }
        FightMonster monster = list[Position];

        ActorType = ActorTypeEnums.Monster;
        base.OnEnable();
        // The object is renamed "monsert" plus its slot, e.g. "monsert2".
        name = "monsert" + Position;
    }

    private void Awake()
    {
        Type = "monster";
    }

    public void Update()
    {
        base.Update();
    }

    public override FightPerson ChoseTarget()
    {
        FightHero[] heros = this.Module.GetComponentsInChildren<FightHero>();
        //存活的英雄
        List<FightHero> tempHeros = new List<FightHero>();
        for (int i = 0; i < heros.Length; i++)
        {
            if (heros[i].HP > 0)
            {
                tempHeros.Add(heros[i]);
            }
        }
        //判断是否有存活的英雄
        if (tempHeros.Count > 0)
        {
            //随机生成对象
            int m = UnityEngine.Random.Range(0, tempHeros.Count);
            // Random.Range's int upper bound is exclusive, so m stays within the living heroes;
            // null is returned when none is alive.
            FightHero target = tempHeros[m];
            this.target = target;
            if (target.hasCallOn && target.Pet.HP > 0)
            {
            }
            return target;
        }
        return null;
    }

    public void UseAttack()
    {
        base.UseAttack();
    }
}
