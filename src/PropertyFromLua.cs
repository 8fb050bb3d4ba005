/*
 * Flattens a CreatureCombatPropTemplate into plain stat fields under other names through the
 * static OutputProperty, e.g. armor becomes PhysicDefence and magicdef becomes MagicDefence.
 */
using UnityEngine;
using LuaInterface;

public class PropertyFromLua
{
    public float HP;
    public float Damage;
    public float PhysicDefence;
    public float MagicDefence;
    public float Hit;
    public float Dodge;
    public float Crit;
    public float Resist;
    public float CritDmg;
    public float DmgUp;
    public float DmgDown;
    public float DmgPercentUp;
    public float DmgPercentDown;
    public float curHP;
    public int BuffDmgUp;
    public float StormDefence;
    public float StrategyDefence;
    public float NaturalDefence;
    public float CareerDefDec;

    public PropertyFromLua()
    {
        curHP = -1;
    }

    /// <summary>
    /// Returns null for a null template. Otherwise it copies the template stats and starts curHP at
    /// the full maxHp instead of the constructor's -1. DmgUp, DmgDown, DmgPercentUp, DmgPercentDown
    /// and BuffDmgUp are set to 0 whatever the template holds.
    /// </summary>
    public static PropertyFromLua OutputProperty(CreatureCombatPropTemplate template)
    {
        PropertyFromLua pro = new PropertyFromLua();
        if (null == template)
        {
            return null;
        }

        pro.HP = template.maxHp;
        pro.Damage = template.damage;
        pro.PhysicDefence = template.armor;
        pro.MagicDefence = template.magicdef;
        pro.Hit = template.hit;
        pro.Dodge = template.dodge;
        pro.Crit = template.crit;
        pro.Resist = template.resist;
        pro.CritDmg = template.critDmgRatio;
        pro.DmgUp = 0;
        pro.DmgDown = 0;
        pro.DmgPercentUp = 0;
        pro.DmgPercentDown = 0;
        pro.curHP = template.maxHp;
        pro.BuffDmgUp = 0;

        pro.StormDefence = template.StormDefence;
        pro.StrategyDefence = template.StrategyDefence;
        pro.NaturalDefence = template.NaturalDefence;
        pro.CareerDefDec = template.CareerDefDec;

        return pro;
    }
}
