/*
 * Turns on showWarning once, at Start, for every spell in the assigned array.
 */
using UnityEngine;

public class ShowSpellWarning : MonoBehaviour
{
    public NormalSpellBase[] spells;

    public ShowSpellWarning()
    {
    }

    private void Start()
    {
        foreach (NormalSpellBase spell in this.spells)
        {
            spell.showWarning = true;
        }
    }
}
