/*
 * Protobuf-net account-level record for one character: nIndx, name, the owning account, deletion
 * and selection flags, modification and last-logout times, btCount and HeadId.
 */
using System;
using ProtoBuf;

namespace Components.Entities
{
    //用户账户数据
    [ProtoContract]
    public class HumInfo
    {
        #region 构造函数
        public HumInfo() { }
        #endregion

        [ProtoMember(1)]
        public int nIndx { get; set; }

        [ProtoMember(2)]
        public string sChrName { get; set; }

        /// <summary>
        /// nAccount is a string, not a number, despite its prefix.
        /// </summary>
        [ProtoMember(3)]
        public string nAccount { get; set; }

        /// <summary>
        /// boDeleted and boGMDeleted are independent flags; either can be set without the other.
        /// </summary>
        [ProtoMember(4)]
        public bool boDeleted { get; set; }

        [ProtoMember(5)]
        public bool boGMDeleted { get; set; }

        [ProtoMember(6)]
        public bool obSelected { get; set; }

        [ProtoMember(7)]
        public DateTime dModDate { get; set; }

        [ProtoMember(8)]
        public int btCount { get; set; }

        [ProtoMember(9)]
        public int HeadId { get; set; }

        [ProtoMember(10)]
        public DateTime LastLogOutTime { get; set; }
    }
}
