/*
 * Numbers the kinds of actor that take part in a fight, from 0 to 4.
 */
namespace Components.Enumerations
{
    /// <summary>
    /// 战斗中的角色类型
    /// </summary>
    public enum ActorTypeEnums
    {
        Player = 0,
        Hero = 1,
        Enemy = 2,
        Monster = 3,
        HumMonster = 4
    }
}
