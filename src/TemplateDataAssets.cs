// The prefab that holds the data-set components.
using UnityEngine;

public class TemplateDataAssets : MonoBehaviour
{
}
