/// <summary>
/// Binds WarriorCardFightTemplate rows to the TemplateDict base with int keys, adding nothing.
/// </summary>
public class WarriorCardFightTemplateData : TemplateDict<int, WarriorCardFightTemplate>
{
}
