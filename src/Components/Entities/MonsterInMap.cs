/*
 * Protobuf-net placement row linking a monster by name to a map by MapCode, with MIMID as its id
 * and its own MonsterLevel and Exp.
 */
using ProtoBuf;
using LitJson;
namespace Components.Entities
{
    [ProtoContract]
    public class MonsterInMap
    {
        public MonsterInMap() { }

        [ProtoMember(1)]
        public string MonsterName { get; set; }

        [ProtoMember(2)]
        public int   MIMID { get; set; }

        [ProtoMember(3)]
        public string  MapCode { get; set; }

        [ProtoMember(4)]
        public int MonsterLevel { get; set; }

        [ProtoMember(5)]
        public int  Exp { get; set; }
    }
}
