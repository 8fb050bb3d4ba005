/*
 * Records each loaded row's entry once in allEntrys and picks a random second name from those
 * entries. OnRowFinished must have filled allEntrys before GetRandomSecondName runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class SecondNameTemplateData : TemplateDict<int, SecondNameTemplate>
{
    public static List<int> allEntrys = new List<int>();
    protected override void OnRowFinished(SecondNameTemplate template)
    {
        if (allEntrys.Contains(template.entry))
        {
            return;
        }
        allEntrys.Add(template.entry);
    }
    public static string GetRandomSecondName()
    {
        // Unity's integer Random.Range leaves out the upper bound, so the index falls in
        // 0..Count-1, and allEntrys must not be empty. If the lookup returns null, up to three
        // more draws follow, and a template must be found by then.
        int randomValue= UnityEngine.Random.Range(0,allEntrys.Count);
        SecondNameTemplate template = GetTemplate(allEntrys[randomValue]);
        for (int i = 0; i < 3; i++)
        {
            if (template != null)
            {
                break;
            }
            randomValue = UnityEngine.Random.Range(0, allEntrys.Count);
            template = GetTemplate(allEntrys[randomValue]);
        }
     
        return template.secondName;
    }
}
