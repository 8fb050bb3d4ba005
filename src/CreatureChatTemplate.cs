/*
 * A config row pairing a string id with one chat text; the static GetTemplate looks the id up in
 * CreatureChatTemplateData, the string-keyed dictionary declared below.
 */
using System;
using GameDataSet;

[Serializable]
[ConfigStructAttr]
public class CreatureChatTemplate : ITemplate<string>
{
    public string id = string.Empty;
    public string chat = string.Empty;

    public void Init()
    {
    }

    public string GetKey()
    {
        return id;
    }

    public static CreatureChatTemplate GetTemplate(string id)
    {
        return CreatureChatTemplateData.GetTemplate(id);
    }
}


public class CreatureChatTemplateData : TemplateDict<string, CreatureChatTemplate>
{
}
