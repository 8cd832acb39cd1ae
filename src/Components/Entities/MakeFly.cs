/*
 * Protobuf-net record pairing a character's HumIdx with an int Type code.
 */
using ProtoBuf;
using System;
namespace Components.Entities
{
    [ProtoContract]
    public class MakeFly
    {
        public MakeFly() { }

        [ProtoMember(1)]
        public int HumIdx { get; set; }
        [ProtoMember(2)]
        public int Type { get; set; }
    }
}
