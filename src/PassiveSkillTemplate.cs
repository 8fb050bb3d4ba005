/*
 * Passive skill rows, each tying a card and a skill id to a level, a quality requirement and an
 * awakened flag. As rows load, PassiveSkillTemplateData indexes them twice. matchEntryTemplate is
 * keyed by row entry, and the first row loaded wins. matchSkillTemplate is keyed by card id,
 * shifted by AWAKE_BEGIN for awakened rows, and then by skill id, with every level's row in load
 * order. The queries resolve the card key through GetSkillWakenId and then pick, for each skill,
 * the row that fits a quality, a star or a level.
 */
using System;
using System.Collections.Generic;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class PassiveSkillTemplate : ITemplate<int>
{
    public int entry;
    public int card;
    public int skill;
    public int level;
    public int quality;
    public int isWaken;

    public void Init()
    {

    }

    public int GetKey()
    {
        return entry;
    }

    public bool IsWaken()
    {
        // Only the value 1 counts as awakened; any other value is treated as normal.
        return 1 == isWaken;
    }
}

public class PassiveSkillTemplateData : TemplateDict<int, PassiveSkillTemplate>
{
    /// <summary>
    /// The outer key is the card id, or card id + AWAKE_BEGIN for awakened rows. The inner map goes
    /// from skill id to that skill's rows in load order.
    /// </summary>
    private static Dictionary<int, Dictionary<int, List<PassiveSkillTemplate>>> matchSkillTemplate = new Dictionary<int, Dictionary<int, List<PassiveSkillTemplate>>>();
    /// <summary>
    /// Maps row entry to its row. A repeated entry keeps the first row loaded.
    /// </summary>
    private static Dictionary<int, PassiveSkillTemplate> matchEntryTemplate = new Dictionary<int, PassiveSkillTemplate>();

    //觉醒技能编号起始数
    private const int AWAKE_BEGIN = 90000000;
    //觉醒技能与原技能增幅
    public static int GetSkillWakenId(int entry, bool isWaken)
    {
        // Awakened lookups use a separate key range; e.g. card 1001 awakened becomes 90001001.
        // Keys stay distinct only while card ids are below AWAKE_BEGIN.
        return isWaken ? entry + AWAKE_BEGIN : entry;
    }

    protected override void OnRowFinished(PassiveSkillTemplate template)
    {
        base.OnRowFinished(template);

        if (!matchEntryTemplate.ContainsKey(template.entry))
        {
            matchEntryTemplate.Add(template.entry, template);
        }

        // Awakened rows are filed under the shifted card key, so normal and awakened skill sets
        // are kept apart.
        int skillEntry = GetSkillWakenId(template.card, template.IsWaken());

        Dictionary<int, List<PassiveSkillTemplate>> cardDict = null;
        matchSkillTemplate.TryGetValue(skillEntry, out cardDict);
        if (cardDict == null)
        {
            cardDict = new Dictionary<int, List<PassiveSkillTemplate>>();
            matchSkillTemplate.Add(skillEntry, cardDict);
        }

        List<PassiveSkillTemplate> templates = null;
        cardDict.TryGetValue(template.skill, out templates);
        if (templates == null)
        {
            templates = new List<PassiveSkillTemplate>();
            cardDict.Add(template.skill, templates);
        }

        templates.Add(template);
    }

    public static bool IsMaxSkillLevel(int skillEntry, bool isWaken)
    {
        // Finds the row by entry, then compares its level with the highest level among rows of the
        // same card and skill under the requested awakened state. It returns true when the row's
        // level meets or exceeds that highest level. An unknown entry, card or skill gives false.
        // The card key comes from the isWaken argument, not from the row's own flag.
        bool isMax = false;

        PassiveSkillTemplate template = QueryPassiveSkill(skillEntry);
        if (template == null)
        {
            return isMax;
        }

        int wakenSkillEntry = GetSkillWakenId(template.card, isWaken);
        Dictionary<int, List<PassiveSkillTemplate>> cardDict = null;
        matchSkillTemplate.TryGetValue(wakenSkillEntry, out cardDict);
        if (cardDict == null || cardDict.Count <= 0)
        {
            return isMax;
        }

        List<PassiveSkillTemplate> matchTemplates = null;
        cardDict.TryGetValue(template.skill, out matchTemplates);
        if (matchTemplates == null || matchTemplates.Count <= 0)
        {
            return isMax;
        }

        PassiveSkillTemplate maxSkillLevel = null;
        foreach (PassiveSkillTemplate item in matchTemplates)
        {
            if (maxSkillLevel == null || item.level > maxSkillLevel.level)
            {
                maxSkillLevel = item;
            }
        }

        return template.level >= maxSkillLevel.level;
    }

    public static Dictionary<int, int> GetPassiveSkillListByQuality(int entry, int quality, bool isWaken)
    {
        // For each skill of the card, takes the highest-level row whose quality does not exceed
        // the given quality, and maps skill id to that level. On a tie in level, the earliest row
        // loaded wins. Skills with no such row are left out. E.g. rows q1 lv1, q3 lv2 and q5 lv3
        // with quality 4 give level 2.
        Dictionary<int, int> passiveSkillList = new Dictionary<int, int>();

        Dictionary<int, List<PassiveSkillTemplate>> cardDict = null;
        int wakenSkillEntry = GetSkillWakenId(entry, isWaken);
        matchSkillTemplate.TryGetValue(wakenSkillEntry, out cardDict);
        if (cardDict == null || cardDict.Count <= 0)
        {
            return passiveSkillList;
        }

        foreach (List<PassiveSkillTemplate> templates in cardDict.Values)
        {
            PassiveSkillTemplate matchSkill = null;
            foreach (PassiveSkillTemplate temp in templates)
            {
                if (temp.quality > quality)
                {
                    continue;
                }

                if (matchSkill == null || matchSkill.level < temp.level)
                {
                    matchSkill = temp;
                }
            }

            if (matchSkill == null || passiveSkillList.ContainsKey(matchSkill.skill))
            {
                continue;
            }

            passiveSkillList.Add(matchSkill.skill, matchSkill.level);
        }

        return passiveSkillList;
    }

    public static Dictionary<int, int> GetMercenaryTalentListByStar(int entry, int star, bool isWaken)
    {
        // Uses the same selection as GetPassiveSkillListByQuality, but compares the star argument
        // against each row's quality field.
        Dictionary<int, int> passiveSkillList = new Dictionary<int, int>();

        Dictionary<int, List<PassiveSkillTemplate>> cardDict = null;
        int wakenSkillEntry = GetSkillWakenId(entry, isWaken);
        matchSkillTemplate.TryGetValue(wakenSkillEntry, out cardDict);
        if (cardDict == null || cardDict.Count <= 0)
        {
            return passiveSkillList;
        }

        foreach (List<PassiveSkillTemplate> templates in cardDict.Values)
        {
            PassiveSkillTemplate matchSkill = null;
            foreach (PassiveSkillTemplate temp in templates)
            {
                if (temp.quality > star)
                {
                    continue;
                }

                if (matchSkill == null || matchSkill.level < temp.level)
                {
                    matchSkill = temp;
                }
            }

            if (matchSkill == null || passiveSkillList.ContainsKey(matchSkill.skill))
            {
                continue;
            }

            passiveSkillList.Add(matchSkill.skill, matchSkill.level);
        }

        return passiveSkillList;
    }

    public static Dictionary<int, PassiveSkillTemplate> GetPassiveSkillList(int entry, int quality, bool isWaken)
    {
        // Returns whole rows, and can return a skill whose quality is above the limit. Such a row
        // is taken only while nothing is picked yet. A qualifying row replaces the current pick
        // only if its level is higher, so the result depends on load order. E.g. rows q3 lv1 then
        // q5 lv2 with quality 1 give q3 lv1. Rows q1 lv1 then q2 lv2 with quality 2 give q2 lv2.
        Dictionary<int, PassiveSkillTemplate> passiveSkillList = new Dictionary<int, PassiveSkillTemplate>();

        Dictionary<int, List<PassiveSkillTemplate>> cardDict = null;
        int wakenSkillEntry = GetSkillWakenId(entry, isWaken);
        matchSkillTemplate.TryGetValue(wakenSkillEntry, out cardDict);
        if (cardDict == null || cardDict.Count <= 0)
        {
            return passiveSkillList;
        }

        foreach (List<PassiveSkillTemplate> templates in cardDict.Values)
        {
            PassiveSkillTemplate matchSkill = null;
            foreach (PassiveSkillTemplate temp in templates)
            {
                if (matchSkill == null && temp.quality > quality)
                {
                    matchSkill = temp;
                }
                else if (temp.quality <= quality)
                {
                    if (matchSkill == null || matchSkill.level < temp.level)
                    {
                        matchSkill = temp;
                    }
                    
                }
            }

            if (matchSkill == null || passiveSkillList.ContainsKey(matchSkill.skill))
            {
                continue;
            }

            passiveSkillList.Add(matchSkill.skill, matchSkill);
        }

        return passiveSkillList;
    }

    public static PassiveSkillTemplate GetPassiveSkill(int card, int entry, int level, bool isWaken)
    {
        // Here entry is a skill id, not a row entry. Returns the first row for the card's skill
        // whose level matches exactly, or null when the card, skill or level is missing.
        Dictionary<int, List<PassiveSkillTemplate>> cardDict = null;
        int wakenSkillEntry = GetSkillWakenId(card, isWaken);
        matchSkillTemplate.TryGetValue(wakenSkillEntry, out cardDict);
        if (cardDict == null || cardDict.Count <= 0)
        {
            return null;
        }

        List<PassiveSkillTemplate> list = null;
        cardDict.TryGetValue(entry, out list);
        if (list == null || list.Count <= 0)
        {
            return null;
        }

        foreach (var item in list)
        {
            if (item.level != level)
            {
                continue;
            }

            return item;
        }

        return null;
    }

    public static PassiveSkillTemplate QueryPassiveSkill(int skillEntry)
    {
        // Looks the row entry up in matchEntryTemplate, returning null when it is absent.
        PassiveSkillTemplate template = null;
        matchEntryTemplate.TryGetValue(skillEntry, out template);
        return template;
    }
}
