/*
 * Keeps a unit's spell loadout in six spell slots, each paired with an integer skill entry id.
 * Awake removes basic spells from the slots, copies what remains into the non-serialized saved
 * fields, and flags the prologue and ultimate spells. GetSpellsLevel turns skill templates into a
 * skill-to-level map and, as a side effect, records required levels in dict_skillNeedLevel.
 * ClearUnusable, called directly or through its Lua-table wrapper, reads those records and a level
 * map to set each slot spell's required level, entry id and level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpellFilter : MonoBehaviour
{
	/// <summary>
	/// Skill id for slot0, matched against the keys of dict_skillNeedLevel and levelMap in
	/// ClearUnusable and copied into the spell's skillentry; the other entry fields work the same
	/// way for their slots.
	/// </summary>
	public int entrySlot0;
	public NormalSpellBase slot0;
	[NonSerialized]
	public NormalSpellBase savedSlot0;

	public int entrySlot1;
	public NormalSpellBase slot1;
	[NonSerialized]
	public NormalSpellBase savedSlot1;

	public int entrySlot2;
	public NormalSpellBase slot2;
	[NonSerialized]
	public NormalSpellBase savedSlot2;

	public int entryPrologueSpell;
	public NormalSpellBase prologueSpell;
	[NonSerialized]
	public NormalSpellBase savedPrologueSpell;

	public int entryUltimateSpell;
	public NormalSpellBase ultimateSpell;
	[NonSerialized]
	public NormalSpellBase savedUltimateSpell;

	public int entryEscapeSpell;
	public NormalSpellBase escapeSpell;
	[NonSerialized]
	public NormalSpellBase savedEscapeSpell;

	/// <summary>
	/// Maps skill id to required level. It is created empty in Awake, added to by GetSpellsLevel
	/// and never cleared in this class, so records accumulate across calls.
	/// </summary>
	public Dictionary<int, int> dict_skillNeedLevel;

	void Awake()
	{
		dict_skillNeedLevel = new Dictionary<int, int>();
		// A basic spell in a slot is replaced by null with a warning; the escape slot below is
		// nulled the same way but without a log.
		if(slot0 != null && slot0.isBasicSpell)
		{
			slot0 = null;
			Debug.LogWarning("Basic spell is not allowed to add to SpellFilter");
		}
		savedSlot0 = slot0;
		if(slot1 != null && slot1.isBasicSpell)
		{
			slot1 = null;
			Debug.LogWarning("Basic spell is not allowed to add to SpellFilter");
		}
		savedSlot1 = slot1;
		if(slot2 != null && slot2.isBasicSpell)
		{
			slot2 = null;
			Debug.LogWarning("Basic spell is not allowed to add to SpellFilter");
		}
		savedSlot2 = slot2;
		if(prologueSpell != null && prologueSpell.isBasicSpell)
		{
			prologueSpell = null;
			Debug.LogWarning("Basic spell is not allowed to add to SpellFilter");
		}
		if (prologueSpell != null)
		{
			prologueSpell.canCastWithoutTarget = true;
			prologueSpell.enterSpellBlendTime = 0;
		}
		savedPrologueSpell = prologueSpell;
		if(ultimateSpell != null && ultimateSpell.isBasicSpell)
		{
			ultimateSpell = null;
			Debug.LogWarning("Basic spell is not allowed to add to SpellFilter");
		}
		savedUltimateSpell = ultimateSpell;
		if(escapeSpell != null && escapeSpell.isBasicSpell)
		{
			escapeSpell = null;
		}
		savedEscapeSpell = escapeSpell;

		if (ultimateSpell != null)
			ultimateSpell.isUltimateSpell = true;
	}

    /// <summary>
    /// Each template's level comes from levels, indexed by template type starting at 1. Types
    /// beyond the array's length get 1 if the template's quality is at most the given quality, and
    /// 0 otherwise. Example: with levels {3, 5}, a type-2 template gets 5, and a type-4 template of
    /// quality 2 asked with quality 3 gets 1. A null template list yields an empty map.
    /// </summary>
    public Dictionary<int, int> GetSpellsLevel(int entry, int quality, int[] levels, bool isWaken)
    {
        Dictionary<int, int> map = new Dictionary<int, int>();

        List<ActiveSkillTemplate> itemList = ActiveSkillTemplateData.GetAllSpell(entry, isWaken);
        if (itemList == null)
            return map;

        for (int i = 0, len = itemList.Count; i < len; i++)
        {
            int level = 0;
            if (itemList[i].type > levels.Length)
            {
                level = (itemList[i].quality <= quality) ? 1 : 0;
            }
            else
            {
                level = levels[itemList[i].type - 1];
            }
            // Add throws if two templates share a skill id, and the record below throws if the
            // skill was already stored by an earlier call.
            map.Add(itemList[i].skill, level);

            if (itemList[0].card == entry)
            {
                dict_skillNeedLevel.Add(itemList[i].skill, itemList[i].lv);
            }
        }

        return map;
    }

	public int GetNormalSpellNum()
	{
		int result = 0;
		if(slot0 != null)
		{
			result += 1;
		}
		if (slot1 != null)
		{
			result += 1;
		}
		if (slot2 != null)
		{
			result += 1;
		}
		return result;
	}

    /// <summary>
    /// Lua numbers arrive boxed as doubles, so each key and value is unboxed as double and
    /// truncated to int (2.7 becomes 2). Keys that truncate to the same int make Add throw.
    /// </summary>
    public void ClearUnusableLua(object obj)
    {
        LuaInterface.LuaTable tbl = (LuaInterface.LuaTable)obj;
        Dictionary<int, int> map = new Dictionary<int, int>();

        foreach (object key in tbl.Keys)
        {
            int k = (int)(double)key;
            map.Add(k, (int)(double)tbl[key]);
        }

        ClearUnusable(map);
    }

    public void ClearUnusable(Dictionary<int, int> levelMap)
    {
        int nlevel;
        List<int> list = new List<int>();
        // Each record sets skillneedlevel on the first slot, in else-if order, whose entry id
        // equals the key and whose spell exists. Unity's object test treats null or destroyed
        // spells as absent.
        foreach(KeyValuePair<int, int> itr in dict_skillNeedLevel)
        {
            if (itr.Key == this.entrySlot0 && this.slot0)
            {
                this.slot0.skillneedlevel = itr.Value;
            }
            else if (itr.Key == this.entrySlot1 && this.slot1)
            {
                this.slot1.skillneedlevel = itr.Value;
            }
            else if (itr.Key == this.entrySlot2 && this.slot2)
            {
                this.slot2.skillneedlevel = itr.Value;
            } 
            else if (itr.Key == this.entryPrologueSpell && this.prologueSpell)
            {
                this.prologueSpell.skillneedlevel = itr.Value;
            }
            else if (itr.Key == this.entryUltimateSpell && this.ultimateSpell)
            {
                this.ultimateSpell.skillneedlevel = itr.Value;
            }
            else if (itr.Key == this.entryEscapeSpell && this.escapeSpell)
            {
                this.escapeSpell.skillneedlevel = itr.Value;
            }
            list.Add(itr.Value);
        }

        // The escape spell's required level is then overwritten with the last value enumerated,
        // regardless of which key that value belonged to.
        if (list != null && list.Count != 0 && this.escapeSpell)
        {
            this.escapeSpell.skillneedlevel = list[list.Count-1];
        }

        // A slot's level is replaced only by a positive value from levelMap; a missing or zero
        // entry leaves its current level in place.
        if (this.slot0)
        {
            this.slot0.skillentry = this.entrySlot0;
            if (levelMap.TryGetValue(this.entrySlot0, out nlevel) && nlevel > 0)
            {
                this.slot0.level = nlevel;
            }
        }
        if (this.slot1)
        {
            this.slot1.skillentry = this.entrySlot1;
            if (levelMap.TryGetValue(this.entrySlot1, out nlevel) && nlevel > 0)
            {
                this.slot1.level = nlevel;
            }
        }
        if (this.slot2)
        {
            this.slot2.skillentry = this.entrySlot2;
            if (levelMap.TryGetValue(this.entrySlot2, out nlevel) && nlevel > 0)
            {
                this.slot2.level = nlevel;
            }
        }
        if (this.prologueSpell)
        {
            this.prologueSpell.skillentry = this.entryPrologueSpell;
            if (levelMap.TryGetValue(this.entryPrologueSpell, out nlevel) && nlevel > 0)
            {
                this.prologueSpell.level = nlevel;
            }
        }
        if (this.ultimateSpell)
        {
            this.ultimateSpell.skillentry = this.entryUltimateSpell;
            if (levelMap.TryGetValue(this.entryUltimateSpell, out nlevel) && nlevel > 0)
            {
                this.ultimateSpell.level = nlevel;
            }
        }
        if (this.escapeSpell)
        {
            this.escapeSpell.skillentry = this.entryEscapeSpell;
            if (levelMap.TryGetValue(this.entryEscapeSpell, out nlevel) && nlevel > 0)
            {
                this.escapeSpell.level = nlevel;
            }
        }
    }
}
