/// <summary>
/// Binds ShopItemChooseTemplate rows to the TemplateDict base with int keys, adding nothing.
/// </summary>
public class ShopItemChooseTemplateData: TemplateDict<int,ShopItemChooseTemplate>
{
}
