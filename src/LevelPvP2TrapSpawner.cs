/*
 * Places one trap at this transform and tracks whether the spot is occupied; isEmpty becomes true
 * again when the trap object is destroyed.
 */
using UnityEngine;

public class LevelPvP2TrapSpawner : MonoBehaviour
{
	[HideInInspector]
	public WingTowerTrapDummy trapDummy = null;
    private GameObject trapGo = null;
    public bool isEmpty
    {
        get { return trapGo == null; }
    }

    public void Spawn(WingTowerTriggerTrap trapPrefab)
    {
        WingTowerTriggerTrap trap = Instantiate(trapPrefab, transform.position, transform.rotation) as WingTowerTriggerTrap;
		// The spawner's dummy is passed to each trap it creates.
		trap.trapDummy = trapDummy;
        trapGo = trap.gameObject;
        GameUnitMessageProxy msgProxy = trapGo.AddComponent<GameUnitMessageProxy>();
        msgProxy.onDestroyEvent += () =>
        {
            trapGo = null;
        };
    }
}
