/*
 * Serializable data entry pairing an event name with a control type and a set of transform path
 * strings.
 */
using UnityEngine;
using System;

[Serializable]
public class CreatureEffectControlEntry
{
    public string eventName;
    public CreatureEffectControlType controlType;
    public string[] tranformPaths;
}
