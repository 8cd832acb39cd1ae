using Components.Enumerations;
using ProtoBuf;
using System;

namespace Components.Entities
{
    /// <summary>
    /// Tags 1 to 8 are the wire format; keep the numbers fixed when adding fields.
    /// </summary>
    [ProtoBuf.ProtoContract]
    public class Buff
    {
        /// <summary>
        /// 物品自动id
        /// </summary>
        [ProtoBuf.ProtoMember(1)]
        public int Id { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        [ProtoBuf.ProtoMember(2)]
        public string Name { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        [ProtoBuf.ProtoMember(3)]
        public string Desc { get; set; }
        /// <summary>
        /// 类型增益/减因
        /// </summary>
        [ProtoBuf.ProtoMember(4)]
        public int Type { get; set; }
        /// <summary>
        /// The attribute above the doc comment still applies, so Life is tag 5.
        /// </summary>
        [ProtoBuf.ProtoMember(5)]
        /// <summary>
        /// 持续时间
        /// </summary>
        public int Life { get; set; }
        /// <summary>
        /// buff周期时间，有些时间间隔，比如每35秒 加血一次，而且间隔时间还要求准确的
        /// </summary>
        [ProtoBuf.ProtoMember(6)]
        public int Period { get; set; }
        /// <summary>
        /// buff作用值(增加生命值/防御值等)
        /// </summary>
        [ProtoBuf.ProtoMember(7)]
        public float Value { get; set; }
        /// <summary>
        /// 到期时间
        /// </summary>
        [ProtoBuf.ProtoMember(8)]
        public DateTime EndTime { get; set; }
    }
}
