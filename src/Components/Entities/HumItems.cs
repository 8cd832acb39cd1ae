/*
 * Protobuf-net record of one item instance held by a character: its string Idx, owner HumIdx, base
 * ItemIdx, StoreWhere location, stack Count and an embedded Items definition. The remaining
 * members are per-instance modifiers: Add and Power stat sets, Luck, Hit, Blocking, Speed, damage
 * and crit rates, plus Locked, IsNew and crafting fields.
 */
using ProtoBuf;

namespace Components.Entities
{
    //用户物品
    [ProtoContract]
    public class HumItems
    {
        #region 构造函数
        public HumItems() { }
        #endregion

        /// <summary>
        /// Idx is a string while HumIdx and ItemIdx are ints, so instance keys compare as text.
        /// </summary>
        [ProtoMember(1)]
        public string Idx { get; set; }

        [ProtoMember(2)]
        public int HumIdx { get; set; }

        [ProtoMember(3)]
        public int ItemIdx { get; set; }

        [ProtoMember(4)]
        public int StoreWhere { get; set; }

        [ProtoMember(5)]
        public int Count { get; set; }


        /// <summary>
        /// Nothing here keeps ItemIdx and Items.ItemID in step; code that sets one must set the
        /// other to match.
        /// </summary>
        [ProtoMember(6)]
        public Items Items { get; set; }
        #region
       
        /// <summary>
        /// The Add fields (tags 7–14, plus AddVitality at 30) and the Power fields (tags 22–29)
        /// cover the same stats in parallel; a new member needs a tag above 39, the highest in use.
        /// </summary>
        [ProtoMember(7)]
        public int  AddAC { get; set; }

        [ProtoMember(8)]
        public int  AddDC { get; set; }

        [ProtoMember(9)]
        public int  AddStrength { get; set; }

        [ProtoMember(10)]
        public int  AddEnergy { get; set; }

        [ProtoMember(11)]
        public int  AddDexterity { get; set; }

        [ProtoMember(12)]
        public int  Luck { get; set; }

        [ProtoMember(13)]
        public int  AddHP { get; set; }

        [ProtoMember(14)]
        public int  AddMP { get; set; }

        [ProtoMember(15)]
        public bool IsNew { get; set; }

        [ProtoMember(16)]
        public int  MakeCount { get; set; }

        [ProtoMember(17)]
        public string Maker { get; set; }

        [ProtoMember(18)]
        public int Hit { get; set; }

        [ProtoMember(19)]
        public int Blocking { get; set; }

        [ProtoMember(20)]
        public int  Speed { get; set; }

        /// <summary>
        /// Locked is an int, not a bool like IsNew.
        /// </summary>
        [ProtoMember(21)]
        public int Locked { get; set; }


        [ProtoMember(22)]
        public int PowerAC { get; set; }

        [ProtoMember(23)]
        public int PowerDC { get; set; }

        [ProtoMember(24)]
        public int PowerStrength { get; set; }

        [ProtoMember(25)]
        public int PowerEnergy { get; set; }

        [ProtoMember(26)]
        public int PowerDexterity { get; set; }

        [ProtoMember(27)]
        public int PowerHP { get; set; }

        [ProtoMember(28)]
        public int PowerMP { get; set; }

        [ProtoMember(29)]
        public int PowerVitality { get; set; }

        [ProtoMember(30)]
        public int AddVitality { get; set; }

        [ProtoMember(31)]
        public int MagicHit { get; set; }

        /// <summary>
        /// CritRate through MCRate are plain ints; this type does not fix their scale.
        /// </summary>
        [ProtoMember(32)]
        public int CritRate { get; set; }

        [ProtoMember(33)]
        public int  MCritRate { get; set; }

        [ProtoMember(34)]
        public int DCDamageRate { get; set; }

        [ProtoMember(35)]
        public int MCDamageRate { get; set; }

        [ProtoMember(36)]
        public int ReducedDamageRate { get; set; }

        [ProtoMember(37)]
        public int AddDamageRate { get; set; }

        [ProtoMember(38)]
        public int DCRate { get; set; }

        [ProtoMember(39)]
        public int MCRate { get; set; }
        #endregion
    }
}
