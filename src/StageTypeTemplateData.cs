/// <summary>
/// Binds StageTypeTemplate rows to the TemplateDict base with int keys, adding nothing.
/// </summary>
public class StageTypeTemplateData: TemplateDict<int, StageTypeTemplate>
{
}
