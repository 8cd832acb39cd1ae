/*
 * Names nine jobs with the values 0 to 8. Four extra names also stand for 0, so calling ToString
 * on 0 may give any of them.
 */
namespace Components.Enumerations
{
    /// <summary>
    /// 职业：与角色数据的 btJob 对应
    /// </summary>
    public enum JobTypeEnums
    {
        朴真熙 = 0,
        阿基拉 = 1,
        韩智华 = 2,
        菲拉洛 = 3,
        撒达得 = 4,
        邓斯帝诺 = 5,
        凯诺 = 6,
        露娜莉娜 = 7,
        罗贝塔 = 8,
        Warrior = 0,
        雷克斯 = 0,
        希达尔 = 0,
        未选择 = 0
    }
}
