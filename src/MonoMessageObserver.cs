/*
 * Pairs each registered component with one method name in two parallel serialized lists, and sends
 * a value to every registered component that is enabled and active.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class MonoMessageObserver
{
    [SerializeField]
    private List <MonoBehaviour> keys = new List <MonoBehaviour>();

    [SerializeField]
    private List <string> values = new List <string>();

    public void Regist(MonoBehaviour mono, string method)
    {
        // A component registers only once; later calls keep its first method name.
        if (keys.Contains(mono))
            return;
        keys.Add(mono);
        values.Add(method);
    }

    public void Clear()
    {
        keys.Clear();
        values.Clear();
    }

    public void Emit(object param)
    {
        // Runs backwards so that removing destroyed entries skips nothing.
        for (int i = keys.Count - 1; i >= 0; i--)
        {
            if (keys [i] == null)
            {
                values.RemoveAt(i);
                keys.RemoveAt(i);
                continue;
            }
            if (keys [i].enabled && keys [i].gameObject.activeSelf)
            {
                keys [i].SendMessage(values [i], param, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
