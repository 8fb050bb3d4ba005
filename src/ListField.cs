/*
 * Wraps a List<T> that starts empty; the setter may replace it, including with null.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListField<T> {
    List<T> _value = new List<T>();
    public List<T> value {
        get {
            return _value;
        }
        set {
            _value = value;
        }
    }
}
