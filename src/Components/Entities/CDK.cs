using Components.Enumerations;
using ProtoBuf;

namespace Components.Entities
{
    /// <summary>
    /// Tags 1 to 6 are the wire format; keep them fixed when adding fields.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class CDK
    {
        /// <summary>
        /// 序号
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public int Id { get; set; }

        /// <summary>
        /// CDK
        /// </summary>
        [ProtoBuf.ProtoMember(2)]
        public string cdk { get; set; }

        [ProtoBuf.ProtoMember(3)]
        public string PWD { get; set; }

        /// <summary>
        /// CDK状态
        /// 0.未使用 1.已使用
        /// </summary>
        [ProtoBuf.ProtoMember(4)]
        public int State { get; set; }

        /// <summary>
        /// CDK值
        /// </summary>
        [ProtoBuf.ProtoMember(5)]
        public int Value { get; set; }

        /// <summary>
        /// 玩家名字
        /// </summary>
        [ProtoBuf.ProtoMember(6)]
        public string sCharName { get; set; }


    }
}
