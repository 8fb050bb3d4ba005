/*
 * Tracks the highest wing card level and parses each row's upgradeConsume string into key-value
 * pairs as OnRowFinished receives the rows.
 */
using System;
using System.Collections.Generic;

public class WingCardLevelTemplateData : TemplateDict<int, WingCardLevelTemplate>
{
    public static int maxLevel = 0;
    protected override void OnRowFinished(WingCardLevelTemplate template)
    {
        if (maxLevel < template.level)
        {
            maxLevel = template.level;
        }

        template.upgradeConsumeList = new List<KeyValuePair<int, int>>();
        // upgradeConsume must be non-null. It is split on ';' with empty pieces dropped, then each
        // piece on ','. The first two parts go through Int32.Parse, which throws on text that is
        // not a number. Example: "1001,5;1002,10;" gives (1001,5) and (1002,10).
        string[] sArr = template.upgradeConsume.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (string s in sArr)
        {
            string[] sArr2 = s.Split(',');
            template.upgradeConsumeList.Add(new KeyValuePair<int, int>(Int32.Parse(sArr2[0]), Int32.Parse(sArr2[1])));
        }
    }
}
