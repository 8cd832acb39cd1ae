/*
 * Applies a skill's effects by attaching and removing child objects. OnCall adds and then removes
 * effects on the caster, does the same on the enemy, and returns the skill used. Each effect is a
 * FightDebuff on its own child object under the fighter it affects.
 */
using Components.Entities;
using System.Collections.Generic;
using UnityEngine;
public class FightSkill : MonoBehaviour
{
    public FightPerson Person
    {
        // Looked up with GetComponent on each access, so this component must share its GameObject
        // with a FightPerson.
        get { return this.GetComponent<FightPerson>(); }
    }

    public Magic Skill
    {
        get
        {
            return null;
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 攻击
    /// </summary>
    public Magic OnCall(FightPerson enemy)
    {
        // With no skill the call returns null and changes nothing.
        if(this.Skill == null) { return null; }
        FightPerson person = this.Person;
        Debug.Log(person.name + "向" + enemy.name + "释放技能" + Skill.MagicName);
        if (this.Skill.WeBuffList.Count > 0)
        {
            OnUseDebuff(person, this.Skill.WeBuffList);
        }
        if(this.Skill.WeDelBuffList.Count > 0)
        {
            OnDelDebuff(person, this.Skill.WeDelBuffList);
        }
        if (this.Skill.EnemyBuffList.Count > 0)
        {
            OnUseDebuff(enemy, this.Skill.EnemyBuffList);
        }
        if (this.Skill.EnemyDelBuffList.Count > 0)
        {
            OnDelDebuff(enemy, this.Skill.EnemyDelBuffList);
        }
        return this.Skill;

    }
    
    /// <summary>
    /// Creates one child node per buff, even when the same buff is already attached, so repeated
    /// calls stack copies.
    /// </summary>
    public void OnUseDebuff(FightPerson person, List<Buff> DebuffList)
    {
        foreach (var debuff in DebuffList)
        {
            GameObject newDebuffNode = new GameObject("debuf");
            FightDebuff fightDebuff = newDebuffNode.AddComponent<FightDebuff>();
            Debug.Log(person.name + "的" + this.Skill.MagicName + "技能添加了Debuff:" + debuff.Name);
            fightDebuff.buff = debuff;
            fightDebuff.Person = person;
            newDebuffNode.transform.parent = person.transform;
        }
    }

    public void OnDelDebuff(FightPerson person, List<Buff> DebuffList)
    {
        foreach (var debuff in DebuffList)
        {
            // Collected again for each buff, and every attached copy with a matching Id is
            // destroyed; Destroy takes effect at frame end, so later passes still see those nodes.
            var DebuffFightList = new List<FightDebuff>(person.GetComponentsInChildren<FightDebuff>());
            DebuffFightList.ForEach(a =>
            {
                if(a.buff.Id == debuff.Id)
                {
                    Debug.Log(person.name + "的" + this.Skill.MagicName + "技能删除了Debuff:" + debuff.Name);
                    Destroy(a.gameObject);
                }
            });
        }
    }
}
