/*
 * Protobuf-net definition of a skill: targeting and effect codes, attack and defence power values,
 * job and per-level requirements with training thresholds, cooldown, and text, sound and animation
 * strings. Four buff strings hold '|'-separated ids, and four read-only list properties split and
 * parse them on every read. The list properties carry no ProtoMember, so only the raw strings are
 * serialized.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace Components.Entities
{
    [ProtoContract]
    public class Magic
    {
        public Magic() { }

        /// <summary>
        /// 技能ID
        /// </summary>
        [ProtoMember(1)]
        public int MagicID { get; set; }

        /// <summary>
        /// 技能名称
        /// </summary>
        [ProtoMember(2)]
        public string MagicName { get; set; }

        /// <summary>
        /// 技能生效方式(0-自身 1-指定施法 2-扇形)
        /// </summary>
        [ProtoMember(3)]
        public int EffectType { get; set; }

        /// <summary>
        /// 技能效果,0加攻,1恢复,2召唤,3心魔,4雷霆,5护身
        /// </summary>
        [ProtoMember(4)]
        public int Effect { get; set; }

        /// <summary>
        /// 技能增加
        /// </summary>
        [ProtoMember(5)]
        public int Spell { get; set; }

        /// <summary>
        /// Spell, Power and MAXPower, and DefSpell, DefPower and DefMaxPower, form two parallel
        /// sets of three ints.
        /// </summary>
        [ProtoMember(6)]
        public int Power { get; set; }

        [ProtoMember(7)]
        public int MAXPower { get; set; }

        [ProtoMember(8)]
        public int DefSpell { get; set; }

        [ProtoMember(9)]
        public int DefPower { get; set; }

        [ProtoMember(10)]
        public int DefMaxPower { get; set; }

        [ProtoMember(11)]
        public int Job { get; set; }

        /// <summary>
        /// Level requirements and training values interleave as NeedL1/L1Train, NeedL2/L2Train and
        /// NeedL3/L3Train at tags 12–17.
        /// </summary>
        [ProtoMember(12)]
        public int NeedL1 { get; set; }

        /// <summary>
        /// Lvl1 - Lvl4 升级 需要修炼值
        /// </summary>
        [ProtoMember(13)]
        public int L1Train { get; set; }

        [ProtoMember(14)]
        public int NeedL2 { get; set; }

        [ProtoMember(15)]
        public int L2Train { get; set; }

        [ProtoMember(16)]
        public int NeedL3 { get; set; }

        [ProtoMember(17)]
        public int L3Train { get; set; }

        /// <summary>
        /// 技能冷却时间
        /// </summary>
        [ProtoMember(18)]
        public int CD { get; set; }

        /// <summary>
        /// 技能说明
        /// </summary>
        [ProtoMember(19)]
        public string Descr { get; set; }

        /// <summary>
        /// 施加BUFF
        /// </summary>
        [ProtoMember(20)]
        public string FriendBuffs { get; set; }
        /// <summary>
        /// EnemyBuffs, FriendDelBuffs and EnemyDelBuffs share FriendBuffs' format of '|'-separated
        /// ids, read by the list getters below.
        /// </summary>
        [ProtoMember(21)]
        public string EnemyBuffs { get; set; }

        [ProtoMember(22)]
        public string FriendDelBuffs { get; set; }

        [ProtoMember(23)]
        public string EnemyDelBuffs { get; set; }

        /// <summary>
        /// 技能音效
        /// </summary>
        [ProtoMember(24)]
        public string Sound { get; set; }


        /// <summary>
        /// 动画方式,1自身加大振幅, 2飞映像到施放处.
        /// </summary>
        [ProtoMember(25)]
        public string Animation { get; set; }


        /// <summary>
        /// 施放处动画方式
        /// </summary>
        [ProtoMember(26)]
        public string AnimationTarget { get; set; }

        /// <summary>
        /// 抗我方BUFF
        /// </summary>
        public List<Buff> WeBuffList
        {
            // Computed on each access, so every read allocates a new list and re-parses
            // FriendBuffs; cache the result when reading it in a loop.
            get
            {
                List<Buff> buffList = new List<Buff>();
                // Trim strips only the ends, and a null FriendBuffs throws NullReferenceException
                // here; for example " 4|7| " trims to "4|7|" and splits into "4", "7" and "".
                string[] buffListStr = FriendBuffs.Trim().Split('|');
                foreach (string buffStr in buffListStr)
                {
                    // Skips the empty pieces left by a trailing or doubled '|'; a piece made of
                    // spaces, as in "4| |7", is not empty, and int.Parse then throws
                    // FormatException.
                    if (buffStr != string.Empty)
                    {
                        // int.Parse accepts surrounding spaces, so "4 |7" parses both pieces; any
                        // non-numeric piece throws FormatException.
                        int buffId = int.Parse(buffStr);
                    }
                }
                return buffList;
            }
        }

        /// <summary>
        /// 抗敌方BUFF
        /// </summary>
        public List<Buff> EnemyBuffList
        {
            // Same splitting and parsing as WeBuffList, applied to EnemyBuffs.
            get
            {
                List<Buff> buffList = new List<Buff>();
                string[] buffListStr = EnemyBuffs.Trim().Split('|');
                foreach (string buffStr in buffListStr)
                {
                    if (buffStr != string.Empty)
                    {
                        int buffId = int.Parse(buffStr);
                    }
                }
                return buffList;
            }
        }


        /// <summary>
        /// Same splitting and parsing as WeBuffList, applied to EnemyDelBuffs.
        /// </summary>
        public List<Buff> EnemyDelBuffList
        {
            get
            {
                List<Buff> buffList = new List<Buff>();
                string[] buffListStr = EnemyDelBuffs.Trim().Split('|');
                foreach (string buffStr in buffListStr)
                {
                    if (buffStr != string.Empty)
                    {
                        int buffId = int.Parse(buffStr);
                    }
                }
                return buffList;
            }
        }

        /// <summary>
        /// Same splitting and parsing as WeBuffList, applied to FriendDelBuffs.
        /// </summary>
        public List<Buff> WeDelBuffList
        {
            get
            {

                List<Buff> buffList = new List<Buff>();
                string[] buffListStr = FriendDelBuffs.Trim().Split('|');
                foreach (string buffStr in buffListStr)
                {
                    if (buffStr != string.Empty)
                    {
                        int buffId = int.Parse(buffStr);
                    }
                }
                return buffList;
            }
        }
    }
}
