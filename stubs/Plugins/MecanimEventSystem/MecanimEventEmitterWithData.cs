// Stand-in for the Mecanim Event System plug-in: sends the events keyed to animator states when the state's normalized time passes them.
using System;
using UnityEngine;

public enum MecanimEventEmitTypes
{
    // SendMessage to the animated object.
    Default,
    // The object and, unless bNotForUnitTarget is set, the unit's callForUnit.
    Both
}

[Serializable]
public class MecanimEvent
{
    public string functionName;
    public float normalizedTime;
    public object parameter;
}

[Serializable]
public class MecanimEventDataEntry
{
    public UnityEngine.Object animatorController;
    public int layer;
    public int stateNameHash;
    public MecanimEvent[] events = new MecanimEvent[0];
}

public class MecanimEventData : MonoBehaviour
{
    public MecanimEventDataEntry[] data = new MecanimEventDataEntry[0];
}

public class MecanimEventEmitterWithData : MonoBehaviour
{
    public UnityEngine.Object animatorController;
    public Animator animator;
    public MecanimEventEmitTypes emitType = MecanimEventEmitTypes.Default;
    public MecanimEventData data;
    public bool bNotForUnitTarget = true;
    public Func<string, object, bool> callForUnit;

    private int[] lastStates = new int[0];
    private float[] lastTimes = new float[0];

    private void LateUpdate()
    {
        if (animator == null || data == null)
        {
            return;
        }
        if (lastStates.Length != animator.layerCount)
        {
            lastStates = new int[animator.layerCount];
            lastTimes = new float[animator.layerCount];
        }
        for (int layer = 0; layer < lastStates.Length; layer++)
        {
            AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(layer);
            float now = info.normalizedTime;
            // A state just entered counts from its start, so its events at time 0 fire too.
            float last = info.nameHash == lastStates[layer] ? lastTimes[layer] : Math.Min(0f, now) - 0.0001f;
            lastStates[layer] = info.nameHash;
            lastTimes[layer] = now;
            foreach (MecanimEventDataEntry entry in data.data)
            {
                if (entry.animatorController != animatorController || entry.layer != layer || entry.stateNameHash != info.nameHash)
                {
                    continue;
                }
                foreach (MecanimEvent evt in entry.events)
                {
                    // Looping states run past 1, so an event fires on every pass over its time.
                    if (Math.Floor(now - evt.normalizedTime) > Math.Floor(last - evt.normalizedTime))
                    {
                        Emit(evt);
                    }
                }
            }
        }
    }

    private void Emit(MecanimEvent evt)
    {
        if (emitType == MecanimEventEmitTypes.Both && !bNotForUnitTarget && callForUnit != null)
        {
            callForUnit(evt.functionName, evt.parameter);
        }
        gameObject.SendMessage(evt.functionName, evt.parameter, SendMessageOptions.DontRequireReceiver);
    }
}
