/*
 * Keeps at most one of its quality variants active: SetQuality turns all off, then turns on the
 * one at the given level if it exists.
 */
using UnityEngine;

public class SceneBoxQuality : MonoBehaviour 
{
    public GameObject[] goQualityList;

    void SetQuality(int qualityLV)
    {
        foreach( var go in goQualityList )
        {
            go.SetActive(false);
        }

        if (qualityLV >= 0 && qualityLV < goQualityList.Length)
        {
            goQualityList[qualityLV].SetActive(true);
        }
    }
}
