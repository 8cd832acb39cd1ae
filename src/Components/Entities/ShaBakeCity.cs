/*
 * Two protobuf-net contracts. ShaBakeCity holds three owner names as strings under tags 2 to 4.
 * ShaBakeSign pairs a GuildName with an integer Res.
 */
using ProtoBuf;

namespace Components.Entities
{
    [ProtoContract]
    public class ShaBakeCity
    {
        public ShaBakeCity()
        {
        }

        [ProtoMember(1)]
        public int Id
        {
            get;
            set;
        }
        /// <summary>
        /// Owners are stored as plain strings, not ids, so a match against a guild depends on exact
        /// name equality.
        /// </summary>
        [ProtoMember(2)]
        public string CityCenterOwner
        {
            get;
            set;
        }
        [ProtoMember(3)]
        public string CityDoorOwner
        {
            get;
            set;
        }
        [ProtoMember(4)]
        public string CityDownOwner
        {
            get;
            set;
        }
    }

    [ProtoContract]
    public class ShaBakeSign
    {
        public ShaBakeSign()
        {
        }

        [ProtoMember(1)]
        public int Id
        {
            get;
            set;
        }
        [ProtoMember(2)]
        public string GuildName
        {
            get;
            set;
        }
        /// <summary>
        /// Res is a bare int. This class defines no range or meaning for its values.
        /// </summary>
        [ProtoMember(3)]
        public int Res
        {
            get;
            set;
        }
    }
}
