/*
 * Bundles the static reference tables (abilities, items, magic, maps, monsters, monster
 * placements, monster items, towers) into one protobuf-net message.
 */
using System.Collections.Generic;
using ProtoBuf;
namespace Components.Entities
{
    [ProtoContract]
    public class GameBaseData
    {
        public GameBaseData() { }

        /// <summary>
        /// The constructor creates no lists, so a missing or empty table can arrive as null; check
        /// each list before iterating.
        /// </summary>
        [ProtoMember(1)]
        public List<NakeAbil> NakeAbilList { get; set; }

        [ProtoMember(2)]
        public List<Items> ItemsList { get; set; }

        [ProtoMember(3)]
        public List<Magic> MagicList { get; set; }

        [ProtoMember(4)]
        public List<Map> MapList { get; set; }

        [ProtoMember(5)]
        public List<Monster> MonsterList { get; set; }

        [ProtoMember(6)]
        public List<MonsterInMap> MonsterInMapList { get; set; }

        [ProtoMember(7)]
        public List<MonsterItem> MonsterItemList { get; set; }

        [ProtoMember(8)]
        public List<Tower> TowerList { get; set; }

    }
}
