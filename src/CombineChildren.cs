/*
 * Merges this object's and its children's meshes into one combined mesh per material. Start
 * gathers each MeshFilter that has an enabled renderer and a mesh, places it in this object's
 * local space and groups it by shared material, then hides the source renderers. Each group is
 * then combined through MeshCombineUtility.
 */
using System;
using System.Collections;
using UnityEngine;

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour {
	public bool generateTriangleStrips = true;
	
	// Use this for initialization
	void Start () {
		Component[] filters = GetComponentsInChildren(typeof(MeshFilter));

		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		Hashtable materialToMesh = new Hashtable();

		for (int i=0;i<filters.Length;i++)
		{
			MeshFilter filter = (MeshFilter)filters[i];
			Renderer curRenderer = filters[i].renderer;
			MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance ();
			instance.mesh = filter.sharedMesh;
			if (curRenderer != null && curRenderer.enabled && instance.mesh != null) {
				// Child-to-world followed by world-to-this-local expresses the vertices relative
				// to this object, which is why they line up under an identity child transform
				// later.
				instance.transform = myTransform * filter.transform.localToWorldMatrix;
				
				Material[] materials = curRenderer.sharedMaterials;
				for (int m=0;m<materials.Length;m++)
				{
					// Material slots past the mesh's last submesh reuse that last submesh; e.g.
					// slot 2 on a mesh with 2 submeshes gives Min(2, 1) = 1.
					instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1);
				
					ArrayList objects  = (ArrayList)materialToMesh[materials[m]];
					if (objects != null)
					{
						objects.Add(instance);					
					}
					else
					{
						objects = new ArrayList ();
						objects.Add(instance);
						materialToMesh.Add(materials[m], objects);
					}
				}
			
				// Hidden so the geometry is not drawn twice once the combined mesh shows it.
				curRenderer.enabled = false;
			}
		}

		foreach (DictionaryEntry de in materialToMesh) {
			ArrayList elements = (ArrayList)de.Value;
			MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));
			
			// Count is the number of distinct materials over all children, so a single material
			// puts the result on this object itself.
			if (materialToMesh.Count == 1)
			{
				if (GetComponent(typeof(MeshFilter)) == null)
					gameObject.AddComponent(typeof(MeshFilter));
			
				if (!GetComponent("MeshRenderer"))
					gameObject.AddComponent("MeshRenderer");
					
				MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
				renderer.material = (Material)de.Key;
				renderer.enabled = true;
			}
			else
			{
				GameObject go = new GameObject ("Combined mesh");
				// An identity local transform is needed because the combined vertices are already
				// in this object's space.
				go.transform.parent = transform;
				go.transform.localScale = Vector3.one;
                go.transform.localRotation = Quaternion.identity;
				go.transform.localPosition = Vector3.zero;
				go.AddComponent(typeof(MeshFilter));
				go.AddComponent("MeshRenderer");
				go.renderer.material = (Material)de.Key;
				MeshFilter filter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
				filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
			}
		}
	}
}
