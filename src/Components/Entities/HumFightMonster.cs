/*
 * Protobuf-net record naming a character and a monster, with the monster's level and a TeamId; the
 * monster is identified by MonsterName and MonsterLvl, not by an index.
 */
using ProtoBuf;
namespace Components.Entities
{
    [ProtoContract]
    public  class HumFightMonster
    {
        public HumFightMonster() { }

        [ProtoMember(1)]
        public string HumName { get; set; }

        [ProtoMember(2)]
        public string MonsterName { get; set; }

        [ProtoMember(3)]
        public int TeamId { get; set; }

        [ProtoMember(4)]
        public int MonsterLvl { get; set; }

    }
}
