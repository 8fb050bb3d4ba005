/*
 * Pools creatures ahead of use for a level. Awake creates a persistent "PreLoaderRoot" once, makes
 * this the current Instance and starts StartLoad, which requests every configured creature at a
 * far-off point and parks the results under the root, clearing isLoading when every request has
 * answered. Spawn hands out a pooled creature by entry and RecoveryCreature takes a dead one back;
 * CreatureLoader waits on isLoading and tries Spawn before building anew.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class PreLoadedMonster
{
    public int creatureEntry;
    public int amount;
}

[ExecuteInEditMode]
public class CreaturePreLoader : MonoBehaviour {

    public PreLoadedMonster[] vecPreLoadedMonster;

    /// <summary>
    /// Creatures waiting to be spawned; Spawn removes them and RecoveryCreature re-adds them.
    /// </summary>
    private List<Creature> s_listCreaturePreloads = new List<Creature>();

    [HideInInspector]  
    public bool isLoading;

    private int nCurLoadCount;
    private int nTotalCount;
    public static CreaturePreLoader Instance = null;
    public static Transform tRootInstance = null;

    // Use this for initialization
    void Awake () {
        if (tRootInstance == null)
        {
            GameObject goRoot = new GameObject("PreLoaderRoot");
            if(goRoot != null)
            {
                tRootInstance = goRoot.transform;
                GameObject.DontDestroyOnLoad(goRoot);
            }
        }

        // The latest preloader replaces any earlier Instance.
        Instance = this;
        isLoading = true;
        StartCoroutine(StartLoad());
    }

    void OnDestroy()
    {
        // Only creatures still pooled are destroyed; spawned ones stay in the scene.
        for (int i = 0; i < s_listCreaturePreloads.Count; ++i)
        {
            if (s_listCreaturePreloads[i] != null)
            {
                Destroy(s_listCreaturePreloads[i].gameObject);
            }
        }
        s_listCreaturePreloads.Clear();
    }

    IEnumerator StartLoad()
    {
        if(tRootInstance != null)
        {
            tRootInstance.gameObject.SetActive(true);
        }

        nTotalCount = 0;
        nCurLoadCount = 0;

        // E.g. entries {101, amount 3} and {0, amount 5} give nTotalCount 3, since non-positive
        // entries are skipped.
        for (int i = 0; i < vecPreLoadedMonster.Length; i++)
        {
            if (vecPreLoadedMonster[i].creatureEntry > 0)
            {
                nTotalCount += vecPreLoadedMonster[i].amount;
            }
        }

        Vector3 vSpawPos = new Vector3(1000, 1000, 1000);
        for (int i = 0; i < vecPreLoadedMonster.Length; i++)
        {
            if (vecPreLoadedMonster[i].creatureEntry > 0)
            {
                for (int j = 0; j < vecPreLoadedMonster[i].amount; j++ )
                {
                    int n32Entry = vecPreLoadedMonster[i].creatureEntry;
                    LoadCreatureAsync(n32Entry, vSpawPos);
                }
            }
        }

        // Each load callback counts even on failure, so this loop ends once every request has
        // answered.
        while(nCurLoadCount < nTotalCount)
        {
            yield return null;
        }

        AssetBundleLoader.ClearCachedBundles();
        isLoading = false;
        //为了解决预加载预先实例化，实例化完成以后立刻关闭导致effect被禁用所以加了两个yield return null
        yield return null;
        yield return new WaitForSeconds(0.3f);
        yield return null;
        // If a new batch started meanwhile, isLoading is true again and the root stays active.
        if(tRootInstance != null && !isLoading)
            tRootInstance.gameObject.SetActive(false);
    }

	void LoadCreatureAsync(int creatureEntry, Vector3 vPos)
	{
		CreatureLoader2.LoadCreatureAsync(creatureEntry, vPos, Quaternion.identity, (Creature creature) => {
			// Counted before the null check so failed loads still let StartLoad finish.
			nCurLoadCount ++;
			if(creature == null)
				return;
			creature.creatureEntry = creatureEntry;
			CreatureTemplate template = TemplateDict<int, CreatureTemplate>.GetTemplate(creatureEntry);
			creature.templateData = template;
            GameUnitMessageProxy gameUnitMessageProxyScript = NGUITools.AddMissingComponent<GameUnitMessageProxy>(creature.gameObject);
            // Preloaded creatures return to the pool on death instead of being destroyed.
            gameUnitMessageProxyScript.onDeadEvent += delegate() {
                gameUnitMessageProxyScript.ExecuteAfter(() => 
                {
                    if (null != Instance)
                    {
                        Instance.RecoveryCreature(creature);
                    }
                }, creature.deadDisappearTime);
            };
			creature.isInPreLoader = true;
	                       
			if(tRootInstance != null)
				creature.transform.parent = tRootInstance; 
			s_listCreaturePreloads.Add(creature);
		});
	}

    public void RecoveryCreature(Creature ct)
    {
        if (ct == null)
            return;
		
		//清理之前的战利品
		PveItemLoot[] afGetPveItemLoot = ct.gameObject.GetComponents<PveItemLoot>();
		foreach(PveItemLoot PIL in afGetPveItemLoot)
		{
			Destroy(PIL);
		}

        //防止因为BOSS死亡的时候没有恢复Invincible最后导致再次Spawn的时候复用该对象导致怪物不会掉血
        if (ct.templateData.rank != (int)Creature_Type.Invincible && ct.templateData.rank != (int)Creature_Type.Building)
        {
            ct.invincible = true;
        }
        // Parked at the same far-off point used for the initial preload.
        ct.transform.position = new Vector3(1000, 1000, 1000);
		ct.PlayAnimation("Idle",0,0);
        ct.isInPreLoader = true;
        if (tRootInstance != null)
            ct.transform.parent = tRootInstance;
        s_listCreaturePreloads.Add(ct);
    }

    public Creature Spawn(int entry,Vector3 position,Quaternion rotation)
    {
        Creature ct = null;
        for (int i = 0;i < s_listCreaturePreloads.Count;i++)
        {
            Creature tempCreature = s_listCreaturePreloads[i];
            // The first pooled creature with a matching entry is taken; null is returned if none
            // matches.
            if(tempCreature.creatureEntry == entry)
            {
                ct = tempCreature;
                
                ct.SetPosition(position, true);
                ct.transform.rotation = rotation;
                if (ct.templateData.rank != (int)Creature_Type.Invincible && ct.templateData.rank != (int)Creature_Type.Building)
                {
                    ct.invincible = false;
                }
				
                ct.isInPreLoader = false;
                s_listCreaturePreloads.RemoveAt(i);
                if (tRootInstance != null)
                    ct.transform.parent = tRootInstance.parent;
                return ct;
            }
        }
        return ct;
    }
}
