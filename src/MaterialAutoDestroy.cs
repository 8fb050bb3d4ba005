/*
 * Destroys the assigned material together with this component, because materials are separate
 * objects that are not freed along with the GameObject.
 */
using UnityEngine;

public class MaterialAutoDestroy : MonoBehaviour {

    public Material material;

	void OnDestroy()
	{
		if (material != null)
		{
			Destroy(material);
		}
	}
}
