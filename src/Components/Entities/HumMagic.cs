/*
 * Protobuf-net record of one magic a character has learned: HMIdx row id, MagicID, owner HumIdx,
 * Level, TrainPoint, TrainLevel and IsInUse, with MagicInfo embedding the full Magic definition.
 */
using ProtoBuf;

namespace Components.Entities
{
    //用户技能
    [ProtoContract]
    public class HumMagic
    {
        #region 构造函数
        public HumMagic() { }
        #endregion

        [ProtoMember(1)]
        public int HMIdx { get; set; }

        [ProtoMember(2)]
        public int MagicID { get; set; }

        [ProtoMember(3)]
        public int  HumIdx { get; set; }

        [ProtoMember(4)]
        public int Level { get; set; }

        [ProtoMember(5)]
        public int TrainPoint { get; set; }

        [ProtoMember(6)]
        public Magic MagicInfo { get; set; }

        [ProtoMember(7)]
        public int TrainLevel { get; set; }

        /// <summary>
        /// IsInUse is an int, not a bool.
        /// </summary>
        [ProtoMember(8)]
        public int IsInUse { get; set; }
    }
}
