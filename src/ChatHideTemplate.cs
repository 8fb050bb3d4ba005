/*
 * Holds chat words to hide, loaded as config templates keyed by entry, and masks them in chat
 * text. ReplaceHideWords walks every loaded template and applies each non-empty word to the text
 * in turn.
 */
using System;
using GameDataSet;

[Serializable]
[ConfigStructAttr]
public class ChatHideTemplate : ITemplate<int>
{
    public int entry;
    public string word = string.Empty;

    public void Init()
    {
    }

    public int GetKey()
    {
        return entry;
    }
}


public class ChatHideTemplateData : TemplateDict<int, ChatHideTemplate>
{
    // Each hidden word in the text becomes as many '*' as it has characters.
    public static string ReplaceHideWords(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        foreach (ChatHideTemplate template in GetAll())
        {
            if (!string.IsNullOrEmpty(template.word))
            {
                // Words apply in template order to text already masked by earlier words, so "bad"
                // becomes "***" and a later word containing "bad" no longer matches there.
                text = text.Replace(template.word, new string('*', template.word.Length));
            }
        }
        return text;
    }
}
