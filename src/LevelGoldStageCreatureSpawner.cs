/*
 * An empty component: Start and Update do nothing.
 */
using LuaInterface;
using UnityEngine;

public class LevelGoldStageCreatureSpawner : MonoBehaviour {

	void Start () {
        
	}
	
	void Update () {
	    
	}
}
