/*
 * Protobuf-net record of a character's sign-in: Id, HumIdx, a SignTime and a SignCount.
 */
using ProtoBuf;
using System;
namespace Components.Entities
{
    [ProtoContract]
    public class HumSign
    {
        public HumSign() { }

        [ProtoMember(1)]
        public int Id { get; set; }
        [ProtoMember(2)]
        public int HumIdx { get; set; }
        [ProtoMember(3)]
        public DateTime SignTime { get; set; }
        [ProtoMember(4)]
        public int SignCount { get; set; }

    }
}
