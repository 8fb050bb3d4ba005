/// <summary>
/// Binds SceneTemplate rows to the TemplateDict base with int keys, adding nothing.
/// </summary>
public class SceneTemplateData : TemplateDict<int, SceneTemplate>
{
}
