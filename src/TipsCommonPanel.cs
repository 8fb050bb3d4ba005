/*
 * A UITips container that clones an item prefab under itself, names each clone after its list
 * position, and repositions the layout after every add. Clearing destroys every tracked item still
 * alive and then empties the list.
 */
using System;
using UnityEngine;

public class TipsCommonPanel : UITips
{
    public override GameObject AddItem(GameObject ListItemPrefab)
    {
        GameObject item = UnityEngine.Object.Instantiate(ListItemPrefab) as GameObject;
        item.name = itemList.Count.ToString();
        item.transform.AttachTo(gameObject.transform);
        itemList.Add(item);
        Reposition();
        return item;
    }

    public override void ClearItems()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            GameObject item = itemList[i];
            if (item != null)
            {
                UnityEngine.Object.DestroyImmediate(item);
            }
        }
        itemList.Clear();
    }
}
