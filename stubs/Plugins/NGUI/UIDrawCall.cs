// Stands in for NGUI's UIDrawCall: the batch a panel would draw a widget with; nothing is drawn here, so none is made.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public Material dynamicMaterial;
}
