/*
 * Snapshots each talent's passive spell in Awake. ClearUnusable then enables the spells that have
 * a positive level in the map, and disables and drops the rest.
 */
using UnityEngine;
using System.Collections.Generic;

public class TalentFilter : MonoBehaviour {

	public TalentFilterEntry[] entries;

	void Awake()
	{
		foreach(TalentFilterEntry entry in this.entries)
		{
			entry.savedPassiveSpell = entry.passiveSpell;
		}
	}

    public void ClearUnusable(Dictionary<int, int> levelMap)
    {
		int level;
		foreach(TalentFilterEntry entry in this.entries)
		{
			if(entry.passiveSpell != null)
			{
				if(levelMap.TryGetValue(entry.entry, out level) && level > 0)
				{
					entry.passiveSpell.level = level;
					entry.passiveSpell.enablePassiveSpell = true;
				}
				else
				{
					// Dropping the reference means later calls skip this entry, while
					// savedPassiveSpell still holds the spell.
					entry.passiveSpell.enablePassiveSpell = false;
					entry.passiveSpell = null;
				}
			}
		}
    }
}
