/*
 * Per-card star data: each row gives a card, a star, the exp for that star, a needed level and
 * stat bonuses. As rows load, ItemStarPropTemplateData tracks the highest star in itemMaxStar and
 * files each row in matchPropTemplate by card and then by star, so a later row with the same card
 * and star replaces the earlier one. The queries read only that index to derive a star from exp,
 * exp bar progress, the max-star test and the star label string.
 */
using System;
using System.Collections.Generic;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class ItemStarPropTemplate : ITemplate<int>
{
    public int entry;
    public int card;
    public int star;
    public int exp;
    public int rate;

    public int needLV;

    public float maxHp;
    public float damage;
    public float armor;
    public float crit;
    public float critDmgRatio;
    public float dodge;

    public string desc;

    public void Init()
    {
    }

    public int GetKey()
    {
        return entry;
    }
}


public class ItemStarPropTemplateData : TemplateDict<int, ItemStarPropTemplate>
{
    /// <summary>
    /// Stays -1 until a row loads. It is static and shared by all cards, so it holds the highest
    /// star across every card.
    /// </summary>
    public static int itemMaxStar = -1;
    /// <summary>
    /// Maps card to star to row. It is filled only by OnRowFinished, so queries return empty or
    /// null results before loading.
    /// </summary>
    private static Dictionary<int, Dictionary<int, ItemStarPropTemplate>> matchPropTemplate = new Dictionary<int, Dictionary<int, ItemStarPropTemplate>>();

    protected override void OnRowFinished(ItemStarPropTemplate template)
    {
        base.OnRowFinished(template);

        if (itemMaxStar < template.star)
        {
            itemMaxStar = template.star;
        }

        Dictionary<int, ItemStarPropTemplate> entryDict = null;
        matchPropTemplate.TryGetValue(template.card, out entryDict);
        if (entryDict == null)
        {
            entryDict = new Dictionary<int, ItemStarPropTemplate>();
            matchPropTemplate.Add(template.card, entryDict);
        }

        if (entryDict.ContainsKey(template.star))
        {
            entryDict[template.star] = template;
        }
        else
        {
            entryDict.Add(template.star, template);
        }
    }

    /// <summary>
    /// An exp of 0 or less gives 0 without any lookup. Otherwise it counts the star exps, in the
    /// order GetStarExpArray returns them, that exp reaches. E.g. exps 0,100,300 and exp 150 give
    /// 2.
    /// </summary>
    public static int QueryLevelWithExp(int entry, int exp)
    {
        if (exp <= 0)
        {
            return 0;
        }

        int[] exps = GetStarExpArray(entry);
        int lv = 0;
        foreach (var item in exps)
        {
            if (exp < item)
            {
                break;
            }

            ++lv;
        }

        return lv;
    }

    /// <summary>
    /// Returns the exp of each row for the card in the dictionary's enumeration order, not sorted
    /// by star. An unknown card gives an empty array.
    /// </summary>
    public static int[] GetStarExpArray(int entry)
    {
        List<int> starList = new List<int>();
        Dictionary<int, ItemStarPropTemplate> entryDict = null;
        matchPropTemplate.TryGetValue(entry, out entryDict);
        if (entryDict == null)
        {
            return starList.ToArray();
        }

        foreach (ItemStarPropTemplate itemStar in entryDict.Values)
        {
            starList.Add(itemStar.exp);
        }

        return starList.ToArray();
    }

    public static ItemStarPropTemplate GetProperty(int entry, int star)
    {
        Dictionary<int, ItemStarPropTemplate> entryDict = null;
        matchPropTemplate.TryGetValue(entry, out entryDict);
        if (entryDict == null)
        {
            return null;
        }

        ItemStarPropTemplate property = null;
        entryDict.TryGetValue(star, out property);
        return property;
    }

    public static bool IsMaxStarLevel(int entry, int starLV)
    {
        // A card is at max when no row exists for the next star, so a gap in star numbers ends the
        // chain early.
        return GetProperty(entry, starLV + 1) == null;
    }

    /// <summary>
    /// Returns the fraction of the way from the current star's exp to the next star's; e.g. current
    /// 100, next 300 and exp 200 give 0.5. It returns 0 at max star or when the next exp is not
    /// higher. A missing current row counts as 0 exp, and the result is not clamped to 0..1.
    /// </summary>
    public static float GetExpBarValue(int entry, int star, int exp)
    {
        ItemStarPropTemplate temp = GetProperty(entry, star);
        ItemStarPropTemplate next = GetProperty(entry, star + 1);
        if (next == null)
        {
            return 0;
        }

        float curExp = temp == null ? 0 : temp.exp;
        float nextExp = next == null ? 0 : next.exp;
        if (nextExp - curExp <= 0)
        {
            return 0;
        }

        return (exp - curExp) / (nextExp - curExp);
    }

    /// <summary>
    /// 获取品阶图标显示
    /// </summary>
    /// <param name="entry">卡片编号</param>
    /// <param name="star">当前星级</param>
    /// <param name="lv">当前等级</param>
    public static string GetStarLabelText(int entry, int star, int lv)
    {
        // Writes one "1" per star up to the current star, then pads with "2" up to the count
        // GetStarByNeedLV allows for the level. The whole label is capped by itemMaxStar. E.g.
        // itemMaxStar 5, star 2 and an allowed count of 4 give "1122"; star 5 gives "11111" with
        // no padding.
        string label = string.Empty;
        for (int i = 1; i <= itemMaxStar; ++i)
        {
            if (i > star)
            {
                int needStarCount = GetStarByNeedLV(entry, lv);
                // Subtracts the stars already written so the padding only fills the gap. A
                // negative result becomes 0.
                needStarCount -= label.Length;
                needStarCount = needStarCount < 0 ? 0 : needStarCount;
                for (; needStarCount > 0; --needStarCount)
                {
                    label += "2";
                }
                break;
            }

            label += "1";
        }

        return label;
    }

    /// <summary>
    /// 根据自己等级获取卡片满足星级数
    /// </summary>
    private static int GetStarByNeedLV(int entry, int lv)
    {
        Dictionary<int, ItemStarPropTemplate> entryDict = null;
        matchPropTemplate.TryGetValue(entry, out entryDict);
        if (entryDict == null)
        {
            return 0;
        }

        // Counts the card's rows with a star above 0 whose needLV the level meets, adds one, and
        // caps the result at itemMaxStar. E.g. stars 1-3 with needLV 1,10,20 and level 12 give
        // 2+1=3. An unknown card gives 0.
        int count = 0;
        foreach (ItemStarPropTemplate itemStar in entryDict.Values)
        {
            if (itemStar.star <= 0)
            {
                continue;
            }

            if (itemStar.needLV > lv)
            {
                continue;
            }

            ++count;
        }

        count = count + 1 > itemMaxStar ? itemMaxStar : count + 1;
        return count;
    }
}
