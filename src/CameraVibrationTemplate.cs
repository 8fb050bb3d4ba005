/*
 * Holds config rows keyed by name, each linking to a vibration asset path. Init has nothing to
 * derive.
 */
using System;
using AssetManager;
using GameDataSet;

[Serializable]
[ConfigStructAttr]
public class CameraVibrationTemplate : ITemplate<string>
{
    public string name = string.Empty;
    [AssetPathAttr]
    public string assetPath;

    public void Init()
    {
    }

    public string GetKey()
    {
        return name;
    }
}


public class CameraVibrationTemplateData : TemplateDict<string, CameraVibrationTemplate>
{
}
