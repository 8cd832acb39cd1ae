/*
 * Protobuf-net record of one text message with its own Id, the HumIdx it belongs to, and the time
 * it was added.
 */
using ProtoBuf;
using System;
namespace Components.Entities
{
    [ProtoContract]
    public class GMMessage
    {
        public GMMessage() { }

        [ProtoMember(1)]
        public int Id { get; set; }
        [ProtoMember(2)]
        public int HumIdx { get; set; }
        [ProtoMember(3)]
        public string Message { get; set; }
        [ProtoMember(4)]
        public DateTime AddTime { get; set; }

    }
}
