/*
 * A fighter set up as a pet that, when picking a target, takes its owner's current target before
 * falling back to its own.
 */
using System;
using Components.Enumerations;

public class FightPet : FightPerson
{
    public FightPerson ower;
    void Awake()
    {
        this.Type = "pet";
        this.ActorType = Components.Enumerations.ActorTypeEnums.HumMonster;
    }
    public override FightPerson ChoseTarget()
    {
        if (this.ower != null)
        {
            if (this.ower.thetarget != null)
            {
                return this.ower.thetarget;
            }
        }
        if(this.thetarget != null)
        {
            return this.thetarget;
        }
        return null;
    }
}
