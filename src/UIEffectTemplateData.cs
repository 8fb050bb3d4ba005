/// <summary>
/// Binds UIEffectTemplate rows to the TemplateDict base with int keys, adding nothing.
/// </summary>
public class UIEffectTemplateData: TemplateDict<int, UIEffectTemplate>
{
}
