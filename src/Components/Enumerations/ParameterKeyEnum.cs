namespace Components.Enumerations
{
    /// <summary>
    /// 请求中附加参数的键，不与操作码及 75、90 相同
    /// </summary>
    public enum ParameterKeyEnum : byte
    {
        UserID = 250
    }
}
