/*
 * Holds one second-name string per entry, and the entry is its key.
 */
using System;
using GameDataSet;

[Serializable]
[ConfigStructAttr]
public class SecondNameTemplate : ITemplate<int>
{
    public int entry;
    public string secondName;

    public void Init()
    {
    }
    public int GetKey()
    {
        return entry;
    }
}
