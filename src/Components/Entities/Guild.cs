/*
 * Protobuf-net record of one guild: Id, GuildName, Level, Num, the GuildMaster name, GuildRes and
 * LimitLevel, with tags 1–7 fixing the wire layout.
 */
using ProtoBuf;
namespace Components.Entities
{
    [ProtoContract]
    public class Guild
    {
        public Guild() { }

        [ProtoMember(1)]
        public int Id { get; set; }
        [ProtoMember(2)]
        public string GuildName { get; set; }
        [ProtoMember(3)]
        public int Level { get; set; }
        [ProtoMember(4)]
        public int Num  { get; set; }

        [ProtoMember(5)]
        public string GuildMaster { get; set; }

        [ProtoMember(6)]
        public int GuildRes { get; set; }

        [ProtoMember(7)]
        public int LimitLevel { get; set; }

    }
}
