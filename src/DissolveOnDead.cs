/*
 * Fades a dead unit by raising the _Amount float on the first material of its GameUnit's
 * SkinnedMeshRender for three seconds, by speed per second, clamped to 0..1; at speed 0.5 it goes
 * from 0 to 1 in two seconds. Units without a GameUnit or without materials, and shaders without
 * _Amount, are left unchanged.
 */
using System.Collections;
using UnityEngine;

public class DissolveOnDead : MonoBehaviour
{
    public float speed = 0.5f;

    private void OnDeadImmediate()
    {
        base.StartCoroutine(this.DissolveConroute());
    }

    private IEnumerator DissolveConroute()
    {
        GameUnit target = base.gameObject.GetComponent<GameUnit>();
        if (target == null)
        {
            yield break;
        }
        if (target.SkinnedMeshRender.materials.Length > 0)
        {
            float tBegin = Time.time;
            while (Time.time < tBegin + 3f)
            {
                if (target.SkinnedMeshRender.materials[0].HasProperty("_Amount"))
                {
                    float curAmount = target.SkinnedMeshRender.materials[0].GetFloat("_Amount");
                    curAmount = Mathf.Clamp(curAmount + Time.deltaTime * this.speed, 0f, 1f);
                    target.SkinnedMeshRender.materials[0].SetFloat("_Amount", curAmount);
                }
                yield return null;
            }
        }
        yield return null;
    }
}
