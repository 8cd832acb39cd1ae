/*
 * Carries the outcome of one attack round as a protobuf-net contract: attacker and defender names,
 * damage, the skill used, both sides' remaining life and MP, the round number, and drop,
 * experience, level-up and free-text messages.
 */
using ProtoBuf;
namespace Components.Entities
{
    [ProtoContract]
    public class FightMessage
    {

        public FightMessage()
        {
        }

        /// <summary>
        /// Tags 1–13 identify the fields on the wire, so changing any tag stops older serialized
        /// messages from reading back correctly.
        /// </summary>
        [ProtoMember(1)]
        public string AttackerName { get; set; }

        [ProtoMember(2)]
        public string DefenserName { get; set; }

        [ProtoMember(3)]
        public int AttackDemage { get; set; }

        [ProtoMember(4)]
        public string SkillName { get; set; }

        [ProtoMember(5)]
        public int AttackerLife { get; set; }

        [ProtoMember(6)]
        public int DefenserLife { get; set; }

        [ProtoMember(7)]
        public string DropMessage { get; set; }

        [ProtoMember(8)]
        public int Exp { get; set; }

        [ProtoMember(9)]
        public bool IsLevelUp { get; set; }

        [ProtoMember(10)]
        public int AttackerMp { get; set; }

        [ProtoMember(11)]
        public int DefenserMp { get; set; }

        [ProtoMember(12)]
        public int Round { get; set; }

        [ProtoMember(13)]
        public string Message { get; set; }

     
    }
}
