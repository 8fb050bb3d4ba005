/*
 * A config row describing a creature, keyed by entry; GetTemplate fetches it through
 * CreatureTemplateData. Creature reads its rank to tell the elite, boss, invincible and building
 * kinds apart, and the creaturePath field carries the AssetPathAttr marker.
 */
using System;
using AssetManager;
using GameDataSet;

[Serializable]
[ConfigStructAttr]
public class CreatureTemplate : ITemplate<int>
{
    public int entry;
    public string name;
    public int level;
    public int star;
    public int quality;
    public int rank;
    public int job;
    public int avatarEntry;
    public int leftWeaponAvatarEntry;
    public int rightWeaponAvatarEntry;
    public int combatPropId;
    [AssetPathAttr]
    public string creaturePath;
    public float mass;
    public float height;
    public float radius;
    public int alert;
    public int bossPriority;
    public string chatId;
    public float chatChance;

    public void Init()
    {
    }

    public int GetKey()
    {
        return entry;
    }

    public static CreatureTemplate GetTemplate(int entry)
    {
        return CreatureTemplateData.GetTemplate(entry);
    }
}


public class CreatureTemplateData : TemplateDict<int, CreatureTemplate>
{
}
