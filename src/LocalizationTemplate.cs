/*
 * Localization row that maps a string key to its zh_CN text. Both fields default to empty strings
 * rather than null.
 */
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class LocalizationTemplate : ITemplate<string>
{
    public string key = string.Empty;
    public string zh_CN = string.Empty;

    public void Init()
    {

    }

    public string GetKey()
    {
        return key;
    }
}


public class LocalizationTemplateData : TemplateDict<string, LocalizationTemplate>
{
}
