/*
 * Holds an integer counter that resets itself once a realtime deadline passes: reading value or
 * calling Incr first runs Check, which overwrites the counter with defineResetValueFunc's result
 * (0 if null) when remainSeconds is zero. A new instance has a deadline of 0, so it resets on
 * every read until remainSeconds is set.
 */
using System;
using UnityEngine;

public class IncrField {
    int _value;
    double _remainSecond;
    public Func<int> defineResetValueFunc;

    public IncrField() {
        defineResetValueFunc = () => 0;
    }

    public IncrField(Func<int> resetFunc) {
        defineResetValueFunc = resetFunc;
    }

    public int value {
        get {
            Check();
            return _value;
        }
        set {
            _value = value;
        }
    }

    public double remainSeconds {
        get {
            return Math.Max(0, _remainSecond - Time.realtimeSinceStartup);
        }
        set {
            _remainSecond = Time.realtimeSinceStartup + value;
        }
    }

    public void Incr(int value) {
        Check();
        this.value += value;
    }

    bool Check() {
        if (remainSeconds <= 0) {
            reset();
            return true;
        }
        return false;
    }

    /// <summary>
    /// A reset does not move the deadline, so after expiry every read resets again until
    /// remainSeconds is assigned anew.
    /// </summary>
    void reset() {
        value = defineResetValueFunc == null ? 0 : defineResetValueFunc();
    }
}
