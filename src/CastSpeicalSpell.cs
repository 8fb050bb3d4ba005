/*
 * Casts one of a set of special spells by index on command, after first interrupting whatever the
 * unit is casting.
 */
using UnityEngine;

public class CastSpeicalSpell : MonoBehaviour {

    public NormalSpellBase[] CastSpell;

    public void CastSpecialSkill(int idx)
    {
        if (CastSpell == null)
            return;

        if (CastSpell.Length <= 0)
            return;

        GameUnit cs = gameObject.GetComponent<GameUnit>();
        if (cs != null)
        {
            cs.InterruptCurrentSpell();

            // The interrupt above runs even when idx is too large or the slot is empty; in that
            // case nothing new is cast.
            if (idx >= CastSpell.Length || CastSpell[idx] == null)
                return;

            CastSpell[idx].Cast(null);   //idx技能
        }
    }
}
