/// <summary>
/// Holds a unit's combat stats as plain public fields, with a factory for default values.
/// </summary>
public class GameUnitCombatData
{
	public float hp;
	public float maxHp;
	public float damage;
	public float armor;
	public float crit;
	public float dodge;
	public float critDmgRatio;
	public int ragePoint;
	public float hpSteal;
	public float dmgPower;
	public float dmgReduction;
	public float armorReduction;
	public float speed;
	public float hit;
	public float finaldmgUp;
	public float finaldmgDown;
	public float Resist;
	public float physicdef;
	public float magicdef;
	public float StormDefence;
	public float StrategyDefence;
	public float NaturalDefence;
	public float CareerDefDec;
	public float lastAttend;
	public bool  isDefault;
	public float weakarmor;
	public float maxWeakarmor;
	public int   BuffDmgUp;
	public int   dodgePoint;

	public GameUnitCombatData()
	{
	}

	/// <summary>
	/// hp and maxHp get float.MaxValue, damage 5, critDmgRatio 1.5 and dodgePoint 3; every other
	/// field, isDefault included, stays zero or false.
	/// </summary>
	public static GameUnitCombatData GetDefault(){
		GameUnitCombatData gd = new GameUnitCombatData();
		gd.hp = float.MaxValue;
		gd.maxHp = float.MaxValue;
		gd.damage = 5;
		gd.critDmgRatio = 1.5f;
		gd.dodgePoint = 3;
		return gd;
	}

}
