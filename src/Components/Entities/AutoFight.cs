/*
 * Protobuf record of an offline auto-fight entry: map code, character name and offline time,
 * tagged 1 to 3 on the wire.
 */
using Components.Enumerations;
using ProtoBuf;
using System;

namespace Components.Entities
{
    [ProtoBuf.ProtoContract]
    public class AutoFight
    {
        [ProtoBuf.ProtoMember(1)]
        public int MapCode { get; set; }
        /// <summary>
        /// 角色名称
        /// </summary>
        [ProtoBuf.ProtoMember(2)]
        public string sChrName { get; set; }
        /// <summary>
        /// 离线时间
        /// </summary>
        [ProtoBuf.ProtoMember(3)]
        public DateTime OffLineTime { get; set; }
    }
}
