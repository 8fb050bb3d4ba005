/*
 * Holds an inspector-assigned array of GameObjects for other components to read.
 */
using UnityEngine;
using LuaInterface;

/// <summary>
/// 需要GameObject数组的挂
/// </summary>
public class ObjectVector : MonoBehaviour
{
    public GameObject[] vecObjs;
}
