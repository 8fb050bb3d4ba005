/*
 * Holds the rows of the active skill table, keyed by entry. As each row finishes loading, it is
 * also filed under its card, so queries can find a card's skill by type and awakened state. A
 * skill counts as active once the card's quality reaches the row's quality.
 */
using System;
using System.Collections.Generic;
using GameDataSet;

[Serializable]
[ConfigStructAttr]
public class ActiveSkillTemplate : ITemplate<int>
{
    public int entry;
    public int card;
    public int waken;
    // 1-based: type 1 is ActiveSkillType 0, and its level is the card's skill level at index 0.
    public int type;
    public int skill;
    public int quality;
    public int lv;

    public void Init()
    {
    }

    public int GetKey()
    {
        return entry;
    }
}


public class ActiveSkillTemplateData : TemplateDict<int, ActiveSkillTemplate>
{
    /// <summary>
    /// This is static, so rows from every loaded table collect here. A row loaded twice is added
    /// twice, and Find then returns the first copy.
    /// </summary>
    static Dictionary<int, List<ActiveSkillTemplate>> cardSpells = new Dictionary<int, List<ActiveSkillTemplate>>();

    protected override void OnRowFinished(ActiveSkillTemplate template)
    {
        List<ActiveSkillTemplate> spells = null;
        if (!cardSpells.TryGetValue(template.card, out spells))
        {
            spells = new List<ActiveSkillTemplate>();
            cardSpells[template.card] = spells;
        }
        spells.Add(template);
    }

    public static List<ActiveSkillTemplate> GetAllSpell(int card, bool isWaken)
    {
        List<ActiveSkillTemplate> spells = null;
        if (!cardSpells.TryGetValue(card, out spells))
        {
            return null;
        }
        // A row counts as awakened only when waken is exactly 1. The result is a new list, which
        // is empty when no row matches.
        return spells.FindAll(s => (s.waken == 1) == isWaken);
    }

    static ActiveSkillTemplate GetSpell(int card, ActiveSkillType skillType, bool isWaken)
    {
        List<ActiveSkillTemplate> spells = GetAllSpell(card, isWaken);
        return spells == null ? null : spells.Find(s => s.type == (int)skillType + 1);
    }

    public static bool IsActiveSpell(int card, int quality, ActiveSkillType skillType, bool isWaken)
    {
        ActiveSkillTemplate spell = GetSpell(card, skillType, isWaken);
        // Equal quality counts: a row at quality 3 is active for a card of quality 3 or more. No
        // matching row gives false.
        return spell != null && spell.quality <= quality;
    }

    public static int GetActiveSpellQuality(int card, ActiveSkillType skillType, bool isWaken)
    {
        ActiveSkillTemplate spell = GetSpell(card, skillType, isWaken);
        return spell == null ? 0 : spell.quality;
    }
}
