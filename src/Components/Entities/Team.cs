/*
 * Protobuf-net contract for a team. Tags 1 to 6 hold name, password, state, type and leader name.
 * Tags 7 to 10 hold member data, per-member magic and item lists, and member index records.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace Components.Entities
{
    [ProtoContract]
    public class Team
    {
        public Team()
        {
        }

        [ProtoMember(1)]
        public int Id {
            get;
            set;
        }
        [ProtoMember(2)]
        public string TeamName {
            get;
            set;
        }
        [ProtoMember(3)]
        public string TeamPsd {
            get;
            set;
        }
        [ProtoMember(4)]
        public int State {
            get;
            set;
        }
        [ProtoMember(5)]
        public int TeamType {
            get;
            set;
        }
        [ProtoMember(6)]
        public string TeamLeader {
            get;
            set;
        }

        /// <summary>
        /// All four collections start null, because the constructor sets nothing. Readers must
        /// check for null or assign the collections first.
        /// </summary>
        [ProtoMember(7)]
        public List<HumData> TeamMember {
            get;
            set;
        }

        /// <summary>
        /// Both dictionaries are keyed by a string. Their keys must match whatever string lookup
        /// code uses, since no key is defined here.
        /// </summary>
        [ProtoMember(8)]
        public Dictionary<string, List<HumMagic>> TeamMemberMagics {
            get;
            set;
        }

        [ProtoMember(9)]
        public Dictionary<string, List<HumItems>> TeamMemberItemList {
            get;
            set;
        }

        [ProtoMember(10)]
        public List<HumDataIndex> TeamMemberIdx {
            get;
            set;
        }
    }
}
