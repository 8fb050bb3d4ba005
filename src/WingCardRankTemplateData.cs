/// <summary>
/// Tracks the highest wing card rank and parses each row's consume string into consumeList as rows
/// arrive.
/// </summary>
public class WingCardRankTemplateData : TemplateDict<int, WingCardRankTemplate>
{
    public static int maxRank = 0;
    protected override void OnRowFinished(WingCardRankTemplate template)
    {
        if (maxRank < template.rank)
        {
            maxRank = template.rank;
        }
        template.consumeList = TypeParser.ParseDictionary<int, int>(template.consume, ';', ',');
    }
}
