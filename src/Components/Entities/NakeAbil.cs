/*
 * Protobuf-net contract holding a base stat block under tags 1 to 10: four attributes, HP, MP,
 * level, experience and a job code, keyed by Idx.
 */
using ProtoBuf;

namespace Components.Entities
{
    [ProtoContract]
    public class NakeAbil
    {
        public NakeAbil()
        {
        }

        [ProtoMember(1)]
        public int Idx
        {
            get;
            set;
        }
        [ProtoMember(2)]
        public int Vitality
        {
            get;
            set;
        }
        [ProtoMember(3)]
        public int Strength
        {
            get;
            set;
        }
        [ProtoMember(4)]
        public int Energy
        {
            get;
            set;
        }
        [ProtoMember(5)]
        public int Dexterity
        {
            get;
            set;
        }
        [ProtoMember(6)]
        public int HP
        {
            get;
            set;
        }
        [ProtoMember(7)]
        public int MP
        {
            get;
            set;
        }
        [ProtoMember(8)]
        public int Level
        {
            get;
            set;
        }

        /// <summary>
        /// Exp is the only unsigned 64-bit field here. It cannot hold a negative value and can
        /// exceed int range, so mixing it with the int fields in arithmetic needs explicit casts.
        /// </summary>
        [ProtoMember(9)]
        public ulong Exp
        {
            get;
            set;
        }

        [ProtoMember(10)]
        public int Job
        {
            get;
            set;
        }
    }
}
