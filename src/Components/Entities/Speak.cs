/*
 * Protobuf-net contract that carries one message: a HumIdx, an integer TypeId and the SpeakContent
 * text under tags 1 to 3.
 */
using ProtoBuf;

namespace Components.Entities
{
    [ProtoContract]
    public class Speak
    {
        public Speak()
        {
        }

        [ProtoMember(1)]
        public int HumIdx
        {
            get;
            set;
        }
        [ProtoMember(2)]
        public int TypeId
        {
            get;
            set;
        }
        [ProtoMember(3)]
        public string SpeakContent
        {
            get;
            set;
        }
    }
}
