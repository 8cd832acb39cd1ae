/*
 * Protobuf-net record of a person's application to a guild, linked by GuildId, identified by
 * PersonName rather than an index, with a CreateTime and an int State.
 */
using ProtoBuf;
using System;
namespace Components.Entities
{
    [ProtoContract]
    public  class GuildApplication
    {
        public GuildApplication() { }

        [ProtoMember(1)]
        public int Id{ get; set; }
        [ProtoMember(2)]
        public string PersonName { get; set; }
        [ProtoMember(3)]
        public int GuildId { get; set; }
        [ProtoMember(4)]
        public DateTime CreateTime { get; set; }

        [ProtoMember(5)]
        public int State { get; set; }

    }
}
