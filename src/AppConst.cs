/*
 * Holds process-wide settings as mutable static fields: the client version, the server address
 * (read once from an environment variable), the server application name, the phone flag and the
 * auction house's current query filters.
 */
using System;

/// <summary>
/// 全局常量与设置
/// </summary>
public static class AppConst
{
    // 客户端版本号，连接后发给服务器校验
    public static string Version = "1.0.0";
    // 服务器地址（host:port），默认取环境变量 GAMESERVER_ADDRESS，未设置时为本机
    public static string ServerAddress = Environment.GetEnvironmentVariable("GAMESERVER_ADDRESS") ?? "127.0.0.1:5055";
    // 服务器应用名
    public static string ServerName = "GameServer";
    // 是否手机客户端
    public static bool IsPhoneClient = false;
    // 拍卖行查询条件
    public static int PageIndex = 0;
    public static int SaleType = 0;
    public static int ItemLevel = 0;
    public static string ItemName = string.Empty;
}
