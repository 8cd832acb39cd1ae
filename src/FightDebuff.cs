/*
 * Unity component that applies one Buff to a FightPerson while it lives. Start copies the buff's
 * duration and period into the life and cd countdowns and applies the entry effect. Update ticks
 * both countdowns each frame and fires the periodic effect when cd runs out. When life goes
 * negative, the object is destroyed, and OnDestroy reverts the entry effect. Buff.Type picks the
 * case in every switch, so OnStartEffect and OnLoseEffect must stay mirror images of each other.
 */
using Components.Entities;
using System;
using UnityEngine;

public class FightDebuff : MonoBehaviour
{
    /// <summary>
    /// Seconds left until the next periodic tick; reset to buff.Period after each tick.
    /// </summary>
    public float cd;
    public Buff buff;
    public FightPerson Person;
    public float life;  //持续时间
    public FightDebuff()
    {

    }

    /// <summary>
    /// Buff must be assigned before Start runs. Otherwise the timers are not copied from it and no
    /// entry effect is applied.
    /// </summary>
    void Start()
    {
        if (buff == null)
        {
            return;
        }
        this.life = buff.Life;
        this.cd = buff.Period;

        OnStartEffect();
    }

    void Update()
    {
        // Timers only advance while the debuff sits under a FightModule parent; elsewhere it is
        // frozen.
        FightModule module = GetComponentInParent<FightModule>();
        if (module == null)
        {
            return;
        }
        // Example: with Life 3 at about 60 fps, life drops below zero after roughly 3 seconds. The
        // Destroy call then triggers OnDestroy, which undoes the entry effect.
        if (life >= 0.0f)
        {
            life -= Time.deltaTime;
        }
        else
        {
            GameObject.Destroy(this.gameObject);
        }
        // The check is >= 0, so the tick fires on the first frame cd goes negative. cd is then
        // reset to the full Period, and the overshoot is dropped. With Period 1, that is about one
        // tick per second.
        if (cd >= 0.0f)
        {
            cd -= Time.deltaTime;
        }
        else
        {
            OnSpasm();
            this.cd = buff.Period;
        }
    }

    public void OnDestroy()
    {
        OnLoseEffect();
    }

    /// <summary>
    /// Disabling the component or its object also destroys it, so the effect is reverted through
    /// OnDestroy.
    /// </summary>
    private void OnDisable()
    {
        GameObject.Destroy(gameObject);
    }

    //发作
    private void OnSpasm()
    {
        // Only type 0 acts on each tick. Types 1 to 8 do nothing here, and any other value is only
        // logged.
        switch (buff.Type)
        {
            case 8:
                break;
            case 0:
                // The cast truncates. A Value of 12.7 removes 12 HP, while the log and message
                // still show 12.7.
                int damage = (int)buff.Value;
                Person.HP -= damage;
                Debug.Log(buff.Name + "发作,HP-" + buff.Value);
                // The same text is written to the shared GameSettings.outMsg, where it replaces
                // any earlier message.
                GameSettings.outMsg = buff.Name + "发作,HP - " + buff.Value;
                ShowFloting(damage);
                break;
            case 1:
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
            case 5:
                break;
            case 6:
                break;
            case 7:
                break;
            default:
                Debug.LogError("错误的Debuff类型：" + buff.Type);
                break;
        }
    }

    /// <summary>
    /// Each amount is a fraction of the person's base Ability stat. For example, DC 200 with Value
    /// 0.1 lowers Attack by 20, and OnLoseEffect adds 20 back.
    /// </summary>
    public void OnStartEffect()
    {
        this.name = "Debuff:" + buff.Name;
        switch (buff.Type)
        {
            //麻痹
            case 8:
                Person.IsPetrifaction = true;
                break;
            //持续伤害
            case 0:
                break;
            //攻击==---攻击力
            case 1:
                Person.Attack -= (int)(Person.Ability.DC * buff.Value);
                break;
            //速度
            case 2:
                // For speed, the debuff raises AttackCDMax instead of lowering a stat. Whatever
                // this case adds must be subtracted again on removal.
                Person.AttackCDMax += (int)(Person.Ability.Speed * buff.Value);
                break;
            //命中
            case 3:
                Person.HitOdds -= (int)(Person.Ability.Hit * buff.Value);
                break;
            //暴击
            case 4:
                Person.CritOdds -= (int)(Person.Ability.DC * buff.Value);
                break;
            case 5:
                break;
            //生命--扣除生命上限百分比
            case 6:
                // Example: with Ability.Hp 1000 and Value 0.1, both MaxHP and HP drop by 100 and
                // "-100" floats up. Removal restores both by 100.
                int maxHpLoss = (int)(Person.Ability.Hp * buff.Value);
                Person.MaxHP -= maxHpLoss;
                Person.HP -= maxHpLoss;
                ShowFloting(maxHpLoss);
                break;
            //生命--扣血百分比
            case 7:
                // One-off loss applied only at start. OnLoseEffect gives nothing back.
                int hpLoss = (int)(Person.Ability.Hp * buff.Value);
                Person.HP -= hpLoss;
                ShowFloting(hpLoss);
                break;

            default:
                Debug.LogError("错误的Debuff类型：" + buff.Type);
                break;
        }
    }

    //结束效果
    private void OnLoseEffect()
    {
        //清除对应的属性
        switch (buff.Type)
        {
            //麻痹
            case 8:
                // OnLoseEffect recomputes each amount from the current Ability and buff.Value. The
                // restore only matches the start effect if those values are unchanged in between.
                Person.IsPetrifaction = false;
                break;
            //持续伤害
            case 0:
                break;
            //攻击==---攻击力
            case 1:
                Person.Attack += (int)(Person.Ability.DC * buff.Value);
                break;
            //速度
            case 2:
                Person.AttackCDMax -= (int)(Person.Ability.Speed * buff.Value);
                break;
            //命中
            case 3:
                Person.HitOdds += (int)(Person.Ability.Hit * buff.Value);
                break;
            //暴击
            case 4:
                Person.CritOdds += (int)(Person.Ability.DC * buff.Value);
                break;
            case 5:
                break;
            //生命--扣除生命上限百分比
            case 6:
                int maxHpLoss = (int)(Person.Ability.Hp * buff.Value);
                Person.MaxHP += maxHpLoss;
                Person.HP += maxHpLoss;
                ShowFloting(-maxHpLoss);
                break;
            //生命--扣血百分比
            case 7:
                // A one-off loss: nothing to give back.
                break;
            default:
                Debug.LogError("错误的Debuff类型：" + buff.Type);
                break;
        }
    }

    //飘字
    private void ShowFloting(int damage)
    {
        // Without a FightFloting child on the person, no text is shown.
        FightFloting floting = Person.GetComponentInChildren<FightFloting>();
        if (floting == null)
        {
            return;
        }
        // Positive amounts float as "-n". Zero or negative amounts float as "+|n|", so a restore
        // of -100 shows "+100" and zero shows "+0".
        if (damage > 0)
        {
            floting.EmitSub("-" + damage.ToString());
        }
        else
        {
            floting.EmitAdd("+" + Mathf.Abs(damage).ToString());
        }
    }

}
