/// <summary>
/// Binds WarriorStarCostTemplate rows to the TemplateDict base with int keys, adding nothing.
/// </summary>
public class WarriorStarCostTemplateData: TemplateDict<int, WarriorStarCostTemplate>
{
}
