// Gives the UI texture that an entry of the UI texture table names, to be loaded when a widget shows it.
public static class TextureLoader
{
    public static TextureEx LoadUITexture(string entry)
    {
        UITextureTemplate temp = TemplateDict<string, UITextureTemplate>.GetTemplate(entry);
        if (temp == null)
        {
            return null;
        }
        return new TextureEx(temp.assetPath, null);
    }
}
