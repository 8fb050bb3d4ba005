/*
 * Mirrors particle-style renderers on request. The component starts disabled. Activate enables it
 * and ensures a renderer exists so OnWillRenderObject is called. On first render, Init flips the
 * local x scale of every child renderer whose material has a "_Scale" property. On every render,
 * those materials get the root position in the current camera's space as "_Position" and the
 * renderer's lossy scale as "_Scale".
 */
using UnityEngine;

public class ParticleScalerMirror : MonoBehaviour
{
	Renderer[] rnds;
	bool IsInit = false;
	// Use this for initialization
	void Awake()
	{
		this.enabled = false;
	}

	public void Activate()
	{
		this.enabled = true;
		if(this.renderer == null)
		{
			this.gameObject.AddComponent<MeshRenderer>();
		}
	}

	void Init()
	{
		// The IsInit guard makes the flip happen once per activation; a flip applied twice
		// restores the sign, so x = 1 becomes -1 and then 1 again.
		if(IsInit)
			return;

		IsInit = true;

		rnds = this.gameObject.GetComponentsInChildren<Renderer>();

		for(int i=0;i<rnds.Length;i++)
		{
			if(rnds[i] != null)
			{
				if(rnds[i].material.HasProperty("_Scale"))
				{
					Vector3 mirrorScale = rnds[i].transform.localScale;
					mirrorScale.x = -1 * mirrorScale.x;
					rnds[i].transform.localScale = mirrorScale;
				}
			}
		}
	}
	
	void OnWillRenderObject()
	{
		if(!IsInit)
		{
			Init();
		}

		if(rnds == null)
		{
			return;
		}

		for(int i=0;i<rnds.Length;i++)
		{
			if(rnds[i] != null)
			{
				if(rnds[i].material.HasProperty("_Scale"))
				{
					rnds[i].material.SetVector("_Position",(Vector4)Camera.current.worldToCameraMatrix.MultiplyPoint(this.transform.root.position));
					rnds[i].material.SetVector("_Scale", (Vector4)rnds[i].transform.lossyScale);
				}
			}
		}
	}

	[ContextMenu("PlayMirror")]
	public void PlayMirror()
	{
		// Clearing IsInit makes the next render run Init again, flipping the x scale back.
		IsInit = false;
		Activate ();
	}
}
