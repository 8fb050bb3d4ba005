/*
 * Spawns pickup objects from a dead unit's reward list. OnDead drops every reward at once, and
 * DropOneItem drops them one by one. Each drop is a new LootItem GameObject with a PveItemLootItem
 * that arcs to a nearby floor point. A visual chosen from item template data is loaded and
 * attached to it through a callback. collectedItemFunc is handed to every spawned item, which
 * calls it on pickup.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
///   Pve蛋池里掉落的道具
/// </summary>
/// 
public class PveItemLoot : MonoBehaviour
{
    public List<RewardTemplate> items;
    public System.Action<GameObject, RewardTemplate> collectedItemFunc;

    public void OnDead()
    {
        if (items != null)
        {
            // 双倍 掉落物品
            int num = 1;
            // Lua decides whether drops are doubled. Its first return value must be a bool, or the
            // cast throws.
            if ((bool)LuaSystem.Instance().CacheCall("IsPveDoubleItem")[0])
            {
                num = 2;
            }

            // Each reward is split into pickups of count 1, so a reward of count 3 with doubling
            // on spawns 6 pickups.
            for (int n = 0; n < num; ++n)
            { 
                for (int i = 0; i < items.Count; ++i)
                {
                    var item = items[i];
                    for (int j = 0; j < item.itemCount; ++j)
                    {
                        var item2 = new RewardTemplate(item);
                        item2.itemCount = 1;
                        DropItem(transform.position, item2);
                    }
                }
            }
            // Clearing the list makes a later OnDead or DropOneItem do nothing.
            items = null;
        }
    }

    public void DropOneItem()
    {        
        if (items == null)
            return;
        if (items.Count <= 0)
            return;
        // Unlike OnDead, this drops the first reward as one pickup with its full count and without
        // doubling.
        var item = items[0];
        DropItem(transform.position, item);
        items.RemoveAt(0);
    }

    void DropItem(Vector3 startPos, RewardTemplate item)
    {
        // Entries in [EQUIP_ID_MIN, EQUIP_ID_MAX] are equipment and share one visual. Other items
        // pick a visual by main type, subtype and quality, such as "dropItem_2_1_3". Entries
        // missing from the template tables are skipped with a warning.
        float EQUIP_ID_MIN = TemplateLuaData.GetConstFromLua("EQUIP_ID_MIN");
        float EQUIP_ID_MAX = TemplateLuaData.GetConstFromLua("EQUIP_ID_MAX");
        string go = string.Empty;
        if (EQUIP_ID_MIN <= item.itemEntry && EQUIP_ID_MAX >= item.itemEntry)
        {
            var equipTmpl = TemplateLuaData.GetEquipTemplate(item.itemEntry);
            if (equipTmpl == null)
            {
                Debug.LogWarning("Lua Invalid item for " + item.itemEntry);
                return;
            }
            go = "stage_dropItem"; //装备的
        }
        else
        {
            var itemTable = TemplateLuaData.GetItemTemplate(item.itemEntry);
            if (itemTable == null)
            {
                Debug.LogWarning("Lua Invalid item for " + item.itemEntry);
                return;
            }

            // Lua numbers arrive as double, hence the cast to double before int.
            go = string.Format("dropItem_{0}_{1}_{2}", (int)(double)itemTable["mainType"], (int)(double)itemTable["subType"], (int)(double)itemTable["quality"]);
        }
        MiscGameObjectTemplate tmpl = TemplateDict<string, MiscGameObjectTemplate>.GetTemplate(go);//战斗掉落特效路径表
        // Falls back to the common drop visual. If that template is missing too, nothing is
        // spawned.
        if (tmpl == null)
        {
            tmpl = TemplateDict<string, MiscGameObjectTemplate>.GetTemplate("dropItem_common");
            if (tmpl == null)
                return;
        }

        GameObject itemGo = new GameObject("LootItem");
        itemGo.layer = LayerMask.NameToLayer("Doodad");
        itemGo.transform.position = startPos;
        itemGo.transform.rotation = Quaternion.Euler(new Vector3(0f, (float)UnityEngine.Random.Range(0, 180), 0f));
        PveItemLootItem com = itemGo.AddComponent<PveItemLootItem>();
        com.rewardItem = item;
        com.collectedItemFunc = collectedItemFunc;
        com.delay = UnityEngine.Random.Range(0f, 0.3f);
        SphereCollider collider = itemGo.AddComponent<SphereCollider>();
        // The collider starts off; the item enables it after landing, so it cannot be picked up
        // mid-flight.
        collider.enabled = false;
        collider.isTrigger = true;
        collider.center = new Vector3(0f, 0.5f, 0f);
        collider.radius = 0.5f;
        com.Drop();

        // The pickup is created and already dropping before this callback attaches its visual. The
        // visual is parented under the item and takes its Doodad layer.
        AssetLoader.LoadBy(this.gameObject, tmpl.assetPath, (Object asset) =>
        {
            GameObject effGo = Instantiate(asset) as GameObject;
            effGo.transform.AttachTo(itemGo.transform);
            effGo.SetLayerRecursively(itemGo.layer);
        }, GameAsset.AssetLoadPriority.Middle);


    }

}
