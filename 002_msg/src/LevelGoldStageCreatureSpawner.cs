using Renvoro.MMO.Templates;
using Renvoro.MMO.Interfaces;
using LuaInterface;
using UnityEngine.Cambrian;
using UnityEngine;

public class LevelGoldStageCreatureSpawner : MonoBehaviour {

	void Start () {
        
	}
	
	void Update () {
	    
	}
}
