/*
 * The prefab that holds the data-set components; the asset bundle build settings point at it.
 */
using UnityEngine;

public class TemplateDataAssets : MonoBehaviour
{
}
