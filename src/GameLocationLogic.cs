/*
 * As written, IsUseFastTools returns false for any name and GetAutoFightResult returns an empty
 * string.
 */
using Components.Entities;

public class GameLocationLogic
{
    public static bool IsUseFastTools(string HumName)
    {
        string MasterRecord = HumName;
        switch (MasterRecord)
        {
            default:
                return false;
        }
    }

    public static string GetAutoFightResult(MonsterInMapData mimData)
    {
        string ReturnStr = string.Empty;
        return ReturnStr;
    }

}
