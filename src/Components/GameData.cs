/*
 * Static helpers over the player's game state: they search item lists, pick a potion, test item
 * ids against fixed ranges and advance spell training. Several read lists held in GameSettings
 * (humDressList, humSkillList, otherhumSkillList), so those must be loaded first.
 * UpdateHumMagicTrainPoint is the only method that changes state, raising a skill's points and
 * level in place.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Components.Entities;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;

namespace Components
{
    public class GameData
    {

        public static System.Random r = new System.Random();

        /// <summary>
        /// Packs four bytes from the cryptographic generator into an int, so the seed can be any
        /// Int32, negative values included.
        /// </summary>
        public static int GetRandomSeed()
        {
            byte[] bytes = new byte[4];
            using (System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }
            return BitConverter.ToInt32(bytes, 0);
        }

        /// <summary>
        /// A null value throws at GetType, and a value Convert cannot turn into a number throws as
        /// well.
        /// </summary>
        public static int Round(object value)
        {
            if (value.GetType() == typeof(Double))
            {
                // Halves round away from zero: 2.3 and 2.46 give 2, 2.5 gives 3.
                return (int)Math.Round(Convert.ToDouble(value), MidpointRounding.AwayFromZero);
            }
            else
            {
                // Same rounding for the other types: 2.76 gives 3.
                return (int)Math.Round(Convert.ToDecimal(value), MidpointRounding.AwayFromZero);
            }
        }

        /// <summary>
        /// Takes the first humDressList entry whose StoreWhere equals storeWhere and returns true
        /// with its Idx; with no match it returns false and sets ItemIdx to "-1".
        /// </summary>
        public static bool IfDressOnSameItem(int storeWhere, out string ItemIdx)
        {

            var existItem = GameSettings.humDressList.Find(x => {
                return x.StoreWhere == storeWhere;
            });
            if (existItem != null)
            {

                ItemIdx = existItem.Idx;
                return true;
            }
            ItemIdx = "-1";
            return false;
        }

        /// <summary>
        /// Returns the first entry in list order with positive Items.Vitality or ItemIdx 308 whose
        /// Items.StdMode is 0; null when none qualifies.
        /// </summary>
        public static HumItems IfHasHPBottle(List<HumItems> humItems)
        {
            foreach (var humItem in humItems)
            {
                if (humItem.Items.Vitality > 0 || humItem.ItemIdx == 308)
                {
                    if (humItem.Items.StdMode == 0)
                    {
                        return humItem;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same search as IfHasHPBottle, keyed on positive Items.Energy or ItemIdx 310.
        /// </summary>
        public static HumItems IfHasMPBottle(List<HumItems> humItems)
        {
            foreach (var humItem in humItems)
            {
                if (humItem.Items.Energy > 0 || humItem.ItemIdx == 310)
                {
                    if (humItem.Items.StdMode == 0)
                    {
                        return humItem;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// True only when one of the four listed ItemID values is held with StoreWhere above zero;
        /// a null list gives false.
        /// </summary>
        public static bool IfHaveMabi(List<HumItems> humItems)
        {
            if (humItems == null) { return false; }
            foreach (var humItem in humItems)
            {
                //神水、限量神水-1、限量神水-2,限量神水-3
                if (humItem.Items.ItemID == 135 || humItem.Items.ItemID == 664 || humItem.Items.ItemID == 804 || humItem.Items.ItemID == 832)
                {
                    if (humItem.StoreWhere > 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Always returns a new Magic; only the two names in the switch get a name and power
        /// values, and any other name gives a Magic left at its defaults.
        /// </summary>
        public static Magic GetMagicByName(string magicName)
        {
            Magic magic = new Magic();
            switch (magicName)
            {
                case "雷电术":
                    magic.MagicName = "雷电术";
                    magic.Power = 6;
                    magic.MAXPower = 6;
                    break;
                case "施毒术":
                    magic.MagicName = "施毒术";
                    magic.Power = 0;
                    magic.MAXPower = 0;
                    break;
                default:
                    break;
            }
            return magic;
        }

        /// <summary>
        /// The switch has only a default branch, so every name gives a new Monster with default
        /// values.
        /// </summary>
        public static Monster GetMonster(string monsterName)
        {
            Monster monster = new Monster();
            switch (monsterName)
            {

                default:
                    break;
            }
            return monster;
        }

        //获取当前在使用中的魔法技能
        public static List<HumMagic> GetHumMagicListInUse()
        {
            if (GameSettings.humSkillList == null || GameSettings.humSkillList.Count == 0)
            {
                return new List<HumMagic>();
            }
            // ToList builds a new list, so adding or removing entries in the result leaves
            // humSkillList unchanged.
            return GameSettings.humSkillList.Where(x => x.IsInUse == 1).ToList();
        }

        public static List<HumMagic> GetOtherHumMagicListInUse()
        {
            if(GameSettings.otherhumSkillList == null || GameSettings.otherhumSkillList.Count == 0)
            {
                return new List<HumMagic>();
            }
            return GameSettings.otherhumSkillList.Where(x => x.IsInUse == 1).ToList();
        }

        /// <summary>
        /// Every entry with the same MagicID is updated. TrainLevel 0, 1 and 2 pick L1Train,
        /// L2Train and L3Train. Example: TrainLevel 0, L1Train 5, TrainPoint 4 becomes 5, so
        /// TrainLevel and Level each rise by one and TrainPoint restarts at 0.
        /// </summary>
        public static void UpdateHumMagicTrainPoint(HumMagic humMagic, List<HumMagic> humMagicList)
        {
            if (humMagicList == null || humMagicList.Count <= 0)
                return;
            foreach (var item in humMagicList)
            {
                if (item.MagicID == humMagic.MagicID)
                {
             
                    if (item.Level < 3)
                        item.TrainPoint += 1; //升级点数 每当释放一次技能时候都会增加
                    int levelUpPoint = 0;
                    if (item.TrainLevel == 0)
                    {
                        levelUpPoint = item.MagicInfo.L1Train;
                    }
                    else if (item.TrainLevel == 1)
                    {
                        levelUpPoint = item.MagicInfo.L2Train;
                    }
                    else if (item.TrainLevel == 2)
                    {
                        levelUpPoint = item.MagicInfo.L3Train;
                    }
                    // Level caps growth at 3 while TrainLevel picks the threshold; a TrainLevel
                    // outside 0 to 2 leaves the threshold at 0, so an entry below level 3 levels
                    // up on that call.
                    if (item.TrainPoint >= levelUpPoint && item.Level < 3)
                    {   
                        item.TrainLevel++; // 升级
                        item.Level++;
                        item.TrainPoint = 0; // 升级后 升级点数 恢复为0；
                    }
                }
            }
        }


        /// <summary>
        /// Sends whatever Operations.UseMagicSkill builds through Game.SendMessage; nothing is
        /// returned or checked here.
        /// </summary>
        public static void UseMagicSkill(HumMagicIndex humMagicIndex)
        {
            Game.SendMessage(Operations.UseMagicSkill(humMagicIndex));
        }

        /// <summary>
        /// Inclusive ranges: 17 and 32 count, while 18 and 31 do not.
        /// </summary>
        public static bool IsSuit(Items item)
        {
            if ((item.ItemID >= 1 && item.ItemID <= 17) || (item.ItemID >= 32 && item.ItemID <= 40))
            {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Inclusive ranges, so 31 counts and 414 does not.
        /// </summary>
        public static bool IsSpecialEquip(Items item)
        {

            if ((item.ItemID >= 27 && item.ItemID <= 31) || (item.ItemID >= 415 && item.ItemID <= 422))
            {
                return true;
            }
            return false;

        }

        //是否是龙装、虎装、凤装、麒麟装、仙灵装的衣服
        public static bool IsContainSuit(int itemId, List<Entities.HumItems>  dresses)
        {
            // Compares itemId with each entry's ItemIdx, not Items.ItemID, and counts only entries
            // with StoreWhere above zero; a null list throws here.
            foreach (var item in dresses)
            {
                if (item.ItemIdx == itemId && item.StoreWhere > 0)
                {
                    return true;
                }
            }
            return false;
        }


    }


}
