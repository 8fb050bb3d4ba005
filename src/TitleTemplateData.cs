/*
 * Maps title levels to rows and finds the highest title that a player's exp, star counts, quality
 * counts, mount rank and wing rank reach. OnRowFinished fills matchTemplate and maxLevel. GetTitle
 * scans GetAll and looks up the level it reaches through GetTitleByLevel.
 */
using System.Collections.Generic;
using UnityEngine;

public class TitleTemplateData : TemplateDict<int, TitleTemplate>
{
    static Dictionary<int, TitleTemplate> matchTemplate = new Dictionary<int, TitleTemplate>();

    /// <summary>
    /// The highest level seen in any loaded row; 0 before any row.
    /// </summary>
    public static int maxLevel
    {
        get;
        private set;
    }

    protected override void OnRowFinished(TitleTemplate template)
    {
        base.OnRowFinished(template);

        if (template.level >= maxLevel)
        {
            maxLevel = template.level;
        }

        TitleTemplate temp = null;
        // A later row with the same level replaces the earlier one.
        matchTemplate.TryGetValue(template.level, out temp);
        if (temp == null)
        {
            matchTemplate.Add(template.level, template);
        }
        else
        {
            matchTemplate[template.level] = template;
        }
    }

    public static TitleTemplate GetTitleByLevel(int level)
    {
        TitleTemplate temp = null;
        matchTemplate.TryGetValue(level, out temp);
        return temp;
    }

    /// <summary>
    /// Null arrays give null. The scan stops at the first row in GetAll order that fails any check,
    /// so the result is the level of the last row that passed before it. If the first row fails,
    /// level stays 0 and the lookup returns a level-0 row, or null if there is none.
    /// </summary>
    public static TitleTemplate GetTitle(int exp, int[] starCount, int[] qualCount, int mountRank, int wingRank)
    {
        if (starCount == null || qualCount == null)
        {
            return null;
        }

        TitleTemplate[] temps = GetAll();
        int level = 0;
        for (int i = 0; i < temps.Length; ++i)
        {
            TitleTemplate temp = temps[i];

            if (exp < temp.exp)
            {
                break;
            }

            // The value at index needStar - 1 must reach starCount, and an index past the end of
            // the array also stops the scan. Example: needStar 3 with a two-element array stops
            // here.
            if (temp.needStar - 1 >= starCount.Length || temp.starCount > starCount[temp.needStar - 1])
            {
                break;
            }

            if (temp.needQual - 1 >= qualCount.Length || temp.qualCount > qualCount[temp.needQual - 1])
            {
                break;
            }

            if (temp.mount > mountRank)
            {
                break;
            }

            if (temp.wing > wingRank)
            {
                break;
            }

            level = temp.level;
        }

        return GetTitleByLevel(Mathf.Min(level, maxLevel));
    }
}
