/*
 * Groups treasure stage rows by stageType as OnRowFinished receives them, keeping their order of
 * arrival within each group.
 */
using UnityEngine;
using System.Collections.Generic;

public class TreasureStageTemplateData: TemplateDict<int, TreasureStageTemplate>
{

    static Dictionary<int, List<TreasureStageTemplate>> stagesWithType = new Dictionary<int, List<TreasureStageTemplate>>();

    /// <summary>
    /// Returns the stored list itself, so changes made by the caller show up in later calls.
    /// Returns null for an unknown stageType.
    /// </summary>
    public static List<TreasureStageTemplate> GetStages(int stageType)
    {
        List<TreasureStageTemplate> ret = null;
        if (!stagesWithType.TryGetValue(stageType, out ret))
        {
            return null;
        }
        return ret;
    }

    protected override void OnRowFinished(TreasureStageTemplate template)
    {
        List<TreasureStageTemplate> datas = null;
        if (!stagesWithType.TryGetValue(template.stageType, out datas))
        {
            datas = new List<TreasureStageTemplate>();
            stagesWithType[template.stageType] = datas;
        }
        datas.Add(template);
    }

}
