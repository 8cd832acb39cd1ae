// Part of the game server stand-in (stubs/GameServer): the small fixed catalogue (item and skill
// definitions, the starting character of each job). A partial class: other areas add maps, monsters,
// the shop list... in their own files. Item ids and skill ids must stay unique across files.
using System;
using System.Collections.Generic;
using Components.Entities;
using Components.Enumerations;

namespace GameServerStandIn
{
    public static partial class Catalogue
    {
        // ServerList.ServerPort: the client passes it as the Photon application name.
        public const string AppName = "GameServer";

        // The name the login screen's server dropdown shows for the stand-in.
        public const string ServerName = "本地服务器";

        public const int StartGold = 1000;

        // Item definitions. StdMode 0 is a potion (HP when Vitality > 0, MP when Energy > 0, as
        // GameData.IfHasHPBottle/IfHasMPBottle read it).
        public static readonly List<Items> ItemList = new List<Items>
        {
            new Items { ItemID = 1, Name = "木剑", StdMode = 5, DC = 2, Price = 50, Desc = "新手武器" },
            new Items { ItemID = 2, Name = "布衣", StdMode = 10, AC = 2, Price = 50, Desc = "新手衣服" },
            new Items { ItemID = 3, Name = "金创药(小量)", StdMode = 0, Vitality = 20, Price = 10, Desc = "恢复20点生命" },
            // Main screen (ids 5-99): weapons (StdMode 5), armour (10, 19, 22, 24), potions (0), a skill
            // book (4, teaching the Catalogue.BookMagicList skill of its name).
            // IsInShop 1 sells for Price gold, 2 for Stock diamonds (Price is what the client deducts).
            new Items { ItemID = 5, Name = "铁剑", StdMode = 5, Job = 0, DC = 5, NeedLevel = 1, Price = 200, IsInShop = 1, Desc = "战士的铁剑" },
            new Items { ItemID = 6, Name = "炼狱", StdMode = 5, Job = 0, DC = 20, Hit = 5, NeedLevel = 30, Price = 800, IsInShop = 1, Desc = "沉重的战斧" },
            new Items { ItemID = 7, Name = "精钢剑", StdMode = 5, Job = 4, DC = 8, NeedLevel = 1, Price = 300, IsInShop = 1, Desc = "剑士的长剑" },
            new Items { ItemID = 8, Name = "屠龙", StdMode = 5, Job = 0, DC = 40, Hit = 10, NeedLevel = 40, Price = 5000, IsInShop = 1, Desc = "传说中的屠龙宝刀" },
            new Items { ItemID = 11, Name = "铁手套", StdMode = 24, Job = -1, AC = 2, NeedLevel = 1, Price = 150, IsInShop = 1, Desc = "铁制手套" },
            new Items { ItemID = 12, Name = "金项链", StdMode = 19, Job = -1, Hit = 2, NeedLevel = 1, Price = 250, IsInShop = 1, Desc = "提高命中" },
            new Items { ItemID = 13, Name = "铁戒指", StdMode = 22, Job = -1, DC = 1, AC = 1, NeedLevel = 1, Price = 100, IsInShop = 1, Desc = "普通的戒指" },
            new Items { ItemID = 20, Name = "金创药(中量)", StdMode = 0, Vitality = 50, Price = 30, IsInShop = 1, Desc = "恢复50点生命" },
            new Items { ItemID = 21, Name = "魔法药(中量)", StdMode = 0, Energy = 50, Price = 30, IsInShop = 1, Desc = "恢复50点魔法" },
            new Items { ItemID = 22, Name = "强效金创药", StdMode = 0, Vitality = 200, Price = 20, Stock = 20, IsInShop = 2, Desc = "恢复200点生命" },
            new Items { ItemID = 30, Name = "烈火剑法", StdMode = 4, Job = 0, NeedLevel = 1, Price = 500, IsInShop = 1, Desc = "学习烈火剑法" },
            // 41-110: the gear the bag's item popup offers to enhance.
            new Items { ItemID = 42, Name = "青铜戒指", StdMode = 22, Job = -1, DC = 2, AC = 1, NeedLevel = 1, Price = 300, IsInShop = 1, Desc = "可以强化的戒指" },
            // 200-299: crafting materials and results, sign-in, draw and recharge-chest rewards.
            new Items { ItemID = 200, Name = "氧气石", StdMode = 43, Job = -1, Price = 10, Desc = "10块可合成光明之翼" },
            new Items { ItemID = 201, Name = "黑魔石", StdMode = 43, Job = -1, Price = 10, Desc = "10块可合成黑暗之翼" },
            new Items { ItemID = 202, Name = "升级石", StdMode = 43, Job = -1, Price = 10, Desc = "10块可把翅膀升级为天使之翼" },
            new Items { ItemID = 203, Name = "光明之翼", StdMode = 56, Job = -1, AC = 5, DC = 5, Price = 100, Desc = "氧气石合成的翅膀" },
            new Items { ItemID = 204, Name = "黑暗之翼", StdMode = 56, Job = -1, AC = 8, DC = 8, Price = 100, Desc = "黑魔石合成的翅膀" },
            new Items { ItemID = 205, Name = "天使之翼", StdMode = 56, Job = -1, AC = 15, DC = 15, Price = 200, Desc = "升级后的翅膀" },
            new Items { ItemID = 206, Name = "专精之书", StdMode = 4, Job = -1, Price = 50, Desc = "铁匠用50钻石合成的书籍" },
            new Items { ItemID = 207, Name = "装备碎片", StdMode = 55, Job = -1, Price = 10, Desc = "10块可合成碎片战甲" },
            new Items { ItemID = 208, Name = "碎片战甲", StdMode = 10, Job = -1, AC = 10, Price = 100, Desc = "装备碎片合成的铠甲" },
            new Items { ItemID = 209, Name = "护身特戒", StdMode = 30, Job = -1, DC = 5, AC = 5, Price = 100, Desc = "铁匠用50钻石合成的特戒" },
            new Items { ItemID = 210, Name = "高级护身特戒", StdMode = 30, Job = -1, DC = 10, AC = 10, Price = 200, Desc = "升级后的护身特戒" },
            new Items { ItemID = 211, Name = "荣誉勋章", StdMode = 54, Job = -1, AC = 2, Price = 100, Desc = "用荣誉培养的勋章" },
            new Items { ItemID = 212, Name = "六转丹", StdMode = 43, Job = -1, Price = 10, Desc = "每日签到的奖励" },
            new Items { ItemID = 213, Name = "幸运符", StdMode = 43, Job = -1, Price = 10, Desc = "每日签到的奖励" },
            new Items { ItemID = 214, Name = "中阶药瓶", StdMode = 0, Job = -1, Vitality = 200, Price = 20, Desc = "恢复200点生命" },
            new Items { ItemID = 215, Name = "阿比特(随机属性)", StdMode = 10, Source = 3, Job = -1, Desc = "以雷电裁剪的铠甲" },
            new Items { ItemID = 216, Name = "泪痕裤(随机属性)", StdMode = 51, Source = 6, Job = -1, Desc = "传说是女神的眼泪制作的裤子" },
            new Items { ItemID = 217, Name = "依理逆斯", StdMode = 11, Source = 37, Job = -1, Desc = "接受我的复仇之力量吧！增加物理攻击10%" },
            new Items { ItemID = 218, Name = "依理逆斯的愤怒", StdMode = 16, Source = 38, Job = -1, Desc = "借助我的力量喷出愤怒之火！增加魔法攻击10%,防御10%" },
            new Items { ItemID = 219, Name = "依理逆斯的意志", StdMode = 51, Source = 39, Job = -1, Desc = "给信任我的人无限的力量！增加物理攻击10%,防御10%" },
            new Items { ItemID = 220, Name = "战神之长枪", StdMode = 53, Source = 29, Job = 0, Strength = 1000, Dexterity = 1000, Vitality = 500, Desc = "上来! 我是无敌战神" },
            new Items { ItemID = 221, Name = "地神魔杖", StdMode = 1, Source = 28, Job = 1238, Strength = 1000, Energy = 2000, Vitality = 500, Desc = "和我作对的都滚回到地府中 " },
            new Items { ItemID = 222, Name = "复仇女神之弓", StdMode = 1, Source = 30, Job = 578, Strength = 1000, Dexterity = 1000, Vitality = 500, Desc = "我怨恨的人, 只有用死来赎罪." },
            new Items { ItemID = 223, Name = "风神之剑", StdMode = 5, Source = 27, Job = 4527, Strength = 1000, Dexterity = 1000, Vitality = 500, Desc = "借助风的力量，讨伐一切敌人." },
            new Items { ItemID = 224, Name = "依理逆斯的盾牌", StdMode = 53, Source = 40, Dexterity = 1000, Vitality = 2000, Desc = "攻击我吧.我会让你们明白你们的无能！增加防御10%,减少怪物攻击20%" },
        };

        // Skill definitions; Magic.Job is the btJob that learns it (FightPerson.AttackTarget reads
        // Job 0, 1, 2, 5 and 8 for the damage rule).
        public static readonly List<Magic> MagicList = new List<Magic>
        {
            new Magic { MagicID = 2, MagicName = "攻杀剑术", Job = 0, EffectType = 1, Effect = 30, Spell = 0, Power = 5, MAXPower = 10, DefPower = 2, DefMaxPower = 5, NeedL1 = 1, L1Train = 100, NeedL2 = 10, L2Train = 300, NeedL3 = 20, L3Train = 600, CD = 2, Descr = "攻击时有机率造成额外伤害" },
            new Magic { MagicID = 10, MagicName = "灵魂火符", Job = 1, EffectType = 1, Effect = 30, Spell = 5, Power = 6, MAXPower = 12, DefPower = 2, DefMaxPower = 5, NeedL1 = 1, L1Train = 100, NeedL2 = 10, L2Train = 300, NeedL3 = 20, L3Train = 600, CD = 2, Descr = "以符咒攻击敌人" },
            new Magic { MagicID = 11, MagicName = "火球术", Job = 2, EffectType = 1, Effect = 30, Spell = 5, Power = 8, MAXPower = 14, DefPower = 2, DefMaxPower = 5, NeedL1 = 1, L1Train = 100, NeedL2 = 10, L2Train = 300, NeedL3 = 20, L3Train = 600, CD = 2, Descr = "发出火球攻击敌人" },
            new Magic { MagicID = 12, MagicName = "裂地斩", Job = 5, EffectType = 1, Effect = 30, Spell = 3, Power = 6, MAXPower = 12, DefPower = 2, DefMaxPower = 5, NeedL1 = 1, L1Train = 100, NeedL2 = 10, L2Train = 300, NeedL3 = 20, L3Train = 600, CD = 2, Descr = "重击敌人" },
            new Magic { MagicID = 13, MagicName = "疾风刺", Job = 8, EffectType = 1, Effect = 30, Spell = 3, Power = 6, MAXPower = 12, DefPower = 2, DefMaxPower = 5, NeedL1 = 1, L1Train = 100, NeedL2 = 10, L2Train = 300, NeedL3 = 20, L3Train = 600, CD = 2, Descr = "快速刺击敌人" },
        };

        // What a new character carries: item id and count, in the bag.
        static readonly int[][] StarterItems = { new[] { 1, 1 }, new[] { 2, 1 }, new[] { 3, 10 } };

        public static Items Item(int itemId)
        {
            return ItemList.Find(x => x.ItemID == itemId);
        }

        // The job a HumInfo.HeadId stands for: the inverse of GameSelCharactorControl.CreateNewCharactor's
        // job-to-head choice.
        public static JobTypeEnums JobOfHead(int headId)
        {
            switch (headId)
            {
                case 1: return JobTypeEnums.阿基拉;
                case 2: return JobTypeEnums.韩智华;
                case 4: return JobTypeEnums.撒达得;
                case 5: return JobTypeEnums.邓斯帝诺;
                case 6: return JobTypeEnums.凯诺;
                case 7: return JobTypeEnums.露娜莉娜;
                case 8: return JobTypeEnums.罗贝塔;
                default: return JobTypeEnums.朴真熙;
            }
        }

        // A level-1 character of the job: abilities by the job's leaning (physical jobs more HP and
        // attack, spell jobs 1 and 2 more MP and spell power), starting gold, the starter items in the
        // bag and the job's skills in use.
        public static HumData NewHumData(World world, int idx, string name, int job)
        {
            bool caster = job == 1 || job == 2;
            int hp = caster ? 80 : 120;
            int mp = caster ? 60 : 30;
            Ability ability = new Ability
            {
                Level = 1,
                Hp = hp,
                MaxHp = hp,
                Mp = mp,
                MaxMp = mp,
                AC = caster ? 2 : 4,
                MagicHit = caster ? 3 : 1,
                DC = caster ? 3 : 6,
                SC = caster ? 6 : 2,
                Hit = 10,
                Blocking = 5,
                Speed = 10,
                CritRate = 5,
                MCritRate = 5,
                Exp = 0,
                MaxExp = 100,
                Strength = caster ? 5 : 10,
                Dexterity = 8,
                Vitality = caster ? 6 : 10,
                Energy = caster ? 10 : 5,
            };
            NakeAbil nake = new NakeAbil
            {
                Level = 1,
                Job = job,
                HP = hp,
                MP = mp,
                Strength = ability.Strength,
                Dexterity = ability.Dexterity,
                Vitality = ability.Vitality,
                Energy = ability.Energy,
            };

            HumData data = new HumData
            {
                nIdx = idx,
                HumInfoIdx = idx,
                sChrName = name,
                btJob = job,
                nGold = StartGold,
                nExpRate = 1,
                ablility = ability,
                NakeAblility = nake,
                HumItemList = new List<HumItems>(),
                HumMagics = new List<HumMagic>(),
            };
            foreach (int[] starter in StarterItems)
            {
                data.HumItemList.Add(new HumItems
                {
                    Idx = world.NewItemIdx(),
                    HumIdx = idx,
                    ItemIdx = starter[0],
                    Items = Item(starter[0]),
                    Count = starter[1],
                    StoreWhere = 0,
                    IsNew = true,
                });
            }
            foreach (Magic magic in MagicList.FindAll(x => x.Job == job))
            {
                data.HumMagics.Add(new HumMagic
                {
                    HMIdx = world.NewMagicIdx(),
                    MagicID = magic.MagicID,
                    HumIdx = idx,
                    Level = 1,
                    MagicInfo = magic,
                    IsInUse = 1,
                });
            }
            return data;
        }
    }
}
