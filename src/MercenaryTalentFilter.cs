/*
 * Turns passive spells on or off per entry, according to a map from entry id to level. Awake
 * copies each entry's spell into savedPassiveSpell. ClearUnusable then works on passiveSpell in
 * place.
 */
using System.Collections.Generic;
using UnityEngine;

public class MercenaryTalentFilter : MonoBehaviour
{
    public MercenaryTalentFilterEntry[] entries;

    public MercenaryTalentFilter()
    {
    }

    private void Awake()
    {
        foreach (MercenaryTalentFilterEntry entry in this.entries)
        {
            entry.savedPassiveSpell = entry.passiveSpell;
        }
    }

    /// <summary>
    /// An entry with a positive level in the map gets that level and is enabled. A missing id or a
    /// level of 0 or less disables the spell and nulls the reference, so later calls skip that
    /// entry. For example, the map {5: 0} disables and clears entry 5 for good.
    /// </summary>
    public void ClearUnusable(Dictionary<int, int> levelMap)
    {
        int level;
        foreach (MercenaryTalentFilterEntry entry in this.entries)
        {
            if (entry.passiveSpell != null)
            {
                if (levelMap.TryGetValue(entry.entry, out level) && level > 0)
                {
                    entry.passiveSpell.level = level;
                    entry.passiveSpell.enablePassiveSpell = true;
                }
                else
                {
                    entry.passiveSpell.enablePassiveSpell = false;
                    entry.passiveSpell = null;
                }
            }
        }
    }
}

[System.Serializable]
public class MercenaryTalentFilterEntry
{
    public int entry;
    public MultiLevelPassiveSpell passiveSpell;
    [System.NonSerialized]
    public MultiLevelPassiveSpell savedPassiveSpell;
}
