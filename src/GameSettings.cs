/*
 * Keeps the game's client state in static fields shared across the whole app, and persists part of
 * it to GameSettings.xml in the platform's persistent data folder. The instance properties serve
 * only as the XML shape: SaveXMLSettings copies static values into a fresh instance and serializes
 * it, and ReadXMLSettings deserializes an instance and copies its properties back into the
 * statics. ReadXMLSettings first calls SaveXMLSettings when the file is absent, so on a first run
 * the current static values are written and then read straight back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Components.Entities;
using UnityEngine;

public class GameSettings
{
	/// <summary>
	/// XmlSerializer needs this public parameterless constructor to accept the type and to build
	/// the instance during Deserialize.
	/// </summary>
	public GameSettings()
	{ }

    public string RemanberEmail { get; set; }

	public string Email { get; set; }

	public string Pwd { get; set; }

	public bool IsRemanberName { get; set; }

	public bool AutoSellOut { get; set; }

	public bool SellWhite { get; set; }

	public bool SellBlue { get; set; }

	public bool SellYellow { get; set; }

	public bool SellBook { get; set; }

	public bool SellButtom { get; set; }

	public DateTime SignTime { get; set; }
	
	public int ServerIndex { get; set; }

	/// <summary>
	/// The nine LastMapIndex properties pair one to one with the static lastMapIndex fields of the
	/// same suffix, and both read and save copy each pair.
	/// </summary>
	public int LastMapIndex { get; set; }

	public int LastMapIndex1 { get; set; }

	public int LastMapIndex2 { get; set; }

	public int LastMapIndex3 { get; set; }

	public int LastMapIndex4 { get; set; }

	public int LastMapIndex5 { get; set; }

	public int LastMapIndex6 { get; set; }

	public int LastMapIndex7 { get; set; }

	public int LastMapIndex8 { get; set; }

	public bool FirstLoad { get; set; }

	public bool FirstBuy { get; set; }

	public int IapLogId { get; set; }

	public string Receipt { get; set; }

	public bool SoundOn { get; set; }

	public bool MusicOn { get; set; }

	public int SellLevel { get; set; }

	public int FightMonsterCount { get; set; }

    /// <summary>
    /// Statics below live for the whole process; XmlSerializer ignores static members, so only
    /// values mirrored by a property above reach the file.
    /// </summary>
    public static string uemail = string.Empty;

    public static string pwd = string.Empty;

    public static string remanberEmail = string.Empty;

    public static string sCharName;

    /// <summary>
    /// Thirty flags, all false at start; neither read nor save touches them.
    /// </summary>
    public static bool[] levelUnLocked = new bool[30];

    public static int iapLogId = 0;

    public static int firstGuildPersonIdx = 0;

    public static int sencendGuildPersonIdx = 0;

    public static int ShabakeCityPositon = 0;

    public static string targetName = null;

    public static string JJCFightResult = null;
    
    public static int humDataIdx;

    public static Users User = null;

    public static string outMsg = null;

    public static bool isCreatedUser = false;

    public static bool isCreateCharactor = false;

    public static bool isRemanberName = false;

    /// <summary>
    /// The lists and data objects in this block start null, and nothing in this class assigns them.
    /// </summary>
    public static List<HumInfo> humInfoList = null;

    public static HumData humData = null;

    public static HumData otherHumData = null;

    public static HumData jjcOtherHumData = null;

    public static int GuildId = 0;

    public static int TotalFightCount = 0;

    public static Team Team = null;

    public static List<GuildPerson> GuildPersons = null;

    public static List<GuildPerson> OtherGuildPersons = null;

    public static ShaBakeCity shabakeCity = null;

    public static string receipt = string.Empty;

    public static bool autoSellOut = false;

    public static bool sellWhite = false;

    public static bool sellBlue = false;

    public static bool sellYellow = false;

    public static bool sellBook = false;

    public static bool versionRight 	= false;

    public static bool firstLoad = false;

    public static bool firstBuy = false;

    public static bool soundOn = false;

    public static bool musicOn = false;

    public static int sellLevel;

    public static int fightMonsterCount = 0;

    public static int fightMonsterNum = 0;

    public static bool sellButtom = false;

    public static string curMapCode = null;

    /// <summary>
    /// DateTime statics hold DateTime.MinValue until assigned.
    /// </summary>
    public static DateTime OffLineTime;

    public static DateTime signTime;

    public static int serverIndex;

    public static int lastMapIndex;

    public static int lastMapIndex1;

    public static int lastMapIndex2 = 0;

    public static int lastMapIndex3 = 0;

    public static int lastMapIndex4 = 0;

    public static int lastMapIndex5 = 0;

    public static int lastMapIndex6 = 0;

    public static int lastMapIndex7 = 0;

    public static int lastMapIndex8 = 0;

    public static List<Map> mapList = null;

    public static List<MonsterInMap> monsterList = null;

    public static List<FightMessage> fightMessageList = null;

    public static List<HumItems> humPackageList = null;

    public static List<HumItems> humDressList = null;

    public static List<HumItems> humStoreList = null;

    public static List<HumItems> otherHumDressList = null;

    public static List<HumItems> humPackageAndDressList = null;

    public static List<HumData> topLevelHumData = null;

    public static List<HumMagic> humSkillList = null;

    public static List<HumMagic> otherhumSkillList = null;

    public static List<HumItems> shopItemsList = null;

    public static List<HumData> Heros = null;

    public static List<HumData> Enemys = null;

    /// <summary>
    /// Recomputed on each access from Application.persistentDataPath, which Unity resolves per
    /// platform; read and save both append GameSettings.xml to it.
    /// </summary>
    public static string XMLPathRoot
    {
        get
        {
            string root3 = Application.persistentDataPath + "//";
            return root3;
        }
    }

    /// <summary>
    /// Loads the file into the statics; a missing file is first written from the current statics,
    /// so the open below does not fail for that reason.
    /// </summary>
    public static void ReadXMLSettings()
    {
        string path = XMLPathRoot + "GameSettings.xml";
        if (!File.Exists(path))
        {
            SaveXMLSettings();
        }
        // FileMode.Open relies on the file existing after the step above; an I/O error here is not
        // caught and reaches the caller.
        using (FileStream fileStream = File.Open(path, FileMode.Open))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(GameSettings));
            try
            {
                // Malformed XML or a different root makes Deserialize throw before any assignment,
                // so the catch below leaves every static as it was.
                GameSettings gameSettings = (GameSettings)serializer.Deserialize(fileStream);
                // Each line copies one persisted property into its static; an element missing from
                // the file leaves the property at its default, such as false, 0 or null, and that
                // default then overwrites the static.
                uemail = gameSettings.Email;
                isRemanberName = gameSettings.IsRemanberName;
                autoSellOut = gameSettings.AutoSellOut;
                sellBlue = gameSettings.SellBlue;
                sellWhite = gameSettings.SellWhite;
                sellYellow = gameSettings.SellYellow;
                sellBook = gameSettings.SellBook;
                sellButtom = gameSettings.SellButtom;
                sellLevel = gameSettings.SellLevel;
                pwd = gameSettings.Pwd;
                serverIndex = gameSettings.ServerIndex;
                firstLoad = gameSettings.FirstLoad;
                firstBuy = gameSettings.FirstBuy;
                iapLogId = gameSettings.IapLogId;
                receipt = gameSettings.Receipt;
                lastMapIndex = gameSettings.LastMapIndex;
                lastMapIndex1 = gameSettings.LastMapIndex1;
                lastMapIndex2 = gameSettings.LastMapIndex2;
                lastMapIndex3 = gameSettings.LastMapIndex3;
                lastMapIndex4 = gameSettings.LastMapIndex4;
                lastMapIndex5 = gameSettings.LastMapIndex5;
                lastMapIndex6 = gameSettings.LastMapIndex6;
                lastMapIndex7 = gameSettings.LastMapIndex7;
                lastMapIndex8 = gameSettings.LastMapIndex8;

                soundOn = gameSettings.SoundOn;
                musicOn = gameSettings.MusicOn;
                fightMonsterCount = gameSettings.FightMonsterCount;

            }
            catch (Exception)
            {
            }
        }
    }

    /// <summary>
    /// Writes the current statics to GameSettings.xml, replacing any earlier file.
    /// </summary>
    public static void SaveXMLSettings()
    {
        XmlWriterSettings setting = new XmlWriterSettings();
        // Indented output keeps the file readable; deserializing works either way.
        setting.Indent = true;
        //先判断沙箱中该路径是否存在该目录，若不存在就创建该目录
        if (Application.platform != RuntimePlatform.IPhonePlayer)
        {
            if (!Directory.Exists(XMLPathRoot))
            {
                Directory.CreateDirectory(XMLPathRoot);
            }
        }
        string path = XMLPathRoot + "GameSettings.xml";
        // Deleting first matters because OpenOrCreate does not truncate: a shorter document
        // written over a longer one would leave trailing bytes and break the next Deserialize.
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        using (FileStream fileStream = File.Open(path, FileMode.OpenOrCreate))
        {
            XmlSerializer serializer = new XmlSerializer(typeof(GameSettings));
            // The XmlWriter is disposed before the FileStream, so its buffered output is flushed
            // into the stream before the stream closes.
            using (XmlWriter xmlWriter = XmlWriter.Create(fileStream, setting))
            {
                // The fresh instance gets values only from the statics; properties not assigned
                // here, such as SignTime and RemanberEmail, keep their defaults in the output.
                GameSettings gameSettings = new GameSettings();
                gameSettings.Email = uemail;
                gameSettings.IsRemanberName = isRemanberName;
                gameSettings.AutoSellOut = autoSellOut;
                gameSettings.SellBlue = sellBlue;
                gameSettings.SellWhite = sellWhite;
                gameSettings.SellYellow = sellYellow;
                gameSettings.SellBook = sellBook;
                gameSettings.SellButtom = sellButtom;
                gameSettings.SellLevel = sellLevel;
                gameSettings.Pwd = pwd;
                gameSettings.ServerIndex = serverIndex;
                gameSettings.FirstLoad = firstLoad;
                gameSettings.FirstBuy = firstBuy;
                gameSettings.IapLogId = iapLogId;
                gameSettings.Receipt = receipt;
                gameSettings.LastMapIndex = lastMapIndex;
                gameSettings.LastMapIndex1 = lastMapIndex1;
                gameSettings.LastMapIndex2 = lastMapIndex2;
                gameSettings.LastMapIndex3 = lastMapIndex3;
                gameSettings.LastMapIndex4 = lastMapIndex4;
                gameSettings.LastMapIndex5 = lastMapIndex5;
                gameSettings.LastMapIndex6 = lastMapIndex6;
                gameSettings.LastMapIndex7 = lastMapIndex7;
                gameSettings.LastMapIndex8 = lastMapIndex8;
                gameSettings.SoundOn = soundOn;
                gameSettings.MusicOn = musicOn;
                gameSettings.FightMonsterCount = fightMonsterCount;
                // If Serialize throws, the old file has already been deleted and the new one may
                // be left partial.
                serializer.Serialize(xmlWriter, gameSettings);
            }
        }
    }
}
