/*
 * Holds one shop item choice row, looked up by entry: group, item, weight and price. Init does
 * nothing.
 */
using System;
using AssetManager;
using GameDataSet;

[Serializable]
[ConfigStructAttr]
public class ShopItemChooseTemplate : ITemplate<int>
{
    public int entry;
    public int group;
    public int itemEntry;
    public int weight;
    public int price;

    public void Init()
    {
    }
    public int GetKey()
    {
        return entry;
    }
}
