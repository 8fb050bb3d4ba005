/*
 * Maps a string key to its zh_CN text; both fields start as empty strings.
 */
using System;
using UnityEngine;
using GameDataSet;

[Serializable]
[ConfigStructAttr]
public class SpellLocalizationTemplate : ITemplate<string>
{
    public string key = string.Empty;
    public string zh_CN = string.Empty;

    public void Init() {
    }

    public string GetKey() {
        return key;
    }
}
