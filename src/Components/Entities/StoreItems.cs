/*
 * Protobuf-net contract that links a HumItemsIdx to a UserID under its own Idx, tags 1 to 3.
 */
using ProtoBuf;

namespace Components.Entities
{
    [ProtoContract]
    public class StoreItems
    {
        public StoreItems()
        {
        }

        [ProtoMember(1)]
        public int Idx
        {
            get;
            set;
        }
        [ProtoMember(2)]
        public int HumItemsIdx
        {
            get;
            set;
        }
        [ProtoMember(3)]
        public int UserID
        {
            get;
            set;
        }
    }
}
