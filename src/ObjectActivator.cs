/*
 * On Awake, instantiates every non-null entry of Prefabs once and prefixes each copy's name with
 * an underscore.
 */
using UnityEngine;

public class ObjectActivator : MonoBehaviour 
{
    public GameObject[] Prefabs;
    void Awake()
    {
        foreach (GameObject go in Prefabs)
        {
            if (go != null)
            {
                GameObject inst = GameObject.Instantiate(go);
                inst.name = "_" + inst.name;
            }
        }
    }
}
