/*
 * Two records sit here. GuildTower is a protobuf-net contract that writes its seven properties
 * under tags 1 to 7: two names, gold, diamond, exp and an equip string. GuildSign is an untagged
 * record that ties a GuildId and Level to a SignTime and SignCount.
 */
using System;
using ProtoBuf;
using Components.Enumerations;

namespace Components.Entities
{
    [ProtoContract]
    public class GuildTower
    {
        public GuildTower()
        {
        }

        /// <summary>
        /// Tag numbers, not property names, identify fields in serialized data. Renumbering or
        /// reusing a tag stops older payloads from reading back into the right properties.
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

    public class GuildSign
    {
        public GuildSign()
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
        public int GuildId
        {
            get;
            set;
        }
        public int Level
        {
            get;
            set;
        }
        /// <summary>
        /// This class only stores SignCount; nothing here increments it or checks it against
        /// SignTime.
        /// </summary>
        public int SignCount
        {
            get;
            set;
        }
    }
}
