// The battle scene's mode.
using UnityEngine;

public class GameMode : MonoBehaviour
{
    public static GameMode s_Instance;

    public static bool isActionPlay;
    public static bool isActionMove;
    public static float xLeftBorder = -10000f;
    public static float xRightBorder = 10000f;
    public static Fight_Mode fightMode = Fight_Mode.PVE;
    public static PVEMOBA_VIEW pveMOBAView = PVEMOBA_VIEW.VIEW1;
    public static GameObject sceneNode;

    public Game_Mode gameMode = Game_Mode.View_360;
    public PVE_TYPE pveType = PVE_TYPE.CanSwitchHero;
    public bool heroJoinSeq;
    public bool onlyOneWarrior;
    public float soundMaxDistance = 25f;
    public float soundMinDistance = 15f;

    // the side view: units move and face along x only
    public static bool IsXOnly()
    {
        // This flag, IsHeroJoinSeq and IsOnlyOneWarior read false when no GameMode is in the
        // scene.
        return s_Instance != null && s_Instance.gameMode == Game_Mode.View_X_Only;
    }

    // heroes come on one at a time: the others wait far away until switched in
    public static bool IsHeroJoinSeq
    {
        get { return s_Instance != null && s_Instance.heroJoinSeq; }
    }

    public static bool IsPveCanSwitchHero
    {
        // Unlike the other flags, this one reads true when no GameMode exists.
        get { return s_Instance == null || s_Instance.pveType == PVE_TYPE.CanSwitchHero; }
    }

    public static bool IsOnlyOneWarior
    {
        get { return s_Instance != null && s_Instance.onlyOneWarrior; }
    }

    public static bool IsInNewCJYX
    {
        get { return GameConfig.Instance != null && GameConfig.Instance.gameType == GameConfig.GameType.CJYX_2; }
    }

    void Awake()
    {
        s_Instance = this;
    }

    void OnDestroy()
    {
        // Only the instance still registered clears it, so destroying an older GameMode does not
        // drop a newer one that has already registered in its own Awake.
        if (s_Instance == this)
        {
            s_Instance = null;
        }
    }
}
