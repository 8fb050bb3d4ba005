/*
 * Stores a deadline on the realtime clock: setting remainSeconds schedules it that many seconds
 * ahead, and reading returns the seconds left, never below zero.
 */
using System;
using UnityEngine;

public class CooldownField {
    double _remainSecond;
    public double remainSeconds {
        get {
            return Math.Max(0, _remainSecond - Time.realtimeSinceStartup);
        }
        set {
            _remainSecond = Time.realtimeSinceStartup + value;
        }
    }
    bool Check() {
        if (remainSeconds <= 0) {
            reset();
            return true;
        }
        return false;
    }

    void reset() {
    }
}
