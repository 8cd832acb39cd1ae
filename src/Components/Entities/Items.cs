/*
 * Protobuf-net definition of an item type: id and name, StdMode and Source codes, base stats,
 * Stock, NeedLevel and Job requirements, gold and honor prices, a shop flag and a description.
 * HumItems embeds one of these and adds per-instance modifiers.
 */
using ProtoBuf;

namespace Components.Entities
{
    /// <summary>
    /// 物品，里面主要有3种类型，装备，药品，礼包
    /// 还有绑定的设置，比如是获取绑定，还是装备绑定，都是通过这个来设置的
    /// </summary>
    [ProtoContract]
    public class Items
    {
        #region 构造函数
        public Items() { }
        #endregion

        [ProtoMember(1)]
        public int ItemID { get; set; }

        [ProtoMember(2)]
        public string Name { get; set; }

        /// <summary>
        /// StdMode, Source, Job and IsInShop are int codes; this type attaches no meaning to their
        /// values.
        /// </summary>
        [ProtoMember(3)]
        public int StdMode { get; set; }

        [ProtoMember(4)]
        public int Source { get; set; }

        [ProtoMember(5)]
        public int AC { get; set; }

        [ProtoMember(6)]
        public int Strength { get; set; }

        [ProtoMember(7)]
        public int Vitality { get; set; }

        [ProtoMember(8)]
        public int DC { get; set; }

        [ProtoMember(9)]
        public int Energy { get; set; }

        [ProtoMember(10)]
        public int Dexterity { get; set; }

        [ProtoMember(11)]
        public int Stock { get; set; }

        [ProtoMember(12)]
        public int NeedLevel { get; set; }

        /// <summary>
        /// Price and HonorPrice are independent fields; neither is derived from the other.
        /// </summary>
        [ProtoMember(13)]
        public int Price { get; set; }

        [ProtoMember(14)]
        public int HonorPrice { get; set; }

        [ProtoMember(15)]
        public int Job { get; set; }

        [ProtoMember(16)]
        public int IsInShop { get; set; }

        [ProtoMember(17)]
        public int Hit { get; set; }

        [ProtoMember(18)]
        public int Blocking { get; set; }

        [ProtoMember(19)]
        public int Speed { get; set; }

        [ProtoMember(20)]
        public string Desc { get; set; }
    }
}
