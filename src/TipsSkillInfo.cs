/*
 * Holds the data for a skill tip: an active or a passive spell, plus quality, level and a
 * max-level flag. The four-argument constructor leaves passiveInfo null, and
 * GetTipsPassiveSkillInfo builds an instance whose activeInfo is null.
 */
using UnityEngine;

public class TipsSkillInfo
{
    public SpellBase activeInfo;
    public PassiveSpellBase passiveInfo;
    public int quality;
    public int level;
    public bool isMaxLevel;

    public TipsSkillInfo(SpellBase activeSpell, PassiveSpellBase passSpell, int _quality, int lv, bool isMax)
    {
        activeInfo = activeSpell;
        passiveInfo = passSpell;
        quality = _quality;
        level = lv;
        isMaxLevel = isMax;
    }

    public TipsSkillInfo(SpellBase activeSpell, int _quality, int lv, bool isMax)
    {
        activeInfo = activeSpell;
        quality = _quality;
        level = lv;
        isMaxLevel = isMax;
    }

    public static TipsSkillInfo GetTipsPassiveSkillInfo(PassiveSpellBase passSpell, int _quality, int lv, bool isMax)
    {
        return new TipsSkillInfo(null, passSpell, _quality, lv, isMax);
    }
}
