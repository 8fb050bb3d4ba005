/*
 * Holds one card's stats at one star: base values, per-stat gains, the exp and level required, and
 * the stars consumed. Rows are keyed by entry, while WarriorStarPropTemplateData indexes them by
 * card and star.
 */
using System;
using AssetManager;
using GameDataSet;

[Serializable]
[ConfigStructAttr]
public class WarriorStarPropTemplate:ITemplate<int>
{
    public int entry;
    public int card;
    public int star;
    public int consumeStars;
    public int exp;
    public int needLV;
	public float rate;

    public float maxHp;
    public float damage;
    public float armor;
    public float crit;
    public float critDmgRatio;
    public float dodge;

    public float maxHpGain;
    public float damageGain;
    public float armorGain;
    public float critGain;
    public float critDmgRatioGain;
    public float dodgeGain;

    public string desc;

    public void Init()
    {
    }

    public int GetKey()
    {
        return this.entry;
    }
}
