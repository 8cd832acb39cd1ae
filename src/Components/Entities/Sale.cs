/*
 * Protobuf-net contract for a listing with nine tagged fields: a gold and diamond price, an
 * AddTime, the listed HumItems, the seller by both name and id, and a Buyer id.
 */
using System;
using ProtoBuf;

namespace Components.Entities
{
    [ProtoContract]
    public class Sale
    {
        public Sale()
        {
        }

        [ProtoMember(1)]
        public int Id
        {
            get;
            set;
        }
        [ProtoMember(2)]
        public int HIId
        {
            get;
            set;
        }
        [ProtoMember(3)]
        public int Gold
        {
            get;
            set;
        }
        [ProtoMember(4)]
        public int Diamond
        {
            get;
            set;
        }
        [ProtoMember(5)]
        public DateTime AddTime
        {
            get;
            set;
        }

        /// <summary>
        /// HumItems is itself a nested message, so it serializes whole inside the listing and is
        /// null unless assigned.
        /// </summary>
        [ProtoMember(6)]
        public HumItems HumItems
        {
            get;
            set;
        }
        /// <summary>
        /// The seller is stored twice: as the string Saler under tag 7 and as the int SalerId under
        /// tag 9. Nothing here keeps the two in step.
        /// </summary>
        [ProtoMember(7)]
        public string Saler
        {
            get;
            set;
        }
        [ProtoMember(8)]
        public int Buyer
        {
            get;
            set;
        }

        [ProtoMember(9)]
        public int SalerId
        {
            get;
            set;
        }
    }
}
