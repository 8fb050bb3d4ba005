/*
 * Destroys its GameObject once a countdown reaches zero. DelayDestroy reuses the component if it
 * is already there, or adds it, and then overwrites the remaining time, so a second call replaces
 * the countdown instead of adding to it.
 */
using UnityEngine;

public class DelayDestroyGameObjectUtil : MonoBehaviour
{
    public float delayTime = 3f;

    public static void DelayDestroy(GameObject go, float time)
    {
        DelayDestroyGameObjectUtil component = go.GetComponent<DelayDestroyGameObjectUtil>();
        if (component == null)
        {
            component = go.AddComponent<DelayDestroyGameObjectUtil>();
        }
        component.delayTime = time;
    }

    private void Update()
    {
        this.delayTime -= Time.deltaTime;
        if (this.delayTime <= 0f)
        {
            GameObject.Destroy(base.gameObject);
        }
    }
}
