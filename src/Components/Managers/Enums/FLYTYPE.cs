namespace Components.Managers.Enums
{
    /// <summary>
    /// 翅膀合成材料类型，作为 MakeFly 的 Type 发送
    /// </summary>
    public enum FLYTYPE
    {
        氧气石 = 0,
        黑魔石 = 1,
        升级石 = 2
    }
}
