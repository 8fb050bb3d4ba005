/*
 * Gives units around the caster a property modifier by spawning a SimpleAuraTotem that carries a
 * ModPropAura with this passive's modField and modValue. The totem follows the caster's transform
 * and targets units of targetType within radius. OnUnapply destroys it.
 */
using UnityEngine;
public class ModPropAuraPassiveSpell : MultiLevelPassiveSpell
{
	/* Fields */
	public TotemTargetType targetType = TotemTargetType.Friend;
	public PropModField modField;
	public FormulaFloat modValue;
	public FormulaFloat radius;
	private SimpleAuraTotem auraTotem;

	/* Methods */
	public ModPropAuraPassiveSpell ()
	{
	}

	public override void Init (GameUnit caster)
	{
		base.Init (caster);
		this.InitFormulaFloat (this.modValue);
	}

	protected override void OnApply ()
	{
		// The totem is placed at this component's position and then kept on the caster by
		// TotemFollowTarget.
		this.auraTotem = TotemUtility.CreateTotem<SimpleAuraTotem> (0, this.transform.position);
		ModPropAura auraEffect = this.auraTotem.gameObject.AddComponent<ModPropAura> ();
		auraEffect.modField = this.modField;
		auraEffect.value = this.modValue;
		this.auraTotem.auraEffect = auraEffect;
		this.auraTotem.source = this.GetComponent<GameUnit> ();
		this.auraTotem.totemTarget = this.targetType;
		this.auraTotem.lifetime = float.MaxValue;
		this.auraTotem.radius = this.radius;
		TotemFollowTarget follow = this.auraTotem.gameObject.AddComponent<TotemFollowTarget> ();
		follow.target = this.caster.transform;
	}

	protected override void OnUnapply ()
	{
		if (this.auraTotem != null) {
			GameObject.Destroy (this.auraTotem.gameObject);
			this.auraTotem = null;
		}
	}
}
