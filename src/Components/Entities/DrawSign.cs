/*
 * Plain record that ties a HumIdx to a SignTime and a running SignCount under an Id. Unlike the
 * tagged entities, it carries no protobuf-net attributes, so its properties have no wire tag
 * numbers.
 */
using System;
using ProtoBuf;
using Components.Enumerations;

namespace Components.Entities
{
    public class DrawSign
    {
        public DrawSign()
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
