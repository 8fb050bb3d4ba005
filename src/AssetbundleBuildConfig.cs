/*
 * Inspector-set asset bundle build settings: shared prefab, template data, built-in folders.
 */
using System;
using UnityEngine;

public class AssetbundleBuildConfig : MonoBehaviour
{
    public UnityEngine.Object sharedPrefab;
    public TemplateDataAssets templateDataSetPrefab;

    public string[] buildInAssetDirs;
}
