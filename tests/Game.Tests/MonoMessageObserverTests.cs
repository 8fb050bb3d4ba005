/*
 * Registers four MessageCounter components with a MonoMessageObserver under OnValue, then disables
 * one, deactivates another's object and destroys a third before a single Emit. Only the untouched
 * counter may record the value.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MessageCounter : MonoBehaviour
{
    public readonly List<object> received = new List<object>();
    /// <summary>
    /// Private; the observer reaches it by the name given at registration.
    /// </summary>
    void OnValue(object value) { received.Add(value); }
}

[Collection("PlayerLoop")]
public class MonoMessageObserverTests
{
    [Fact]
    public void EmitReachesOnlyEnabledComponentsOfActiveObjectsAndDropsDestroyedOnes()
    {
        PlayerLoop.Reset();
        var observer = new MonoMessageObserver();
        MessageCounter live = new GameObject("live").AddComponent<MessageCounter>();
        MessageCounter disabled = new GameObject("disabled").AddComponent<MessageCounter>();
        MessageCounter hidden = new GameObject("hidden").AddComponent<MessageCounter>();
        MessageCounter gone = new GameObject("gone").AddComponent<MessageCounter>();
        foreach (MessageCounter c in new[] { live, disabled, hidden, gone })
            observer.Regist(c, "OnValue");
        observer.Regist(live, "Other");
        disabled.enabled = false;
        hidden.gameObject.SetActive(false);
        Object.Destroy(gone.gameObject);
        // Unity's Object.Destroy takes effect at the end of the frame, so one step is needed
        // before the gone object is really destroyed.
        PlayerLoop.Step();

        observer.Emit(7);

        Assert.Equal(new object[] { 7 }, live.received);
        Assert.Empty(disabled.received);
        Assert.Empty(hidden.received);
        Assert.Empty(gone.received);
    }
}
