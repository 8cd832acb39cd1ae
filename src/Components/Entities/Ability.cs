/*
 * Protobuf-serialized stat block that ActorObject's damage code reads and writes. Each ProtoMember
 * number is that property's field tag on the wire, so changing or reusing a tag breaks data
 * already serialized, and any new stat needs a new number. In the combat code several stats act as
 * roll bounds rather than by their names: DC to MCritRate is the plain-hit range, MCRate to
 * DCDamageRate the Job 1 range and shield roll, and DCRate to MCDamageRate the Job 2 range.
 */
using ProtoBuf;

namespace Components.Entities
{
    [ProtoBuf.ProtoContract]
    public class Ability
    {
        [ProtoBuf.ProtoMember(1)]
        public int Idx
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(2)]
        public int Level
        {
            get;
            set;
        }
        /// <summary>
        /// Physical defence: GetHitStruckDamage returns 0 unless damage exceeds it, and it bounds
        /// the damage roll.
        /// </summary>
        [ProtoBuf.ProtoMember(3)]
        public int AC
        {
            get;
            set;
        }
        /// <summary>
        /// Used as magic defence by GetMagStruckDamage, which returns 0 for damage not above it.
        /// </summary>
        [ProtoBuf.ProtoMember(4)]
        public int MagicHit
        {
            get;
            set;
        }
        /// <summary>
        /// Base of the plain-hit and Job 0 rolls; GetAttackPower adds up to MCritRate − DC on top.
        /// </summary>
        [ProtoBuf.ProtoMember(5)]
        public int DC
        {
            get;
            set;
        }
        /// <summary>
        /// Shield base in CheckMagicShield and the Job 1 roll base.
        /// </summary>
        [ProtoBuf.ProtoMember(6)]
        public int MCRate
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(7)]
        public int DCRate
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(8)]
        public int Hp
        {
            get;
            set;
        }
        /// <summary>
        /// Spent by DamageSpell and the hasHushenBuff soak; CheckMagicShield reads it but never
        /// lowers it.
        /// </summary>
        [ProtoBuf.ProtoMember(9)]
        public int Mp
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(10)]
        public int MaxHp
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(11)]
        public int MaxMp
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(12)]
        public ulong Exp
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(13)]
        public ulong MaxExp
        {
            get;
            set;
        }
        /// <summary>
        /// A second bound in GetHitStruckDamage's roll, and half of the SC reduction for player
        /// targets.
        /// </summary>
        [ProtoBuf.ProtoMember(14)]
        public int CritRate
        {
            get;
            set;
        }
        /// <summary>
        /// Upper end of the plain-hit and Job 0 rolls.
        /// </summary>
        [ProtoBuf.ProtoMember(15)]
        public int MCritRate
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(16)]
        public int DCDamageRate
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(17)]
        public int MCDamageRate
        {
            get;
            set;
        }
        /// <summary>
        /// 伤害减免
        /// </summary>
        [ProtoBuf.ProtoMember(18)]
        public int ReducedDamageRate
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(19)]
        public int Hit
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(20)]
        public int Blocking
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(21)]
        public int Speed
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(22)]
        public int LevelUpPoint
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(23)]
        public int StrengthPoint
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(24)]
        public int DexterityPoint
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(25)]
        public int VitalityPoint
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(26)]
        public int EnergyPoint
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(27)]
        public int AddDamageRate
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(28)]
        public int Strength
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(29)]
        public int Dexterity
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(30)]
        public int Vitality
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(31)]
        public int Energy
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(32)]
        public int SC
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(33)]
        public int PKAC
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(34)]
        public int MonsterAC
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(35)]
        public int ReduceMonsterDamage
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(36)]
        public int StrengthAdd
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(37)]
        public int DexterityAdd
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(38)]
        public int VitalityAdd
        {
            get;
            set;
        }
        [ProtoBuf.ProtoMember(39)]
        public int EnergyAdd
        {
            get;
            set;
        }
    }
}
