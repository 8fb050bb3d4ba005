/*
 * Draws a minimap of the battle. The static Show stores the world centre, radius, slider flag and
 * position callbacks, then opens the panel. Start reads those statics to size the map texture,
 * seeds the icon pools with the template items, finds a tower unit and places mime markers. Each
 * frame, Update polls the enemy and own-side callbacks, reuses or clones pooled icons for each
 * position, places the team warrior icons, hides leftover icons and shows the tower's hp. Every
 * placement goes through WorldPosToMiniMapPos, which depends on the sizes Start computes, so Show
 * must run before the panel starts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;

public class MiniMapPanel : MonoBehaviour
{
    public UITexture mapIcon;
    public Transform transformParent;
    public GameObject enemyItem;
    public GameObject warriorItem;
    public GameObject ownSideItem;
    public static MiniMapPanel instance;
    /// <summary>
    /// Icon pools for markers. Start puts each scene template item at index 0, so later entries are
    /// clones parented under transformParent; objects are hidden when unused, never removed.
    /// </summary>
    List<GameObject> enemyList = new List<GameObject>();
    List<GameObject> warriorList = new List<GameObject>();
    List<GameObject> ownSideList = new List<GameObject>();

    /// <summary>
    /// These statics are written by Show and read in Start and Update, so they outlive any one
    /// panel instance; a Show call without an own-side function resets it to null.
    /// </summary>
    private static Vector3 midPos;
    private static float radius;
    private static Func<Vector3[]> getEnemyPosFunc;
    private static Func<Vector3[]> getOwnSidePosFunc;
    private static bool isShowSlider;
    /// <summary>
    /// World extent along z that maps to half the icon height; Start replaces it with
    /// height/width*radius, and the default is kept only when no minimap size is configured.
    /// </summary>
    private float shortRadius = 20;

    /// <summary>
    /// Half the map texture's local size; both stay -1 when no minimap size is parsed, and
    /// WorldPosToMiniMapPos then scales by these -1 values.
    /// </summary>
    private float iconWidth = -1f;
    private float iconHeight = -1f;

    public UISlider ulsProgress;
    public UILabel lblProgress;
    public UILabel lblDescText;

    public GameObject objMime;

    /// <summary>
    /// First LevelPvP2Tower found among the fight units in Start; its hp feeds the slider and label
    /// in Update.
    /// </summary>
    private GameUnit unitTower;

    string camp1IconPath { get; set; }
    string camp2IconPath { get; set; }
    /// <summary>
    /// Indexed by mimeId - 1 and filled by CheckMime; SetMineCamp reads it.
    /// </summary>
    UITexture[] mineTextures { get; set; }

    private float yAngle;

    /// <summary>
    /// Only records the arguments in statics and asks UIUtility to open the panel; the panel's
    /// Start picks them up later.
    /// </summary>
    public static void Show(Vector3 midPos, float radius, bool isShowSlider,
        Func<Vector3[]> getEnemyPosFunc, Func<Vector3[]> getOwnSidePosFunc = null)
    {
        MiniMapPanel.midPos = midPos;
        MiniMapPanel.radius = radius;
        MiniMapPanel.isShowSlider = isShowSlider;
        MiniMapPanel.getEnemyPosFunc = getEnemyPosFunc;
        MiniMapPanel.getOwnSidePosFunc = getOwnSidePosFunc;

        UIUtility.ShowPanel("MiniMapPanel");
    }

    private void Start()
    {
        instance = this;

        if (ulsProgress != null)
        {
            ulsProgress.gameObject.SetActive(isShowSlider);
        }

        // Template items become slot 0 of each pool, so index 0 is reused by the getters instead
        // of cloned.
        enemyList.Add(enemyItem);
        ownSideList.Add(ownSideItem);

        warriorList.Add(warriorItem);
        // Warrior icons wait for the coroutine, because team entries may still be null while
        // loading.
        StartCoroutine(DelaySetWarrior());

        // Only the first tower found is kept; the loop stops there.
        Dictionary<long, GameUnit> Dict = FightMgr.Instance.GetFightUnits();
        foreach (var item in Dict.Values)
        {
            if (item is LevelPvP2Tower)
            {
                unitTower = item;
                break;
            }
        }

        yAngle = Camera.main.GetComponent<LookTargetCamera>().yAngle;

        SceneTemplate st = TemplateDict<int, SceneTemplate>.GetTemplate(Scene.entry);
        if (st != null && !string.IsNullOrEmpty(st.minimapPath))
        {
            mapIcon.MainTexture = new TextureEx(st.minimapPath);
            // minimapSize is split on ';' as width then height; for "400;200" and radius 100,
            // shortRadius becomes 200/400*100 = 50. A failed parse leaves that dimension 0.
            Queue<string> size = new Queue<string>(st.minimapSize.Split(new char[] { ';' }));
            if (size.Count >= 2)
            {
                int mapIconWidth = 0;
                int.TryParse(size.Dequeue().Trim(), out mapIconWidth);
                int mapIconHeight = 0;
                int.TryParse(size.Dequeue().Trim(), out mapIconHeight);
                mapIcon.SetDimensions(mapIconWidth, mapIconHeight);
                shortRadius = (float)mapIconHeight / (float)mapIconWidth * radius;

                // Half sizes are read back from localSize after SetDimensions, so markers are
                // placed relative to the texture's centre.
                iconWidth = mapIcon.localSize.x / 2f;
                iconHeight = mapIcon.localSize.y / 2f;
            }
        }

        // The world-name label is shown only when neither mime war nor 3v3 is active; its text is
        // the first value returned by the Lua call.
        if (lblDescText != null && ControllerPKBattle.Instance != null && !ControllerPKBattle.Instance.isInMimeWar && !ControllerPKBattle.Instance.Is3v3Level)
        {
            lblDescText.gameObject.SetActive(true);
            string strName = (string)LuaSystem.Instance().CacheCall("CWorldBattleMgr.GetWorldName")[0];
            lblDescText.text = strName;
        }

        // Camp icon paths come from entries 1 and 2 of the Lua const table and are loaded only
        // while either is still unset.
        if (camp1IconPath == null || camp2IconPath == null)
        {
            LuaTable wbTable = TemplateLuaData.GetConstTableFromLua("WB_CAMPICON");
            if (wbTable != null)
            {
                camp1IconPath = (string)wbTable[1];
                camp2IconPath = (string)wbTable[2];
            }
        }

        // Runs last so mime markers use the map sizes computed above.
        CheckMime();
    }

    /// <summary>
    /// Polls every 0.12 s until no entry of listSelfWarriorTeam is null; an empty list passes at
    /// once. It then clones warriorItem for each member after the first and sets each icon from the
    /// member's avatar template.
    /// </summary>
    private IEnumerator DelaySetWarrior()
    {
        for (; ; )
        {
            bool isLoadAll = true;
            for (int i = 0; i < FightMgr._Instance.listSelfWarriorTeam.Count; i++)
            {
                if (FightMgr._Instance.listSelfWarriorTeam[i] == null)
                {
                    isLoadAll = false;
                    break;
                }
            }
            if (isLoadAll)
            {
                break;
            }
            yield return new WaitForSeconds(0.12f);
        }
        // Starts at 1 because the template already fills slot 0; a team of 3 adds 2 clones, giving
        // 3 icons.
        for (int i = 1; i < FightMgr._Instance.listSelfWarriorTeam.Count; i++)
        {
            var obj = Instantiate(warriorItem) as GameObject;
            obj.transform.AttachTo(transformParent, true);
            warriorList.Add(obj);
        }

        for (int i = 0; i < warriorList.Count; i++)
        {
            if (warriorList[i] == null)
            {
                continue;
            }
            // Slots with no matching team member keep the template texture.
            if (i >= FightMgr.Instance.listSelfWarriorTeam.Count || FightMgr.Instance.listSelfWarriorTeam[i] == null)
            {
                continue;
            }
            UITexture text = warriorList[i].GetComponent<UITexture>();
            if (text != null && FightMgr._Instance.listSelfWarriorTeam[i].warriorCard != null)
            {
                AvatarTemplate tpl = TemplateDict<int, AvatarTemplate>.GetTemplate(FightMgr._Instance.listSelfWarriorTeam[i].warriorCard.avatarEntry);
                if (tpl == null)
                {
                    continue;
                }
                text.MainTexture = new TextureEx(tpl.iconPath);
            }
        }
        yield return null;
    }

    /// <summary>
    /// Returns pool slot index, activated, or clones a new item when the pool is too short. Update
    /// asks for consecutive indices from 0, so each appended clone lands exactly at index.
    /// </summary>
    private GameObject GetEnemyItem(int index)
    {
        if (enemyList.Count < index + 1)
        {
            var obj = Instantiate(enemyItem) as GameObject;
            obj.transform.AttachTo(transformParent, true);
            enemyList.Add(obj);

            return obj;
        }
        else
        {
            enemyList[index].SetActive(true);
            return enemyList[index];
        }
    }


    /// <summary>
    /// Same pooling as GetEnemyItem, applied to the warrior pool.
    /// </summary>
    private GameObject GetWarriorItem(int index)
    {
        if (warriorList.Count < index + 1)
        {
            var obj = Instantiate(warriorItem) as GameObject;
            obj.transform.AttachTo(transformParent, true);
            warriorList.Add(obj);

            return obj;
        }
        else
        {
            warriorList[index].SetActive(true);
            return warriorList[index];
        }
    }

    /// <summary>
    /// Same pooling as GetEnemyItem, applied to the own-side pool.
    /// </summary>
    private GameObject GetOwnSideItem(int index)
    {
        if (ownSideList.Count < index + 1)
        {
            var obj = Instantiate(ownSideItem) as GameObject;
            obj.transform.AttachTo(transformParent, true);
            ownSideList.Add(obj);

            return obj;
        }
        else
        {
            ownSideList[index].SetActive(true);
            return ownSideList[index];
        }
    }

    void Update()
    {
        // Counts of icons used this frame; the hiding loops below start from them.
        int enemyIndex = 0;
        int ownSideIndex = 0;

        if (getEnemyPosFunc != null)
        {
            Vector3[] posList = getEnemyPosFunc();
            if (posList != null)
            {
                for (int i = 0; i < posList.Length; i++)
                {
                    GameObject obj = GetEnemyItem(enemyIndex);
                    obj.transform.localPosition = WorldPosToMiniMapPos(posList[i]);

                    enemyIndex++;
                }
            }
        }

        if (getOwnSidePosFunc != null)
        {
            Vector3[] posList = getOwnSidePosFunc();
            if (posList != null)
            {
                for (int i = 0; i < posList.Length; i++)
                {
                    GameObject obj = GetOwnSideItem(ownSideIndex);
                    obj.transform.localPosition = WorldPosToMiniMapPos(posList[i]);

                    ownSideIndex++;
                }
            }
        }

        // Warrior icons follow team slots one to one: a missing or null member hides its icon, and
        // any other member shows it at its world position.
        for (int i = 0; i < warriorList.Count; i++)
        {
            if (i >= FightMgr._Instance.listSelfWarriorTeam.Count || FightMgr._Instance.listSelfWarriorTeam[i] == null)
            {
                warriorList[i].SetActive(false);
            }
            else
            {
                warriorList[i].SetActive(true);
                warriorList[i].transform.localPosition = WorldPosToMiniMapPos(FightMgr._Instance.listSelfWarriorTeam[i].transform.position);
            }
        }

        // Hides pool entries beyond this frame's count; with 5 enemies last frame and 3 now,
        // entries 3 and 4 are deactivated but kept for reuse.
        for (int i = enemyIndex; i < enemyList.Count; i++)
        {
            if (enemyList[i] != null)
            {
                enemyList[i].SetActive(false);
            }
        }

        for (int i = ownSideIndex; i < ownSideList.Count; i++)
        {
            if (ownSideList[i] != null)
            {
                ownSideList[i].SetActive(false);
            }
        }

        // The tower readout updates only when Show asked for the slider and Start found a tower.
        if (isShowSlider && unitTower != null)
        {
            if (ulsProgress != null)
            {
                ulsProgress.value = unitTower.hp / unitTower.maxHp;
            }

            if (lblProgress != null)
            {
                lblProgress.text = unitTower.hp + "/" + unitTower.maxHp;
            }
        }
    }

    /// <summary>
    /// Drops y, scales the offset from midPos by iconWidth/radius on x and by
    /// iconHeight/shortRadius on z, then shifts by minus the half sizes. With half sizes 200 and
    /// 100, radius 100 and shortRadius 50, midPos maps to (-200,-100) and midPos+(100,0,50) maps to
    /// (0,0).
    /// </summary>
    private Vector3 WorldPosToMiniMapPos(Vector3 pos)
    {
        Vector3 vec = (pos - midPos) * 1f;
        Vector3 moveVec = new Vector3(iconWidth * vec.x / radius, iconHeight * vec.z / shortRadius, 0);
        return moveVec - new Vector3(iconWidth, iconHeight, 0);
    }

    /// <summary>
    /// Acts only in a mime war. It places a marker for every WorldBattleMime in the scene, reusing
    /// objMime for the first and cloning it for the rest. Each texture is stored at mimeId - 1,
    /// which expects ids 1 through the number of mimes.
    /// </summary>
    public void CheckMime()
    {
        if(ControllerPKBattle.Instance == null)
        {
            return;
        }

        if (!ControllerPKBattle.Instance.isInMimeWar)
        {
            return;
        }
        WorldBattleMime[] mimeList = FindObjectsOfType<WorldBattleMime>();
        if (mimeList == null || mimeList.Length < 1)
        {
            return;
        }
        mineTextures = new UITexture[mimeList.Length];
        for (int i = 0; i < mimeList.Length; i++)
        {
            if (i == 0)
            {
                if (objMime != null)
                {
                    objMime.transform.AttachTo(transformParent, true);
                    objMime.SetActive(true);
                    Vector3 pos = mimeList[i].transform.position;
                    objMime.transform.localPosition = WorldPosToMiniMapPos(pos);
                    objMime.transform.localScale = Vector3.one;
                    mineTextures[mimeList[i].mimeId - 1] = objMime.GetComponent<UITexture>();
                }
            }
            else
            {
                // Clones copy objMime, which by now is already attached under transformParent and
                // active.
                GameObject newObj = Instantiate(objMime) as GameObject;
                if (newObj != null)
                {
                    newObj.transform.AttachTo(transformParent, true);
                    newObj.SetActive(true);
                    Vector3 pos = mimeList[i].transform.position;
                    newObj.transform.localPosition = WorldPosToMiniMapPos(pos);
                    newObj.transform.localScale = Vector3.one;
                    mineTextures[mimeList[i].mimeId - 1] = newObj.GetComponent<UITexture>();
                }
            }
        }
    }

    /// <summary>
    /// Camp 0 leaves the icon unchanged. Camp 1 uses camp1IconPath and any other nonzero camp uses
    /// camp2IconPath. Indices past the array are ignored, and CheckMime must have created
    /// mineTextures first.
    /// </summary>
    public void SetMineCamp(int index, int camp)
    {
        if (index >= mineTextures.Length)
        {
            return;
        }
        if (camp == 0)
        {
            return;
        }
        string iconPath = camp == 1 ? camp1IconPath : camp2IconPath;
        mineTextures[index].MainTexture = new TextureEx(iconPath);
    }
}
