/*
 * Protobuf-net contract carrying a TypeId, PageIndex, ItemLevel and ItemName under tags 1 to 4.
 */
using ProtoBuf;

namespace Components.Entities
{
    [ProtoContract]
    public class SaleType
    {
        public SaleType()
        {
        }

        [ProtoMember(1)]
        public int TypeId
        {
            get;
            set;
        }

        [ProtoMember(2)]
        public int PageIndex
        {
            get;
            set;
        }

        [ProtoMember(3)]
        public int ItemLevel
        {
            get;
            set;
        }

        /// <summary>
        /// The blank line does not detach this attribute; tag 4 still applies to ItemName.
        /// </summary>
        [ProtoMember(4)]

        public string ItemName
        {
            get;
            set;
        }
    }
}
