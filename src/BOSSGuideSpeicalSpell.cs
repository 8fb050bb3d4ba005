/*
 * Holds a creature's turn from the moment it starts. On request, it makes the creature cast one
 * spell at the first non-boss creature found, then gives the turn back. During the cast the
 * creature is moved to the MainPlayer team, and the coroutine waits for isSpellProcessing to clear
 * before returning it to the Creature team.
 */
using UnityEngine;
using System.Collections;

public class BOSSGuideSpeicalSpell : MonoBehaviour {

    public NormalSpellBase CastSpell;

    // Use this for initialization
    void Start()
    {
        Creature cs = gameObject.GetComponent<Creature>();
        cs.isPauseTurn = true;
    }

    /// <summary>
    /// 召唤其他不是boss 的角色，让这些角色把自己杀死
    /// </summary>
    public void CallKillCreature()
    {
        if (CastSpell == null)
            return;
        StartCoroutine(StartCallKillCreature());
    }

    IEnumerator StartCallKillCreature()
    {
        Creature cs = gameObject.GetComponent<Creature>();
        if (cs == null)
            yield break ;

        cs.team = (int)CombatUnitTeams.MainPlayer;
        Creature target = null;

        // FindObjectsOfType returns creatures in no set order, so which non-boss is picked is not
        // fixed; if none exists, target stays null and is still passed to Cast.
        Creature[] css = FindObjectsOfType<Creature>();
        foreach(Creature c in css)
        {
            if (c.IsBoss)
                continue;
            target = c;
            break;
        }

        CastSpell.Cast(target);

        // Polls once per frame; the team and the pause flag stay changed until the spell finishes.
        while (cs.isSpellProcessing)
        {
            yield return null;
        }
        
        cs.team = (int)CombatUnitTeams.Creature;
        cs.isPauseTurn = false;  //恢复
        yield return null;
    }
}
