/*
 * Protobuf-net definition of a monster type: Idx, Name, Lvl, Exp, HP and MP, combat stats named
 * like those on Items (AC, DC, Vitality, Strength, Energy, Dexterity, Speed, Hit, Blocking), a
 * Sound string and a Skill int.
 */
using ProtoBuf;

namespace Components.Entities
{
    [ProtoContract]
    public class Monster
    {
        public Monster() { }

        [ProtoMember(1)]
        public int Idx { get; set; }

        /// <summary>
        /// 怪物名称
        /// </summary>
        [ProtoMember(2)]
        public string Name { get; set; }

        /// <summary>
        /// Lvl and Exp belong to the type; MonsterInMap carries its own MonsterLevel and Exp for
        /// each placement.
        /// </summary>
        [ProtoMember(3)]
        public int Lvl { get; set; }

        [ProtoMember(4)]
        public int Exp { get; set; }

        /// <summary>
        /// 怪物生命
        /// </summary>
        [ProtoMember(5)]
        public int HP { get; set; }

        [ProtoMember(6)]
        public int MP { get; set; }

        [ProtoMember(7)]
        public int AC { get; set; }

        [ProtoMember(8)]
        public int DC { get; set; }

        [ProtoMember(9)]
        public int Vitality { get; set; }

        [ProtoMember(10)]
        public int Strength { get; set; }

        [ProtoMember(11)]
        public int Energy { get; set; }

        [ProtoMember(12)]
        public int Dexterity { get; set; }

        [ProtoMember(13)]
        public int Speed { get; set; }

        [ProtoMember(14)]
        public int Hit { get; set; }

        [ProtoMember(15)]
        public int Blocking { get; set; }

        [ProtoMember(16)]
        public string Sound { get; set; }

        /// <summary>
        /// Skill is a single int, so each monster type holds one skill value.
        /// </summary>
        [ProtoMember(17)]
        public int Skill { get; set; }
    }
}
