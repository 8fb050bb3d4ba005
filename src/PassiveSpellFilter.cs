/*
 * Keeps a snapshot of each entry's passive spell from Awake. ClearUnusable rebuilds the active set
 * from that snapshot against a map from entry id to level, so the filter can be applied again with
 * a different map.
 */
using System.Collections.Generic;
using UnityEngine;

public class PassiveSpellFilter : MonoBehaviour
{
    public PassiveSpellFilterEntry[] entries;

    public PassiveSpellFilter()
    {
    }

    private void Awake()
    {
        foreach (PassiveSpellFilterEntry entry in this.entries)
        {
            entry.savedPassiveSpell = entry.passiveSpell;
        }
    }

    /// <summary>
    /// Each entry restarts from its saved spell first. For example, a call with {3: 0} drops entry
    /// 3, and a later call with {3: 2} brings it back at level 2. Dropped entries are only unlinked
    /// here; their enablePassiveSpell is left as it was.
    /// </summary>
    public void ClearUnusable(Dictionary<int, int> levelMap)
    {
        int level;
        foreach (PassiveSpellFilterEntry entry in this.entries)
        {
            entry.passiveSpell = entry.savedPassiveSpell;
            if (entry.passiveSpell != null && levelMap.TryGetValue(entry.entry, out level) && (level > 0))
            {
                entry.passiveSpell.level = level;
                entry.passiveSpell.enablePassiveSpell = true;
            }
            else
            {
                entry.passiveSpell = null;
            }
        }
    }
}

[System.Serializable]
public class PassiveSpellFilterEntry
{
    public int entry;
    public MultiLevelPassiveSpell passiveSpell;
    [System.NonSerialized]
    public MultiLevelPassiveSpell savedPassiveSpell;
}
