/*
 * Same shape as the guild pair. Tower is a protobuf-net contract with seven tagged fields: monster
 * name, gold, diamond, exp, equip and a player name. TowerSign is an untagged record that ties a
 * HumIdx and Level to a SignTime and SignCount.
 */
using System;
using ProtoBuf;
using Components.Enumerations;

namespace Components.Entities
{
    [ProtoContract]
    public class Tower
    {
        public Tower()
        {
        }

        /// <summary>
        /// Tag order follows the declaration, 1 to 7. Adding a field safely means giving it a new,
        /// unused number.
        /// </summary>
        [ProtoMember(1)]
        public int Id
        {
            get;
            set;
        }
        [ProtoMember(2)]
        public string MonsterName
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
        public int Exp
        {
            get;
            set;
        }
        [ProtoMember(6)]
        public string Equip
        {
            get;
            set;
        }
        [ProtoMember(7)]
        public string HumName
        {
            get;
            set;
        }
    }

    public class TowerSign
    {
        public TowerSign()
        {
        }

        public int Id
        {
            get;
            set;
        }
        public DateTime SignTime
        {
            get;
            set;
        }
        public int HumIdx
        {
            get;
            set;
        }
        /// <summary>
        /// Level sits beside SignCount, so one record covers a single level for one HumIdx.
        /// </summary>
        public int Level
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
