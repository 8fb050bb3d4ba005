/*
 * Checks that template tables fill their static lookups when their GameObject wakes, and how they
 * parse their list columns. The data set is built inactive, so rows can be assigned before
 * activation runs each table's Awake. The asserts cover lookups by entry, stage lists by campaign
 * and type, and the consume pairs of the wing and mount tables.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("PlayerLoop")]
public class DataTableTests
{
    static StageTemplate Stage(int entry, int campaign, int type, string scenes)
    {
        return new StageTemplate { entry = entry, campaignEntry = campaign, stageType = type, sceneEntries = scenes };
    }

    [Fact]
    public void DataSetFillsItsTableWhenItWakes()
    {
        PlayerLoop.Reset();
        var dataSet = new GameObject("StageData");
        dataSet.SetActive(false);
        var table = dataSet.AddComponent<StageTemplateData>();
        // The rows cover a two-scene list, a list with an unreadable part, an empty list, a second
        // stage type and a duplicate entry 97001 in another campaign.
        table.rows = new List<StageTemplate>
        {
            Stage(97003, 9700, 1, "700001;700002"), Stage(97001, 9700, 1, "700001;x"), Stage(97002, 9700, 2, ""),
            Stage(97001, 9799, 1, "")
        };
        // Nothing is registered before the object is active.
        Assert.False(StageTemplateData.HasTemplate(97001));
        // a consume column that is empty (the last level) or ends with ';' still fills its row
        dataSet.AddComponent<WingCardLevelTemplateData>().rows = new List<WingCardLevelTemplate>
        {
            new WingCardLevelTemplate { level = 1, upgradeConsume = "1001,5;" }, new WingCardLevelTemplate { level = 2, upgradeConsume = "" }
        };
        dataSet.AddComponent<MountCardTrainTemplateData>().rows = new List<MountCardTrainTemplate>
        {
            new MountCardTrainTemplate { rank = 1, trainConsume = "1001,5;" }, new MountCardTrainTemplate { rank = 2, trainConsume = "" }
        };

        dataSet.SetActive(true);

        // '700001;700002' splits on ';' into two entries.
        Assert.Equal(new[] { 700001, 700002 }, StageTemplateData.GetTemplate(97003).sceneEntryList);
        // Of the two 97001 rows the first, campaign 9700, is kept, so campaign 9799 ends up with
        // no stages.
        Assert.Equal(9700, TemplateDict<int, StageTemplate>.GetTemplate(97001).campaignEntry);
        // 'x' does not parse and becomes 0.
        Assert.Equal(new[] { 700001, 0 }, StageTemplateData.GetTemplate(97001).sceneEntryList);
        Assert.Null(StageTemplateData.GetTemplate(97999));
        // Only the type 1 stages of campaign 9700 come back, as 97001 then 97003 rather than in
        // row order.
        Assert.Equal(new[] { 97001, 97003 }, StageTemplateData.GetStages(9700, 1).Select(s => s.entry));
        Assert.Empty(StageTemplateData.GetStages(9799, 1));
        var consume = new[] { new KeyValuePair<int, int>(1001, 5) };
        // '1001,5;' gives the single pair (1001, 5), and the trailing ';' adds nothing.
        Assert.Equal(consume, TemplateDict<int, WingCardLevelTemplate>.GetTemplate(1).upgradeConsumeList);
        Assert.Empty(TemplateDict<int, WingCardLevelTemplate>.GetTemplate(2).upgradeConsumeList);
        // a wing given a level takes that level's row
        Assert.Equal(consume, new WingCard { level = 1 }.upgradeConsumeList);
        Assert.Equal(consume, TemplateDict<int, MountCardTrainTemplate>.GetTemplate(1).trainConsumeList);
        Assert.Empty(TemplateDict<int, MountCardTrainTemplate>.GetTemplate(2).trainConsumeList);
    }
}
