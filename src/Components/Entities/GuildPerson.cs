/*
 * Protobuf-net record of a guild member: membership fields (GuildId, CreateTime, Title, SendRes)
 * plus the member's HumData, HumMagic list and HumItems list in the same message.
 */
using System.Collections.Generic;
using ProtoBuf;
using System;
namespace Components.Entities
{
    [ProtoContract]
    public class GuildPerson
    {
        public GuildPerson() { }

        [ProtoMember(1)]
        public int Id{ get; set; }
        [ProtoMember(2)]
        public string PersonName { get; set; }
        [ProtoMember(3)]
        public int GuildId { get; set; }
        [ProtoMember(4)]
        public DateTime CreateTime { get; set; }

        [ProtoMember(5)]
        public string Title { get; set; }

        [ProtoMember(6)]
        public int  SendRes { get; set; }

        /// <summary>
        /// Nested contracts are serialized inline, so these three members enlarge each message, and
        /// each stays null unless assigned.
        /// </summary>
        [ProtoMember(7)]
        public HumData PersonData { get; set; }

        [ProtoMember(8)]
        public List<HumMagic> PersonMagics { get; set; }

        [ProtoMember(9)]
        public List<HumItems> PersonItemList { get; set; }

    }
}
