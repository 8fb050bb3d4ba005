/*
 * Holds first-name config rows keyed by entry and picks a random name from them. As each row
 * finishes loading, its entry is added to the static allEntrys list unless it is already there.
 * GetRandomFirstName draws random positions from that list and looks each template up again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class FirstNameTemplate : ITemplate<int>
{
    public int entry;
    public string firstName;
    public int sex;

    public void Init()
    {

    }

    public int GetKey()
    {
        return entry;
    }
}


public class FirstNameTemplateData : TemplateDict<int, FirstNameTemplate>
{
    public static List<int> allEntrys = new List<int>();
    protected override void OnRowFinished(FirstNameTemplate template)
    {
        if (allEntrys.Contains(template.entry))
        {
            return;
        }

        allEntrys.Add(template.entry);
    }

    public static string GetRandomFirstName()
    {
        // Range with int bounds excludes the upper bound, so index falls in 0..Count-1. At least
        // one row must be loaded, because allEntrys[index] is read directly.
        int index = UnityEngine.Random.Range(0, allEntrys.Count);
        FirstNameTemplate template = FirstNameTemplateData.GetTemplate(allEntrys[index]);
        // Makes up to three more draws while the lookup keeps returning null, so there are at most
        // four attempts in all.
        for (int i=0; i < 3; i++)
        {
            if (template != null)
            {
                break;
            }

            index = UnityEngine.Random.Range(0, allEntrys.Count);
            template = FirstNameTemplateData.GetTemplate(allEntrys[index]);
        }

        return template.firstName;
    }

}
