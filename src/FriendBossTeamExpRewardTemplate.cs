/*
 * Maps a count of joining players to an exp factor, keyed by joinNum. FindTemplate picks the row
 * that covers a given count.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class FriendBossTeamExpRewardTemplate : ITemplate<int>
{
    public int joinNum;
    public float factor;

    public void Init()
    {

    }

    public int GetKey()
    {
        return joinNum;
    }
}


public class FriendBossTeamExpRewardTemplateData : TemplateDict<int, FriendBossTeamExpRewardTemplate>
{
    public static FriendBossTeamExpRewardTemplate FindTemplate(int joinNum)
    {
        List<FriendBossTeamExpRewardTemplate> list = new List<FriendBossTeamExpRewardTemplate>(GetAll());
        // Counts below 1 are treated as 1.
        joinNum = Mathf.Max(1, joinNum);
        FriendBossTeamExpRewardTemplate result = null;
        // Walks the rows in GetAll order and stops at the first whose joinNum is at least the
        // count. If none is, the last row is returned, and the result is null only when there are
        // no rows. E.g. rows 1,2,4: count 3 gives row 4, and count 9 also gives row 4.
        foreach(FriendBossTeamExpRewardTemplate item in list)
        {
            result = item;
            if (joinNum <= item.joinNum)
            {
                break;
            }
        }
        return result;
    }
}
