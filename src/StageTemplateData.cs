/*
 * Indexes stage rows by campaignEntry and answers which stages of a campaign have a given
 * stageType. OnRowFinished appends each row to its campaign's list. OnFinished then sorts each
 * list by entry in ascending order, so after that GetStages returns its matches in entry order.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageTemplateData : TemplateDict<int, StageTemplate>
{
    static Dictionary<int, List<StageTemplate>> stagesInCampaign = new Dictionary<int, List<StageTemplate>>();
    /// <summary>
    /// Returns null for a campaign that has no stages.
    /// </summary>
    static List<StageTemplate> GetCampaignStages(int campaingEntry)
    {
        List<StageTemplate> stages = null;
        if (!stagesInCampaign.TryGetValue(campaingEntry, out stages))
        {
            return null;
        }
        return stages;
    }

    /// <summary>
    /// Always returns a new list, which is empty when the campaign is unknown or has no stage of
    /// that type.
    /// </summary>
    public static List<StageTemplate> GetStages(int campaignEntry, int stageType)
    {
        List<StageTemplate> ret = new List<StageTemplate>();
        List<StageTemplate> stages = GetCampaignStages(campaignEntry);
        if (stages!=null)
        {
            foreach (var stage in stages)
            {
                if (stage.campaignEntry == campaignEntry && stage.stageType == stageType)
                {
                    ret.Add(stage);
                }
            }
        }
        return ret;
    }

    protected override void OnRowFinished(StageTemplate template)
    {
        List<StageTemplate> stages = null;
        if (!stagesInCampaign.TryGetValue(template.campaignEntry, out stages))
        {
            stages = new List<StageTemplate>();
            stagesInCampaign[template.campaignEntry] = stages;
        }

        stages.Add(template);
    }

    protected override void OnFinished()
    {
        foreach(var stages in stagesInCampaign.Values)
        {
            stages.Sort((s1, s2) => s1.entry.CompareTo(s2.entry));
        }
    }

}
