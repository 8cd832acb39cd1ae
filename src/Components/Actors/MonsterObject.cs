/*
 * Monster actor that tags its ActorType and creates its own Ability so the ActorObject damage
 * formulas have stats to read.
 */
using Components.Entities;
using Components.Enumerations;

namespace Components.Actors
{
    public class MonsterObject:ActorObject
    {
        public MonsterObject()
        {
            this.ActorType = ActorTypeEnums.Monster;
            Ability = new Entities.Ability();
        }

        public Monster MonsterData { get; set; }
    }
}
