/*
 * Protobuf-net contract that ties a boss MonsterName to a HumName, an integer Demage total and a
 * LastKiller name under tags 1 to 5.
 */
using ProtoBuf;

namespace Components.Entities
{
    [ProtoContract]
    public class WordBoss
    {
        public WordBoss()
        {
        }

        [ProtoMember(1)]
        public int Id
        {
            get;
            set;
        }
        [ProtoMember(2)]
        public string MonsterName
        {
            get;
            set;
        }
        [ProtoMember(3)]
        public string HumName
        {
            get;
            set;
        }
        [ProtoMember(4)]
        public int Demage
        {
            get;
            set;
        }
        [ProtoMember(5)]
        public string LastKiller
        {
            get;
            set;
        }
    }
}
