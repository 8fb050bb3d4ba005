/*
 * Mount card training rows keyed by rank, with base stats, per-star increments and a training
 * consume string. As each row loads, MountCardTrainTemplateData records the highest rank and
 * parses trainConsume into an ordered list of int pairs.
 */
using System;
using System.Collections.Generic;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class MountCardTrainTemplate : ITemplate<int>
{
    public int rank;

    public int maxHp;
    public int maxHpPerStar;
    public int damage;
    public int damagePerStar;
    public int armor;
    public int armorPerStar;
    public int crit;
    public int critPerStar;
    public int dodge;
    public int dodgePerStar;

    //训练消耗
    public string trainConsume;
    [NonSerialized]
    public List<KeyValuePair<int, int>> trainConsumeList;


    public void Init()
    {
    }

    public int GetKey()
    {
        return rank;
    }
}

public class MountCardTrainTemplateData : TemplateDict<int, MountCardTrainTemplate>
{
    public static int maxRank = 0;
    protected override void OnRowFinished(MountCardTrainTemplate template)
    {
        if (maxRank < template.rank)
        {
            maxRank = template.rank;
        }

        // A list is used instead of a dictionary, so pairs keep their order and repeated keys are
        // kept.
        template.trainConsumeList = new List<KeyValuePair<int, int>>();

        // Splits on ';' and drops empty pieces, then splits each piece on ','. Pieces with fewer
        // than two parts are skipped, and extra parts are ignored. E.g. "1,5;2,10" gives
        // (1,5),(2,10). int.Parse throws on non-numeric text.
        string[] splitA = template.trainConsume.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < splitA.Length; ++i)
        {
            string[] kv = splitA[i].Split(',');
            if (kv.Length < 2)
            {
                continue;
            }

            template.trainConsumeList.Add(new KeyValuePair<int, int>(int.Parse(kv[0]), int.Parse(kv[1])));
        }
    }


}
