/*
 * Test component whose context-menu commands either initialise the assigned spell with this
 * GameObject's GameUnit and cast it at target, or play the unit's "Hit" weapon animation.
 */
using UnityEngine;

public class SpellTest : MonoBehaviour
{
    public NormalSpellBase spell;
    public GameUnit target;
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    [ContextMenu("Play Once")]
    public void PlayOnce()
    {
        GameUnit caster = gameObject.GetComponent<GameUnit>();
        if (caster != null && spell != null)
        {
            spell.Init(caster);
        }
        // Cast still runs when no GameUnit is attached, in which case Init is skipped.
        if (spell != null)
        {
            spell.Cast(target);
        }
    }

    [ContextMenu("PlayWeaponAnimator")]
    public void PlayWeaponAnimator()
    {
        GameUnit caster = gameObject.GetComponent<GameUnit>();
        if (caster != null)
        {
            caster.PlayWeaponAnimation("Hit");
        }
    }

}
