/*
 * Collects each loaded warrior card entry once in the static allEntrys list, skipping repeats.
 */
using UnityEngine;
using System.Collections.Generic;

public class WarriorCardTemplateData : TemplateDict<int, WarriorCardTemplate>
{
    public static List<int> allEntrys = new List<int>();
    protected override void OnRowFinished(WarriorCardTemplate template)
    {
        if (allEntrys.Contains(template.entry))
        {
            return;
        }
        allEntrys.Add(template.entry);
    }
}
