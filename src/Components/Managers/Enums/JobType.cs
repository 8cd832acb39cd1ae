/*
 * Nine jobs numbered 0 to 8, with short as the underlying type.
 */
namespace Components.Managers.Enums
{
    /// <summary>
    /// 职业：与角色数据的 btJob 对应，用于选择头像
    /// </summary>
    public enum JobType : short
    {
        战士 = 0,
        刺客 = 1,
        术士 = 2,
        猎手 = 3,
        弓手 = 4,
        赌徒 = 5,
        弑魔法师 = 6,
        狂战士 = 7,
        格斗家 = 8
    }
}
