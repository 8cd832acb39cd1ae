/*
 * Plain record that ties a HumIdx to a SignTime and a SignCount under an Id. It has no
 * protobuf-net tags, unlike the contracts beside it.
 */
using System;
using ProtoBuf;
using Components.Enumerations;

namespace Components.Entities
{
    public class JjcSign
    {
        public JjcSign()
        {
        }

        public int Id
        {
            get;
            set;
        }
        public DateTime SignTime{
            get;
            set;
        }
        public int HumIdx
        {
            get;
            set;
        }
        public int SignCount
        {
            get;
            set;
        }
    }
}
