/*
 * Protobuf-net log row for one in-app purchase: character, GoodsId, an IAPState string and a
 * ServerState int, Money, creation and pay times, TransactionID and MD5Receipt.
 */
using ProtoBuf;
using System;
namespace Components.Entities
{
    [ProtoContract]
    public class IAPLog
    {
        public IAPLog() { }

        [ProtoMember(1)]
        public int Id { get; set; }

        [ProtoMember(2)]
        public int HumIdx { get; set; }

        [ProtoMember(3)]
        public string GoodsId { get; set; }

        [ProtoMember(4)]
        public string IAPState { get; set; }

        [ProtoMember(5)]
        public int ServerState { get; set; }

        /// <summary>
        /// Money is decimal, which protobuf-net writes in its own decimal layout rather than as a
        /// double.
        /// </summary>
        [ProtoMember(6)]
        public decimal Money { get; set; }

        [ProtoMember(7)]
        public DateTime CreateTime { get; set; }

        [ProtoMember(8)]
        public DateTime PayTime { get; set; }

        [ProtoMember(9)]
        public string TransactionID { get; set; }

        [ProtoMember(10)]
        public string MD5Receipt { get; set; }

    }
}
