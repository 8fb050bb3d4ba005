/// <summary>
/// Binds UITextureTemplate rows to the TemplateDict base with string keys, adding nothing.
/// </summary>
public class UITextureTemplateData: TemplateDict<string, UITextureTemplate>
{
}
