/*
 * Writes renderQueue into the shared material of every ParticleSystem and MeshRenderer on this
 * object or its children, inactive ones included. It runs once from Start and then switches itself
 * off.
 */
using UnityEngine;

//纯粹调渲染队列的小脚本,给MeshRenderer和ParticleSystem调渲染队列(如果它有材质球的话...)

class DynamicRenderQueue : MonoBehaviour
{
	public int renderQueue = 3000;
    [HideInInspector]
	public bool runOnlyOnce = true;
	
	void Start()
	{
		Update();
	}
	
	// Update is called once per frame
	void Update()
	{
        ParticleSystem[] ps = GetComponentsInChildren<ParticleSystem>(true);
		
		if(ps != null)
		{
            for (int i = 0; i < ps.Length; i++)
			{
                ParticleSystem p = ps[i];
                // Changing sharedMaterial affects every renderer that uses the same material, not
                // only this object.
                if (p.renderer != null && p.renderer.sharedMaterial != null)
                {
                    p.renderer.sharedMaterial.renderQueue = renderQueue;
                }
		    }
		}		
		
		MeshRenderer[] ms = GetComponentsInChildren<MeshRenderer>(true);
		
		if(ms != null)
		{
			for (int i = 0; i < ms.Length; i++)
			{
				MeshRenderer m = ms[i];
                if (m.renderer != null && m.renderer.sharedMaterial != null)
                {
                    m.renderer.sharedMaterial.renderQueue = renderQueue;
                }		
			}			
		}
		
		// In play mode with runOnlyOnce set, the component disables itself after one pass.
		// PlayOnce turns it back on, so the queue is written again on the next Update.
		if (runOnlyOnce && Application.isPlaying)
        {
            enabled = false;
        }
	}
	
	
	[ContextMenu("Play Once")]
	public void PlayOnce()
	{
		enabled = true;
	}
}
