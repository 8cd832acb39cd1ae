/*
 * Protobuf-net contract that links a HumIdx to a RewardLevel and an integer State under tags 1 to
 * 4. The meaning of the State values is not defined in this class.
 */
using ProtoBuf;
using Components.Enumerations;

namespace Components.Entities
{
    [ProtoContract]
    public class ReWardSign
    {
        public ReWardSign()
        {
        }

        [ProtoMember(1)]
        public int Id
        {
            get;
            set;
        }

        [ProtoMember(2)]
        public int HumIdx
        {
            get;
            set;
        }
        [ProtoMember(3)]
        public int RewardLevel
        {
            get;
            set;
        }

        [ProtoMember(4)]
        public int State
        {
            get;
            set;
        }
    }
}
