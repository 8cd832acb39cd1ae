/*
 * Protobuf-net contract with seven tagged properties: two level bounds, an item id, a point range,
 * an item name and a count.
 */
using ProtoBuf;

namespace Components.Entities
{
    [ProtoContract]
    public class MonsterItem
    {
        public MonsterItem()
        {
        }

        /// <summary>
        /// The level bounds sit at tags 1 and 7, not side by side. The class does not check that
        /// StartLvl is at most EndLvl, or that MinPoint is at most MaxPoint.
        /// </summary>
        [ProtoMember(1)]
        public int StartLvl
        {
            get;
            set;
        }
        [ProtoMember(2)]
        public int MIID
        {
            get;
            set;
        }
        [ProtoMember(3)]
        public int MinPoint
        {
            get;
            set;
        }
        [ProtoMember(4)]
        public int MaxPoint
        {
            get;
            set;
        }
        [ProtoMember(5)]
        public string ItemName
        {
            get;
            set;
        }
        [ProtoMember(6)]
        public int Count
        {
            get;
            set;
        }
        [ProtoMember(7)]
        public int EndLvl
        {
            get;
            set;
        }
    }
}
