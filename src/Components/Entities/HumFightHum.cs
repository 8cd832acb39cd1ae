/*
 * Protobuf-net record naming two characters, HumName and OtherHumName, and a TeamId for a fight
 * between them.
 */
using ProtoBuf;
namespace Components.Entities
{
    [ProtoContract]
    public  class HumFightHum
    {


        public HumFightHum() { }

        [ProtoMember(1)]
        public string HumName { get; set; }

        [ProtoMember(2)]
        public string  OtherHumName  { get; set; }

        [ProtoMember(3)]
        public int  TeamId { get; set; }

    }
}
