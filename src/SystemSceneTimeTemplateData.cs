/// <summary>
/// Binds SystemSceneTimeTemplate rows to the TemplateDict base with int keys, adding nothing.
/// </summary>
public class SystemSceneTimeTemplateData : TemplateDict<int, SystemSceneTimeTemplate>
{
}
