/*
 * Holds a unit's combat stats as public float fields, with the arithmetic and export steps built
 * on them. The +, - and * operators change their left operand in place. The copy constructor gives
 * an independent copy to work on. PowerRateProperty lazily builds one shared table of factors from
 * ConstantTemplateData. trimProperty produces a display-rounded copy, and GetValidData turns the
 * positive stats into ValidProperty entries tagged with a PropertyType.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pairs one stat kind with its value as GetValidData emits it, already truncated or scaled for
/// display.
/// </summary>
public class ValidProperty
{
    public PropertyType eType;
    public float fData;

    public ValidProperty(PropertyType type, float data)
    {
        eType = type;
        fData = data;
    }
}

public class Property
{
    /// <summary>
    /// Cache for PowerRateProperty; it is null until the first call and is then reused by every
    /// later call.
    /// </summary>
    static Property powerRate;

    public int entry;  
    
	public float maxHP;
    public float damage;
    public float armor;
    public float crit;
    public float hit;
    public float dodge;
    public float speed;
    public float critDmgRatio;

    public float ragePoint;
    public float inviteFightTime;
    public float cooldown;
    public float hpRechange;
    public float hpSteal;
    public float dmgPower;
    public float dmgReduction;
    public float armorReduction;
    public float FinalDmgUp;
    public float FinalDmgDown;
    public float Resist;

    public float PhysicDef;
    public float MagicDef;

    public float StormDefence;
    public float StrategyDefence;
    public float NaturalDefence;
    public float CareerDefDec;

	/// <summary>
	/// Set to -1 by the parameterless constructor rather than 0; the copy constructor carries it
	/// over, the operators never touch it, and trimProperty results keep -1.
	/// </summary>
	public float curHP;
    public int BuffDmgUp;
	public Property ()
	{
		curHP = -1;
	}

	/// <summary>
	/// Copies every field one by one, including entry, curHP and BuffDmgUp, so a caller can apply
	/// the mutating operators to the copy without changing pro; a null pro throws
	/// NullReferenceException.
	/// </summary>
	public Property (Property pro)
	{
		entry = pro.entry;
		maxHP = pro.maxHP;
		damage = pro.damage;
		armor = pro.armor;
		crit = pro.crit;
		hit = pro.hit;
		dodge = pro.dodge;
		speed = pro.speed;
		critDmgRatio = pro.critDmgRatio;
		ragePoint = pro.ragePoint;
		inviteFightTime = pro.inviteFightTime;
		cooldown = pro.cooldown;
		hpRechange = pro.hpRechange;
		hpSteal = pro.hpSteal;
		dmgPower = pro.dmgPower;
		dmgReduction = pro.dmgReduction;
		armorReduction = pro.armorReduction;
		FinalDmgUp = pro.FinalDmgUp;
		FinalDmgDown = pro.FinalDmgDown;
		Resist = pro.Resist;
		PhysicDef = pro.PhysicDef;
		MagicDef = pro.MagicDef;

		StormDefence = pro.StormDefence;
		StrategyDefence = pro.StrategyDefence;
		NaturalDefence = pro.NaturalDefence;
		CareerDefDec = pro.CareerDefDec;

		curHP = pro.curHP;
        BuffDmgUp = pro.BuffDmgUp;
	}

    /// <summary>
    /// Factors are read from ConstantTemplateData only on the first call and then cached, so later
    /// changes to those constants are not picked up. Fields without a factor, such as hit, Resist
    /// and the defence fields, stay 0, and curHP stays -1. Callers share the returned instance, so
    /// passing it as the left operand of +, - or * would change the cache.
    /// </summary>
    public static Property PowerRateProperty()
    {
        if (null == powerRate)
        {
            powerRate = new Property();
            powerRate.maxHP = ConstantTemplateData.GetValue("MAXHP_FACTOR");
            powerRate.damage = ConstantTemplateData.GetValue("DAMAGE_FACTOR");
            powerRate.armor = ConstantTemplateData.GetValue("ARMOR_FACTOR");
            powerRate.crit = ConstantTemplateData.GetValue("CRIT_FACTOR");
            powerRate.dodge = ConstantTemplateData.GetValue("DODGE_FACTOR");
            powerRate.speed = ConstantTemplateData.GetValue("SPEED_FACTOR");
            powerRate.critDmgRatio = ConstantTemplateData.GetValue("CRITDMGRATIO_FACTOR");
            powerRate.ragePoint = ConstantTemplateData.GetValue("RAGEPOINT_FACTOR");
            powerRate.hpRechange = ConstantTemplateData.GetValue("HPRECHANGE_FACTOR");
            powerRate.hpSteal = ConstantTemplateData.GetValue("HPSTEAL_FACTOR");
            powerRate.dmgPower = ConstantTemplateData.GetValue("DMGPOWER_FACTOR");
            powerRate.dmgReduction = ConstantTemplateData.GetValue("DMGREDUCTION_FACTOR");
            powerRate.armorReduction = ConstantTemplateData.GetValue("ARMORREDUCTION_FACTOR");
            powerRate.cooldown = ConstantTemplateData.GetValue("COOLDOWN_FACTOR");
        }

        return powerRate;
    }

	/// <summary>
	/// Builds a new Property for display. Count-like stats are truncated toward zero by the int
	/// cast, e.g. maxHP 1234.9 becomes 1234. Ratio stats are formatted with two decimals and parsed
	/// back, e.g. crit 0.126 becomes 0.13. entry, ragePoint, inviteFightTime, cooldown and
	/// BuffDmgUp are not copied and stay 0, and curHP stays -1.
	/// </summary>
	public Property trimProperty()
	{
		Property pro = new Property();
		pro.maxHP = (int)maxHP;
		pro.damage = (int)damage;
		pro.armor = (int)armor;
		pro.crit = float.Parse (crit.ToString ("#0.00"));
		pro.hit = (int)hit;
        pro.Resist = (int)Resist;
        pro.FinalDmgUp = (int)FinalDmgUp;
        pro.FinalDmgDown = (int)FinalDmgDown;
        pro.PhysicDef = (int)PhysicDef;
        pro.MagicDef = (int)MagicDef;
        pro.StormDefence = (int)StormDefence;
        pro.StrategyDefence = (int)StrategyDefence;
        pro.NaturalDefence = (int)NaturalDefence;
        pro.CareerDefDec = (int)CareerDefDec;
		pro.dodge = float.Parse (dodge.ToString ("#0.00"));
		pro.critDmgRatio = float.Parse (critDmgRatio.ToString ("#0.00"));
		pro.speed = float.Parse (speed.ToString ("#0.00"));
		pro.hpRechange = float.Parse (hpRechange.ToString ("#0.00"));
		pro.hpSteal = float.Parse (hpSteal.ToString ("#0.00"));
		pro.dmgPower = float.Parse (dmgPower.ToString ("#0.00"));
		pro.dmgReduction = float.Parse (dmgReduction.ToString ("#0.00"));
		pro.armorReduction = float.Parse (armorReduction.ToString ("#0.00"));
		return pro;
	}

    /// <summary>
    /// Labels some stats by other names: ragePoint as anger, inviteFightTime as friendTime,
    /// cooldown as switchColddown, hpSteal as hpStolen and armorReduction as armorDec. entry, curHP
    /// and BuffDmgUp are not listed, and the string ends with a trailing comma and space.
    /// </summary>
    public override string ToString()
    {
        string str = "maxHP: " + maxHP.ToString() + ", ";
        str += "damage: " + damage.ToString() + ", ";
        str += "armor: " + armor.ToString() + ", ";
        str += "crit: " + crit.ToString() + ", ";
        str += "hit: " + hit.ToString() + ", ";
        str += "dodge: " + dodge.ToString() + ", ";
        str += "speed: " + speed.ToString() + ", ";
        str += "critDmgRatio: " + critDmgRatio.ToString() + ", ";
        str += "anger: " + ragePoint.ToString() + ", ";
        str += "friendTime: " + inviteFightTime.ToString() + ", ";
        str += "switchColddown: " + cooldown.ToString() + ", ";
        str += "hpRechange: " + hpRechange.ToString() + ", ";
        str += "hpStolen: " + hpSteal.ToString() + ", ";
        str += "armorDec: " + armorReduction.ToString() + ", ";
        str += "dmgPower: " + dmgPower.ToString() + ", ";
        str += "dmgReduction: " + dmgReduction.ToString() + ", ";
        str += "FinalDmgUp: " + FinalDmgUp.ToString() + ", ";
        str += "FinalDmgDown: " + FinalDmgDown.ToString() + ", ";
        str += "Resist: " + Resist.ToString() + ", ";
        str += "PhysicDef: " + PhysicDef.ToString() + ", ";
        str += "MagicDef: " + MagicDef.ToString() + ", ";

        str += "StormDefence: " + StormDefence.ToString() + ", ";
        str += "StrategyDefence: " + StrategyDefence.ToString() + ", ";
        str += "NaturalDefence: " + NaturalDefence.ToString() + ", ";
        str += "CareerDefDec: " + CareerDefDec.ToString() + ", ";
        return str;
    }

    /// <summary>
    /// Appends one entry for each stat whose test passes, in a fixed order starting with HP, damage
    /// and armor. valids must already be a list, because the method only adds to it and never
    /// clears it. Two tests are used. Most stats are truncated to int first, so a value between 0
    /// and 1 is skipped. FinalDmgUp, FinalDmgDown, critDmgRatio, dmgPower, dmgReduction, Resist,
    /// the defence fields and CareerDefDec pass with any positive value.
    /// </summary>
    public void GetValidData(ref List<ValidProperty> valids)
    {
        if ((int)maxHP > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_HP, (int)maxHP));
        }
        if ((int)damage > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_Damage, (int)damage));
        }
        if ((int)armor > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_Armor, (int)armor));
        }
        // The test truncates but the stored value does not: crit 1.75 passes as 1 and is stored as
        // 1.75, while crit 0.75 is dropped; hit and hpSteal below behave the same way.
        if ((int)crit > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_Critical, crit));
        }
        if ((int)hit > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_Hit, hit));
        }

        if (FinalDmgUp > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_FinaldmgUp, FinalDmgUp));
        }

        if (FinalDmgDown > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_FinaldmgDown, FinalDmgDown));
        }

        // Ratio stats are scaled by 100 for display, e.g. critDmgRatio 0.5 passes the raw test and
        // is stored as 50; dmgPower and dmgReduction below are scaled the same way.
        if (critDmgRatio > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_CritDmg, critDmgRatio * 100));
        }
        // From here, truncated stats store the truncated value, as HP, damage and armor do, e.g.
        // dodge 12.9 is stored as 12.
        if ((int)dodge > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_Dodge, (int)dodge));
        }
        if ((int)speed > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_Speed, (int)speed));
        }
        if ((int)ragePoint > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_Rage, (int)ragePoint));
        }
        if ((int)inviteFightTime > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_FightTime, (int)inviteFightTime));
        }
        if ((int)cooldown > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_Cooldown, (int)cooldown));
        }
        if ((int)hpRechange > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_hpRechange, (int)hpRechange));
        }
        if ((int)hpSteal > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_hpStolen, hpSteal));
        }
        if (dmgPower > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_dmgUp, dmgPower * 100));
        }
        if (dmgReduction > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_dmgDown, dmgReduction * 100));
        }
        if ((int)armorReduction > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_ArmorDec, (int)armorReduction));
        }

        if (Resist > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_Resist, Resist));
        }

        if(PhysicDef > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_PhysicDef, PhysicDef));
        }

        if(MagicDef > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_MagicDef, MagicDef));
        }

        if (StormDefence > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_StormDefence, StormDefence));
        }

        if (StrategyDefence > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_StrategyDefence, StrategyDefence));
        }

        if (NaturalDefence > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_NaturalDefence, NaturalDefence));
        }

        if (CareerDefDec > 0)
        {
            valids.Add(new ValidProperty(PropertyType.Type_CareerDefDec, CareerDefDec));
        }
    }

    #region System
    /// <summary>
    /// Adds prop2 into prop1 field by field and returns prop1 itself, so a + b changes a and the
    /// result is the same object; entry, curHP and inviteFightTime keep their old values. Use the
    /// copy constructor first when the left value must be kept.
    /// </summary>
    public static Property operator +(Property prop1, Property prop2)
    {
        prop1.maxHP += prop2.maxHP;
        prop1.damage += prop2.damage;
        prop1.armor += prop2.armor;
        prop1.crit += prop2.crit;
        prop1.hit += prop2.hit;
        prop1.dodge += prop2.dodge;
        prop1.speed += prop2.speed;
        prop1.critDmgRatio += prop2.critDmgRatio;
        prop1.ragePoint += prop2.ragePoint;
        prop1.cooldown += prop2.cooldown;
        prop1.hpRechange += prop2.hpRechange;
        prop1.hpSteal += prop2.hpSteal;
        prop1.dmgPower += prop2.dmgPower;
        prop1.dmgReduction += prop2.dmgReduction;
        prop1.armorReduction += prop2.armorReduction;
        prop1.FinalDmgUp += prop2.FinalDmgUp;
        prop1.FinalDmgDown += prop2.FinalDmgDown;
        prop1.Resist += prop2.Resist;
        prop1.PhysicDef += prop2.PhysicDef;
        prop1.MagicDef += prop2.MagicDef;
        prop1.StormDefence += prop2.StormDefence;
        prop1.StrategyDefence += prop2.StrategyDefence;
        prop1.NaturalDefence += prop2.NaturalDefence;
        prop1.CareerDefDec += prop2.CareerDefDec;
        prop1.BuffDmgUp += prop2.BuffDmgUp;

        return prop1;
    }

    /// <summary>
    /// Mirrors operator +: subtracts in place on prop1, returns it and skips the same fields;
    /// results can go negative, and GetValidData then leaves them out.
    /// </summary>
    public static Property operator -(Property prop1, Property prop2)
    {
        prop1.maxHP -= prop2.maxHP;
        prop1.damage -= prop2.damage;
        prop1.armor -= prop2.armor;
        prop1.crit -= prop2.crit;
        prop1.hit -= prop2.hit;
        prop1.dodge -= prop2.dodge;
        prop1.speed -= prop2.speed;
        prop1.critDmgRatio -= prop2.critDmgRatio;
        prop1.ragePoint -= prop2.ragePoint;
        prop1.cooldown -= prop2.cooldown;
        prop1.hpRechange -= prop2.hpRechange;
        prop1.hpSteal -= prop2.hpSteal;
        prop1.dmgPower -= prop2.dmgPower;
        prop1.dmgReduction -= prop2.dmgReduction;
        prop1.armorReduction -= prop2.armorReduction;
        prop1.FinalDmgUp -= prop2.FinalDmgUp;
        prop1.FinalDmgDown -= prop2.FinalDmgDown;
        prop1.Resist -= prop2.Resist;
        prop1.PhysicDef -= prop2.PhysicDef;
        prop1.MagicDef -= prop2.MagicDef;
        prop1.StormDefence -= prop2.StormDefence;
        prop1.StrategyDefence -= prop2.StrategyDefence;
        prop1.NaturalDefence -= prop2.NaturalDefence;
        prop1.CareerDefDec -= prop2.CareerDefDec;
        prop1.BuffDmgUp -= prop2.BuffDmgUp;

        return prop1;
    }

    /// <summary>
    /// Applies prop2 as percentage bonuses to prop1 in place. Each covered field grows by prop2's
    /// value in percent, e.g. damage 200 with prop2.damage 15 becomes 200 + 200 * 0.15 = 230, and a
    /// negative percent shrinks it. A prop2 field of 0 leaves the matching field unchanged. speed,
    /// ragePoint, cooldown, hpRechange, hpSteal, armorReduction, inviteFightTime and BuffDmgUp are
    /// never touched.
    /// </summary>
    public static Property operator *(Property prop1, Property prop2)
    {
        prop1.maxHP += prop1.maxHP * (prop2.maxHP * 0.01f);
        prop1.damage += prop1.damage * (prop2.damage * 0.01f);
        prop1.armor += prop1.armor * (prop2.armor * 0.01f);
        prop1.crit += prop1.crit * (prop2.crit * 0.01f);

        prop1.critDmgRatio += prop1.critDmgRatio * (prop2.critDmgRatio * 0.01f);
        prop1.hit += prop1.hit * (prop2.hit * 0.01f);
        prop1.dodge += prop1.dodge * (prop2.dodge * 0.01f);
        prop1.dmgPower += prop1.dmgPower * (prop2.dmgPower * 0.01f);
        prop1.dmgReduction += prop1.dmgReduction * (prop2.dmgReduction * 0.01f);
        prop1.FinalDmgUp += prop1.FinalDmgUp * (prop2.FinalDmgUp * 0.01f);
        prop1.FinalDmgDown += prop1.FinalDmgDown * (prop2.FinalDmgDown * 0.01f);
        prop1.Resist += prop1.Resist * (prop2.Resist * 0.01f);

        prop1.PhysicDef += prop1.PhysicDef * (prop2.PhysicDef * 0.01f);
        prop1.MagicDef += prop1.MagicDef * (prop2.MagicDef * 0.01f);

        prop1.StormDefence += prop1.StormDefence * (prop2.StormDefence * 0.01f);
        prop1.StrategyDefence += prop1.StrategyDefence * (prop2.StrategyDefence * 0.01f);
        prop1.NaturalDefence += prop1.NaturalDefence * (prop2.NaturalDefence * 0.01f);
        prop1.CareerDefDec += prop1.CareerDefDec * (prop2.CareerDefDec * 0.01f);
        return prop1;
    }
    #endregion
}
