/*
 * Indexes star rows by card and star and works out star progress from them: star limits, exp
 * thresholds, progress-bar fractions and a star label string. OnRowFinished builds
 * matchPropTemplate and warriorMaxStar, and every static query reads those two. Before any row is
 * loaded, the queries answer as if there were no data.
 */
using UnityEngine;
using System.Collections.Generic;

public class WarriorStarPropTemplateData : TemplateDict<int, WarriorStarPropTemplate>
{
    /// <summary>
    /// The highest star in any row across all cards; -1 until a row is loaded.
    /// </summary>
    public static int warriorMaxStar = -1;

    /// <summary>
    /// Maps card to star to row. A later row with the same card and star replaces the earlier one.
    /// </summary>
    private static Dictionary<int, Dictionary<int, WarriorStarPropTemplate>> matchPropTemplate = new Dictionary<int, Dictionary<int, WarriorStarPropTemplate>>();

    protected override void OnRowFinished(WarriorStarPropTemplate template)
    {
        base.OnRowFinished(template);

        if (warriorMaxStar < template.star)
        {
            warriorMaxStar = template.star;
        }

        Dictionary<int, WarriorStarPropTemplate> temp = null;
        matchPropTemplate.TryGetValue(template.card, out temp);
        if (temp == null)
        {
            temp = new Dictionary<int, WarriorStarPropTemplate>();
            matchPropTemplate.Add(template.card, temp);
        }

        if (temp.ContainsKey(template.star))
        {
            temp[template.star] = template;
        }
        else
        {
            temp.Add(template.star, template);
        }
    }

    /// <summary>
    /// Returns the exp of each of the card's rows, in the order the inner dictionary enumerates
    /// them. An unknown card gives an empty array.
    /// </summary>
    public static int[] GetStarExpArray(int entry)
    {
        List<int> starExpList = new List<int>();

        Dictionary<int, WarriorStarPropTemplate> map = null;
        matchPropTemplate.TryGetValue(entry, out map);
        if (map == null)
        {
            return starExpList.ToArray();
        }
        foreach (WarriorStarPropTemplate template in map.Values)
        {
            starExpList.Add(template.exp);
        }

        return starExpList.ToArray();
    }

    public static WarriorStarPropTemplate GetProperty(int entry, int star)
    {
        Dictionary<int, WarriorStarPropTemplate> map = null;
        matchPropTemplate.TryGetValue(entry, out map);
        if (map == null)
        {
            return null;
        }

        WarriorStarPropTemplate template = null;
        map.TryGetValue(star, out template);
        return template;
    }

    /// <summary>
    /// An unknown card counts as maxed. Otherwise starLV is compared with the card's highest star,
    /// which starts from 0, so a card with no positive star counts as maxed at any starLV of 0 or
    /// more.
    /// </summary>
    public static bool IsMaxStarLevel(int entry, int starLV)
    {
        Dictionary<int, WarriorStarPropTemplate> map = null;
        matchPropTemplate.TryGetValue(entry, out map);
        if (map == null)
        {
            return true;
        }

        int max = 0;
        foreach (WarriorStarPropTemplate template in map.Values)
        {
            if (template.star > max)
            {
                max = template.star;
            }
        }

        return starLV >= max;
    }

    /// <summary>
    /// Gives how far exp has moved from this star's exp toward the next star's exp. Example: star 2
    /// at 100 exp and star 3 at 300, with exp 150, gives (150 - 100) / 200 = 0.25. No next star, or
    /// a gap of zero or less, gives 0. The result is not clamped, so exp below the lower threshold
    /// gives a negative value.
    /// </summary>
    public static float GetExpBarValue(int entry, int star, int exp)
    {
        WarriorStarPropTemplate temp0 = GetProperty(entry, star);
        WarriorStarPropTemplate temp1 = GetProperty(entry, star + 1);

        if (temp1 == null)
            return 0.0f;

        float minStarExp = temp0 == null ? 0 : temp0.exp;
        float maxStarExp = temp1 == null ? 0 : temp1.exp;
        if (maxStarExp - minStarExp <= 0)
            return 0.0f;

        return (exp - minStarExp) / (maxStarExp - minStarExp);
    }

    /// <summary>
    /// Adds one '1' per owned star, up to warriorMaxStar, then pads with '2' up to the star count
    /// that GetStarByNeedLV allows at lv. Example: warriorMaxStar 5, star 2 and an allowed count of
    /// 4 give "1122". When star is at or above warriorMaxStar no '2' is added, and before any row
    /// is loaded the result is empty.
    /// </summary>
    public static string GetStarLabelText(int entry, int star, int lv)
    {
        string displayString = string.Empty;
        for (int i = 1; i <= warriorMaxStar; i++)
        {
            if (i > star)
            {
                int lvStar = GetStarByNeedLV(entry, lv);
                // Pads only the stars beyond those already shown as '1'; a negative remainder
                // becomes 0.
                lvStar -= displayString.Length;
                if(lvStar < 0)
                {
                    lvStar = 0;
                }
                while(lvStar > 0)
                {
                    displayString += "2";
                    --lvStar;
                }
                break;
            }
            displayString += "1";
        }

        return displayString;
    }

    /// <summary>
    /// Counts the card's rows that have a positive star and a needLV of at most lv, adds one, and
    /// caps the result at warriorMaxStar. An unknown card gives 0. Example: stars 1 to 5 needing
    /// levels 10 to 50, with lv 25, count 2 and return 3.
    /// </summary>
    static int GetStarByNeedLV(int entry, int lv)
    {
        Dictionary<int, WarriorStarPropTemplate> map = null;
        matchPropTemplate.TryGetValue(entry, out map);
        if (map == null)
        {
            return 0;
        }

        int star = 0;
        foreach (WarriorStarPropTemplate template in map.Values)
        {
            if (template.star <= 0 || template.needLV > lv)
            {
                continue;
            }
            star++;
        }
        star = star + 1 > warriorMaxStar ? warriorMaxStar : star + 1;
        return star;
    }
}
