/*
 * Protobuf-net contract that bundles Monster entries under tag 1 and Items under tag 2. Both lists
 * stay null until a caller assigns them, since the constructor sets nothing.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Components.Entities
{
    [ProtoContract]
    public class MonsterInMapData
    {
        public MonsterInMapData()
        {
        }

        [ProtoMember(1)]
        public List<Monster> MonsterList
        {
            get;
            set;
        }
        [ProtoMember(2)]
        public List<Items> MonsterItemList
        {
            get;
            set;
        }
    }
}
