/*
 * Protobuf-net contract for an account record with ten tagged fields: id, email, two password
 * strings, balance, creation time, state, IP, a reward total and GameIndex.
 */
using System;
using ProtoBuf;

namespace Components.Entities
{
    [ProtoContract]
    public class Users
    {
        public Users()
        {
        }

        [ProtoMember(1)]
        public int Userid
        {
            get;
            set;
        }
        [ProtoMember(2)]
        public string Uemail
        {
            get;
            set;
        }
        /// <summary>
        /// Upwd and RePwd are plain strings here; this class applies no hashing or comparison
        /// between them.
        /// </summary>
        [ProtoMember(3)]
        public string Upwd
        {
            get;
            set;
        }
        [ProtoMember(4)]
        public int Ubalance
        {
            get;
            set;
        }
        /// <summary>
        /// Uaddtime is a DateTime. protobuf-net serializes it under tag 5 like the other fields.
        /// </summary>
        [ProtoMember(5)]
        public DateTime Uaddtime
        {
            get;
            set;
        }
        [ProtoMember(6)]
        public int Ustate
        {
            get;
            set;
        }
        [ProtoMember(7)]
        public string RePwd
        {
            get;
            set;
        }
        [ProtoMember(8)]
        public string IP
        {
            get;
            set;
        }

        [ProtoMember(9)]
        public int TotalReward
        {
            get;
            set;
        }

        [ProtoMember(10)]
        public int GameIndex
        {
            get;
            set;
        }
    }
}
