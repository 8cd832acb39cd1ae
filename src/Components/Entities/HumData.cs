/*
 * Protobuf-net record of one character's game state: identity and current map, several currencies,
 * fight counters, timed stat bonuses that each pair an Add value with a DateTime, team, online and
 * guild flags, and nested ability, magic and item data. The nested Ability and NakeAbil objects
 * and the HumMagics and HumItemList lists travel inside the same message, so one serialized
 * HumData carries the whole character.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace Components.Entities
{
    //用户角色数据
    [ProtoContract]
    public  class HumData
    {
        #region 构造函数
        public HumData() { }
        #endregion

        /// <summary>
        /// Tags are each field's wire identity: a property may be renamed, but a tag must not
        /// change or be reused with another type, or stored and sent data will decode into the
        /// wrong property.
        /// </summary>
        [ProtoMember(1)]
        public int nIdx { get; set; }

        [ProtoMember(2)]
        public string sChrName { get; set; }

        [ProtoMember(3)]
        public string sCurMap { get; set; }

        /// <summary>
        /// btSex is a bool and btJob an int despite the shared prefix; the encoding follows the
        /// declared type, not the name.
        /// </summary>
        [ProtoMember(4)]
        public bool btSex { get; set; }

        [ProtoMember(5)]
        public int btJob { get; set; }

        [ProtoMember(6)]
        public int nGold { get; set; }

        [ProtoMember(7)]
        public int nBindGold { get; set; }

        [ProtoMember(8)]
        public int nAbilID { get; set; }

        [ProtoMember(9)]
        public int nNakedAbilID { get; set; }

        [ProtoMember(10)]
        public int JjcFightCount { get; set; }

        [ProtoMember(11)]
        public DateTime LoginTime { get; set; }

        [ProtoMember(12)]
        public string ClearItemSet { get; set; }

        [ProtoMember(13)]
        public int nGameDiamond { get; set; }
        #region 额外附加值
        /// <summary>
        /// 绑定魔晶
        /// </summary>
        [ProtoMember(14)]
        public int nGameGrid { get; set; }
        /// <summary>
        /// PK点数
        /// </summary>
        [ProtoMember(15)]
        public int nPKPoint { get; set; }

        /// <summary>
        /// 魔法增幅
        /// </summary>
        [ProtoMember(16)]
        public int nIncSpell { get; set; }

        /// <summary>
        /// 治疗增幅
        /// </summary>
        [ProtoMember(17)]
        public int nIncHealing { get; set; }

        /// <summary>
        /// 幸运值，体力恢复，火球术2级
        /// </summary>
        [ProtoMember(18)]
        public float dBodyLuck { get; set; }

        /// <summary>
        /// 经验倍数
        /// </summary>
        [ProtoMember(19)]
        public int nExpRate { get; set; }

        /// <summary>
        /// 升1级多加的倍数时间
        /// </summary>
        [ProtoMember(20)]
        public string nExpTime { get; set; }

        /// <summary>
        /// 属性计算
        /// </summary>
        [ProtoMember(21)]
        public Ability ablility { get; set; }

        [ProtoMember(22)]
        public int HumInfoIdx { get; set; }

        /// <summary>
        /// Each timed bonus pairs an Add value with a DateTime: AddDC/DCTime, AddEnergy/EnergyTime,
        /// AddDexterity/DexterityTime, AddHP/HPTime, AddMP/MPTime, then AddAC, AddStrength,
        /// AddVitality and AddSpeed with their times further down; keep each pair together when
        /// adding another.
        /// </summary>
        [ProtoMember(23)]
        public int AddDC { get; set; }

        [ProtoMember(24)]
        public DateTime DCTime { get; set; }

        [ProtoMember(25)]
        public int AddEnergy { get; set; }

        [ProtoMember(26)]
        public DateTime EnergyTime { get; set; }

        [ProtoMember(27)]
        public int AddDexterity { get; set; }

        [ProtoMember(28)]
        public DateTime DexterityTime { get; set; }

        [ProtoMember(29)]
        public int AddHP { get; set; }

        [ProtoMember(30)]
        public DateTime HPTime { get; set; }

        [ProtoMember(31)]
        public int AddMP { get; set; }

        [ProtoMember(32)]
        public DateTime MPTime { get; set; }

        /// <summary>
        /// Tag numbering jumps from 32 to 34; no member here uses 33.
        /// </summary>
        [ProtoMember(34)]
        public DateTime SignTime { get; set; }

        [ProtoMember(35)]
        public int TotalFightCount { get; set; }

        /// <summary>
        /// VipRate, like dBodyLuck, is a float, so fractional rates keep only about seven
        /// significant digits.
        /// </summary>
        [ProtoMember(36)]
        public float VipRate { get; set; }

        [ProtoMember(37)]
        public int TowerFightCount { get; set; }

        /// <summary>
        /// IsInFighting, IsInTeam and IsOnline are stored with the record, so any serialized copy
        /// holds their values at the moment it was written.
        /// </summary>
        [ProtoMember(38)]
        public bool IsInFighting { get; set; }

        [ProtoMember(39)]
        public int AddAC { get; set; }

        [ProtoMember(40)]
        public DateTime ACTime { get; set; }

        [ProtoMember(41)]
        public int AddStrength { get; set; }

        [ProtoMember(42)]
        public DateTime StrengthTime { get; set; }

        [ProtoMember(43)]
        public bool IsInTeam { get; set; }

        [ProtoMember(44)]
        public bool IsOnline { get; set; }

        [ProtoMember(45)]
        public bool IsGuildMaster { get; set; }

        [ProtoMember(46)]
        public string GuildName { get; set; }

        /// <summary>
        /// The constructor does not create HumMagics or HumItemList, so a character with no entries
        /// can come back with null lists.
        /// </summary>
        [ProtoMember(47)]
        public List<HumMagic> HumMagics { get; set; }


         [ProtoMember(48)]
        public List<HumItems> HumItemList { get; set; }

         [ProtoMember(49)]
         public DateTime MonthTime { get; set; }

         [ProtoMember(50)]
        public int nBindDiamond { get; set; }

         [ProtoMember(51)]
         public int AveExp { get; set; }

         [ProtoMember(52)]
         public string AverItems { get; set; }

         /// <summary>
         /// NakeAblility nests a NakeAbil and ablility (tag 21) nests an Ability; both are null
         /// unless assigned.
         /// </summary>
         [ProtoMember(53)]
        public NakeAbil NakeAblility { get; set; }

         [ProtoMember(54)]
        public int AddVitality { get; set; }

         [ProtoMember(55)]
         public DateTime VitalityTime { get; set; }

         [ProtoMember(56)]
         public int AddSpeed { get; set; }

         [ProtoMember(57)]
         public DateTime SpeedTime { get; set; }

         [ProtoMember(58)]
         public int SaleCount { get; set; }

         [ProtoMember(59)]
         public int AveCoin { get; set; }
      
         #endregion
    }
}
