/*
 * Values 1 to 5 are skill attacks; 0, Normal, is the plain attack.
 */
namespace Components.Enumerations
{
    /// <summary>
    /// 攻击类型：技能攻击的值与服务器的技能编号(MagicID)相同
    /// </summary>
    public enum AttackTypeEnums
    {
        Normal = 0,
        Hit = 1,
        PowerHit = 2,
        FireHit = 3,
        BreakSky = 4,
        BreakSun = 5
    }
}
