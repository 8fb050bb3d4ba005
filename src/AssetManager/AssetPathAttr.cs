// Marks a template field that holds the path of an asset (AssetPathAttr) or of a scene (SceneAssetPathAttr),
// so the asset bundle build can find what the data tables refer to.
using System;

namespace AssetManager
{
    [AttributeUsage(AttributeTargets.Field)]
    public class AssetPathAttr : Attribute
    { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SceneAssetPathAttr : Attribute
    { }
}
