/*
 * Slim protobuf-net link of MagicID to HumIdx with IsInUse and Num; unlike HumMagic it embeds no
 * Magic, and its tags differ.
 */
using ProtoBuf;
namespace Components.Entities
{
    [ProtoContract]
    public class HumMagicIndex
    {
        public HumMagicIndex() { }
        [ProtoMember(1)]
        public int MagicID { get; set; }
        [ProtoMember(2)]
        public int HumIdx { get; set; }

        [ProtoMember(3)]
        public int IsInUse { get; set; }

        [ProtoMember(4)]
        public int Num { get; set; }

    }
}
