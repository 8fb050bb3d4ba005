/*
 * Abstract component that subclasses implement to answer a yes-or-no test about a caster unit.
 */
using UnityEngine;

public abstract class PassiveSpellConditionBase : MonoBehaviour
{
	public abstract bool Check (GameUnit caster);

}
