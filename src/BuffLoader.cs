/*
 * Spawns random prefabs from buffDataBases at free slots in buffPoints, with at most mapLimitNum
 * alive at once and fullNum in total. Start picks one of two coroutines: CreateBuff retries every
 * interval seconds, while CreateBuff2 polls each second and also needs a credit in canCreateCount
 * plus a finished cooldown. Credits start at mapLimitNum and are refilled by OnEatBuff. buffTraps
 * holds one instance per point, and a destroyed instance counts as a free slot again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class BuffLoader : MonoBehaviour
{
    public Transform[] buffPoints;
    public GameObject[] buffDataBases;
    private GameObject[] buffTraps;
    public int fullNum;
    private int freshNum;


    public static BuffLoader Instance;
    public int buffSpwanNum = 1;
    public float interval = 5f;
    private List<int> buffSpace = new List<int>();
    public bool isCollectAllOver = false;
    public int mapLimitNum = 6;
    public bool isCollectItem = true;
    public string collectItemPath = string.Empty;
    public bool isFreshByEat = false;

    private int canCreateCount = 0;
    private float timerCreate;

    void Start()
    {
        Instance = this;
        // With no points or no prefabs, neither coroutine starts and buffTraps stays null.
        if (buffPoints == null || buffPoints.Length <= 0)
            return;
        if (buffDataBases == null || buffDataBases.Length <= 0)
            return;

        CollectionsTrap.collectNum = 0;
        if (!isFreshByEat)
        {
            StartCoroutine(CreateBuff());
        }
        else
        {
            canCreateCount = mapLimitNum;
            StartCoroutine(CreateBuff2());   
        }
    }

    private bool IsCanCreate()
    {
        buffSpace.Clear();
        for (int i = 0; i < buffTraps.Length; i++)
        {
            if (buffTraps[i] == null)
            {
                buffSpace.Add(i);
            }
        }

        if (buffSpace.Count <= 0)
            return false;

        // The live count is slots minus free ones. For example, 8 points with 5 free means 3
        // alive, which is below a mapLimitNum of 6, so creation is allowed.
        if (buffTraps.Length - buffSpace.Count >= mapLimitNum)
            return false;

        return true;
    }

    private bool IsCanEatCreate()
    {
        buffSpace.Clear();
        for (int i = 0; i < buffTraps.Length; i++)
        {
            if (buffTraps[i] == null)
            {
                buffSpace.Add(i);
            }
        }

        if (buffSpace.Count <= 0)
            return false;

        if (buffTraps.Length - buffSpace.Count >= mapLimitNum)
            return false;

        if (canCreateCount <= 0)
            return false;

        if (timerCreate > 0)
            return false;

        return true;
    }

    private List<int> GetNewPoints()
    {
        List<int> ret = new List<int>();

        // Picks up to buffSpwanNum distinct free indices at random, removing each from buffSpace
        // so a slot is not chosen twice in one round.
        for (int i = 0; i < buffSpwanNum; i++)
        {
            if (buffSpace.Count <= 0)
                break;

            int idx = Random.Range(0, buffSpace.Count);
            ret.Add(buffSpace[idx]);
            buffSpace.RemoveAt(idx);

        }

        return ret;
    }

    IEnumerator CreateBuff()
    {
        buffTraps = new GameObject[buffPoints.Length];
        yield return new WaitForSeconds(1f);
        while (true)
        {
            if (IsCanCreate())
            {
                List<int> points = GetNewPoints();
                for (int i = 0; i < points.Count; i++)
                {
                    int idx = Random.Range(0, buffDataBases.Length);

                    // fullNum caps spawns over the whole level; the loop keeps running afterwards
                    // but spawns nothing more.
                    if (freshNum >= fullNum)
                        break;
                    if (buffDataBases[idx] != null && buffTraps[points[i]] == null)
                    {
                        // Rechecked for each spawn because every new instance raises the live
                        // count toward mapLimitNum.
                        if (IsCanCreate())
                        {
                            buffTraps[points[i]] = Instantiate(buffDataBases[idx], buffPoints[points[i]].position, buffPoints[points[i]].rotation) as GameObject;
                            freshNum++;
                        }

                    }
                }
            }
          
            yield return new WaitForSeconds(interval);

            // 关卡已经完成，直接结束
            if (FightMgr.IsGameOver)
                yield break;
        }
    }

    IEnumerator CreateBuff2()
    {
        buffTraps = new GameObject[buffPoints.Length];
        yield return new WaitForSeconds(1f);
        while (true)
        {
            if (IsCanEatCreate())
            {
                List<int> points = GetNewPoints();
                for (int i = 0; i < points.Count; i++)
                {
                    int idx = Random.Range(0, buffDataBases.Length);

                    if (freshNum >= fullNum)
                        break;
                    if (buffDataBases[idx] != null && buffTraps[points[i]] == null)
                    {
                        if (IsCanEatCreate())
                        {
                            buffTraps[points[i]] = Instantiate(buffDataBases[idx], buffPoints[points[i]].position, buffPoints[points[i]].rotation) as GameObject;
                            freshNum++;
                            canCreateCount--;
                            // Each spawn spends a credit and starts a cooldown, so later picks in
                            // the same round fail the check and at most one spawns per round. With
                            // interval 5, the timer reaches 0 after five one-second loops. With no
                            // credits left, the timer does not count down.
                            timerCreate = interval;
                        }

                    }
                }
            }
            yield return new WaitForSeconds(1f);
            if (canCreateCount > 0)
                timerCreate -= 1f;
            // 关卡已经完成，直接结束
            if (FightMgr.IsGameOver)
                yield break;
        }
    }

    public void OnEnterBuff(int collectNum)
    {
        // Ends the level only when collect-all mode is on and the count equals fullNum exactly.
        // The elapsed time is stored as the final time before units stop and the level ends.
        if (isCollectAllOver && collectNum == fullNum)
        {
            LevelLoader.Instance.CurLevel.FinalTimes = LevelLoader.Instance.CurLevel.ElapsedTime;
            FightMgr.IsGameOver = true;
            FightMgr.StopAllUnits();
            LevelLoader.Instance.EndLevel();
        }
    }

    public void OnEatBuff()
    {
        canCreateCount += 1;
    }
}
