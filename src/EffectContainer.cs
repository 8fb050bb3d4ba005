/*
 * Maps integer effect ids to prefabs for one object. Awake copies the inspector array into a
 * dictionary, and an id that appears twice keeps the later prefab, while AddEffectPrefab never
 * replaces an id that is already present. GetEffectPrefab returns null for unknown ids, and
 * OnDestroy empties the map.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EffectContainer : MonoBehaviour
{
    public EffectEntry[] effects;
    private Dictionary<int, GameObject> effectMap = new Dictionary<int, GameObject>();

    private void Awake()
    {
        if (this.effects == null)
        {
            return;
        }
        foreach (EffectEntry entry in this.effects)
        {
            this.effectMap[entry.effectEntry] = entry.effectPrefab;
        }
    }

    public GameObject GetEffectPrefab(int entry)
    {
        GameObject effect = null;
        this.effectMap.TryGetValue(entry, out effect);
        return effect;
    }

    private void OnDestroy()
    {
        this.effectMap.Clear();
    }

    public void AddEffectPrefab(int entry, GameObject objEffect)
    {
        if (this.effectMap.ContainsKey(entry))
        {
            return;
        }
        this.effectMap[entry] = objEffect;
    }

    [Serializable]
    public class EffectEntry
    {
        public int effectEntry;

        public GameObject effectPrefab;
    }
}
