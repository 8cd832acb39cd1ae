/*
 * Builds the coloured rich-text tooltip and a single power score for items, and drives a shared
 * confirmation panel. GetItemTips builds the tooltip from an item's base record and its
 * per-instance bonuses. It calls GetItemType, GetNeedJobString and GetSuitDesc for the type name,
 * the job list and the set block. GetItemFightNum folds many of the same stats into one integer.
 * ShowConfirmFrm stores an operation code in the operationType field and wires the confirm button.
 * click_ItemClickEvent later reads that field to choose the action, so the most recent
 * ShowConfirmFrm call decides what a click does.
 */
using UnityEngine;
using UnityEngine.UI;
using Components;
using Components.Entities;
using ExitGames.Client.Photon;
using ExitGames.Client.Photon.Chat;
using System.Collections.Generic;
using DG.Tweening;
using ExitGames.Client;
using LitJson;
using UnityEngine.Purchasing;


/// <summary>
/// 游戏主控制器
/// </summary>
public partial class GameMainControl : MonoBehaviour, IChatClientListener, IStoreListener
{
    #region ToolTips额外消息

    /// <summary>
    /// Returns an empty string for a null item; otherwise each line is appended with its own colour
    /// tag and a trailing newline. The middle lines depend on the base record's StdMode: 0 shows
    /// flat HP and MP gains, 13 shows timed percentage buffs, and any other value shows equipment
    /// stats. Luck, evolution level, maker, set block and description are appended in all three
    /// cases.
    /// </summary>
    private string GetItemTips(HumItems item)
    {
        if (item == null)
        {
            return string.Empty;
        }

        string strText = string.Empty;

        // The type label comes from GetItemType, so a StdMode it does not list reads as the
        // unknown-type text instead of failing.
        strText += "<color=white>物品类型：" + GetItemType(item.Items.StdMode) + "</color>\n";

        // The level line turns red only when the character's level is strictly below the
        // requirement; an equal level counts as met and stays white.
        if (GameSettings.humData.ablility.Level < item.Items.NeedLevel)
        {
            strText += "<color=red>需要等级：" + item.Items.NeedLevel + "</color>\n";
        }
        else
        {
            strText += "<color=white>需要等级：" + item.Items.NeedLevel + "</color>\n";
        }

        // The job line is red in every case; it is not compared with the character's own job.
        strText += "<color=red>职业：" + GetNeedJobString(item.Items.Job) + "</color>\n";
        // StdMode 0 items report only the base Vitality and Energy as one-off gains; the
        // per-instance Add fields are not read in this branch.
        if (item.Items.StdMode == 0)
        {
            if (item.Items.Vitality > 0)
            {
                strText += "<color=green>增加血量" + item.Items.Vitality + "</color>\n";
            }
            if (item.Items.Energy > 0)
            {
                strText += "<color=green>增加魔法值" + item.Items.Energy + "</color>\n";
            }
        }
        else if (item.Items.StdMode == 13)
        {
            // For StdMode 13 the base stats are read as percentages, and ItemID only picks the
            // duration or label text. For example, DC 20 on ItemID 199 reads as attack up 20% for
            // one hour, while DC 20 on any other ID reads as two hours.
            if (item.Items.DC > 0)
            {
                if (item.Items.ItemID == 199)
                {
                    strText += "<color=green>增加攻击力" + item.Items.DC + "%，持续1小时</color>\n";
                }
                else
                {
                    strText += "<color=green>增加攻击力" + item.Items.DC + "%，持续2小时</color>\n";
                }
            }

            if (item.Items.AC > 0)
            {
                if (item.Items.ItemID == 198)
                {
                    strText += "<color=green>增加防御" + item.Items.AC + "%，持续1小时</color>\n";
                }
                else
                {
                    strText += "<color=green>增加防御" + item.Items.AC + "%，持续2小时</color>\n";
                }
            }
            // Energy text depends on ItemID: 203 and 215 describe a raised MP cap for one and two
            // hours, 207 describes willpower for one hour, and any other ID describes willpower
            // for two hours.
            if (item.Items.Energy > 0)
            {
                if (item.Items.ItemID == 203)
                {
                    strText += "<color=green>提高魔法值上限" + item.Items.Energy + "%，持续1小时</color>\n";
                }
                else if (item.Items.ItemID == 215)
                {
                    strText += "<color=green>提高魔法值上限" + item.Items.Energy + "%，持续2小时</color>\n";
                }
                else if (item.Items.ItemID == 207)
                {
                    strText += "<color=green>增加意志力" + item.Items.Energy + "%，持续1小时</color>\n";
                }
                else
                {
                    strText += "<color=green>增加意志力" + item.Items.Energy + "%，持续2小时</color>\n";
                }
            }
            // Strength and Dexterity buffs have no ItemID check, so they always read as two hours.
            if (item.Items.Strength > 0)
            {
                strText += "<color=green>增加力量" + item.Items.Strength + "%，持续2小时</color>\n";
            }
            if (item.Items.Dexterity > 0)
            {
                strText += "<color=green>增加敏捷" + item.Items.Dexterity + "%，持续2小时</color>\n";
            }
            // Vitality follows the same pattern as Energy: 208 and 220 give the HP-cap text for
            // one and two hours, 201 gives one hour of the other label, and any other ID gives two
            // hours.
            if (item.Items.Vitality > 0)
            {
                if (item.Items.ItemID == 208)
                {
                    strText += "<color=green>提高血量上限" + item.Items.Vitality + "%，持续1小时</color>\n";
                }
                else if (item.Items.ItemID == 220)
                {
                    strText += "<color=green>提高血量上限" + item.Items.Vitality + "%，持续2小时</color>\n";
                }
                else if (item.Items.ItemID == 201)
                {
                    strText += "<color=green>增加骨气" + item.Items.Vitality + "%，持续1小时</color>\n";
                }
                else
                {
                    strText += "<color=green>增加骨气" + item.Items.Vitality + "%，持续2小时</color>\n";
                }
            }

        }
        else
        {
            // When an instance bonus exists, the line shows base plus bonus with the bonus in
            // parentheses; for example, base DC 10 with AddDC 3 gives 攻击：13  (+3). Otherwise the
            // base value is shown alone if positive, and a zero or negative stat adds no line.
            if (item.AddDC > 0)
            {
                strText += "<color=green>攻击：" + (item.Items.DC + item.AddDC) + "  (+" + item.AddDC + ")</color>\n";
            }
            else if (item.Items.DC > 0)
            {
                strText += "<color=green>攻击：" + item.Items.DC + "</color>\n";
            }
            if (item.AddAC > 0)
            {
                strText += "<color=green>防御：" + (item.Items.AC + item.AddAC) + "  (+" + item.AddAC + ")</color>\n";
            }
            else if (item.Items.AC > 0)
            {
                strText += "<color=green>防御：" + item.Items.AC + "</color>\n";
            }
            // HP and MP bonuses have no base counterpart in this branch, so only the instance
            // value is shown, with a plus sign.
            if (item.AddHP > 0)
            {
                strText += "<color=green>体力值：+" + item.AddHP + "</color>\n";
            }
            if (item.AddMP > 0)
            {
                strText += "<color=green>魔法值：+" + item.AddMP + "</color>\n";
            }
            // The four yellow attribute lines each take one of three forms. A bonus with base 0
            // shows +N, a bonus with a nonzero base shows the total followed by (+N), and a base
            // with no bonus shows the plain number.
            if (item.AddStrength > 0)
            {

                if (item.Items.Strength == 0)
                {
                    strText += "<color=yellow>力量：+" + item.AddStrength + "</color>\n";
                }
                else
                {
                    strText += "<color=yellow>力量：" + (item.Items.Strength + item.AddStrength) + "  (+" + item.AddStrength + ")</color>\n";

                }
            }
            
            else if (item.Items.Strength > 0)
            {
                strText += "<color=yellow>力量：" + item.Items.Strength + "</color>\n";
            }
            
            
            if (item.AddEnergy > 0)
            {
                if (item.Items.Energy == 0)
                {
                    strText += "<color=yellow>意志：+" + item.AddEnergy + "</color>\n";
                }
                else
                {
                    strText += "<color=yellow>意志：" + (item.Items.Energy + item.AddEnergy) + "  (+" + item.AddEnergy + ")</color>\n";
                }
            }
            else if (item.Items.Energy > 0)
            {
                strText += "<color=yellow>意志：" + item.Items.Energy + "</color>\n";
            }
            
            
            
            if (item.AddDexterity > 0)
            {
                if (item.Items.Dexterity == 0)
                {
                    strText += "<color=yellow>敏捷：+" + item.AddDexterity + "</color>\n";
                }
                else
                {
                    strText += "<color=yellow>敏捷：" + (item.Items.Dexterity + item.AddDexterity) + "  (+" + item.AddDexterity + ")</color>\n";
                }
            }
            else if (item.Items.Dexterity > 0)
            {
                strText += "<color=yellow>敏捷：" + item.Items.Dexterity + "</color>\n";
            }



            if (item.AddVitality > 0)
            {
                if (item.Items.Vitality == 0)
                {
                    strText += "<color=yellow>骨气：+" + item.AddVitality + "</color>\n";
                }
                else
                {
                    strText += "<color=yellow>骨气：" + (item.Items.Vitality + item.AddVitality) + "  (+" + item.AddVitality + ")</color>\n";
                }
            }
            else if (item.Items.Vitality > 0)
            {
                strText += "<color=yellow>骨气：" + item.Items.Vitality + "</color>\n";
            }
            // The red and magenta lines below come only from instance fields and are skipped when
            // zero or negative. The Rate fields get a percent sign; Blocking, Hit, MagicHit and
            // Speed do not.
            if (item.Blocking > 0)
            {
                strText += "<color=red>闪避：+" + item.Blocking + "</color>\n";
            }
            if (item.Hit > 0)
            {
                strText += "<color=red>物理命中：+" + item.Hit + "</color>\n";
            }
            if (item.MagicHit > 0)
            {
                strText += "<color=red>魔法命中：+" + item.MagicHit + "</color>\n";
            }
            if (item.DCRate > 0)
            {
                strText += "<color=red>物理攻击百分比：+" + item.DCRate + "%</color>\n";
            }
            if (item.MCRate > 0)
            {
                strText += "<color=red>魔法攻击百分比：+" + item.MCRate + "%</color>\n";
            }
            if (item.Speed > 0)
            {
                strText += "<color=red>攻速：+" + item.Speed + "</color>\n";
            }
            if (item.CritRate > 0)
            {
                strText += "<color=magenta>物理暴击率百分比：+" + item.CritRate + "%</color>\n";
            }
            if (item.MCritRate > 0)
            {
                strText += "<color=magenta>魔法暴击率百分比：+" + item.MCritRate + "%</color>\n";
            }
            if (item.DCDamageRate > 0)
            {
                strText += "<color=magenta>物理暴伤百分比：+" + item.DCDamageRate + "%</color>\n";
            }
            if (item.MCDamageRate > 0)
            {
                strText += "<color=magenta>魔法暴伤百分比：+" + item.MCDamageRate + "%</color>\n";
            }
            if (item.AddDamageRate > 0)
            {
                strText += "<color=magenta>对玩家伤害增加百分比：+" + item.AddDamageRate + "%</color>\n";
            }
            if (item.ReducedDamageRate > 0)
            {
                strText += "<color=magenta>受玩家伤害减少百分比：+" + item.ReducedDamageRate + "%</color>\n";
            }
        }
        // These trailing lines are added for every StdMode, including consumables and timed buffs.
        if (item.Luck > 0)
        {
            strText += "<color=magenta>幸运：+" + item.Luck + "</color>\n";
        }
        if (item.MakeCount > 0)
        {
            strText += "<color=yellow>进化等级：" + item.MakeCount + "</color>\n";
        }
        if (!string.IsNullOrEmpty(item.Maker))
        {
            strText += "<color=yellow>制作者：" + item.Maker + "</color>\n";
        }
        // GetSuitDesc returns an empty string for items that are not set pieces, so nothing is
        // added for ordinary items.
        strText += GetSuitDesc(item.Items);

        // The description comes last, after an extra newline inside the yellow tag, which
        // separates it from the stat lines.
        if (item.Items.Desc != string.Empty)
        {
            strText += "<color=yellow>\n" + item.Items.Desc + "</color>";
        }

        return strText;
    }

    /// <summary>
    /// Sums an item's stats into one integer score, or returns 0 for a null item. Flat stats count
    /// one point each and percentage fields count their raw value. Blocking, Hit, MagicHit, Speed
    /// and the two player-damage rates are not counted.
    /// </summary>
    private int GetItemFightNum(HumItems item)
    {
        if (item == null)
        {
            return 0;
        }
        // Base record stats count one point per unit, with no scaling.
        int index = item.Items.AC + item.Items.Strength + item.Items.DC + item.Items.Vitality + item.Items.Energy + item.Items.Dexterity;//基础数据

        // AddHP and AddMP are divided by 50 with integer truncation, so values below 50 add
        // nothing: AddHP 49 adds 0 and AddHP 120 adds 2.
        index += item.AddAC + item.AddDC + item.AddHP / 50 + item.AddEnergy + item.AddStrength + item.AddMP / 50 + item.Luck + item.AddDexterity + item.AddVitality;//附加数据
        // Gem HP and MP use the smaller divisor 20, so PowerMP 45 adds 2 and PowerMP 19 adds 0.
        index += item.PowerAC + item.PowerDC + item.PowerHP / 20 + item.PowerEnergy + item.PowerStrength + item.PowerMP / 20 + item.PowerDexterity + item.PowerVitality;//宝石数据

        // Only these six crit and damage percentage fields count, each at face value; for example,
        // DCRate 5 and CritRate 3 add 8.
        index += item.DCDamageRate + item.DCRate + item.CritRate + item.MCDamageRate + item.MCRate + item.MCritRate;//霸体属性

        return index;
    }

    /// <summary>
    /// Turns a job code into a comma-separated list by splitting off the last decimal digit
    /// recursively, so each digit of a multi-digit code is read as its own job. Codes below 10,
    /// including -1, go straight to GetJobString. A 0 digit inside a longer code reads as job 0;
    /// for example, 10 gives job 1 followed by job 0.
    /// </summary>
    private string GetNeedJobString(int job)
    {
        if (job >= 10)
        {
            // Worked example: 25 splits into 25/10 = 2, which recurses, and 25%10 = 5, which is
            // looked up directly, giving 牧师,刺客; 123 first splits into 12 and 3, and 12 splits
            // again.
            return GetNeedJobString(job / 10) + "," + GetNeedJobString(job % 10);
        }
        else
        {
            return GetJobString(job);
        }
    }

    /// <summary>
    /// Maps a single job code to its display name; -1 means no restriction, and any code outside -1
    /// to 8 gets the mystery-job text.
    /// </summary>
    private string GetJobString(int job)
    {
        switch (job)
        {
            case -1://不限
                return "不限";
            case 0://战士
                return "战士";
            case 1://法师
                return "法师";
            case 2://牧师
                return "牧师";
            case 3://魔导师
                return "魔导师";
            case 4://剑士
                return "剑士";
            case 5://刺客
                return "刺客";
            case 6://神枪手
                return "神枪手";
            case 7://魔武士
                return "魔武士";
            case 8://弓箭手
                return "弓箭手";
            default:
                return "神秘职业";
        }
    }

    /// <summary>
    /// Builds the set block for an item that GameData.IsSuit accepts, or returns an empty string
    /// otherwise. The ID groups checked below do not overlap, so at most one block is added per
    /// item. Each member piece is lime when GameData.IsContainSuit finds its ID in the player's
    /// HumItemList and grey when not. The hovered piece's own bonus follows, then the full-set line
    /// once every required ID is found.
    /// </summary>
    private string GetSuitDesc(Items item)
    {
        if (GameData.IsSuit(item))
        {
            string strText = string.Empty;
            // Every IsContainSuit call checks this same list, so the colours reflect the list at
            // the moment the tooltip is built.
            List<HumItems> humsuitItem = GameSettings.humData.HumItemList;

            // IDs 37 to 40 form the four-piece group; each of the four lines is coloured on its
            // own.
            if (item.ItemID >= 37 && item.ItemID <= 40)
            {
                strText += "<color=lime>\n依理逆斯套：</color>\n";
                if (GameData.IsContainSuit(37, humsuitItem))
                {
                    strText += "<color=lime>依理逆斯</color>\n";
                }
                else
                {
                    strText += "<color=grey>依理逆斯</color>\n";
                }
                if (GameData.IsContainSuit(38, humsuitItem))
                {
                    strText += "<color=lime>依理逆斯的愤怒</color>\n";
                }
                else
                {
                    strText += "<color=grey>依理逆斯的愤怒</color>\n";
                }
                if (GameData.IsContainSuit(39, humsuitItem))
                {
                    strText += "<color=lime>依理逆斯的意志</color>\n";
                }
                else
                {
                    strText += "<color=grey>依理逆斯的意志</color>\n";
                }
                if (GameData.IsContainSuit(40, humsuitItem))
                {
                    strText += "<color=lime>依理逆斯的盾牌</color>\n";
                }
                else
                {
                    strText += "<color=grey>依理逆斯的盾牌</color>\n";
                }

                if (item.ItemID == 37)
                {
                    strText += "\n<color=yellow>攻击力上升10%, 防御力上升10%,魔法攻击力上升10%</color>\n";
                }
                if (item.ItemID == 38)
                {
                    strText += "\n<color=yellow>攻击力上升10%, 防御力上升10%</color>\n";
                }
                if (item.ItemID == 39)
                {
                    strText += "\n<color=yellow>攻击力上升10%, 防御力上升10%</color>\n";
                }
                if (item.ItemID == 40)
                {
                    strText += "\n<color=yellow>防御力上升10%, 受怪物伤害减少20%</color>\n";
                }

                // The full-set line needs all four IDs 37 to 40 to be present; with three of them
                // the line is left out.
                if (GameData.IsContainSuit(37, humsuitItem) && GameData.IsContainSuit(38, humsuitItem) && GameData.IsContainSuit(39, humsuitItem) && GameData.IsContainSuit(40, humsuitItem))
                {
                    strText += "\n<color=yellow>套装： 攻击力上升40%, 魔法攻击力上升40%,防御力上升30%, 受怪物伤害减少30%</color>\n";
                }

            }
            // IDs 32 to 34 form a three-piece group, and the full-set line below needs all three.
            if (item.ItemID >= 32 && item.ItemID <= 34)
            {
                strText += "<color=lime>\n智慧套：</color>\n";
                if (GameData.IsContainSuit(32, humsuitItem))
                {
                    strText += "<color=lime>智慧之泪</color>\n";
                }
                else
                {
                    strText += "<color=grey>智慧之泪</color>\n";
                }
                if (GameData.IsContainSuit(33, humsuitItem))
                {
                    strText += "<color=lime>智慧长袍</color>\n";
                }
                else
                {
                    strText += "<color=grey>智慧长袍</color>\n";
                }
                if (GameData.IsContainSuit(34, humsuitItem))
                {
                    strText += "<color=lime>智慧项链</color>\n";
                }
                else
                {
                    strText += "<color=grey>智慧项链</color>\n";
                }

                if (item.ItemID == 32)
                {
                    strText += "\n<color=yellow>魔法攻击力上升5%</color>\n";
                }
                if (item.ItemID == 33)
                {
                    strText += "\n<color=yellow>防御力上升10% PK防上升10%</color>\n";
                }
                if (item.ItemID == 34)
                {
                    strText += "\n<color=yellow>魔法攻击力上升5%</color>\n";
                }

                if (GameData.IsContainSuit(32, humsuitItem) && GameData.IsContainSuit(33, humsuitItem) && GameData.IsContainSuit(34, humsuitItem))
                {
                    strText += "\n<color=yellow>套装：魔法攻击力上升30%， 防御力上升30% ,怪物伤害减少20% PK防上升30%</color>\n";
                }

            }

            // IDs 35 and 36 form a two-piece group; the full-set line needs both.
            if (item.ItemID >= 35 && item.ItemID <= 36)
            {
                strText += "<color=lime>\n命运套：</color>\n";
                if (GameData.IsContainSuit(35, humsuitItem))
                {
                    strText += "<color=lime>命运三女神</color>\n";
                }
                else
                {
                    strText += "<color=grey>命运三女神</color>\n";
                }
                if (GameData.IsContainSuit(36, humsuitItem))
                {
                    strText += "<color=lime>命运三女神之眼</color>\n";
                }
                else
                {
                    strText += "<color=grey>命运三女神之眼</color>\n";
                }

                if (item.ItemID == 35)
                {
                    strText += "\n<color=yellow>防御力上升15%,怪物伤害减少10%</color>\n";
                }
                if (item.ItemID == 36)
                {
                    strText += "\n<color=yellow>防御力上升10%,怪物伤害减少20%,骨气+10%</color>\n";
                }
                if (GameData.IsContainSuit(35, humsuitItem) && GameData.IsContainSuit(36, humsuitItem))
                {
                    strText += "\n<color=yellow>套装：防御力上升30% 怪物伤害减少30% PK防上升40% 骨气+10% </color>\n";
                }

            }


            // IDs 3 and 6 form a pair, and each piece gives the same single bonus line.
            if (item.ItemID == 3 || item.ItemID == 6)
            {
                strText += "<color=lime>\n防御套：</color>\n";
                if (GameData.IsContainSuit(3, humsuitItem))
                {
                    strText += "<color=lime>阿比特</color>\n";
                }
                else
                {
                    strText += "<color=grey>阿比特</color>\n";
                }
                if (GameData.IsContainSuit(6, humsuitItem))
                {
                    strText += "<color=lime>泪痕裤</color>\n";
                }
                else
                {
                    strText += "<color=grey>泪痕裤</color>\n";
                }
                if (item.ItemID == 3)
                {
                    strText += "\n<color=yellow>对怪物防御力上升10%</color>\n";
                }
                if (item.ItemID == 6)
                {
                    strText += "\n<color=yellow>对怪物防御力上升10%</color>\n";
                }

                if (GameData.IsContainSuit(3, humsuitItem) && GameData.IsContainSuit(6, humsuitItem))
                {
                    strText += "\n<color=yellow>套装：对怪物防御力上升80%</color>\n";
                }


            }

            if (item.ItemID == 1 || item.ItemID == 5 || item.ItemID == 13 || item.ItemID == 14)
            {
                strText += "<color=lime>\n攻击套：</color>\n";
                if (GameData.IsContainSuit(1, humsuitItem))
                {
                    strText += "<color=lime>塞利安</color>\n";
                }
                else
                {
                    strText += "<color=grey>塞利安</color>\n";
                }
                if (GameData.IsContainSuit(5, humsuitItem))
                {
                    strText += "<color=lime>诺亚斯</color>\n";
                }
                else
                {
                    strText += "<color=grey>诺亚斯</color>\n";
                }
                if (GameData.IsContainSuit(13, humsuitItem))
                {
                    strText += "<color=lime>风铃靴</color>\n";
                }
                else
                {
                    strText += "<color=grey>风铃靴</color>\n";
                }
                if (GameData.IsContainSuit(14, humsuitItem))
                {
                    strText += "<color=lime>灵水系</color>\n";
                }
                else
                {
                    strText += "<color=grey>灵水系</color>\n";
                }

                if (item.ItemID == 1)
                {
                    // The defence formulas here are display text only; no value is computed from
                    // level or stats.
                    strText += "\n<color=yellow>攻击力上升5%,防御增加(等级×骨气÷100)点</color>\n";
                }
                if (item.ItemID == 5)
                {
                    strText += "\n<color=yellow>攻击力上升5%,防御增加(等级×骨气÷900)点</color>\n";
                }
                if (item.ItemID == 13)
                {
                    strText += "\n<color=yellow>攻击力上升5%,防御增加(等级×骨气÷600)点</color>\n";
                }
                if (item.ItemID == 14)
                {
                    strText += "\n<color=yellow>攻击力上升5%,防御增加(等级×骨气÷600)点</color>\n";
                }

                // The full-set line here depends only on IDs 1 and 5; IDs 13 and 14 are listed
                // above but do not affect it.
                if (GameData.IsContainSuit(1, humsuitItem) && GameData.IsContainSuit(5, humsuitItem))
                {
                    strText += "\n<color=yellow>套装：攻击力上升50%</color>\n";
                }


            }


            // IDs 2, 7 and 11 share one identical per-piece line, and the full-set line needs all
            // three.
            if (item.ItemID == 2 || item.ItemID == 7 || item.ItemID == 11)
            {
                strText += "<color=lime>\nPK套：</color>\n";
                if (GameData.IsContainSuit(2, humsuitItem))
                {
                    strText += "<color=lime>塔马斯</color>\n";
                }
                else
                {
                    strText += "<color=grey>塔马斯</color>\n";
                }
                if (GameData.IsContainSuit(7, humsuitItem))
                {
                    strText += "<color=lime>拉瑟斯</color>\n";
                }
                else
                {
                    strText += "<color=grey>拉瑟斯</color>\n";
                }
                if (GameData.IsContainSuit(11, humsuitItem))
                {
                    strText += "<color=lime>善良鞋</color>\n";
                }
                else
                {
                    strText += "<color=grey>善良鞋</color>\n";
                }

                if (item.ItemID == 2)
                {
                    strText += "\n<color=yellow>对玩家防御力上升20%</color>\n";
                }
                if (item.ItemID == 7)
                {
                    strText += "\n<color=yellow>对玩家防御力上升20%</color>\n";
                }
                if (item.ItemID == 11)
                {
                    strText += "\n<color=yellow>对玩家防御力上升20%</color>\n";
                }

                if (GameData.IsContainSuit(2, humsuitItem) && GameData.IsContainSuit(7, humsuitItem) && GameData.IsContainSuit(11, humsuitItem))
                {
                    strText += "\n<color=yellow>套装：对玩家防御力上升80%</color>\n";
                }


            }

            // IDs 15 to 17 each show a +1 to a different attribute, and the full-set line needs
            // all three.
            if (item.ItemID == 15 || item.ItemID == 16 || item.ItemID == 17)
            {
                strText += "<color=lime>\n三神套：</color>\n";
                if (GameData.IsContainSuit(15, humsuitItem))
                {
                    strText += "<color=lime>卓普尼尔</color>\n";
                }
                else
                {
                    strText += "<color=grey>卓普尼尔</color>\n";
                }
                if (GameData.IsContainSuit(16, humsuitItem))
                {
                    strText += "<color=lime>图帕兹</color>\n";
                }
                else
                {
                    strText += "<color=grey>图帕兹</color>\n";
                }
                if (GameData.IsContainSuit(17, humsuitItem))
                {
                    strText += "<color=lime>水瓶戒</color>\n";
                }
                else
                {
                    strText += "<color=grey>水瓶戒</color>\n";
                }

                if (item.ItemID == 15)
                {
                    strText += "\n<color=yellow>力气能力值+1</color>\n";
                }
                if (item.ItemID == 16)
                {
                    strText += "\n<color=yellow>精神能力值+1</color>\n";
                }
                if (item.ItemID == 17)
                {
                    strText += "\n<color=yellow>敏捷能力值+1</color>\n";
                }

                if (GameData.IsContainSuit(15, humsuitItem) && GameData.IsContainSuit(16, humsuitItem) && GameData.IsContainSuit(17, humsuitItem))
                {
                    strText += "\n<color=yellow>套装：所有能力值+2</color>\n";
                }
            }
            // IDs 4, 8, 9, 10 and 12 belong to no group above, so they get only their own effect
            // line, with no member list or set line.
            if (item.ItemID == 9)
            {
                strText += "\n<color=yellow>防御力增加(等级*骨气/500)点</color>\n";
            }
            if (item.ItemID == 10)
            {
                strText += "\n<color=yellow>攻击力增加(等级*25)点</color>\n";
            }
            if (item.ItemID == 4)
            {
                strText += "\n<color=yellow>攻击力增加(等级*25)点</color>\n";
            }
            if (item.ItemID == 12)
            {
                strText += "\n<color=yellow>风的鞋子, 可以像疾风般跑的非常快</color>\n";
            }
            if (item.ItemID == 8)
            {
                strText += "\n<color=yellow>能看清隐身的玩家和怪物，在这个游戏里，没什么卵用！</color>\n";
            }



            return strText;
        }
        else
        {
            return string.Empty;
        }

    }

    /// <summary>
    /// 显示装备浮动窗体，以便玩家比对数据
    /// </summary>
    /// <param name="dressIndx"></param>
    public void ShowDressItemToolTips(string dressIndx)
    {
    }

    /// <summary>
    /// 显示装备TIPS
    /// </summary>
    /// <param name="humItemObj"></param>
    public void ShowItemToolTips(object humItemObj)
    {
    }

    /// <summary>
    /// 显示商品TIPS
    /// </summary>
    /// <param name="saleObj"></param>
    public void ShowSaleItemToolTips(object saleObj)
    {
        if (saleObj != null)
        {
            Sale sale = saleObj as Sale;
            if (sale != null)
            {
            }
        }
    }

    /// <summary>
    /// 显示按钮Tips
    /// </summary>
    /// <param name="tipstr"></param>
    public void ShowButtonTips(string tipstr)
    {
    }
    /// <summary>
    /// Empties the tooltip text, resets isShowTip and parks the placeholder at (-200, -200).
    /// Nothing happens when btnPlaceHolderText is null, and isShowTip is then left as it was.
    /// </summary>
    public void HideBtnToolTips()
    {
        if(btnPlaceHolderText!=null)
        {
            isShowTip = false;
            btnPlaceHolderText.GetComponentInChildren<Text>().text = string.Empty;
            btnPlaceHolderText.transform.position = new Vector3(-200, -200, 0);
        }
    }

    #endregion

    /// <summary>
    /// 显示确认窗体
    /// </summary>
    /// <param name="Obj"></param>
    /// <param name="message"></param>
    /// <param name="operationType">0:购买 1:出售 6:竞技场</param>
    public void ShowConfirmFrm(object Obj, string message, int operationType)
    {
        // operationType is stored before the null check, so it changes even when Obj is null and
        // no panel opens; click_ItemClickEvent reads this field later to choose the action.
        this.operationType = operationType;
        if (Obj != null)
        {
            // The sale panel is closed whenever a confirmation opens for a non-null object.
            ClosepanelPutItemInSale();

            if (ConfirmFrm != null)
            {
                // The panel is activated before the lookups below because GameObject.Find returns
                // only active objects, so btnConfirm and ImgConfirmItem would not be found inside
                // a hidden panel.
                ConfirmFrm.SetActive(true);

                GameObject btnConfirm = GameObject.Find("btnConfirm");

                btnConfirm.SetActive(true);

                // The message goes into the first active Text found under the panel.
                Text text = ConfirmFrm.GetComponentInChildren<Text>();
                text.text = message;

                Image image = GameObject.Find("ImgConfirmItem").GetComponent<Image>();

                if (image != null)
                {
                    // Codes 5, 6, 7, 9, 10 and 11 take the branches below that hide the icon.
                    // Every other code casts Obj to HumItems and shows that item's sprite.
                    if (operationType != 5 && operationType != 6 && operationType != 7 && operationType !=9 && operationType!=10 && operationType!=11)
                    {
                        HumItems selectedItem = Obj as HumItems;

                        // Concatenating with string.Empty turns the Source value into the resource
                        // name that is looked up under Items.
                        Sprite itemSprite = GetSpriteResources(string.Empty + selectedItem.Items.Source, "Items");
                        image.overrideSprite = itemSprite;

                        RectTransform rect = GameObject.Find("ImgConfirmItem").GetComponent<RectTransform>();
                        // The image is sized to the sprite texture's width and height, so the icon
                        // keeps its native pixel size.
                        rect.sizeDelta = new Vector2(itemSprite.texture.width, itemSprite.texture.height);

                        btnConfirm.GetComponentInChildren<Text>().text = string.Empty;
                    }
                    else if (operationType == 7 || operationType == 9 || operationType == 11)
                    {
                        // The icon-less branches shrink the image to 0 by 0, so a sprite set by an
                        // earlier item confirmation is no longer visible.
                        RectTransform rect = GameObject.Find("ImgConfirmItem").GetComponent<RectTransform>();
                        rect.sizeDelta = new Vector2(0, 0);
                        btnConfirm.GetComponentInChildren<Text>().text = string.Empty;
                    }
                    else if (operationType == 10)
                    {
                        RectTransform rect = GameObject.Find("ImgConfirmItem").GetComponent<RectTransform>();
                        rect.sizeDelta = new Vector2(0, 0);

                        btnConfirm.GetComponentInChildren<Text>().text = string.Empty;
                    }
                    else
                    {
                        RectTransform rect = GameObject.Find("ImgConfirmItem").GetComponent<RectTransform>();
                        rect.sizeDelta = new Vector2(0, 0);

                        btnConfirm.GetComponentInChildren<Text>().text = string.Empty;
                    }
                }
                // The button gets its ItemClickCtrl on the first call only; the handler is then
                // attached through GetComponent, which returns that ItemClickCtrl.
                if (btnConfirm.GetComponent<ItemClickCtrl>() == null) btnConfirm.AddComponent(itemClickCtrl);
                ItemClickCtrl itemClickScript = btnConfirm.GetComponent<ItemClickCtrl>();
                if (itemClickScript != null)
                {
                    // Obj and the panel are handed back to click_ItemClickEvent, which hides the
                    // panel through senderGameObject and passes sender on to the chosen action.
                    itemClickScript.sender = Obj;
                    itemClickScript.senderGameObject = ConfirmFrm;
                    // In C#, removing a handler that is not attached does nothing, so this pair
                    // also works on the first call and leaves exactly one subscription.
                    itemClickScript.ItemClickEvent -= click_ItemClickEvent;//防止点击时由于绑定太多，引起多次事件处理
                    itemClickScript.ItemClickEvent += click_ItemClickEvent;

                }

            }
        }
    }

    /// <summary>
    /// Runs when the confirm button is clicked. It hides the panel passed in as senderGameObject,
    /// then dispatches on the operationType field set by the last ShowConfirmFrm call. Codes 1, 2,
    /// 3 and 8 send an Operations message built from sender as a HumItems. Code 7 treats sender as
    /// a GuildApplication, and 5, 6, 10 and 11 start their own flows. Code 0, code 4 and any
    /// unlisted code fall through to buying the sale item.
    /// </summary>
    private void click_ItemClickEvent(object sender, GameObject senderGameObject)
    {
        senderGameObject.SetActive(false);
        switch (operationType)
        {
            case 0://购买
                BuySaleItem();
                break;
            case 1://出售
                Game.SendMessage(Operations.SoldItem(sender as HumItems));
                break;
            case 2://进化
                Game.SendMessage(Operations.MakeItem(sender as HumItems));
                break;
            case 3://改变幸运属性
                Game.SendMessage(Operations.ChangeLuckItem(sender as HumItems));
                break;
            case 5://英雄榜
                GetTopLevel();
                break;
            case 6://竞技场
                ShowJJCList();
                break;
            case 7://解散行会
                RealseGuild(sender as GuildApplication);
                break;
            case 8://粉碎物品
                Game.SendMessage(Operations.ClearItem(sender as HumItems));
                break;
            case 9://退出游戏
                // Application.Quit closes a built player; it has no effect while running inside
                // the Unity editor.
                Application.Quit();
                break;
            case 10://分享
                BeginShareGame();
                break;
            case 11://转职
                BeginChangeJob();
                break;
            default:
                BuySaleItem();
                break;
        }
    }
    /// <summary>
    /// 隐藏确认窗体
    /// </summary>
    public void HideConfirmFrm()
    {
        // Hiding is skipped when no panel is assigned, so this may be called at any time.
        if (ConfirmFrm != null)
        {
            ConfirmFrm.SetActive(false);
        }
    }

    
    /// <summary>
    /// Returns the display name for a StdMode code; this is the type line in GetItemTips. Several
    /// codes share a name: 19 to 21 are necklaces, 22 and 23 rings, and 30, 54 and 56 special
    /// rings. Any code not listed returns the unknown text.
    /// </summary>
    private string GetItemType(int stdMode)
    {
        switch (stdMode)
        {
            //00.药品
            case 0:
                return "药品";
            //01.法杖
            case 1:
                return "法杖";
            //02.枪
            case 2:
                return "枪";
            //03.矛
            case 3:
                return "矛";
            //04.书籍
            case 4:
                return "书籍";
            //05.刀剑
            case 5:
                return "刀剑";
            //06.弓
            case 6:
                return "弓";
            //07.魔法石
            case 7:
                return "魔法石";

            //10.衣服
            case 10:
                return "衣服";
            //11.盔甲
            case 11:
                return "盔甲";

            //13://特效物品
            case 13:
                return "特效物品";

            //15.帽子
            case 15:
                return "帽子";
            //16.头盔
            case 16:
                return "头盔";
            //17.高科技武器
            case 17:
                return "高科技武器";
            //19.项链
            case 19:
                return "项链";
            case 20:
                return "项链";
            case 21:
                return "项链";

            //22.戒指
            case 22:
                return "戒指";
            case 23:
                return "戒指";

            //24.手套
            case 24:
                return "手套";

            //25.符文
            case 25:
                return "符文";
            //26.手镯
            case 26:
                return "手镯";

            //30.特戒
            case 30:
                return "特戒";

            //31.药品包
            case 31:
                return "药品包";

            //32.宝箱
            case 32:
                return "宝箱";

            //43.矿物
            case 43:
                return "矿物";

            //50.腰带
            case 50:
                return "腰带";
            //51.裤子
            case 51:
                return "裤子";
            //52.鞋子
            case 52:
                return "鞋子";
            //53.盾牌
            case 53:
                return "盾牌";
            //54.特戒
            case 54:
                return "特戒";
            //55.碎片
            case 55:
                return "碎片";
            //56.特戒
            case 56:
                return "特戒";

            default:
                return "未知";
        }
    }






    /// <summary>
    /// Maps a StdMode code to an index. Weapon codes 1, 2, 3, 5, 6 and 17 share 8, codes 10 and 11
    /// share 4, 15 and 16 share 1, 19 to 21 share 2, and 22 and 23 share 6. Each other listed code
    /// has a distinct value. No listed code returns 0, so 0 marks every unlisted code, such as 0,
    /// 4, 7, 13, 25, 55 and 56.
    /// </summary>
    private int GetItemDressIndex(int stdMode)
    {
        switch (stdMode)
        {
            //01.法杖
            case 1:
                return 8;
            //02.枪
            case 2:
                return 8;
            //03.矛
            case 3:
                return 8;
            //05.刀剑
            case 5:
                return 8;
            //06.弓
            case 6:
                return 8;

            //10.衣服
            case 10:
                return 4;
            //11.盔甲
            case 11:
                return 4;

            //15.帽子
            case 15:
                return 1;
            //16.头盔
            case 16:
                return 1;
            //17.高科技武器
            case 17:
                return 8;
            //19.项链
            case 19:
                return 2;
            case 20:
                return 2;
            case 21:
                return 2;

            //22.戒指
            case 22:
                return 6;
            case 23:
                return 6;

            //24.手套
            case 24:
                return 3;

            //26.手镯
            case 26:
                return 5;

            //30.特戒
            case 30:
                return 10;

            //50.腰带
            case 50:
                return 11;
            //51.裤子
            case 51:
                return 12;
            //52.鞋子
            case 52:
                return 9;
            //53.盾牌
            case 53:
                return 13;
            //54.特戒
            case 54:
                return 14;

            default:
                return 0;
        }
    }

    /// <summary>
    /// 隐藏装备TIPS
    /// </summary>
    public void HideItemToolTips(string GridIndex)
    {
    }
}
