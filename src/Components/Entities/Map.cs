/*
 * Protobuf-net row for one map: a numeric MapID, a MapName and a string MapCode, which
 * MonsterInMap also uses to name maps.
 */
using ProtoBuf;
namespace Components.Entities
{
    [ProtoContract]
    public class Map
    {
        public Map() { }

        [ProtoMember(1)]
        public int MapID { get; set; }
        [ProtoMember(2)]
        public string MapName { get; set; }
        [ProtoMember(3)]
        public string MapCode { get; set; }

    }
}
