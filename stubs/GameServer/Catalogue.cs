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
            new Items { ItemID = 4, Name = "魔法药(小量)", StdMode = 0, Energy = 20, Price = 10, Desc = "恢复20点魔法" },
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

        public static Magic MagicOf(int magicId)
        {
            return MagicList.Find(x => x.MagicID == magicId);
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
