/*
 * Shows, hides or destroys named child objects when an event string arrives. Every entry whose
 * eventName matches the string, ignoring case, applies its controlType to each listed child path,
 * and each path is found with Transform.Find relative to this object. Blank paths and paths that
 * find nothing are skipped.
 */
using System;
using UnityEngine;

public class CreatureEffectControl : MonoBehaviour
{
    public CreatureEffectControlEntry[] controlEntries;

    /// <summary>
    /// Every matching entry is applied, not only the first; for example, two entries both named
    /// "hit" can activate one child and delete another on the same event.
    /// </summary>
    public void CreatureEffectControlEvt(string t)
    {
        foreach (CreatureEffectControlEntry entry in this.controlEntries)
        {
            if (t.ToLower().Equals(entry.eventName.ToLower()))
            {
                foreach (string transformName in entry.tranformPaths)
                {
                    if (string.IsNullOrEmpty(transformName))
                    {
                        continue;
                    }
                    Transform child = base.transform.Find(transformName);
                    if (child != null)
                    {
                        switch (entry.controlType)
                        {
                            case CreatureEffectControlType.Delete:
                                GameObject.Destroy(child.gameObject);
                                break;
                            case CreatureEffectControlType.Activate:
                                child.gameObject.SetActive(true);
                                break;
                            case CreatureEffectControlType.Deactivate:
                                child.gameObject.SetActive(false);
                                break;
                        }
                    }
                }
            }
        }
    }
}
