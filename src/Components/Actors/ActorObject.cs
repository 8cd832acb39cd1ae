/*
 * Computes combat damage between actors. Attack rolls the attacker's raw power from its Ability,
 * plus the HumMagic in usingMagic when a skill is used, then applies hit-mode multipliers and MP
 * cost. It passes the result to one of the target's struck-damage methods, each of which first
 * runs CheckMagicShield; that can absorb damage and turn the target's shield flag off. Rolls use
 * the shared GameData.r, which GetAttackPower reseeds, so the magic helpers evaluated before it in
 * Attack use whatever generator GameData.r holds at that moment. usingMagic must be set before
 * Attack in any non-Hit mode.
 */
using Components.Entities;
using Components.Enumerations;
using System;
using System.Linq;

namespace Components.Actors
{
    public class ActorObject
    {
        /// <summary>
        /// Luck read by GetAttackPower: positive values raise the chance of a maximum roll,
        /// negative values the chance of a minimum roll, and magnitudes above 10 count as 10.
        /// </summary>
        public float dBodyLuck;
        private bool m_boPowerHit;
        private bool m_boFireHitSkill;
        /// <summary>
        /// Read by CheckMagicShield when this actor is the target; it is cleared there once the
        /// shield fails to absorb a hit in full.
        /// </summary>
        public bool hasMagicShieldOn;
        public bool hasCallOn;
        /// <summary>
        /// 玩家使用过魔法盾
        /// </summary>
        public bool usedMagicShield;
        /// <summary>
        /// 中毒Debuff，禁用药水
        /// </summary>
        public bool hasPoisonDebuff;
        /// <summary>
        /// 中毒Debuff，火焰加灼烧
        /// </summary>
        public bool hasFireDebuff;
        /// <summary>
        /// 麻痹术debuff，减防
        /// </summary>
        public bool hasMacBuffer;
        /// <summary>
        /// 麻痹术debuff，减攻
        /// </summary>
        public bool hasAcBuffer;
        /// <summary>
        /// 麻痹术debuff，增伤
        /// </summary>
        public bool hasScBuffer;
        /// <summary>
        /// 麻痹术使用
        /// </summary>
        public bool hasMabiDebuff;
        /// <summary>
        /// 护身神盾
        /// </summary>
        public bool hasHushenBuff;
        /// <summary>
        /// 复活是否开启
        /// </summary>
        public bool hasFuhuoBuff;
        /// <summary>
        /// 魔法盾是否开启冷却状态
        /// </summary>
        private bool magicShieldIsOnCD;
        /// <summary>
        /// 召唤CD状态
        /// </summary>
        private bool callIsOnCD;
        private bool mabiIsOnCD;
        public int macBufferNum;
        public int acBufferNum;
        public int scBufferNum;
        public int poisonDebuffNum;
        public int fireDebuffNum;
        public string name;
        /// <summary>
        /// When false, GetSCStruckDamage also subtracts half of this actor's CritRate plus
        /// ReducedDamageRate from incoming damage.
        /// </summary>
        public bool isMonster;

        /// <summary>
        /// 魔法盾CD，目前冷却时间5秒
        /// </summary>
        public int MagicShieldCD = 5;
        /// <summary>
        /// 裂魂斩CD
        /// </summary>
        public int HellCD;
        /// <summary>
        /// 麻痹术CD，目前冷却时间5秒
        /// </summary>
        public int MaBiCD = 5;
        /// <summary>
        /// Counters behind PoisonIsOnCD, PoisonIsOnDebuffCD and FireIsOnDebuffCD, each of which
        /// reports a cooldown while its value is above zero.
        /// </summary>
        public int PoisonCD;
        public int PoisonDebuffCD;
        public int FireDebuffCD;
        /// <summary>
        /// 魔法盾最近使用时间
        /// </summary>
        public DateTime LastMagicShieldStart;
        /// <summary>
        /// 召唤最近使用
        /// </summary>
        public DateTime LastCallStart;

        private bool m_boMagicShield;

        /// <summary>
        /// Flat PowerHit bonus, set in Attack to 2 plus the skill level.
        /// </summary>
        private int m_nHitPlus;

        /// <summary>
        /// Multiplier for the FireHit and BreakSky bonus term, set in Attack to 1 plus twice the
        /// skill level.
        /// </summary>
        private int m_nHitDouble;

        /// <summary>
        /// Skill being cast. Attack reads it in every non-Hit mode, and CheckMagicShield reads the
        /// target's copy for the shield level, so it must be non-null in those cases.
        /// </summary>
        protected internal HumMagic usingMagic;

        public ActorObject()
        {
            // Both start times are set in the past; LastCallStart 12 minutes back is beyond the
            // 10-minute window in CallIsOnCD, so a new actor starts with the call off cooldown.
            LastMagicShieldStart = DateTime.Now.AddSeconds(-12);
            LastCallStart = DateTime.Now.AddMinutes(-12);
        }

        /// <summary>
        /// 获取魔法盾是否处于冷却状态，冷却时间5秒/每次
        /// </summary>
        public bool MagicShieldIsOnCD { get { if (MagicShieldCD < 5) return true; else return false; } }
        /// <summary>
        /// 获取裂魂斩是否处于冷却状态
        /// </summary>
        public bool HellIsOnCD { get { if (HellCD > 0) return true; else return false; } }

        public bool PoisonIsOnCD { get { if (PoisonCD > 0) return true; else return false; } }
        public bool PoisonIsOnDebuffCD { get { if (PoisonDebuffCD > 0) return true; else return false; } }

        public bool FireIsOnDebuffCD { get { if (FireDebuffCD > 0) return true; else return false; } }

        /// <summary>
        /// Measured in wall-clock time: true for 10 minutes after LastCallStart.
        /// </summary>
        public bool CallIsOnCD { get { if ((DateTime.Now - LastCallStart).TotalMinutes >= 10) return false; else return true; } }
        /// <summary>
        /// Unlike the counter checks above, this and MagicShieldIsOnCD report ready only once the
        /// counter is 5 or more.
        /// </summary>
        public bool MaBiIsOnCD { get { if (MaBiCD < 5) return true; else return false; } }

        /// <summary>
        /// Holds every stat the damage formulas read; MonsterObject creates one in its constructor,
        /// while the PlayerObject constructors leave it for callers to assign.
        /// </summary>
        public Ability Ability { get; set; }

        public ActorTypeEnums ActorType { get; set;}

        /// <summary>
        /// Returns nBasePower plus a random extra from 0 to nPower inclusive, with a negative
        /// nPower treated as 0. With positive luck the extra is the full nPower with chance 1 in
        /// (11 − min(10, luck)): luck 7 gives 1 in 4, and luck 10 or more always gives the maximum.
        /// With negative luck a normal roll is made first, then replaced by nBasePower with the
        /// same kind of chance. Example: base 10, nPower 5, luck 0 yields 10 to 15.
        /// </summary>
        public int GetAttackPower(int nBasePower, int nPower)
        {
            // Reseeding replaces GameData.r for every other caller as well.
            GameData.r = new System.Random(GameData.GetRandomSeed());
            if (nPower < 0) nPower = 0;
            int power;
            if (this.dBodyLuck > 0f)
            {
                if (GameData.r.Next(0, 11 - Math.Min(10, (int)this.dBodyLuck)) == 0)
                {
                    power = nBasePower + nPower;
                }
                else
                {
                    power = nBasePower + GameData.r.Next(nPower + 1);
                }
            }
            else
            {
                power = nBasePower + GameData.r.Next(nPower + 1);
                if (this.dBodyLuck < 0f && GameData.r.Next(0, 11 - Math.Min(10, -(int)this.dBodyLuck)) == 0)
                {
                    power = nBasePower;
                }
            }
            return power;

        }




        //计算法术伤害
        public int GetMagicMPow(HumMagic UserMagic)
        {
            // Power plus a roll in [0, MAXPower − Power), e.g. Power 10 and MAXPower 15 give 10 to
            // 14; MAXPower must not be below Power, since Random.Next rejects a negative bound.
            return (int)UserMagic.MagicInfo.Power + GameData.r.Next((int)UserMagic.MagicInfo.MAXPower - (int)UserMagic.MagicInfo.Power);
        }

        public int GetMagicPower(int nPower, HumMagic UserMagic)
        {
            // Scales nPower by (Level + 1)/(TrainLevel + 1), then adds DefPower plus a roll in [0,
            // DefMaxPower − DefPower).
            return GameData.Round(nPower / (UserMagic.TrainLevel + 1) * (UserMagic.Level + 1)) + (int)UserMagic.MagicInfo.DefPower + GameData.r.Next((int)UserMagic.MagicInfo.DefMaxPower - (int)UserMagic.MagicInfo.DefPower);
        }
        /// <summary>
        /// 攻击方自身伤害计算公式
        /// </summary>
        public virtual int Attack(ActorObject TargeTActorObject, AttackTypeEnums hitMode)
        {
            int AttackPower = 0;

            // Plain hits roll from DC up to MCritRate. Skills choose their base and spread stats
            // by Job (0, 1 or 2) and add GetMagicPower's result to the base. Any other Job leaves
            // AttackPower at 0.
            if (hitMode == AttackTypeEnums.Hit)
            {
                AttackPower = GetAttackPower(Ability.DC, Ability.MCritRate - Ability.DC);
            }
            else if(usingMagic.MagicInfo.Job == 0)
            {
                AttackPower = GetAttackPower(GetMagicPower(GetMagicMPow(usingMagic), usingMagic) + Ability.DC, Ability.MCritRate - Ability.DC);
            }
            else if(usingMagic.MagicInfo.Job == 1)
            {
                AttackPower = GetAttackPower(GetMagicPower(GetMagicMPow(usingMagic), usingMagic) + Ability.MCRate, Ability.DCDamageRate - Ability.MCRate);
                // Job 1 skills get a further 40% after the roll, e.g. 50 becomes 70.
                AttackPower = Convert.ToInt32(1.4 * AttackPower); 
            }
            else if(usingMagic.MagicInfo.Job == 2)
            {
                AttackPower = GetAttackPower(GetMagicPower(GetMagicMPow(usingMagic), usingMagic) + Ability.DCRate, Ability.MCDamageRate - Ability.DCRate);
            }

            // Every non-Hit mode sets the hit bonuses from the skill level. Mode multipliers and
            // MP spending happen only if MP is above 0 before the cost is taken.
            if (hitMode != AttackTypeEnums.Hit)
            {
                m_nHitDouble = 1 + usingMagic.Level * 2;
                m_nHitPlus = 2 + usingMagic.Level;
                if (this.Ability.Mp > 0)
                {
                    // Cost is the skill's DefSpell plus its level-scaled Spell; DamageSpell floors
                    // MP at 0.
                    DamageSpell(usingMagic.MagicInfo.DefSpell + AttackDir_GetMagicSpell(usingMagic));
                    if (hitMode == AttackTypeEnums.PowerHit)
                    {
                        AttackPower += m_nHitPlus;
                    }
                    else if (hitMode == AttackTypeEnums.FireHit)
                    {
                        // FireHit example: power 2000 at level 2 gives m_nHitDouble 5, so 3000 +
                        // Round(2000/1000 × 50) = 3100. Below 1000 the bonus term is 0 because the
                        // division is integer.
                        AttackPower = Convert.ToInt32(AttackPower * 1.5) + GameData.Round(AttackPower / 1000 * (m_nHitDouble * 10));
                    }
                    else if (hitMode == AttackTypeEnums.BreakSky)
                    {
                        // Same as FireHit but with ×1.6.
                        AttackPower = Convert.ToInt32(AttackPower * 1.6) + GameData.Round(AttackPower / 1000 * (m_nHitDouble * 10));
                    }
                }
            }
            // Defence applies only to positive power. Hit and Job 0 use the AC formula, Job 2 the
            // SC formula, and Job 1 or any other Job the magic formula. Job 0 skill 12 skips
            // defence entirely.
            if (AttackPower > 0)
            {
                if (hitMode == AttackTypeEnums.Hit)
                {
                    AttackPower = TargeTActorObject.GetHitStruckDamage(TargeTActorObject, AttackPower);
                }
                else if(usingMagic.MagicInfo.Job == 0 )
                {
                    if(usingMagic.MagicInfo.MagicID != 12)
                    {
                        AttackPower = TargeTActorObject.GetHitStruckDamage(TargeTActorObject, AttackPower);

                    }
                }
                else if (usingMagic.MagicInfo.Job == 2)
                {
                    AttackPower = TargeTActorObject.GetSCStruckDamage(TargeTActorObject, AttackPower);
                }
                else
                {
                    AttackPower = TargeTActorObject.GetMagStruckDamage(TargeTActorObject, AttackPower);
                }

            }
            if (AttackPower < 0)
            {
                AttackPower = 0;
            }

            return AttackPower;
        }

        /// <summary>
        /// 消耗法术值
        /// </summary>
        public void DamageSpell(long nSpellPoint)
        {
            // Zero or negative costs change nothing; otherwise MP drops by the cost, floored at 0,
            // so MP 8 and cost 10 leave 0.
            if (nSpellPoint > 0)
            {
                if ((Ability.Mp - nSpellPoint) > 0)
                {
                    Ability.Mp -= (int)nSpellPoint;
                }
                else
                {
                    Ability.Mp = 0;
                }
            }
            else return;
        }

       public int AttackDir_GetMagicSpell(HumMagic UserMagic)
        {
            // Scales Spell by (Level + 1)/(TrainLevel + 1) in floating point and rounds, e.g.
            // Spell 10, TrainLevel 3, Level 1 gives 10/4 × 2 = 5.
            return (int)Math.Round((double)UserMagic.MagicInfo.Spell / (UserMagic.TrainLevel + 1) * (UserMagic.Level + 1));
        }

        /// <summary>
        /// The base version accepts every actor.
        /// </summary>
        public virtual bool IsProperTarget(ActorObject BaseObject)
        {
            return true;
        }
   
        /// <summary>
        /// Called on the target with the target passed again; only Target's fields are read. Damage
        /// not above AC gives 0. Otherwise the result is a roll between damage − CritRate and
        /// damage − AC, lower bound first, e.g. damage 50, AC 10, CritRate 20 rolls in [30, 40).
        /// </summary>
        public int GetHitStruckDamage(ActorObject Target,int nDamage)
        {
            if (nDamage - Target.Ability.AC <= 0) return 0;
            nDamage = CheckMagicShield(Target, nDamage);
            // MP soaks damage one to one: MP 30 against damage 50 leaves damage 20 and MP 0.
            if (Target.hasHushenBuff)
            {
                if (Target.Ability.Mp > nDamage)
                {
                    Target.Ability.Mp -= nDamage;
                    nDamage = 0;
                }
                else
                {
                    nDamage -= Target.Ability.Mp;
                    Target.Ability.Mp = 0;
                }
            }

            // If CritRate exceeds the damage, the roll runs from 0 to damage − AC, or the result
            // is 0 when AC also exceeds it.
            if ((nDamage - Target.Ability.CritRate) < 0)
            {
                if ((nDamage - Target.Ability.AC) < 0)
                {
                    return 0;
                }
                else
                {
                    return GameData.r.Next(0, nDamage - Target.Ability.AC);
                }
            }
            if ((nDamage - Target.Ability.CritRate) < (nDamage - Target.Ability.AC))
            {
                return GameData.r.Next((nDamage - Target.Ability.CritRate), (nDamage - Target.Ability.AC));
            }
            else
            {
                return GameData.r.Next((nDamage - Target.Ability.AC), (nDamage - Target.Ability.CritRate));
            }
        }

        /// <summary>
        /// Shield strength is MCRate plus half of a roll in [MCRate, DCDamageRate) times the
        /// target's skill level, e.g. MCRate 10, roll 14, level 2 gives 24. If MP exceeds the
        /// strength, a hit within it is absorbed in full and the shield stays on; a larger hit is
        /// reduced by it and the shield drops. Otherwise remaining MP absorbs up to its value and
        /// the shield drops. MP is never spent here.
        /// </summary>
        private int CheckMagicShield(ActorObject Target, int nDamage)
        {
            if (Target.hasMagicShieldOn)
            {
                int shieldValue = Target.Ability.MCRate + Convert.ToInt32(GameData.r.Next(Target.Ability.MCRate, Target.Ability.DCDamageRate) * Target.usingMagic.Level * 0.5f);
                if (Target.Ability.Mp > shieldValue)
                {
                    if (shieldValue >= nDamage)
                    {
                        nDamage = 0;
                    }
                    else
                    {
                        nDamage -= shieldValue;
                        Target.hasMagicShieldOn = false;
                    }
                }
                else
                {
                    if (Target.Ability.Mp > 0)
                    {
                        nDamage -= Math.Min(nDamage, Target.Ability.Mp);
                    }
                    Target.hasMagicShieldOn = false;

                }
                return nDamage;
            }
            return nDamage;
            
        }

        /// <summary>
        /// Magic counterpart of GetHitStruckDamage, with MagicHit in place of AC, ReducedDamageRate
        /// in place of CritRate, and no hasHushenBuff step.
        /// </summary>
        public int GetMagStruckDamage(ActorObject Target, int nDamage)
        {
            if (nDamage - Target.Ability.MagicHit <=0) return 0;
            nDamage = CheckMagicShield(Target, nDamage);
            if ((nDamage - Target.Ability.ReducedDamageRate) < 0)
            {
                if (nDamage - Target.Ability.MagicHit > 0)
                {
                    return GameData.r.Next(0, nDamage - Target.Ability.MagicHit);
                }
                return 0;
            }
            else if ((nDamage - Target.Ability.ReducedDamageRate) < (nDamage - Target.Ability.MagicHit))
            {
                return GameData.r.Next((nDamage - Target.Ability.ReducedDamageRate), (nDamage - Target.Ability.MagicHit));
            }
            else
            {
                return GameData.r.Next((nDamage - Target.Ability.MagicHit), (nDamage - Target.Ability.ReducedDamageRate));
            }
        }

        /// <summary>
        /// For non-monster targets, subtracts the integer average of CritRate and ReducedDamageRate
        /// after the shield step, e.g. 20 and 11 give 15. The result is floored at 0 and never
        /// randomized.
        /// </summary>
        public int GetSCStruckDamage(ActorObject Target,int nDamage)
        {
            nDamage = CheckMagicShield(Target, nDamage);
            if (!Target.isMonster)
            {
                int reduce = (Target.Ability.CritRate + Target.Ability.ReducedDamageRate) / 2;
                nDamage -= reduce;
            }
            if (nDamage < 0)
            {
                nDamage = 0;
            }
            return nDamage;
        }
    }
}
